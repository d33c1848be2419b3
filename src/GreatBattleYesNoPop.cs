/*
 * Shows a yes/no popup that runs a caller-supplied callback and plays a sound for the chosen
 * button, then closes. SetMsgPop stores the callbacks and sounds; Start binds the two buttons,
 * found by name.
 */
using UnityEngine;
/// <summary>
/// Great Battle Yes or No Popup (원화 예 또는 아니오 팝업)
/// </summary>

public class GreatBattleYesNoPop : MonoBehaviour
{
    public delegate void PopEventListener();

    public PopEventListener OnClickYesEvt;
    public PopEventListener OnClickNoEvt;

    string YesSound;
    string NOSound;

    void Start()
    {
        GameObject yesObj = GameObject.Find("BT_Yes");
        GameObject NoObj = GameObject.Find("BT_No");

        UIEventListener.Get(yesObj).onPress += OnClickYes;
        UIEventListener.Get(NoObj).onPress += OnClickNo;
    }

    /// <summary>
    /// Callbacks are added with +=, so each call stacks more handlers instead of replacing them.
    /// </summary>
    public void SetMsgPop(PopEventListener YesEvt, PopEventListener NoEvt, string Yes_Sound, string No_Sound)
    {
        OnClickYesEvt += YesEvt;
        OnClickNoEvt += NoEvt;
        YesSound = Yes_Sound;
        NOSound = No_Sound;
    }

    void OnClickYes(GameObject go, bool isPress)
    {
        if (isPress == false)
        {
            return;
        }

        // The popup is destroyed before the callback runs. The sound plays only when a callback is
        // set.
        ExitPop();

        if (OnClickYesEvt != null)
        {
            OnClickYesEvt();
            AudioController.PlayEx(YesSound);
        }
    }

    void OnClickNo(GameObject go, bool isPress)
    {
        if (isPress == false)
        {
            return;
        }

        ExitPop();

        if (OnClickNoEvt != null)
        {
            OnClickNoEvt();
            AudioController.PlayEx(NOSound);
        }
    }

    void ExitPop()
    {
        // Clears the Android back-button hook for this popup before it is destroyed.
        AppExitForAndroid.ClearOnBackPopBtn();
        Destroy(gameObject);
    }
}
