/*
 * Runs a first-time character pick and nickname entry screen. Start gathers tagged scene objects
 * into name-keyed dictionaries, hooks each tagged button to BtnRunAction, and hides the
 * later-stage anchors. Pressing ChrA or ChrB goes through MakeNickNameInputPage, which swaps the
 * visible art, plays tweens and a voice line, and stores both the 0/1 choice and the index sent to
 * the server. BT_Confirm checks the typed nickname locally and then posts it with that index.
 * OnReqNickCharSelMake either shows the result panel or opens a warning popup, which
 * OnComfirmError later destroys through the shared msg_pop field.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using System;
using SimpleJSON;


public class FirstCharSelect : MonoBehaviour
{


    public enum SelectState
    {
        Char_Select, NickMake
    }

    SelectState state;

    /// <summary>
    /// Order matters: UISet and every handler look up UIElementDic by name, so GetUIElementList
    /// must fill it first, and a missing name throws KeyNotFoundException.
    /// </summary>
    void Start()
    {
        Extensions.SetScreenAndAudioController();
        GetUIElementList();
        RegistBtn();
        UISet();
    }


    void RegistBtn()
    {
        GameObject[] objList = GameObject.FindGameObjectsWithTag("bt_element");
        objList.ToList().ForEach(obj =>
        {
            // Dictionary.Add throws ArgumentException if two tagged buttons share a name, so
            // button names in the scene must be unique.
            BtnObj.Add(obj.name, obj);
            UIEventListener.Get(obj).onPress += BtnRunAction;

        });


    }
    public TweenAlpha tweenA;

    public TweenAlpha tweenB;
    public TweenAlpha tweenABig;
    public TweenAlpha tweenBBig;

    void GetUIElementList()
    {
        GameObject[] objList = GameObject.FindGameObjectsWithTag("element");
        objList.ToList().ForEach(obj =>
        {
            // Element names must be unique for the same reason, and later lookups such as
            // "InputUserName" depend on exact object names.
            UIElementDic.Add(obj.name, obj);
        });
    }

    GameObject msg_pop;
    /// <summary>
    /// Acts only on the press-down edge (isPress true), so releasing a button does not trigger a
    /// second action; buttons are told apart purely by GameObject name.
    /// </summary>
    void BtnRunAction(GameObject go, bool isPress)
    {
        if (isPress == false) return;

        if (go.name.Equals("ChrA"))
        {
            if (state == SelectState.Char_Select)
            {
                MoveNickNamePage(0);
            }
            else
            {
                MakeNickNameInputPage(0);
            }
           
        }
        else if (go.name.Equals("BT_Next"))
        {
            Extensions.AddChildToParentTypeNGUI("Prefabs/UI/PrologueIsViewPop", PopUpSeq.seq_2);
        }
        else if (go.name.Equals("ChrB"))
        {

            if (state == SelectState.Char_Select)
            {
                MoveNickNamePage(1);
            }
            else
            {
                MakeNickNameInputPage(1);
            }
        }
        else if (go.name.Equals("BT_Confirm"))
        {
            var nickName = UIElementDic["InputUserName"].GetComponent<UIInput>().text;

            // Return code 0 means the nickname passed the check; 1, 2 and any other value each
            // choose a different warning text below, and no request is sent.
            int returnCode = Extensions.CheckInputText(nickName, 2, 14);

            if (returnCode == 0)
            {
                JSONClass json = new JSONClass();

                json.Add("nickname", nickName);
                // SelectCharIdx holds whatever the last character press stored: 60000 for ChrA or
                // 20000 for ChrB, and still 0 if no character was pressed.
                json.Add("selectcharidx", SelectCharIdx.ToString());
                var form = MakeProtocol.MakeData(HttpProtocol.Login_Nick_Char_Sel_Make_Req, json);

                SimpleConnecter.Instance.ReqSeverMsg(HttpProtocol.Login_Nick_Char_Sel_Make_Req, OnReqNickCharSelMake, form, true);
            }
            else
            {
                // msg_pop keeps only the newest popup, which is the one OnComfirmError destroys
                // when its button is pressed.
                msg_pop = Extensions.AddChildToParentTypeNGUI("Prefabs/Pops/MsgPopupWindow", PopUpSeq.seq_2, true);
                if (returnCode == 1)
                {
                    msg_pop.GetComponent<MsgPop>().setMessageNotAutoDel(EtcTextManager.GetEtcText(InfoText.LABEL_NOT_CORRECT_NICK), OnComfirmError, MSG_POP_TYPE.Warning);
                }
                else if (returnCode == 2)
                {
                    msg_pop.GetComponent<MsgPop>().setMessageNotAutoDel(EtcTextManager.GetEtcText(InfoText.LABE_EMPTY_NICK_INPUT), OnComfirmError, MSG_POP_TYPE.Warning);
                }
                else
                {
                    msg_pop.GetComponent<MsgPop>().setMessageNotAutoDel(EtcTextManager.GetEtcText(InfoText.LABEL_NOT_NICK_LEN_NOT_CORRECT), OnComfirmError, MSG_POP_TYPE.Warning);
                }
            }
        }

    }

    void ShowSelectChar()
    {
        // The nickname is read back from the input field rather than from the request, so this
        // shows whatever the field holds when the response arrives.
        string nickName = UIElementDic["InputUserName"].GetComponent<UIInput>().text;

        UIElementDic["Anchor_ChrSelect"].SetActive(false);
        UIElementDic["Anchor_ReqID"].SetActive(false);
        UIElementDic["Sprit_Label"].SetActive(false);
        UIElementDic["AnchorNext"].SetActive(true);

        UIElementDic["Chrname_Label"].GetComponent<UILabel>().text = nickName + "~!!";

        if (SelectChar == 0)
        {
            UIElementDic["s_Nico"].SetActive(false);

        }
        else
        {
            UIElementDic["s_Civa"].SetActive(false);
        }

        AudioController.PlayEx(SoundNameExtern.signal_win);
    }

    void OnReqNickCharSelMake(string wwwText)
    {

        var jsonData = Extensions.GetJSJONData(wwwText);

        int Status = Extensions.GetRevStatus(jsonData);

        // Status 100 moves on to the result panel, 400 and 401 raise different warnings, and any
        // other status leaves the screen unchanged with no message.
        if (Status == 100)
        {

            ShowSelectChar();

        }
        else if (Status == 400)
        {
            msg_pop = Extensions.AddChildToParentTypeNGUI("Prefabs/Pops/MsgPopupWindow", PopUpSeq.seq_2, true);
            msg_pop.GetComponent<MsgPop>().setMessageNotAutoDel(EtcTextManager.GetEtcText(InfoText.LABEL_NICK_ERROR), OnComfirmError, MSG_POP_TYPE.Warning);
        }
        else if (Status == 401)
        {
            msg_pop = Extensions.AddChildToParentTypeNGUI("Prefabs/Pops/MsgPopupWindow", PopUpSeq.seq_2, true);
            msg_pop.GetComponent<MsgPop>().setMessageNotAutoDel(EtcTextManager.GetEtcText(InfoText.LABEL_SAME_NICK_EXIST), OnComfirmError, MSG_POP_TYPE.Warning);

        }
    }

    void OnComfirmError()
    {
        DestroyObject(msg_pop);
    }



    void UISet()
    {
        UIElementDic["A_selectedSprite"].SetActive(false);
        UIElementDic["B_selectedSprite"].SetActive(false);
        UIElementDic["AnchorNext"].SetActive(false);
        UIElementDic["Anchor_ReqID"].SetActive(false);
    }


    /// <summary>
    /// Does the same as MakeNickNameInputPage and also hides Anchor_sprit; it is reached while
    /// state is Char_Select, which is its default value.
    /// </summary>
    void MoveNickNamePage(int _SelectChar)
    {
        UIElementDic["Anchor_sprit"].SetActive(false);
        UIElementDic["Anchor_ReqID"].SetActive(true);
        MakeNickNameInputPage(_SelectChar);



      
    }
    int SelectCharIdx;
    /// <summary>
    /// Toggles the A or B art, explanation and selection marker; _SelectChar 0 means ChrA and any
    /// other value is treated as ChrB.
    /// </summary>
    void MakeNickNameInputPage(int _SelectChar)
    {
        UIElementDic["Anchor_ReqID"].SetActive(true);


        if (_SelectChar == 0)
        {
            UIElementDic["AChrSprite"].SetActive(true);
            UIElementDic["AChrSprite2"].SetActive(true);
            UIElementDic["AChar_explain"].SetActive(true);
            UIElementDic["BChar_explain"].SetActive(false);
            UIElementDic["BChrSprite"].SetActive(false);
            UIElementDic["BChrSprite2"].SetActive(false);
            UIElementDic["A_selectedSprite"].SetActive(true);
            UIElementDic["B_selectedSprite"].SetActive(false);
            SelectCharIdx = 60000;

            // Tweens run only when the choice changes. SelectChar starts at -1, so the first ChrA
            // press calls tweenA.Play(true) and tweenB.Play(false) and restarts tweenABig; a
            // second ChrA press skips them and only replays the voice.
            if(SelectChar != _SelectChar)
            {
                tweenA.Play(true);
                tweenB.Play(false);
                tweenABig.Reset();
                tweenABig.Play(true);
            }

            Extensions.PlayCharVoice("mainlobby_60000_1", gameObject, 3);
        }
        else
        {

            UIElementDic["BChrSprite"].SetActive(true);
            UIElementDic["BChrSprite2"].SetActive(true);
            UIElementDic["BChar_explain"].SetActive(true);
            UIElementDic["AChar_explain"].SetActive(false);
            UIElementDic["AChrSprite"].SetActive(false);
            UIElementDic["AChrSprite2"].SetActive(false);
            UIElementDic["A_selectedSprite"].SetActive(false);
            UIElementDic["B_selectedSprite"].SetActive(true);

            Extensions.PlayCharVoice("mainlobby_20000_1", gameObject, 3);

            SelectCharIdx = 20000;

            if (SelectChar != _SelectChar)
            {
                tweenB.Play(true);
                tweenA.Play(false);
                tweenBBig.Reset();
                tweenBBig.Play(true);
            }

            
        }
        // Updated last, after the comparisons above, so those comparisons see the previous choice.
        SelectChar = _SelectChar;
    }

    Dictionary<string, GameObject> BtnObj = new Dictionary<string, GameObject>();
    Dictionary<string, GameObject> UIElementDic = new Dictionary<string, GameObject>();
    int SelectChar = -1;
}
