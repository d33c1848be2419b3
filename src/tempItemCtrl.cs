/*
 * Loads weapon effect prefabs by name from the WepEffects resource folder, and at start sets the
 * speed of every animation state on this object. Both effect methods log and return early when the
 * prefab is missing or does not instantiate as a GameObject; only wepEffB then schedules a delayed
 * call.
 */
using UnityEngine;
using System;

public class tempItemCtrl : MonoBehaviour {

    public float SpeedRatio = 1.0f;

	// Use this for initialization
	void Start () {
        //Speed
        foreach (AnimationState state in animation)
        {
            state.speed = SpeedRatio;
        }
	}

    void wepEffA(string obj)
    {
        GameObject eff = null;
        // Trailing slash here, so obj is loaded from inside "WepEffects", as in wepEffB.
        string path = "DownLoadContent/WepEffects/";

        UnityEngine.Object ofab = Resources.Load(path + obj);
        if (ofab == null)
        {
            if (DevSetting.isONDebug)
                Debug.Log("Prefabs Path Error!! = " + obj);
            return;
        }
        else
            eff = Instantiate(ofab) as GameObject;

        // The as cast gives null when the loaded asset is not a GameObject, so this catches an
        // asset of another type.
        if (eff == null)
        {
            if (DevSetting.isONDebug)
                Debug.Log("Prefabs Path Error!! = " + obj);
            return;
        }

    }

    void wepEffB(string obj,float lifeTime)
    {
        GameObject eff = null;
        string path = "DownLoadContent/WepEffects/";

        UnityEngine.Object ofab = Resources.Load(path + obj);
        if (ofab == null)
        {
            if (DevSetting.isONDebug)
                Debug.Log("Prefabs Path Error!! = " + obj);
            return;
        }
        else
            eff = Instantiate(ofab) as GameObject;

        if (eff == null)
        {
            if (DevSetting.isONDebug)
                Debug.Log("Prefabs Path Error!! = " + obj);
            return;
        }

        // Reached only when the prefab loaded and spawned; lifeTime is the number of seconds
        // before the named call runs.
        Invoke("dd", lifeTime);

    }
}
