/*
 * Builds the player profile scene from QueryDataManager.playerProfileData. Start runs a fixed
 * sequence: it collects tagged UI elements and buttons into name-keyed dictionaries and places the
 * 2D character. It then fills the labels, spirit, weapon, VIP marks, legendary weapon and grade.
 * The later steps index UIElementDic or TextLabelDic by name, so those dictionaries must be filled
 * first, and a missing name throws KeyNotFoundException. CheckPoint is public and is called again
 * by the stat edit pop-up after points are spent.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System;

public class ProfileSceneMgr : MonoBehaviour {

    /// <summary>
    /// Keyed by GameObject name and filled by GetSceneAllLabel.
    /// </summary>
    Dictionary<string, UILabel> TextLabelDic = new Dictionary<string, UILabel>();
    Dictionary<string, GameObject> UIElementDic = new Dictionary<string, GameObject>();
    Dictionary<string, GameObject> BtnObj = new Dictionary<string, GameObject>();

    GameObject StatusAble;
    GameObject StatusDisAble;

    GamePopMgr game_pop_mrg;

    public GameObject UiAnchor;

    private PlayerProfileSceneData profileData;

    private GameObject Weapon3dObject;
    private GameObject Weapon3dObject2;

    private WeaponCard UserAceWeaponCard;

    void Start() {
        //----------화면 자동 모드 확인 및 초기화 처리 ------
        Extensions.SetScreenAndAudioController();
        // When no scene is recorded yet, this scene registers itself as USER_PROFILE with
        // placeholder data before reading profile data.
        if(SceneManager.GetCurrentSceneInfo () == SCENE_INFO.NONE)
        {
            SceneManager.SetCurrentScene(SCENE_INFO.USER_PROFILE);
            SceneManager.SetData(SCENE_INFO.USER_PROFILE, "testData");
        }
        profileData = QueryDataManager.playerProfileData;
        WeaponManager.Instance.SetWeaponManager();
		DataManager.MakeSpiriteInfo();
        //----------화면 필수 데이터 세팅-------
        GetUIElementList();

        int LoadCharIdx = 0;

        if (DevSetting.serverType == ServerType.CLIENT_ONNY)
        {
            // In client-only mode the index ignores profileData. Random.Range(0, 100) yields 0 to
            // 99, so 0 to 49 picks 20000 and 50 to 99 picks 30000.
            LoadCharIdx = UnityEngine.Random.Range(0, 100) < 50 ? 20000 : 30000;
        }
        else
        {
            LoadCharIdx = profileData.char_idx;
        }
        GameObject OldObj = null;
        var charInfo = DataManager.charinfoBasicList.Find(obj => obj.index == LoadCharIdx);
        var pivotObj = GameObject.Find("2DChar_Anchor");
        Extensions.Set2DChar( charInfo, ref OldObj, pivotObj);

        //스테이터스 포인트 있을시
        StatusDisAble = GameObject.Find("BT_NonStatus");
        StatusAble = GameObject.Find("BT_Status");
        // CheckPoint uses UIElementDic and both status buttons, so it must stay after
        // GetUIElementList and the two Find calls.
        CheckPoint();

        //버튼 세팅
        RegistBtn();

        game_pop_mrg = FindObjectOfType(typeof(GamePopMgr)) as GamePopMgr;
        game_pop_mrg.SetGamePopMrg();
		
        //UGUI_DEF UI 셋팅
        GetSceneAllLabel();
        // Label filling relies on TextLabelDic, which GetSceneAllLabel builds just before this
        // call.
        UISetScene();
        SetPlayerSpirite();
        SetPlayerWeapon();
        UISetVIP();
        UISetGBWepInfo();

        UISetGrade();
    }
    void GetUIElementList()
    {
        var arrObj = GameObject.FindGameObjectsWithTag("element");
        // Dictionary.Add throws ArgumentException if two tagged elements share a name.
        arrObj.ToList().ForEach(obj => UIElementDic.Add(obj.name, obj));
    }
    void SetPlayerSpirite()
    {
        if (profileData.SpiriteActiveType != SpiritType.None && profileData.spiriteInfo !=null)
        {
            var orbName = Extensions.GetSpiriteNameByType(profileData.SpiriteActiveType, profileData.spiriteInfo);
            var pivot = GameObject.Find("Anchor_Player_Spirits");
            LoadAB.Instance.LoadSpiriteGod(profileData.spiriteInfo.assetBundleName, orbName, pivot);
        }
                
    }

    void GetSceneAllLabel()
    {
        UILabel[] LabelList = FindObjectsOfType(typeof(UILabel)) as UILabel[];
        LabelList.ToList().ForEach(obj =>
                                   {
            // These two label names are left out of the dictionary. For any other repeated name,
            // the first label found is kept and later ones are ignored.
            if (!obj.name.Equals("_chat_Msg_Label_")
                && !obj.name.Equals("show_wep_chat_Info"))
            {
                if (!TextLabelDic.ContainsKey(obj.name))
                {
                    TextLabelDic.Add(obj.name, obj);
                }
            }
        });
    }
    void UISetGrade()
    {
        var sp = UIElementDic["Sprite_Grade"].GetComponent<UISprite>();
        // The sprite comes from the global GPlayer.MyGrade, not from profileData.
        Extensions.SpriteChage(sp, GPlayer.MyGrade);
    }
    void UISetScene()
    {
        // For example, level 12 shows "Lv.12", and a NextLevelRemainExp of 350 shows "350 EXP".
        TextLabelDic["Lv_"].text = string.Format("Lv.{0}", profileData.player_lv);
        TextLabelDic["Exp_"].text = string.Format("{0} EXP", profileData.NextLevelRemainExp);
        TextLabelDic["Msg_Label"].text = profileData.Say;
        TextLabelDic["Name_"].text = profileData.player_name;
        TextLabelDic["Current_Buddy_Label"].text = profileData.cur_friend_cnt.ToString();
        TextLabelDic["Max_Buddy_Label"].text = profileData.max_friend_cnt.ToString();
    }
    void UISetGBWepInfo()
    {
        //전설 무기가 있을시.
        if (QueryDataManager.playerProfileData.GBwepInfo != null)
        {
            // The name table is built before greatitemidx is looked up in it.
            DataManager.MakeGreatBattleWepNameInfo();

            // With a legendary weapon the empty placeholder is hidden; without one, the filled
            // panel is hidden instead.
            UIElementDic["none_Weapon"].SetActive(false);
            UIElementDic["attack"].GetComponent<UILabel>().text = QueryDataManager.playerProfileData.greatitematk.ToString();
            UIElementDic["label_attribute_num"].GetComponent<UILabel>().text = QueryDataManager.playerProfileData.greatitemstatatk.ToString();

            // Find returns null when no name entry has this index.
            UIElementDic["label_swordname"].GetComponent<UILabel>().text = DataManager.GreatBattleWepNameList.Find(obj => obj.index == QueryDataManager.playerProfileData.greatitemidx).name;
            // Exactly one of the three attribute icons is left active. Any status other than 3000
            // or 2000 falls through to the fire icon.
            if (QueryDataManager.playerProfileData.GBwepInfo.status == 3000)//번개
            {
                UIElementDic["attribute_fire"].SetActive(false);
                UIElementDic["attribute_lightning"].SetActive(true);
                UIElementDic["attribute_wind"].SetActive(false);
            }
            else if (QueryDataManager.playerProfileData.GBwepInfo.status == 2000)//바람
            {
                UIElementDic["attribute_fire"].SetActive(false);
                UIElementDic["attribute_lightning"].SetActive(false);
                UIElementDic["attribute_wind"].SetActive(true);
            }
            else//불
            {
                UIElementDic["attribute_fire"].SetActive(true);
                UIElementDic["attribute_lightning"].SetActive(false);
                UIElementDic["attribute_wind"].SetActive(false);
            }

            //전설무기 모델링
            LoadAB.Instance.LoadGBItemIcon(QueryDataManager.playerProfileData.GBwepInfo, UIElementDic["GBItem_Anchor"]);
        }
        else
        {
            UIElementDic["exist_Weapon"].SetActive(false);
        }
    }

	void UISetVIP()
	{
		int cur_vip = QueryDataManager.playerProfileData.curvip;
        // Every element whose name contains "vip_" is hidden except the one named exactly
        // vip_{cur_vip}. With cur_vip 2, for example, vip_2 keeps its state while vip_1 and vip_3
        // are hidden.
        List<string> keys = UIElementDic.Keys.ToList();
        foreach (var key in keys)
        {
            if (key.Contains("vip_"))
            {
                string goKey = string.Format("vip_{0}", cur_vip);
                if (!key.Equals(goKey))
                {
                    UIElementDic[key].SetActive(false);
                }
            }
        }

        if(cur_vip == 0)
        {
            // Level 0 also turns off the effect object found by name. GameObject.Find only finds
            // active objects.
            GameObject eff = GameObject.Find("Vip_Eff");
            eff.SetActive(false);
        }
    }

    public void CheckPoint()
    {
        // Any remaining stat points show the notice and swap in the active status button. Zero or
        // fewer points swap back.
        if (profileData.NewStateCount > 0)
        {
            //이미지 갱신
            UIElementDic["StatusNotice"].SetActive(true);
            StatusDisAble.SetActive(false);
            StatusAble.SetActive(true);
        }
        else
        {
            UIElementDic["StatusNotice"].SetActive(false);
            StatusAble.SetActive(false);
            StatusDisAble.SetActive(true);
        }
    }

    void RegistBtn()
    {
        // Every tagged button gets both a press handler and a click handler. BtnRunAction acts on
        // press-down, and BtnRunActionOnClick acts on click.
        var arrObj = GameObject.FindGameObjectsWithTag("bt_element");
        arrObj.ToList().ForEach(obj =>
        {
            // A duplicate button name makes Add throw.
            BtnObj.Add(obj.name, obj);
            UIEventListener.Get(obj).onPress += BtnRunAction;
            UIEventListener.Get(obj).onClick += BtnRunActionOnClick;
        });

        // The Android back key routes to the same back navigation as BT_BackToMain.
        AppExitForAndroid.SetOnMainBackBtn(MoveBackScene);
    }

    void MakePlayerWeaponCard()
    {
        GameObject TmpCard = Extensions.AddEmptyChildToParentTypeNGUI("PlayerAceWeaponCard", gameObject);
        UserAceWeaponCard = TmpCard.AddComponent<WeaponCard>();
        // Built from profileData's ace weapon fields.
        UserAceWeaponCard.SetWeaponCardInfo(profileData.WeaponInfo.uniq_idx, TmpCard, profileData.Wep_wepKey, profileData.Wep_curLv, profileData.Wep_LimitCount, profileData.Wep_legendry);
    }

    void SetPlayerWeapon()
    {
        MakePlayerWeaponCard();

        if (UserAceWeaponCard != null)
        {
            // Clears the previous models and asks AssetBundleLoader to unload their bundles before
            // loading again.
            Destroy(Weapon3dObject);//기존에 있던건 지워준다.
            Destroy(Weapon3dObject2);//기존에 있던건 지워준다.

            AssetBundleLoader.Instance.UnLoad(UserAceWeaponCard.WeaponBasicInfo.Wep3DName, true);
            AssetBundleLoader.Instance.UnLoad(UserAceWeaponCard.WeaponBasicInfo.Wep3DName_2, true);

            var legendry = UserAceWeaponCard.legendry;

            // Each load gets a callback that stores the created object in its field, which the
            // next call of this method destroys.
            LoadAB.Instance.Set2DCharWepAB(UserAceWeaponCard.WeaponBasicInfo, UserAceWeaponCard.LV, legendry, Weapon3dObject, obj => Weapon3dObject = obj);
            LoadAB.Instance.Set2DCharWepSubAB(UserAceWeaponCard.WeaponBasicInfo,UserAceWeaponCard.LV,legendry, Weapon3dObject2, obj => Weapon3dObject2 = obj);
        }
    }

    void BtnRunActionOnClick(GameObject obj)
    {
        if(obj.name.Equals("BT_Benefits"))
        {
            PlugInManager.Instance.SetWebView(WebViewType.Vip_Info, null);
        }
    }

    void BtnRunAction(GameObject obj, bool isPress)
    {
		// Navigation runs only on the press-down event; the release is ignored.
		if(!isPress)
		{
			return;
		}
		
        // Looked up again on each press.
        var BtnMgr = FindObjectOfType(typeof(BtnSecenLoadManager)) as BtnSecenLoadManager;
        if (obj.name.Equals("BT_Story"))
		{
            MoveSceneCtrl.Instance.ReqSceneMoveOutAni(SCENE_INFO.PLAYED_STORY_VIEW,BtnMgr.PlayListOutAnimation);
        }
		else if (obj.name.Equals("BT_CheerHistory"))
		{
            MoveSceneCtrl.Instance.ReqSceneMoveOutAni(SCENE_INFO.CHEERHISTORY, BtnMgr.PlayListOutAnimation);
        }
		else if (obj.name.Equals("BT_BackToMain"))
		{
            MoveBackScene();
		}
		else if (obj.name.Equals("BtnCharChange"))
		{
			MoveSceneCtrl.Instance.ReqSceneMove(SCENE_INFO.CHAR_SELECT);
		}
    }

    /// <summary>
    /// Shared by the BT_BackToMain button and the Android back key. It passes null to
    /// BtnSecenLoadManager.MoveBackScene.
    /// </summary>
    void MoveBackScene()
    {
        var BtnMgr = FindObjectOfType(typeof(BtnSecenLoadManager)) as BtnSecenLoadManager;
        BtnMgr.MoveBackScene(null);
    }
}
