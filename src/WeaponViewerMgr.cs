/*
 * Wires press handlers onto the "Ace_Confirm" and "CameraFov" buttons by name. Each handler only
 * logs "exit" when DevSetting.isONDebug is set.
 */
using UnityEngine;

/**
* @대충 인게임 3D 캐릭터뷰
*
*/
#pragma warning disable 219

public class WeaponViewerMgr : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        string[] btNames = new string[] {
      "Ace_Confirm",
      "CameraFov",
    };

        foreach (string btName in btNames)
        {
            GameObject go = GameObject.Find(btName);
            // Buttons not found in the scene are skipped, so neither handler is wired for them.
            if (go != null)
            {
                UIEventListener.Get(go).onPress += RunBtnAction;
            }
        }
    }

    void RunBtnAction(GameObject obj, bool isPress)
    {
        // Only press-down acts. Releases are ignored.
        if (!isPress)
        {
            return;
        }
        switch (obj.name)
        {
            case "Ace_Confirm":
                aceConfirm(obj);
                break;
            case "CameraFov":
                cameraFov(obj);
                break;
        }
    }

    void aceConfirm(GameObject obj)
    {
        if (DevSetting.isONDebug)
        {
            Debug.Log("exit");
        }
    }

    void cameraFov(GameObject obj)
    {
        if (DevSetting.isONDebug)
        {
            Debug.Log("exit");
        }
    }
}
