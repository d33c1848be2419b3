/*
 * Runs the patch-download title screen. Before StartDownLoad, callers must fill the name-keyed
 * lookups through GetUIElementList and RegistBtn, because every step reads them by object name.
 * After a notice that new data exists, a wifi warning popup opens; its continue button makes Abp
 * load the patch file list. When Abp raises OnFinsh, the title and weapon anchors appear, and
 * after set delays the touch button is shown and a sound plays. The first press on the touch
 * button moves the player to a scene or popup chosen by GPlayer.gameStarStep.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

using System.Linq;
public class AssetBundelPatchManager : MonoBehaviour
{
    public List<PatchFileInfo> ClientLoadSavePatchFileList;
    public AssetBundelPatcher Abp;
    /// <summary>
    /// Seconds the new-data notice stays up before the wifi popup opens.
    /// </summary>
    public float NewDataShowTime = 3f;
    public GameObject AnchorTitle;
    public GameObject Anchor_Weapon;
    /// <summary>
    /// Delays, in seconds after ActiveTitle, before the touch button is shown and the title sound
    /// plays.
    /// </summary>
    public float ActiveTouchScreenTime = 1f;
    public float ActiveSoundPlayTime;
    private GameObject msg_pop;
    private Dictionary<string, GameObject> BtnObj = new Dictionary<string, GameObject>();
    private Dictionary<string, GameObject> UIElementDic = new Dictionary<string, GameObject>();
    private bool isBtnTouchScreenPress = false;

    public void StartDownLoad()
    {
        // MakeDownLoadFin runs when the patcher raises OnFinsh and switches the screen to the
        // title.
        Abp.OnFinsh += MakeDownLoadFin;
        UISet();
    }

    void UISet()
    {
        UIElementDic["Anchor_Downloading"].SetActive(false);
        UIElementDic["Anchor_NewDataInfo"].SetActive(true);
        UIElementDic["NewDataExist_Label"].GetComponent<UILabel>().text = EtcTextManager.GetEtcText(InfoText.LABEL_NEW_DATA_EXIST);
        // Invoke finds the method by its name string, so renaming PageWarningDataWifi without
        // changing this string stops the popup from opening.
        Invoke("PageWarningDataWifi", NewDataShowTime);
    }
    void PageWarningDataWifi()
    {
        msg_pop = Extensions.AddChildToParentTypeNGUI("Prefabs/Pops/Wifipop", PopUpSeq.seq_2, true);
        // The button is found by name after the prefab is created; its press reaches the
        // BT_Pop_ContinueB branch of BtnRunAction.
        GameObject OkBtn = GameObject.Find("BT_Pop_ContinueB");
        UIEventListener.Get(OkBtn).onPress += BtnRunAction;
        GameObject wifi_label = GameObject.Find("WifiPop_label");
        wifi_label.GetComponent<UILabel>().text = EtcTextManager.GetEtcText(InfoText.LABEL_DOWNLOADING_NEW_DATA);
    }

    void DownLoadStart()
    {
        UIElementDic["Anchor_DownFin"].SetActive(true);
        UIElementDic["Anchor_Downloading"].SetActive(true);
        UIElementDic["Anchor_NewDataInfo"].SetActive(false);

        // Starts the patcher's work; completion comes back through OnFinsh.
        Abp.LoadPatchFileList();
    }
    void MakeDownLoadFin()
    {
        UIElementDic["Anchor_Downloading"].SetActive(false);
        UIElementDic["Anchor_DownFin"].SetActive(true);
        ActiveTitle();
    }

    public void ActiveTitle()
    {
        AnchorTitle.SetActive(true);
        Anchor_Weapon.SetActive(true);
        Invoke("ActiveTouchScreen", ActiveTouchScreenTime);
        Invoke("ActiveSoundPlay", ActiveSoundPlayTime);
        // Builds the global text set for the device language once the title is shown.
        DataManager.MakeGlobalText(DeviceUtil.GetLanguage());
    }

    void ActiveTouchScreen()
    {
        BtnObj["BT_TouchScreen"].SetActive(true);
    }

    void ActiveSoundPlay()
    {
        AudioController.PlayEx(SoundNameExtern.trans_long);
    }

    public void RegistBtn(GameObject[] btn)
    {
        btn.ToList().ForEach(obj =>
        {
            // Dictionary.Add throws on a duplicate key, so each registered button needs a unique
            // name.
            BtnObj.Add(obj.name, obj);
            UIEventListener.Get(obj).onPress += BtnRunAction;
        });
    }

    public void GetUIElementList(GameObject[] element)
    {
        element.ToList().ForEach(obj => UIElementDic.Add(obj.name, obj));
    }

    void BtnRunAction(GameObject go, bool isPress)
    {
        // Acts on the press down only; the release that follows is ignored.
        if (!isPress)
            return;

        if (go.name.Equals("BT_TouchScreen"))
        {
            // Lets the touch button act once, so repeated taps cannot request more than one scene
            // move.
            if (isBtnTouchScreenPress == true)
                return;

            isBtnTouchScreenPress = true;

	        if (DevSetting.isONDebug)
	        {
		        Debug.Log("AssetBundlePatch Manager BtnRunAction: " + GPlayer.gameStarStep);
	        }

            // Players past the prologue go to the lobby, players who have only made a nickname and
            // character get the prologue popup, and all others go to the new user page.
            if (GPlayer.gameStarStep == GameStartStep.Prologue_Done
                || GPlayer.gameStarStep == GameStartStep.Tutorial_Step_Done_1
                || GPlayer.gameStarStep == GameStartStep.Tutorial_Step_Done_2)
            {
                    MoveSceneCtrl.Instance.ReqSceneMove(SCENE_INFO.MAIN_LOBBY); // 현 프로젝트 로비는 캐릭터 선택 씬입니다.
            }
            else if (GPlayer.gameStarStep == GameStartStep.MakeNickAndSelectChar_Done)
            {
                Extensions.AddChildToParentTypeNGUI("Prefabs/UI/PrologueIsViewPop", PopUpSeq.seq_2);
            }
            else
            {
                MoveSceneCtrl.Instance.MoveDirectScene(SCENE_INFO.NewUserPage_Scene);
            }
        }
        else if (go.name.Equals("BT_Pop_ContinueB")) //wifi
        {
			// The wifi popup closes before the download UI is shown.
			DestroyObject(msg_pop);
            DownLoadStart();
        }
    }
}
