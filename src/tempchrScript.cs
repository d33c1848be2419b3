/*
 * Moves the main camera between three anchor objects found by name, each with its own field of
 * view, and swaps between the main camera and the UI camera for the attack and main phases. Start
 * must run first, since every other method uses the objects it looks up.
 */
using UnityEngine;

public class tempchrScript : MonoBehaviour
{
    GameObject MainCam;
    GameObject UiAnchor;

	GameObject cam1;
	GameObject cam1t;

	GameObject cam2;
	GameObject cam2t;

    GameObject cam3;
    GameObject cam3t;
	// Use this for initialization
    void Start()
    {
        MainCam = GameObject.Find("MainCamera");
        UiAnchor = GameObject.Find("UIcam");
        // GameObject.Find only returns active objects, so the UI camera is found before it is
        // hidden; monsterAtkPhase and backtoMainPhase rely on this stored reference to show it
        // again.
        UiAnchor.SetActive(false);

        cam1 = GameObject.Find("one1");
        cam1t = GameObject.Find("one1t");

        cam2 = GameObject.Find("one2");
        cam2t = GameObject.Find("one2t");

        cam3 = GameObject.Find("one3");
        cam3t = GameObject.Find("one3t");
    }

	void camAction01()
	{
		cam1.AttachChildFromParent(MainCam);
		MainCam.transform.rotation = new Quaternion(0,0,0,0);  
		Camera.main.fieldOfView = 30f;
		
		MainCam.GetComponent<LookAtTarget>();
 	}

	void camAction02()
	{
		cam2.AttachChildFromParent(MainCam);
		MainCam.transform.rotation = new Quaternion(0,0,0,0);  
		Camera.main.fieldOfView = 50f;
		
		MainCam.GetComponent<LookAtTarget>();
 	}

	void camAction03()
	{
		cam3.AttachChildFromParent(MainCam);
		MainCam.transform.rotation = new Quaternion(0,0,0,0);  
		Camera.main.fieldOfView = 25f;
		
		MainCam.GetComponent<LookAtTarget>();
 	}

    void monsterAtkPhase()
    {
        MainCam.SetActive(false);
        UiAnchor.SetActive(true);
        Debug.Log("atk");
    }

    void backtoMainPhase()
    {
        MainCam.SetActive(true);
        UiAnchor.SetActive(false);
        Debug.Log("back");
    }
}
