/*
 * Shows another player's profile screen and runs the friend actions that can be taken from it.
 * Start loads the character and spirit tables and draws the friend's 2D character. It then
 * collects every object tagged "element" into name-keyed dictionaries, fills sample data in
 * CLIENT_ONNY mode, and fills labels, weapon models and the great-battle weapon panel from
 * QueryDataManager.friendProfileData. Button presses are routed by object name through OnClickBtn
 * to request builders that send the friend's key to the server. Each response listener reads the
 * status code, shows a message and redraws the button group through UISetFriendState, while
 * confirmation popups are kept in fields so a later show or response can destroy them.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using SimpleJSON;
using System.Linq;
using System.Runtime.InteropServices;

/// <summary>
/// Scene component for the friend profile; all state lives in the fields below and is filled once
/// in Start.
/// </summary>
public class FriendProfile : MonoBehaviour
{
    /// <summary>
    /// char_anchor, UI_User_Profile_01 and ToHide are hidden while the like-message editor is open;
    /// the cancel and success paths reactivate only char_anchor and UI_User_Profile_01.
    /// </summary>
    public  GameObject char_anchor;
    public GameObject UI_User_Profile_01;
    public GameObject ToHide;
    /// <summary>
    /// Cached in UISet from QueryDataManager.friendProfileData and read by every request builder;
    /// the accept and cancel listeners write new friend counts and isMyFriendMax into it.
    /// </summary>
    FirendListData friendProfileData;
    /// <summary>
    /// Filled by GetUIElementList keyed by GameObject name and read only by UISetGBWepInfo.
    /// </summary>
    Dictionary<string, GameObject> UIElementDic = new Dictionary<string, GameObject>();

    /// <summary>
    /// Main and sub weapon objects from the last SetCharWeapon call, assigned by the LoadAB
    /// callbacks and destroyed before the next load.
    /// </summary>
    GameObject Weapon3dObject = null;
    GameObject Weapon3dObject2 = null;
    /// <summary>
    /// A second name-keyed lookup of the same tagged objects, built in UISet and used by all other
    /// UI code in this class.
    /// </summary>
    Dictionary<string, GameObject> SceneDic = new Dictionary<string, GameObject>();
    /// <summary>
    /// One reference per confirmation popup kind: the show method destroys an existing instance
    /// before creating a new one, and the matching response listener or No handler destroys it.
    /// </summary>
    GameObject FriendWaitingRejectPop;
    GameObject FriendReqCanclePop;
    GameObject FriendCanclePop;

    /// <summary>
    /// Like-message editor instance, parented to LobbyPopupAnchor and destroyed after a successful
    /// send.
    /// </summary>
    GameObject Edit_Message_Popup;
    public GameObject LobbyPopupAnchor;

    private void Start()
    {
        // Order matters: DataManager.MakeCharInfo has to fill charinfoBasicList before the Find
        // below, and SetTestData has to run before UISet because UISet dereferences
        // QueryDataManager.friendProfileData.
        Extensions.SetScreenAndAudioController();
        WeaponManager.Instance.SetWeaponManager();
        DataManager.MakeCharInfo();
        DataManager.MakeSpiriteInfo();
        
        GameObject anchor = null;
        int LoadCharIdx = 0;
        // In CLIENT_ONNY mode the profile may still be null here, so the index is chosen at random
        // instead: Random.Range(0, 100) yields 0 to 99, so 0 to 49 picks 20000 and 50 to 99 picks
        // 30000, an even split.
        if (DevSetting.serverType == ServerType.CLIENT_ONNY)
        {
            LoadCharIdx = UnityEngine.Random.Range(0, 100) < 50 ? 20000 : 30000;
        }
        else
        {
            LoadCharIdx = QueryDataManager.friendProfileData.char_idx;
        }
        CharacterInfoSheet charinfo = DataManager.charinfoBasicList.Find(obj => obj.index == LoadCharIdx);

        // The 2D character goes under the scene object named 2DChar_Anchor; anchor is passed by
        // ref so Set2DChar can assign it.
        GameObject parent = GameObject.Find("2DChar_Anchor");
        Extensions.Set2DChar(charinfo, ref anchor, parent);

        // Built before any element is hidden, because only active objects can be found by tag.
        GetUIElementList();
        if (DevSetting.serverType == ServerType.CLIENT_ONNY)
        {
            SetTestData();
        }
        // UISet runs before UISetGBWepInfo; both read the same profile data but use different
        // dictionaries.
        UISet();
        UISetGBWepInfo();
    }

    void GetUIElementList()
    {
        // FindGameObjectsWithTag returns only active objects, so every element must be active when
        // Start runs, and Dictionary.Add throws on a repeated key, so tagged objects need unique
        // names.
        GameObject[] objects = GameObject.FindGameObjectsWithTag("element");       
        List<GameObject> SceneList = objects.ToList<GameObject>();
        SceneList.ForEach(obj =>
        {
            UIElementDic.Add(obj.name, obj);
        });
    }
    /// <summary>
    /// Fills the great-battle weapon panel. With GBwepInfo present it hides none_Weapon and sets
    /// attack, attribute value, name, attribute icon and item icon; with no GBwepInfo it hides
    /// exist_Weapon instead, so exactly one of the two groups is turned off.
    /// </summary>
    void UISetGBWepInfo()
    {
        //만약 값을 가지고 있으면
        if (QueryDataManager.friendProfileData.GBwepInfo != null)
        {
            // Has to run before GreatBattleWepNameList is searched; the found entry's name is used
            // directly, so greatitemidx must match an entry in that list.
            DataManager.MakeGreatBattleWepNameInfo();
            //활성화시킨다.
            UIElementDic["none_Weapon"].SetActive(false);

            //어택
            UIElementDic["attack"].GetComponent<UILabel>().text = QueryDataManager.friendProfileData.greatitematk.ToString();

            //어트리뷰션
            UIElementDic["label_attribute_num"].GetComponent<UILabel>().text = QueryDataManager.friendProfileData.greatitemstatatk.ToString();

            //이름
            UIElementDic["label_swordname"].GetComponent<UILabel>().text = DataManager.GreatBattleWepNameList.Find(obj => obj.index == QueryDataManager.friendProfileData.greatitemidx).name;

            //어트리뷰트
            //만약 1이면 번개           [상태 : 1 번개 2 바람 3 불 
            if (QueryDataManager.friendProfileData.GBwepInfo.status == 3000)
            {
                // A status of 3000 shows only the lightning icon and 2000 only wind; any other
                // value, including 0, falls to fire. Each branch sets all three icons, so no
                // earlier state carries over.
                UIElementDic["attribute_fire"].SetActive(false);
                UIElementDic["attribute_lightning"].SetActive(true);
                UIElementDic["attribute_wind"].SetActive(false);
            }
            //2이면 바람
            else if (QueryDataManager.friendProfileData.GBwepInfo.status == 2000)
            {
                UIElementDic["attribute_fire"].SetActive(false);
                UIElementDic["attribute_lightning"].SetActive(false);
                UIElementDic["attribute_wind"].SetActive(true);
            }
            //3이면 불
            else
            {
                UIElementDic["attribute_fire"].SetActive(true);
                UIElementDic["attribute_lightning"].SetActive(false);
                UIElementDic["attribute_wind"].SetActive(false);
            }

            //ab를 불러와서 아이콘을 set해준다.
            LoadAB.Instance.LoadGBItemIcon(QueryDataManager.friendProfileData.GBwepInfo, UIElementDic["GBItem_Anchor"]);
        }
        else
        {
            //비활성화 시킨다.
            UIElementDic["exist_Weapon"].SetActive(false);
        }
    }

    /// <summary>
    /// Fills sample data only when no profile has been supplied, so real data is never overwritten.
    /// </summary>
    void SetTestData()
    {
        if (QueryDataManager.friendProfileData == null)
        {
            int[] chartypes = new int[30] { 20000, 30000, 40000, 50000, 60000, 20000, 30000, 40000, 50000, 60000, 20000, 30000, 40000, 50000, 60000,
                                            20000, 30000, 40000, 50000, 60000, 20000, 30000, 40000, 50000, 60000, 20000, 30000, 40000, 50000, 60000  };

            string[] nickName = new string[30] { "KingL", "봉숙이", "ALRIVEX", "두꺼비아빠", "里德猎人", "Hellow", "CloverTable", "개뿌꾸", "뚜벅이", "다잡아",
                                                 "鋼の男", "레이드헌터?", "꼬꼬마헌터", "钢人", "아빠도헌터", "굿모닝몬스터!", "~(@.@)/~", "순삭가이", "초월체 순둥이", "헐렁헐렁",
                                                 "レイドハンター", "里德猎人", "獸王", "鋼人。", "앗남자다!", "GSTAR화이팅", "ALRIVEX최고!", "어머나?", "달려라", "몹도아파요."};

            int[] level = new int[60] { 10, 5, 3, 15, 20, 21, 50, 60, 80, 99,
                                        100, 5, 10, 20, 56, 66, 44, 32, 19, 23,
                                        10, 5, 3, 15, 20, 21, 50, 60, 80, 99,
                                        100, 5, 10, 20, 56, 66, 44, 32, 19, 23,
                                        10, 5, 3, 15, 20, 21, 50, 60, 80, 99,
                                        100, 5, 10, 20, 56, 66, 44, 32, 19, 23  };

            string[] say = new string[30] { "어서와!레이드헌터가 곧 출시할거야!", "달려볼까요??", "Yd온라인은 처음이지?", "뽀하하하", "지스타~!!?",
                                            "스테미너 빨리차는방법좀!!", "안녕하세요.^^/", "어쩐지 난 니가 싫더라...?", "레이드헌터는 처음이지?", "공성전 3번탑에 몰빵합시다!!우와와와!!",
                                            "와시쟈!!", "공성 선봉대장은 이몸이 접수해주마!!", "친구 분들 화이팅!", "위에님 바보!!", "あなたは最高です。",
                                            "你是最好的。", "언제 출시해요?", "12월 중순쯤에 나온데요↑.","大好きです", "어쩐지...난..말야..",
                                            "6성무기를!!달라!!", "같이 나누어 먹어보아요! ㅠㅠ", "친추 ID : ADS23  꼭 넣어주삼!", "@(=_★)※☆○●◎◎◇◆□△♥♤",
                                            "♬⊙◐▨☎†↖", "SSS급만 친추!", "쿠쿠 난 최고의 무기 컬렉터!", "후후후후후후후", "몬스터왕자!!", "딜좀넣어주세요ㅠㅠ"};

            int[] intimacy = new int[30] { 15, 20, 15, 5, 30, 15, 18, 20, 30, 21,
                                           15, 20, 15, 5, 30, 15, 18, 20, 30, 21,
                                           15, 20, 15, 5, 30, 15, 18, 20, 30, 21     };
            int highfriend_say = 30;

            string[] lastlogin = new string[30] { "오늘", "1일전", "2일전", "3일전", "1개월 전",
                                                  "오늘", "1일전", "2일전", "3일전", "1개월 전",
                                                  "오늘", "1일전", "2일전", "3일전", "1개월 전",
                                                  "오늘", "1일전", "2일전", "3일전", "1개월 전",
                                                  "오늘", "1일전", "2일전", "3일전", "1개월 전",
                                                  "오늘", "1일전", "2일전", "3일전", "1개월 전" };

            FriendShip[] friendship = new FriendShip[30] { FriendShip.LOW, FriendShip.VERY_LOW, FriendShip.NORMAL, FriendShip.HIGH, FriendShip.VERY_HIGH,
                                                           FriendShip.LOW, FriendShip.VERY_LOW, FriendShip.NORMAL, FriendShip.HIGH, FriendShip.VERY_HIGH,
                                                           FriendShip.LOW, FriendShip.VERY_LOW, FriendShip.NORMAL, FriendShip.HIGH, FriendShip.VERY_HIGH,
                                                           FriendShip.LOW, FriendShip.VERY_LOW, FriendShip.NORMAL, FriendShip.HIGH, FriendShip.VERY_HIGH,
                                                           FriendShip.LOW, FriendShip.VERY_LOW, FriendShip.NORMAL, FriendShip.HIGH, FriendShip.VERY_HIGH,
                                                           FriendShip.LOW, FriendShip.VERY_LOW, FriendShip.NORMAL, FriendShip.HIGH, FriendShip.VERY_HIGH  };

            string[] nowlogin = new string[30] { "12/31 12:59", "12/31 12:59", "12/31 12:59", "12/31 12:59", "12/31 12:59",
                                                 "12/31 12:59", "12/31 12:59", "12/31 12:59", "12/31 12:59", "12/31 12:59",
                                                 "12/31 12:59", "12/31 12:59", "12/31 12:59", "12/31 12:59", "12/31 12:59",
                                                 "12/31 12:59", "12/31 12:59", "12/31 12:59", "12/31 12:59", "12/31 12:59",
                                                 "12/31 12:59", "12/31 12:59", "12/31 12:59", "12/31 12:59", "12/31 12:59",
                                                 "12/31 12:59", "12/31 12:59", "12/31 12:59", "12/31 12:59", "12/31 12:59" };

            int[] titleIds = new int[30] { 50000, 50001, 50002, 50003, 50004, 50005, 50006, 50007, 50008, 50009,
                                           50010, 50011, 50012, 50013, 50000, 50000, 50001, 50002, 50003, 50004,
                                           50005, 50006, 50007, 50008, 50009, 50010, 50011, 50012, 50013, 50000 };

            SpiritType[] spiritGods = new SpiritType[30] { SpiritType.Fire, SpiritType.Sunder, SpiritType.Wind, SpiritType.Fire, SpiritType.Sunder,
                                                           SpiritType.Fire, SpiritType.Sunder, SpiritType.Wind, SpiritType.Fire, SpiritType.Sunder,
                                                           SpiritType.Fire, SpiritType.Sunder, SpiritType.Wind, SpiritType.Fire, SpiritType.Sunder,
                                                           SpiritType.Fire, SpiritType.Sunder, SpiritType.Wind, SpiritType.Fire, SpiritType.Sunder,
                                                           SpiritType.Fire, SpiritType.Sunder, SpiritType.Wind, SpiritType.Fire, SpiritType.Sunder,
                                                           SpiritType.Fire, SpiritType.Sunder, SpiritType.Wind, SpiritType.Fire, SpiritType.Sunder,};


            // ranStr stays 0, so the first entry of each sample array is used.
            int ranStr = 0;

            // The character table is built again here; getWeaponInfoRandom supplies a weapon
            // unique index for the sample profile.
            DataManager.MakeCharInfo();
            int wep_idx = WeaponManager.Instance.getWeaponInfoRandom().uniq_idx;
            // Random.Range with int bounds excludes the upper bound, so object_idx is 1 to 99.
            int object_idx = UnityEngine.Random.Range(1, 100);

            // The sample profile is in the WE_ARE_FRIEND state, so UISet will show the friend
            // button group and its rating labels.
            QueryDataManager.friendProfileData = new FirendListData(1000, 20, 30, wep_idx,
                  chartypes[ranStr], nickName[ranStr], level[ranStr], say[ranStr], intimacy[ranStr], highfriend_say, lastlogin[ranStr], friendship[ranStr], FriendState.WE_ARE_FRIEND, titleIds[ranStr], (int)spiritGods[ranStr], true, object_idx);
        }
    }
        
    /// <summary>
    /// Reads the profile once into friendProfileData, rebuilds the name lookup into SceneDic, sets
    /// the button group and labels, and wires each listed button to OnClickBtn through NGUI's
    /// UIEventListener. It must run once per scene: a second call would throw on the duplicate
    /// keys.
    /// </summary>
    void UISet()
    {
        friendProfileData = QueryDataManager.friendProfileData;
        GameObject[] objects = GameObject.FindGameObjectsWithTag("element");
        List<GameObject> SceneList = objects.ToList<GameObject>();
        SceneList.ForEach(obj =>
        {            
            SceneDic.Add(obj.name, obj);
        });

        // The button group is chosen before the text labels are filled; UISetFriendState also
        // fills the rating and last-play labels for friends.
        UISetFriendState(friendProfileData.friendState);
        SceneDic["PlayerLv"].GetComponent<UILabel>().text = string.Format("Lv. {0}", friendProfileData.player_lv);
        SceneDic["PlayerName"].GetComponent<UILabel>().text = friendProfileData.player_name;
        SceneDic["SayLable"].GetComponent<UILabel>().text = friendProfileData.Say;
        SetFriendCountLabel();
        // All buttons share one handler, and OnClickBtn tells them apart by GameObject name, so
        // the switch labels must match these object names.
        UIEventListener.Get(SceneDic["BT_BACK"]).onPress += OnClickBtn;

        UIEventListener.Get(SceneDic["BT_BuddyCancel"]).onPress += OnClickBtn;
        UIEventListener.Get(SceneDic["BT_Like_WeAre"]).onPress += OnClickBtn;

        UIEventListener.Get(SceneDic["BT_BuddyRequest"]).onPress += OnClickBtn;
        UIEventListener.Get(SceneDic["BT_Like_Idle"]).onPress += OnClickBtn;

        UIEventListener.Get(SceneDic["BT_BuddyRequestCancel"]).onPress += OnClickBtn;
        UIEventListener.Get(SceneDic["BT_Like_Offer"]).onPress += OnClickBtn;

        UIEventListener.Get(SceneDic["BT_BuddyConfirm"]).onPress += OnClickBtn;

        UIEventListener.Get(SceneDic["BT_BuddyWaitingCancel"]).onPress += OnClickBtn;

        // The Android back button runs the same MoveBackScene as BT_BACK.
        AppExitForAndroid.SetOnMainBackBtn(MoveBackScene);

        SetCharWeapon();

        // The spirit model is loaded only when an active type is set and its info exists; the name
        // is resolved from both, and the asset bundle is parented to Anchor_Player_Spirits.
        if (friendProfileData.SpiriteActiveType != SpiritType.None)
        {
            if (friendProfileData.spiriteInfo != null)
            {
                string godName = Extensions.GetSpiriteNameByType(friendProfileData.SpiriteActiveType, friendProfileData.spiriteInfo);
                LoadAB.Instance.LoadSpiriteGod(friendProfileData.spiriteInfo.assetBundleName, godName, SceneDic["Anchor_Player_Spirits"]);
            }
        }
    }
    
    /// <summary>
    /// Used at setup and again after the accept or cancel responses update the counts.
    /// </summary>
    void SetFriendCountLabel()
    {
        SceneDic["cur_friend_cnt"].GetComponent<UILabel>().text = friendProfileData.cur_friend_cnt.ToString();
        SceneDic["max_friend_cnt"].GetComponent<UILabel>().text = friendProfileData.max_friend_cnt.ToString();
    }

    /// <summary>
    /// Destroys the previous weapon objects first so repeated calls leave no stale models; both
    /// loads take the same weapon, level and legendary flag, and their callbacks store the created
    /// objects in the fields.
    /// </summary>
    void SetCharWeapon()
    {
        DestroyObject(Weapon3dObject);
        DestroyObject(Weapon3dObject2);
        Weapon weaponInfo = friendProfileData.WeaponInfo;
        LoadAB.Instance.Set2DCharWepAB(weaponInfo, friendProfileData.wepLv, friendProfileData.isWepLegendry, Weapon3dObject, (obj) =>
        {
            this.Weapon3dObject = obj;
        });
        LoadAB.Instance.Set2DCharWepSubAB(weaponInfo, friendProfileData.wepLv, friendProfileData.isWepLegendry, Weapon3dObject2, (obj) =>{
            this.Weapon3dObject2 = obj;
        });
        // Tags the main weapon object, as held after both load calls return, with the weapon's
        // unique index.
        ItemStorage itemStroage = Weapon3dObject.AddComponent<ItemStorage>();
        itemStroage.Unique_idx = weaponInfo.uniq_idx;
    }

    /// <summary>
    /// Hides all four button groups and the buddy status panel, then shows the group for the given
    /// state; a state other than the four handled leaves everything hidden.
    /// </summary>
    void UISetFriendState(FriendState _friendState)
    {
        SceneDic["Anchor_BT_IdleFriend"].SetActive(false);
        SceneDic["Anchor_BT_OfferFriend"].SetActive(false);
        SceneDic["Anchor_BT_WaitingFriend"].SetActive(false);
        SceneDic["Anchor_BT_WeAreFriend"].SetActive(false);
        SceneDic["Anchor_BuddyStatus"].SetActive(false);

        if (_friendState == FriendState.WE_ARE_FRIEND)
        {
            SceneDic["Anchor_BT_WeAreFriend"].SetActive(true);
            SceneDic["Anchor_BuddyStatus"].SetActive(true);

            string[] str = { "0", "1", "2", "3", "4" };
            str[0] = EtcTextManager.GetEtcText(InfoText.LABEL_249);
            str[1] = EtcTextManager.GetEtcText(InfoText.LABEL_250);
            str[2] = EtcTextManager.GetEtcText(InfoText.LABEL_251);
            str[3] = EtcTextManager.GetEtcText(InfoText.LABEL_252);
            str[4] = EtcTextManager.GetEtcText(InfoText.LABEL_253);
            // The rating's int value indexes the five labels and must be 0 to 4. For a rating of 2
            // the label is LABEL_251 and the sprite is 3_Buddy, because sprite names start at 1.
            int idx = (int)friendProfileData.friendRating;
            SceneDic["FriendShipLabel"].GetComponent<UILabel>().text = str[idx];

            int spr_index = ((int)friendProfileData.friendRating) + 1;
            string spr_str = string.Format("{0}_Buddy", spr_index);
            UISprite spr = SceneDic["FriendShipSpr"].GetComponent<UISprite>();
            Extensions.SpriteChage(spr, spr_str);

            SceneDic["LastPlay"].GetComponent<UILabel>().text = friendProfileData.lastPlay;
            
        }
        else if (_friendState == FriendState.IDLE_FRIEND)
        {
            SceneDic["Anchor_BT_IdleFriend"].SetActive(true);

            //최대 친구 수 넘으면 친추 못함
            if (friendProfileData.isMyFriendMax)
            {
                // When the viewer's friend list is full the request button is disabled;
                // ReqListenerFriendCancle clears isMyFriendMax before redrawing, so this does not
                // apply after a removal.
                SceneDic["BT_BuddyRequest"].GetComponent<UIButton>().isEnabled = false;
            }
        }
        else if (_friendState == FriendState.OFFER_FRIEND)
        {            
            SceneDic["Anchor_BT_OfferFriend"].SetActive(true);
        }
        else if (_friendState == FriendState.WAITING_FRIEND)
        {            
            SceneDic["Anchor_BT_WaitingFriend"].SetActive(true);
        }
    }

    /// <summary>
    /// Same layout as the WE_ARE_FRIEND branch of UISetFriendState, but the rating shown is
    /// FriendShip.NORMAL rather than the stored friendRating, and friendProfileData.friendState is
    /// left as it was.
    /// </summary>
    void UISetFriendStateNowFriend()
    {
        SceneDic["Anchor_BT_IdleFriend"].SetActive(false);
        SceneDic["Anchor_BT_OfferFriend"].SetActive(false);
        SceneDic["Anchor_BT_WaitingFriend"].SetActive(false);
        SceneDic["Anchor_BT_WeAreFriend"].SetActive(false);
        SceneDic["Anchor_BuddyStatus"].SetActive(false);

        SceneDic["Anchor_BT_WeAreFriend"].SetActive(true);
        SceneDic["Anchor_BuddyStatus"].SetActive(true);

        string[] str = { "0", "1", "2", "3", "4" };
        str[0] = EtcTextManager.GetEtcText(InfoText.LABEL_249);
        str[1] = EtcTextManager.GetEtcText(InfoText.LABEL_250);
        str[2] = EtcTextManager.GetEtcText(InfoText.LABEL_251);
        str[3] = EtcTextManager.GetEtcText(InfoText.LABEL_252);
        str[4] = EtcTextManager.GetEtcText(InfoText.LABEL_253);
        int idx = (int)FriendShip.NORMAL;
        SceneDic["FriendShipLabel"].GetComponent<UILabel>().text = str[idx];

        // With the int value of NORMAL as n, the sprite is named (n+1)_Buddy, the same rule
        // UISetFriendState uses.
        int spr_index = ((int)FriendShip.NORMAL) + 1;
        string spr_str = string.Format("{0}_Buddy", spr_index);
        UISprite spr = SceneDic["FriendShipSpr"].GetComponent<UISprite>();
        Extensions.SpriteChage(spr, spr_str);

        SceneDic["LastPlay"].GetComponent<UILabel>().text = friendProfileData.lastPlay;
    }
    
    void OnClickBtn(GameObject obj, bool isPress)
    {
        // onPress fires on both press and release; returning on release makes each tap act once,
        // on press down.
        if (!isPress)
        {
            return;
        }


        String objName = obj.name;

        switch (objName)
        {
            case "BT_BuddyCancel":             
                ShowFriendCanclePop();
                break;

            // The three like buttons, one per button group, open the same like-message editor.
            case "BT_Like_Offer":                  
            case "BT_Like_Idle":
            case "BT_Like_WeAre":               
                OnLikeMessagePop();
                break;

            case "BT_BuddyRequest":          
                FriendReq();
                break;

            case "BT_BuddyRequestCancel":
                ShowFriendReqCanclePop();
                break;

            case "BT_BuddyWaitingCancel":
                ShowFriendWaitingRejectPop();
                break;

            case "BT_BuddyConfirm":
                FriendAcceptance();
                break;

            case "BT_BACK":
                MoveBackScene();
                break;
        }
    }

    void MoveBackScene()
    {
        // A BtnSecenLoadManager has to be present in the loaded scene, because the found object is
        // used without a check.
        BtnSecenLoadManager loadManager = GameObject.FindObjectOfType(typeof(BtnSecenLoadManager)) as BtnSecenLoadManager;
        loadManager.MoveBackScene(null);
    }
        
    //친구 수락 --------------------------------------------------------
    void FriendAcceptance()
    {
        // Each request follows one pattern: the friend's unique index becomes the friendkey field,
        // MakeProtocol.MakeData packs it for the protocol id, and SimpleConnecter sends it with a
        // listener that receives the response text.
        JSONClass jsonData = new JSONClass();
        string trgUid = friendProfileData.friend_uniqe_idx.ToString();

        jsonData.Add("friendkey", trgUid);
        
        WWWForm sendData = MakeProtocol.MakeData(HttpProtocol.Friend_Waiting_Acceptance_Req, jsonData);
        SimpleConnecter.Instance.ReqSeverMsg(HttpProtocol.Friend_Waiting_Acceptance_Req, ReqListenerFriendAcceptanceReq, sendData, true, false);        
    }
    /// <summary>
    /// Status 100 means accepted; 400, 401 and 402 fall back to the non-friend layout, and any
    /// other status changes nothing on screen.
    /// </summary>
    void ReqListenerFriendAcceptanceReq(string wwwText)
    {
        JSONNode rev = Extensions.GetJSJONData(wwwText);

        int revStatus = Extensions.GetRevStatus(rev);
        
        if (revStatus == 100)
        {
            // In CLIENT_ONNY mode the counts are not read from the response, so the labels are
            // redrawn with the existing values.
            if(DevSetting.serverType == ServerType.CLIENT_ONNY)
            {
                
            }
            else
            {
                //친구 수 갱신
                int curFriendCnt = rev["data"]["curfriendcnt"].AsInt;
                int curMaxFriendCnt = rev["data"]["curmaxfriendcnt"].AsInt;
                friendProfileData.cur_friend_cnt = curFriendCnt;
                friendProfileData.max_friend_cnt = curMaxFriendCnt;
            }
            
            SetFriendCountLabel();
            //친구가 되었습니다.
            Extensions.SetPopToSetMessage(InfoText.WE_ARE_FRIEND_CONFIRM, MSG_POP_TYPE.info);
            // Switches to the friend layout with the NORMAL rating rather than redrawing from
            // friendState.
            UISetFriendStateNowFriend();
        }
        else if (revStatus == 400 || revStatus == 401 || revStatus == 402)
        {
            //친구가 실패했습니다. 
            Extensions.SetPopToSetMessage(InfoText.WE_CAN_NOT_FRIEND_CONFIRM, MSG_POP_TYPE.Warning);
            UISetFriendState(FriendState.IDLE_FRIEND);
        }        
    }
    //친구 대기 거절--------------------------------------------------------
    void ShowFriendWaitingRejectPop()
    {
        // Only one reject popup is kept: an old one is destroyed before a new one is created.
        if (FriendWaitingRejectPop != null)
        {
            DestroyObject(FriendWaitingRejectPop);
        }

        FriendWaitingRejectPop = Extensions.AddChildToParentTypeNGUI("Prefabs/Pops/CommYesNoMsgPop", PopUpSeq.seq_2);
        FriendWaitingRejectPop.GetComponent<YesNoMsgPop>().SetMsgPop(EtcTextManager.GetEtcText(InfoText.QUESTION_FIREND_WAIT_REJECT), FriendWaitingRejectBtnYes, FriendFriendWaitingRejectBtnNo,SoundNameExtern.click_equip,SoundNameExtern.click_clear);
        // Registers the popup with the Android back-button handling so back closes it.
        AppExitForAndroid.SetOnBackPopBtnGameObject(FriendWaitingRejectPop);
    }
    void FriendWaitingRejectBtnYes()
    {
        JSONClass jsonData = new JSONClass();
        string trgUid = friendProfileData.friend_uniqe_idx.ToString();
        jsonData.Add("friendkey", trgUid);
        WWWForm sendData = MakeProtocol.MakeData(HttpProtocol.Friend_Waiting_Reject_Req, jsonData);
        SimpleConnecter.Instance.ReqSeverMsg(HttpProtocol.Friend_Waiting_Reject_Req, ReqListenerFriendWaitingReject, sendData, true);

    }
    /// <summary>
    /// The popup is destroyed whatever the status; only status 100 changes the layout, back to the
    /// non-friend buttons.
    /// </summary>
    void ReqListenerFriendWaitingReject(string wwwText)
    {       
        JSONNode rev = Extensions.GetJSJONData(wwwText);
        int revStatus = Extensions.GetRevStatus(rev);
        DestroyObject(FriendWaitingRejectPop);

        if (revStatus == 100)
        {
            //거절 했습니다.
            Extensions.SetPopToSetMessage(InfoText.CONFIRM_FIREND_WAIT_REJECT, MSG_POP_TYPE.info);
            UISetFriendState(FriendState.IDLE_FRIEND);
        }
        else
        {
        }
    }
    /// <summary>
    /// No only closes the popup; nothing is sent.
    /// </summary>
    void FriendFriendWaitingRejectBtnNo()
    {
        DestroyObject(FriendWaitingRejectPop);
    }
    //친구 요청 취소 --------------------------------------------------------
    void ShowFriendReqCanclePop()
    {
        if (FriendReqCanclePop != null)
        {
            DestroyObject(FriendReqCanclePop);
        }

        FriendReqCanclePop = Extensions.AddChildToParentTypeNGUI("Prefabs/Pops/CommYesNoMsgPop", PopUpSeq.seq_2);
        FriendReqCanclePop.GetComponent<YesNoMsgPop>().SetMsgPop(EtcTextManager.GetEtcText(InfoText.QUESTION_FRIEND_REQ_CANCLE), FriendReqCancleBtnYes, FriendCancleReqBtnNo, SoundNameExtern.click_equip, SoundNameExtern.click_clear);
        AppExitForAndroid.SetOnBackPopBtnGameObject(FriendReqCanclePop);
    }
    /// <summary>
    /// Same request pattern as FriendAcceptance, with the Friend_Req_Cancle protocol.
    /// </summary>
    void FriendReqCancleBtnYes()
    {
        JSONClass jsonData = new JSONClass();
        string trgUid = friendProfileData.friend_uniqe_idx.ToString();

        jsonData.Add("friendkey", trgUid);        
        WWWForm sendData = MakeProtocol.MakeData(HttpProtocol.Friend_Req_Cancle, jsonData);
        SimpleConnecter.Instance.ReqSeverMsg(HttpProtocol.Friend_Req_Cancle, ReqListenerFriendReqCancle, sendData, true);
    }
    /// <summary>
    /// As with reject, the popup is destroyed regardless of the outcome; on success the layout
    /// returns to the request buttons.
    /// </summary>
    void ReqListenerFriendReqCancle(string wwwText)
    {        
        JSONNode rev = Extensions.GetJSJONData(wwwText);
        int revStatus = Extensions.GetRevStatus(rev);
        DestroyObject(FriendReqCanclePop);

        if (revStatus == 100)
        {
            Extensions.SetPopToSetMessage(InfoText.FIREND_REQ_CANCLE_CONFORM, MSG_POP_TYPE.info);
            UISetFriendState(FriendState.IDLE_FRIEND);
        }
    }
    void FriendCancleReqBtnNo()
    {
        DestroyObject(FriendReqCanclePop);
    }
    //친구 요청--------------------------------------------------------
    void FriendReq()
    {
        // Sent straight from the button, with no confirmation popup.
        JSONClass jsonData = new JSONClass();
        string trgUid = friendProfileData.friend_uniqe_idx.ToString();

        jsonData.Add("friendkey", trgUid);
        WWWForm sendData = MakeProtocol.MakeData(HttpProtocol.Firend_Req_Req, jsonData);
        SimpleConnecter.Instance.ReqSeverMsg(HttpProtocol.Firend_Req_Req, ReqListenerFriendReq, sendData, true);
    }

    /// <summary>
    /// Status 100 switches to the OFFER_FRIEND group; 400, 401 and 402 each show their own warning
    /// and keep the current layout, and other statuses do nothing.
    /// </summary>
    void ReqListenerFriendReq(string wwwText)
    {
        JSONNode rev = Extensions.GetJSJONData(wwwText);

        int revStatus = Extensions.GetRevStatus(rev);

        if(revStatus == 100)
        {
            Extensions.SetPopToSetMessage(InfoText.SEND_FRIEND_REQ, MSG_POP_TYPE.info);
            UISetFriendState(FriendState.OFFER_FRIEND);
        }
        else if(revStatus == 400)
        {
            //요청자 친구 초과
            Extensions.SetPopToSetMessage(InfoText.WARNING_FRIEND_IS_MAX, MSG_POP_TYPE.Warning);            
        }
        else if(revStatus == 401)
        {
            Extensions.SetPopToSetMessage(InfoText.WARNING_MY_FRIEND_IS_MAX, MSG_POP_TYPE.Warning);
        }
        else if(revStatus == 402)
        {
            //잘못되거나 없는 친구
            Extensions.SetPopToSetMessage(InfoText.LABEL_FRIEND_INVITE_ERR_NOT_EXIST_FRIEND, MSG_POP_TYPE.Warning);
        }
    }

    //친구 해제--------------------------------------------------------
    void ShowFriendCanclePop()
    {
        // Same single-instance handling as the other confirmation popups.
        if (FriendCanclePop != null)
        {
            DestroyObject(FriendCanclePop);
        }

        FriendCanclePop = Extensions.AddChildToParentTypeNGUI("Prefabs/Pops/CommYesNoMsgPop", PopUpSeq.seq_2);
        FriendCanclePop.GetComponent<YesNoMsgPop>().SetMsgPop(EtcTextManager.GetEtcText(InfoText.QUESTION_FRIEND_CANCLE), FriendCancleBtnYes, FriendCancleBtnNo, SoundNameExtern.click_equip, SoundNameExtern.click_clear);
        AppExitForAndroid.SetOnBackPopBtnGameObject(FriendCanclePop);

    }
    void FriendCancleBtnYes()
    {
        JSONClass jsonData = new JSONClass();
        string trgUid = friendProfileData.friend_uniqe_idx.ToString();

        jsonData.Add("friendkey", trgUid);        
        WWWForm sendData = MakeProtocol.MakeData(HttpProtocol.Firend_Cancle_Req, jsonData);
        SimpleConnecter.Instance.ReqSeverMsg(HttpProtocol.Firend_Cancle_Req, ReqListenerFriendCancle, sendData, true);
    }
    /// <summary>
    /// On success the counts come from the response except in CLIENT_ONNY mode. Status 400 also
    /// returns to the non-friend layout, while 401 only warns and leaves the friend layout in
    /// place.
    /// </summary>
    void ReqListenerFriendCancle(string wwwText)
    {        
        JSONNode rev = Extensions.GetJSJONData(wwwText);
        int revStatus = Extensions.GetRevStatus(rev);
        DestroyObject(FriendCanclePop);

        if (revStatus == 100)
        {
            if (DevSetting.serverType == ServerType.CLIENT_ONNY)
            {
                
            }
            else
            {
                //친구 수
                int curFriendCnt = rev["data"]["curfriendcnt"].AsInt;
                int curMaxFriendCnt = rev["data"]["curmaxfriendcnt"].AsInt;
                friendProfileData.cur_friend_cnt = curFriendCnt;
                friendProfileData.max_friend_cnt = curMaxFriendCnt;
            }
            
            Extensions.SetPopToSetMessage(InfoText.FRIEND_CANCLE_COMFIRM, MSG_POP_TYPE.info);
            // Cleared before UISetFriendState runs, so the IDLE branch does not disable the
            // request button after a friend is removed.
            friendProfileData.isMyFriendMax = false;
            SetFriendCountLabel();
            UISetFriendState(FriendState.IDLE_FRIEND);
        }
        else if(revStatus == 400)
        {
            //이미 삭제된 유저
            Extensions.SetPopToSetMessage(InfoText.LABEL_DELETED_FRIEND, MSG_POP_TYPE.Warning);
            UISetFriendState(FriendState.IDLE_FRIEND);
        }
        else if (revStatus == 401)
        {
            //최대 카운트 초과
            Extensions.SetPopToSetMessage(InfoText.WARNING_FRIEND_CANCLE_CNT_OVER, MSG_POP_TYPE.Warning);
        }
    }
    void FriendCancleBtnNo()
    {
        DestroyObject(FriendCanclePop);
    }
    //좋아요--------------------------------------------------------

    void OnLikeMessagePop()
    {
        // Opens the editor under LobbyPopupAnchor with LABEL_248 as its starting text and confirm
        // and cancel callbacks, then hides the profile panel, the character and ToHide while it is
        // open.
        Edit_Message_Popup = Extensions.AddChildToParentTypeNGUI("Prefabs/Pops/EditMessagePopupWindow", LobbyPopupAnchor);       
        string str = EtcTextManager.GetEtcText(InfoText.LABEL_248);
        Edit_Message_Popup.GetComponent<EditMsgPopupMgr>().SetInitInput(str, EditBoxType.Like_box, EditOnConfirm, EditOnCancle);

        UI_User_Profile_01.SetActive(false);
        char_anchor.SetActive(false);
        ToHide.SetActive(false);
    }

    void EditOnConfirm(string str)
    {

        // A null result shows the empty-message warning and sends nothing; any other string,
        // including an empty one, is sent.
        if (str != null)
        {
            EditMsgSend(str);
        }
        else if (str == null)
        {
            Extensions.SetPopToSetMessage(InfoText.LABEL_LIKE_MSG_EMPTY, MSG_POP_TYPE.Warning);
        }
    
      }

    /// <summary>
    /// Restores the profile panel and character; ToHide stays hidden.
    /// </summary>
    void EditOnCancle()
    {
        UI_User_Profile_01.SetActive(true);
        char_anchor.SetActive(true);
    }

    void EditMsgSend(string str)
    {
       
       
        //서버 전송 조각 jsonData

        JSONClass jsonData = new JSONClass();
        // The message goes in the say field next to the friend key.
        string trgUid = friendProfileData.friend_uniqe_idx.ToString();
        string Mytext = str;

        jsonData.Add("friendkey", trgUid);
         jsonData.Add("say", Mytext);

        WWWForm sendData = MakeProtocol.MakeData(HttpProtocol.Like_Msg_Send_Req, jsonData);
        SimpleConnecter.Instance.ReqSeverMsg(HttpProtocol.Like_Msg_Send_Req, ReqListenerEditMsgSend, sendData, true);
    
        //서버 전송 조각 END

    }

    /// <summary>
    /// On status 100 the editor is closed and the profile shown again, and status 400 shows a
    /// failure warning and leaves the editor open. Outside CLIENT_ONNY mode, a revstuffpoint of 5
    /// is passed to string.Format as the first argument of LIKE_MSG_SEND_OK_AND_RECEIVE_POINT,
    /// while 0 or less shows the plain success text.
    /// </summary>
    void ReqListenerEditMsgSend(string wwwText)
    {
        JSONNode rev = Extensions.GetJSJONData(wwwText);

        int revStatus = Extensions.GetRevStatus(rev);

        if (revStatus == 100)
        {
            int revStuffPoint = 0;
            if(DevSetting.serverType == ServerType.CLIENT_ONNY)
            {
                Extensions.SetPopToSetMessage(InfoText.LIKE_MSG_SEND_OK, MSG_POP_TYPE.info);
            }
            else
            {
                revStuffPoint = rev["data"]["revstuffpoint"].AsInt;
                if (revStuffPoint > 0)
                {
                    string str = string.Format(EtcTextManager.GetEtcText(InfoText.LIKE_MSG_SEND_OK_AND_RECEIVE_POINT), revStuffPoint);
                    Extensions.SetPopToSetMessage(str, MSG_POP_TYPE.info);
                }
                else
                {
                    Extensions.SetPopToSetMessage(InfoText.LIKE_MSG_SEND_OK, MSG_POP_TYPE.info);
                }
            }

            // The back-button registration is cleared before the editor is destroyed.
            AppExitForAndroid.ClearOnBackPopBtn();
            DestroyObject(this.Edit_Message_Popup);
            UI_User_Profile_01.SetActive(true);
            char_anchor.SetActive(true);            
           }
        else if (revStatus == 400)
        {
            //우편 전송 실패
            Extensions.SetPopToSetMessage(InfoText.LIKE_MSG_SEND_FAIL, MSG_POP_TYPE.Warning);
        }
    
    
    }//revlistener END


}
