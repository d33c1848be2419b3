/*
 * Drives a yes/no popup whose buttons Start finds by fixed scene names. The SetMsgPop variants set
 * the label text when its object exists, add callbacks and store the sound names; SetMsgPop2
 * leaves the label alone. Each button acts on press-down, calls its event and then plays a sound.
 */
using UnityEngine;

public class YesNoMsgPop : MonoBehaviour
{
    public delegate void PopEventListener();
    public event PopEventListener OnClickYesEvt;
    public event PopEventListener OnClickNoEvt;
    public event PopEventListener OnClickMoreGameEvt;

    string YesSound;
    string NOSound;
	
	void Start () {
        GameObject btCon = GameObject.Find("YesNoMsgPop_Confirm");
        GameObject btExit = GameObject.Find("YesNoMsgPop_Exit");
        GameObject btMoreGame = GameObject.Find("YesNoMsgPop_MoreGame");
        UIEventListener.Get(btCon).onPress += OnClickYes;
        UIEventListener.Get(btExit).onPress += OnClickNo;

        // The more-game button is optional, and Start skips it when Find returns null.
        if (btMoreGame != null) { UIEventListener.Get(btMoreGame).onPress += OnClickMoreGame; }
    }
    /// <summary>
    /// Same as SetMsgPop, but also attaches the more-game callback.
    /// </summary>
    public void SetMsgPopExit(string str,PopEventListener YesEvt,PopEventListener NoEvt,PopEventListener MoreGameEvt, string Yes_Sound,string No_Sound )
    {
        GameObject labelPopT = GameObject.Find("YesNoMsgPop_Label_label");
        if (labelPopT != null)
        {
            UILabel uiLab = labelPopT.GetComponent<UILabel>();
            uiLab.text = str;
        }
        // Callbacks are added with +=, so calling a setter twice makes one press run both
        // callbacks.
        OnClickYesEvt += YesEvt;
        OnClickNoEvt += NoEvt;
        OnClickMoreGameEvt += MoreGameEvt;
        YesSound = Yes_Sound;
        NOSound = No_Sound;
    }

    public void SetMsgPop(string str, PopEventListener YesEvt, PopEventListener NoEvt, string Yes_Sound, string No_Sound)
    {
        GameObject labelPopT = GameObject.Find("YesNoMsgPop_Label_label");
        if (labelPopT != null)
        {
            UILabel uiLab = labelPopT.GetComponent<UILabel>();
            uiLab.text = str;
        }
        OnClickYesEvt += YesEvt;
        OnClickNoEvt += NoEvt;
        YesSound = Yes_Sound;
        NOSound = No_Sound;
    }

    public void SetMsgPop2(PopEventListener YesEvt, PopEventListener NoEvt, string Yes_Sound, string No_Sound)
    {
        OnClickYesEvt += YesEvt;
        OnClickNoEvt += NoEvt;
        YesSound = Yes_Sound;
        NOSound = No_Sound;
    }

    void OnClickYes(GameObject go, bool isPress)
    {
        if (isPress == false) return;

        // No sound plays when no callback is attached.
        if (OnClickYesEvt != null)
        {
            OnClickYesEvt();
            AudioController.PlayEx(YesSound);
        }
    }

    void OnClickNo(GameObject go, bool isPress)
    {
        if (isPress == false) return;

        if (OnClickNoEvt != null)
        {
            OnClickNoEvt();
            AudioController.PlayEx(NOSound);
        }
    }

    void OnClickMoreGame(GameObject go, bool isPress)
    {
        

        if (isPress == false) return;

        if (OnClickMoreGameEvt != null)
        {
            OnClickMoreGameEvt();
            // The more-game button reuses YesSound.
            AudioController.PlayEx(YesSound);
           
        }
    }


}
