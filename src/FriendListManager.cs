using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using SimpleJSON;


#if UNITY_EDITOR
#endif

using System.Linq;

public class FriendListManager : MonoBehaviour                                          //전체 정보를 가지고있는
{
    private Vector3 GridCenter = Vector3.zero;
    public GameObject PannelWindow;
    public GameObject UI_BuddyList;
    public GameObject LobbyPopupAnchor;

    public UIGrid grid;
    public static Vector3 LocalPosition = Vector3.zero;

    public static FriendListState state;
    List<GameObject> FirendList = new List<GameObject>();
    Dictionary<string, GameObject> TabListDic = new Dictionary<string, GameObject>();
    Dictionary<string, GameObject> BtnObjDic = new Dictionary<string, GameObject>();

    public GameObject BuddyBadge;
    public GameObject BuddyWait;

    public GameObject ClippedView;
    public UIPanel GridPanel;

    public iTween.EaseType InitGridEaseType = iTween.EaseType.easeInOutQuint;
    public Vector3 GridStartPos = new Vector3(0, -300, 0);
    Vector4 ClipRangeBackUp = Vector4.zero;

    //오픈 웨이팅 모션

    public iTween.EaseType easeType = iTween.EaseType.linear;    
    public float DelTime = 0.2f;
    List<int> DelItemList = new List<int>();
    GameObject Edit_Message_Popup;
    int sel_fri_id = 0;

    #region [[[[[[[[[[Base Function]]]]]]]]]]

    void Start()
    {
        #region [--- 공통 스크린 설정 세팅 ---]
        Extensions.SetScreenAndAudioController();
        #endregion

        if (SceneManager.GetCurrentSceneInfo() == SCENE_INFO.NONE)          //테스트 코드  테스트 프리팹 단독실행을 위함
            SceneManager.SetCurrentScene(SCENE_INFO.BUDDYLIST);

        GetTabList();
        RegistBtn();

        ClipRangeBackUp = GridPanel.clipRange;

        WeaponManager.Instance.SetWeaponManager();
        GridMake(state);
    }

    void UISetFriendCurMaxInfo()
    {
        TabListDic["CurFriendMinMax"].GetComponent<UILabel>().text = string.Format("{0} / {1}", QueryDataManager.friendScendData.cur_firendcnt, QueryDataManager.friendScendData.max_firendcnt);
    }

    void UISetNoticeIcon()
    {
    
        TabListDic["_IconBuddy"].SetActive(false);
        TabListDic["_IconWait"].SetActive(false);
        


        if (QueryDataManager.friendScendData.notice_friend_Cnt)             //친구목록 갱신여부
        {
            TabListDic["_IconBuddy"].SetActive(true);
        }

        if (QueryDataManager.friendScendData.notice_waiting_frined_cnt)     //웨이팅 친구 여부
        {
            TabListDic["_IconWait"].SetActive(true);
        }

    }

    void SetBadges()
    {
        if (QueryDataManager.friendScendData.notice_friend_Cnt)             //친구목록 갱신여부
        {
            BuddyBadge.GetComponent<TweenScale>().Reset();
            BuddyBadge.GetComponent<TweenScale>().enabled = true;
        }
        if (QueryDataManager.friendScendData.notice_waiting_frined_cnt)     //웨이팅 친구 여부
        {
            BuddyWait.GetComponent<TweenScale>().Reset();
            BuddyWait.GetComponent<TweenScale>().enabled = true;
        } 
    }


    void MakeFriendDataItem(FriendListState _curState)
    {
        string ObjectPath = null;
        if (_curState == FriendListState.FirendList)
            ObjectPath = "Prefabs/CommUI/Base_BuddyList";
        else if (_curState == FriendListState.FriendRequestList_View)
            ObjectPath = "Prefabs/CommUI/Base_RequestBuddy";
        else if (_curState == FriendListState.FriendWaitingList_View)
            ObjectPath = "Prefabs/CommUI/Base_RequestBuddy";
        else if (_curState == FriendListState.FriendRequestList_Edit)
            ObjectPath = "Prefabs/CommUI/Base_EditBuddy";
        else if (_curState == FriendListState.FriendWaitingList_Edit)
            ObjectPath = "Prefabs/CommUI/Base_EditBuddy";


        GameObject ob = GameObject.Find("UIGrid");
        for (int i = 0; i < QueryDataManager.friendScendData.FirendData.Count; i++)
        {
            GameObject dynamicItem = Extensions.AddChildToParentTypeNGUI(ObjectPath, ob);
            dynamicItem.name = string.Format("friend_{0}", i);
            dynamicItem.GetComponent<ItemStorage>().FriendKey = QueryDataManager.friendScendData.FirendData[i].friend_uniqe_idx;
            dynamicItem.GetComponent<ItemStorage>().ItemName = QueryDataManager.friendScendData.FirendData[i].friend_uniqe_idx.ToString();

            Transform[] trs = dynamicItem.GetComponentsInChildren<Transform>();

            GTouchListener aa = dynamicItem.GetComponent<GTouchListener>();
            aa.OnClickEvt += new GTouchListener.EventHandlerClick(OnEventClick);

            foreach (Transform tr in trs)
            {
                if (tr.name.Equals("Anchor_BuddyChr"))
                {
                    GameObject IconObj = LoadAB.Instance.LoadCharFaceIcon(QueryDataManager.friendScendData.FirendData[i].charinfo, tr.gameObject);
                    IconObj.name = string.Format("char_icon_{0}", QueryDataManager.friendScendData.FirendData[i].charinfo.index);
                }

                else if (tr.name.Equals("Spr_Friend_point"))
                {
                    int btnImgIndex = ((int)QueryDataManager.friendScendData.FirendData[i].friendRating)+1;                    
                    string btnKey = string.Format("{0}_Buddy", btnImgIndex);
                    UISprite SprBtnImg = tr.GetComponent<UISprite>();
                    SprBtnImg.SpriteChage(btnKey);
                }

                else if (tr.name.Equals("Friend_cur_max_Label"))       //친구 관련 숫자
                {
                    tr.GetComponent<UILabel>().text = string.Format("{0}/{1} {2}", QueryDataManager.friendScendData.FirendData[i].cur_friend_cnt, QueryDataManager.friendScendData.FirendData[i].max_friend_cnt, EtcTextManager.GetEtcText(InfoText.LABEL_PEOPLE));
                }

                else if (tr.name.Equals("Wep_Icon_Anchor"))       //무기 아이콘
                {
                    Weapon weapon = QueryDataManager.friendScendData.FirendData[i].WeaponInfo;
                    Extensions.SetWepIcon(weapon, tr.gameObject, false, false, false, false, false, 
                        QueryDataManager.friendScendData.FirendData[i].wepLv,      //set weapon level
                        QueryDataManager.friendScendData.FirendData[i].isWepLegendry);  //set legendry
                }

                else if (tr.name.Equals("LV_Label"))              //레벨 수치
                {
                    tr.GetComponent<UILabel>().text = string.Format("Lv. {0}", QueryDataManager.friendScendData.FirendData[i].player_lv);
                }
                else if (tr.name.Equals("Msg_Label"))             //메시지
                {
                    tr.GetComponent<UILabel>().text = QueryDataManager.friendScendData.FirendData[i].Say.ToString();
                }
                else if (tr.name.Equals("Name_Label"))            //이름
                {
                    tr.GetComponent<UILabel>().text = QueryDataManager.friendScendData.FirendData[i].player_name.ToString();
                }

                else if (tr.name.Equals("Time_Label"))            //시간
                {
                    string strTime = null;
                    if (_curState == FriendListState.FirendList)
                        strTime = QueryDataManager.friendScendData.FirendData[i].lastPlay;
                    else if (_curState == FriendListState.FriendRequestList_View)
                        strTime = QueryDataManager.friendScendData.FirendData[i].offer_time;
                    else if (_curState == FriendListState.FriendWaitingList_View)
                        strTime = QueryDataManager.friendScendData.FirendData[i].offer_time;
                    else if (_curState == FriendListState.FriendRequestList_Edit)
                        strTime = QueryDataManager.friendScendData.FirendData[i].offer_time;
                    else if (_curState == FriendListState.FriendWaitingList_Edit)
                        strTime = QueryDataManager.friendScendData.FirendData[i].offer_time;
                    
                    tr.GetComponent<UILabel>().text = strTime;
                }
            }
            FirendList.Add(dynamicItem);
        }
    }

    void GetTabList()
    {
        GameObject[] GoArrTab = GameObject.FindGameObjectsWithTag("element");
        GoArrTab.ToList().ForEach(obj =>
        {
            TabListDic.Add(obj.name, obj);
        });
    }

    void SetTabList(FriendListState _state)
    {
        state = _state;

        TabListDic["RequestListTab"].SetActive(false);
        TabListDic["WaitListTab"].SetActive(false);
        TabListDic["FriendListTab"].SetActive(false);

        TabListDic["FriendList_Selected"].SetActive(false);
        TabListDic["Request_Selected"].SetActive(false);
        TabListDic["Waiting_Selected"].SetActive(false);
        
        if (state == FriendListState.FirendList)
        {
            TabListDic["FriendListTab"].SetActive(true);
            TabListDic["FriendList_Selected"].SetActive(true);
            if (QueryDataManager.friendScendData.FirendData.Count == 0)
            {
                BtnObjDic["BT_Edit_Msg"].SetActive(false);
                TabListDic["CheerRewardNotice"].SetActive(false);
            }
            else
            {
                BtnObjDic["BT_Edit_Msg"].SetActive(true);
                TabListDic["CheerRewardNotice"].SetActive(true);
                string strReward = string.Format(EtcTextManager.GetEtcText(InfoText.LABEL_BUDDYLIST_FIGHTING_POINT), QueryDataManager.friendScendData.rewardFightingPoint);
                TabListDic["CheerRewardNoticeLabel"].GetComponent<UILabel>().text = strReward;
            }
        }

        else if (state == FriendListState.FriendRequestList_View)
        {
            TabListDic["RequestListTab"].SetActive(true);
            TabListDic["Request_Selected"].SetActive(true);
            BtnObjDic["BT_RequestEditConfirm"].SetActive(false);

            if (QueryDataManager.friendScendData.FirendData.Count == 0)
            {
                BtnObjDic["BT_RequestEditList"].SetActive(false);
            }
            else
            {
                BtnObjDic["BT_RequestEditList"].SetActive(true);
            }
        }

        else if (state == FriendListState.FriendWaitingList_View)
        {
            TabListDic["WaitListTab"].SetActive(true);
            TabListDic["Waiting_Selected"].SetActive(true);
            BtnObjDic["BT_WaitingEditList"].SetActive(true);
            BtnObjDic["BT_WaitingEdit_Confirm"].SetActive(false);
            if (QueryDataManager.friendScendData.FirendData.Count == 0)
            {
                BtnObjDic["BT_WaitingEditList"].SetActive(false);
            }
            else
            {
                BtnObjDic["BT_WaitingEditList"].SetActive(true);

            }
        }
    }    

    private void RegistBtn()
    {
        GameObject[] go = GameObject.FindGameObjectsWithTag("bt_element");

        go.ToList().ForEach(obj =>
            {
                BtnObjDic.Add(obj.name, obj);

                UIEventListener.Get(obj).onPress += BtnRunAction;

            }
        );
        AppExitForAndroid.SetOnMainBackBtn(MoveBackScene);
    }

    private void BtnRunAction(GameObject go, bool isPress)
    {
        if (!isPress)
            return;

        string goname = go.name;
        switch (goname)
        {
            case "BT_WaitingEditBACK":
            case "BT_RequestBACK":
            case "BT_MoveBackScene":
                MoveBackScene();
                break;
            case "BT_Edit_Msg":
                OnAllLikeMessage();
                break;
            case "BT_FindFriend":
                MoveFriendFindScene();
                break;

            #region [1. 요청 탭 에디트] ------------------------------------------
            case "BT_RequestEditList":
                RequestEditList();
                break;
            case "BT_RequestEditConfirm":
                RequestEditConfirm();
                break;
            #endregion --------------------------------------

            #region [2. 대기 창 탭 에디트] --------------------------------------
            case "BT_WaitingEditList":
                WaitingEditList();
                break;
            case "BT_WaitingEdit_Confirm":
                WaitingEdit_Confirm();
                break;
            #endregion ------------------------------------------

            #region [4. 이동 버튼] ----------------------------------------------
            case "BT_BuddyRequest":
                MoveFriendListTab();
                break;

            case "BT_MyBuddy":
                MoveFriendRequestTab(); 
                break;

            case "BT_WaitingBuddy":
                MoveFriendWaitingTab();
                break;

            case "BT_Monster":
                MoveMonsterListScene();
                break;
            #endregion -----------------------------------------------
        }
    }

    void WaitingEditList()
    {
        LocalPosition = Vector3.zero;
        FirendList.ForEach(obj =>
        {
            DestroyImmediate(obj);
        });
        FirendList.Clear();

        state = FriendListState.FriendWaitingList_Edit;
        MakeFriendDataItem(state);

        FriendDataItemListRePosition();
        SetInitcuq();

        BtnObjDic["BT_WaitingEditList"].SetActive(false);
        BtnObjDic["BT_WaitingEdit_Confirm"].SetActive(true);

        DelItemList.Clear();

        
        AppExitForAndroid.SetOnBackPopBtn(MoveBackScene);
        
    }

    void WaitingEdit_Confirm()
    {
        if (DelItemList.Count > 0)
        {
            JSONClass json = new JSONClass();

            string datacnt = DelItemList.Count.ToString();

            json.Add("datacnt", datacnt);

            for (int i = 0; i < DelItemList.Count; i++)
                json["requestdellist"][i]["friendkey"] = DelItemList[i].ToString();

            WWWForm FormData = MakeProtocol.MakeData(HttpProtocol.Friend_Waiting_Edit_Confirm_Req, json);

            SimpleConnecter.Instance.ReqSeverMsg(HttpProtocol.Friend_Waiting_Edit_Confirm_Req, ReqWaitingEditConfirm, FormData);
        }
        else
            SetWaitingEditView();
    }

    void ReqWaitingEditConfirm(string wwwText)
    {
        JSONNode node = Extensions.GetJSJONData(wwwText);

        int revStatus = Extensions.GetRevStatus(node);

        if (revStatus == 100)
        {
            SetWaitingEditView();
        }
        else if (revStatus == 400)
            Extensions.SetPopToSetMessage(InfoText.LABEL_NET_ERROR_CODE_400, MSG_POP_TYPE.Warning);
    }

    void SetWaitingEditView()
    {
        LocalPosition = Vector3.zero;
        FirendList.ForEach(obj =>
        {
            DestroyImmediate(obj);
        });
        FirendList.Clear();

        int count = QueryDataManager.friendScendData.FirendData.RemoveAll(arg => DelItemList.Contains(arg.friend_uniqe_idx));
        
        state = FriendListState.FriendWaitingList_View;
        MakeFriendDataItem(state);

        FriendDataItemListRePosition();


        SetInitcuq();

        if (QueryDataManager.friendScendData.FirendData.Count <= 0)
        {
            BtnObjDic["BT_WaitingEditList"].SetActive(false);
        }
        else
        {
            BtnObjDic["BT_WaitingEditList"].SetActive(true);
        }
        BtnObjDic["BT_WaitingEdit_Confirm"].SetActive(false);

        AppExitForAndroid.ClearOnBackPopBtn();
    }


    void RequestEditList()
    {
        LocalPosition = Vector3.zero;
        FirendList.ForEach(obj =>
        {
            DestroyImmediate(obj);
        });
        FirendList.Clear();

        state = FriendListState.FriendRequestList_Edit;
        MakeFriendDataItem(FriendListState.FriendRequestList_Edit);
        FriendDataItemListRePosition();

        SetInitcuq();

        BtnObjDic["BT_RequestEditList"].SetActive(false);
        BtnObjDic["BT_RequestEditConfirm"].SetActive(true);
        
        DelItemList.Clear();
        
        AppExitForAndroid.SetOnBackPopBtn(MoveBackScene);
        
        
    }

    void RequestEditConfirm()
    {
        if (DelItemList.Count > 0)
        {
            JSONClass json = new JSONClass();

            string datacnt = DelItemList.Count.ToString();

            json.Add("datacnt", datacnt);

            for (int i = 0; i < DelItemList.Count; i++)
                json["requestdellist"][i]["friendkey"] = DelItemList[i].ToString();

            WWWForm FormData = MakeProtocol.MakeData(HttpProtocol.Friend_Request_Edit_Confirm_Req, json);

            SimpleConnecter.Instance.ReqSeverMsg(HttpProtocol.Friend_Request_Edit_Confirm_Req, RequestEditConfirm, FormData);
        }
        else
            SetRequestEditView();
    }

    void RequestEditConfirm(string wwwText)
    {
        JSONNode node = Extensions.GetJSJONData(wwwText);

        int revStatus = Extensions.GetRevStatus(node);

        if (revStatus == 100)
        {
            SetRequestEditView();
        }
        else if (revStatus == 400)
            Extensions.SetPopToSetMessage(InfoText.LABEL_NET_ERROR_CODE_400, MSG_POP_TYPE.Warning);
    }


    void SetRequestEditView()
    {
        LocalPosition = Vector3.zero;
        FirendList.ForEach(obj =>
        {
            DestroyImmediate(obj);
        });
        FirendList.Clear();

        int count = QueryDataManager.friendScendData.FirendData.RemoveAll(arg => DelItemList.Contains(arg.friend_uniqe_idx));

        state = FriendListState.FriendRequestList_View;
        MakeFriendDataItem(state);

        FriendDataItemListRePosition();
        
        SetInitcuq();

        if (QueryDataManager.friendScendData.FirendData.Count <= 0)
        {
            BtnObjDic["BT_RequestEditList"].SetActive(false);
        }
        else
        {
            BtnObjDic["BT_RequestEditList"].SetActive(true);
        }
        BtnObjDic["BT_RequestEditConfirm"].SetActive(false);

        AppExitForAndroid.ClearOnBackPopBtn();
    }


    void GridMake(FriendListState In_state)
    {
        if (DevSetting.serverType == ServerType.CLIENT_ONNY)
        {
            MakeBuddyListTemp(In_state);
        }

        SetBadges();
        MakeFriendDataItem(In_state);
        FriendDataItemListRePosition();
        SetTabList(In_state);
        SetInitcuq();
        UISetFriendCurMaxInfo();

        UISetNoticeIcon();
    }

    void SetInitcuq()
    {
        SpringPanel sp = ClippedView.GetComponent<SpringPanel>();
        if (sp != null)
        {
            sp.enabled = false;
        }

        ClippedView.transform.localPosition = GridStartPos;
        GridPanel.clipRange = ClipRangeBackUp;

        Hashtable tween = new Hashtable();
        tween.Add("y", LocalPosition.y);
        tween.Add("islocal", true);
        tween.Add("time", 0.3f);
        tween.Add("easetype", InitGridEaseType);
        tween.Add("oncomplete", "OncompleteTweenInitCuq");
        tween.Add("onCompleteTarget", gameObject);

        tween.Add("onupdate", "OncompleteTweenInitCuq");
        tween.Add("onupdatetarget", gameObject);

        iTween.MoveTo(ClippedView, tween);
    }

    void OncompleteTweenInitCuq()
    {
        GridPanel.clipRange = new Vector4(
            GridPanel.clipRange.x,                                                  //-center x
            ClipRangeBackUp.y - ClippedView.transform.localPosition.y,              //-center y
            GridPanel.clipRange.z,                                                  //-width
            GridPanel.clipRange.w                                                   //-height
            );
    }
    void FriendDataItemListRePosition()
    {
        int i = 0;
        float gridHeight = grid.cellHeight;
        for (int n = 0; n < FirendList.Count; n++)
        {
            var VectorSave = FirendList[n].transform;
            float _zvalue = VectorSave.localPosition.z;

            VectorSave.localPosition = new Vector3(VectorSave.localPosition.x, -gridHeight * i, _zvalue);
            i++;
        }
        
        
    }

    void InitFriendScene()
    {
        QueryDataManager.DestoryFriendData();
        FirendList.ForEach(obj =>
        {
            DestroyImmediate(obj);
        });
        FirendList.Clear();
    }
    private void MoveBackScene()
    {
        AppExitForAndroid.ClearOnBackPopBtn();
        BtnSecenLoadManager bs = FindObjectOfType(typeof(BtnSecenLoadManager)) as BtnSecenLoadManager;

        bs.MoveBackScene(FirendList);
    }

    void CallOutAniStartFunction(WWW result)
    {
        Extensions.GridMoveAnimation(FirendList);
    }

    void MoveMonsterListScene()
    {
        BtnSecenLoadManager bs = FindObjectOfType(typeof(BtnSecenLoadManager)) as BtnSecenLoadManager;
        MoveSceneCtrl.Instance.ReqSceneMoveOutAni(SCENE_INFO.SELECTMONSTER, bs.PlayListOutAnimation, null, ReqMonsterList);
    }

    void ReqMonsterList(string wwwText)
    {
        LocalPosition = Vector3.zero;

        Extensions.GridMoveAnimation(FirendList);
    }

    void MoveFriendListTab()
    {
        WWWForm FormData = MakeProtocol.MakeData(HttpProtocol.FirendList_Req);

        SimpleConnecter.Instance.ReqSeverMsg(HttpProtocol.FirendList_Req, ReqFriendList, FormData);
    }

    void ReqFriendList(string wwwText)
    {
        LocalPosition = Vector3.zero;

        InitFriendScene();
        state = FriendListState.FirendList;
        SceneManager.SetData(SCENE_INFO.BUDDYLIST, wwwText);
        GridMake(FriendListState.FirendList);
    }

    void MoveFriendRequestTab()
    {
        WWWForm FormData = MakeProtocol.MakeData(HttpProtocol.Friend_Request_Scene_Req);

        SimpleConnecter.Instance.ReqSeverMsg(HttpProtocol.Friend_Request_Scene_Req, ReqFriendRequest, FormData);
    }

    void ReqFriendRequest(string wwwText)
    {
        JSONNode node = Extensions.GetJSJONData(wwwText);

        int revStatus = Extensions.GetRevStatus(node);

        if (revStatus == 100)
        {
            LocalPosition = Vector3.zero;
            InitFriendScene();

            if (DevSetting.serverType == ServerType.CLIENT_ONNY)
            {
            }
            else
            {
                int cur_firendcnt = node["data"]["curfriendcnt"].AsInt;
                int max_firendcnt = node["data"]["curmaxfriendcnt"].AsInt;
                bool notice_friendRequest_cnt = node["data"]["isfriendrequest"].AsBool;
                bool notice_waiting_frined_cnt = node["data"]["isfriendwaiting"].AsBool;
                bool notice_friend_Cnt = node["data"]["isnewfriendadd"].AsBool;
                int notice_friendRequest_total_cnt = node["data"]["frirequestlistcnt"].AsInt;
                int rewardFightingPoint = node["data"]["rewardfightingpoint"].AsInt;

                QueryDataManager.friendScendData.SetData(cur_firendcnt, max_firendcnt, notice_friend_Cnt, notice_friendRequest_cnt, notice_waiting_frined_cnt, rewardFightingPoint);

                for (int i = 0; i < notice_friendRequest_total_cnt; i++)
                {
                    int friend_key = node["data"]["friendlist"][i]["friendkey"].AsInt;
                    int wep_idx = node["data"]["friendlist"][i]["wepidx"].AsInt;
                    int char_idx = node["data"]["friendlist"][i]["chartypeidx"].AsInt;
                    string friend_name = (string)node["data"]["friendlist"][i]["name"];
                    string friend_say = (string)node["data"]["friendlist"][i]["say"];
                    int friend_lv = node["data"]["friendlist"][i]["lv"].AsInt;
                    int cur_friend_cnt = node["data"]["friendlist"][i]["curfriendcnt"].AsInt;
                    int max_friend_cnt = node["data"]["friendlist"][i]["curmaxfriendcnt"].AsInt;
                    string request_date = (string)node["data"]["friendlist"][i]["requestdate"];
                   
                    int weapLv = node["data"]["friendlist"][i]["weplv"].AsInt;
                    bool islegend = node["data"]["friendlist"][i]["islegend"].AsBool;

                    FirendListData friendListData = new FirendListData(friend_key, wep_idx, char_idx, friend_name, friend_lv, friend_say, cur_friend_cnt, max_friend_cnt, null, FriendShip.LOW, request_date, islegend, weapLv);
                    QueryDataManager.friendScendData.AddFirendListData(friendListData);
                }
            }                

            GridMake(FriendListState.FriendRequestList_View);
        }
        else if (revStatus == 400)
            Extensions.SetPopToSetMessage(InfoText.LABEL_NET_ERROR_CODE_400, MSG_POP_TYPE.Warning);
    }


    void MoveFriendWaitingTab()
    {
        WWWForm FormData = MakeProtocol.MakeData(HttpProtocol.Friend_Waiting_Scene_Req);

        SimpleConnecter.Instance.ReqSeverMsg(HttpProtocol.Friend_Waiting_Scene_Req, ReqFriendWaiting, FormData);
    }

    void ReqFriendWaiting(string wwwText)
    {
        JSONNode node = Extensions.GetJSJONData(wwwText);

        int revStatus = Extensions.GetRevStatus(node);

        if (revStatus == 100)
        {
            LocalPosition = Vector3.zero;
            InitFriendScene();

            if (DevSetting.serverType == ServerType.CLIENT_ONNY)
            {
            }
            else
            {
                int cur_firendcnt = node["data"]["curfriendcnt"].AsInt;
                int max_firendcnt = node["data"]["curmaxfriendcnt"].AsInt;
                bool notice_friendRequest_cnt = node["data"]["isfriendrequest"].AsBool;
                bool notice_waiting_frined_cnt = node["data"]["isfriendwaiting"].AsBool;
                bool notice_friend_Cnt = node["data"]["isnewfriendadd"].AsBool;
                int notice_friendRequest_total_cnt = node["data"]["friwaitlistcnt"].AsInt;
    
                QueryDataManager.friendScendData.SetData(cur_firendcnt, max_firendcnt, notice_friend_Cnt, notice_friendRequest_cnt, notice_waiting_frined_cnt, 0);

                for (int i = 0; i < notice_friendRequest_total_cnt; i++)
                {
                    int friend_key = node["data"]["friendlist"][i]["friendkey"].AsInt;
                    int wep_idx = node["data"]["friendlist"][i]["wepidx"].AsInt;
                    int char_idx = node["data"]["friendlist"][i]["chartypeidx"].AsInt;
                    string friend_name = (string)node["data"]["friendlist"][i]["name"];
                    string friend_say = (string)node["data"]["friendlist"][i]["say"];
                    int friend_lv = node["data"]["friendlist"][i]["lv"].AsInt;
                    int cur_friend_cnt = node["data"]["friendlist"][i]["curfriendcnt"].AsInt;
                    int max_friend_cnt = node["data"]["friendlist"][i]["curmaxfriendcnt"].AsInt;
                    string request_date = (string)node["data"]["friendlist"][i]["requestdate"];
                    int weapLv = node["data"]["friendlist"][i]["weplv"].AsInt;
                    bool islegend = node["data"]["friendlist"][i]["islegend"].AsBool;


                    FirendListData friendListData = new FirendListData(friend_key, wep_idx, char_idx, friend_name, friend_lv, friend_say, cur_friend_cnt, max_friend_cnt, null, FriendShip.LOW, request_date, islegend, weapLv);
                    QueryDataManager.friendScendData.AddFirendListData(friendListData);
                }
            }
                
            GridMake(FriendListState.FriendWaitingList_View);
        }
        else if (revStatus == 400)
            Extensions.SetPopToSetMessage(InfoText.LABEL_NET_ERROR_CODE_400, MSG_POP_TYPE.Warning);
    }

    void OnAllLikeMessage()
    {
        Edit_Message_Popup = Extensions.AddChildToParentTypeNGUI("Prefabs/Pops/EditMessagePopupWindow", LobbyPopupAnchor);
        string label126 = EtcTextManager.GetEtcText(InfoText.LABEL_248);
        Edit_Message_Popup.GetComponent<EditMsgPopupMgr>().SetInitInput(label126, EditBoxType.Like_box, EditOnConfirm, EditOnCancle);
        PannelWindow.SetActive(false);
        UI_BuddyList.SetActive(false);
    }

    void EditOnConfirm(string str)
    {
        if (str == null)
        {

            Extensions.SetPopToSetMessage(InfoText.LABEL_LIKE_MSG_EMPTY, MSG_POP_TYPE.Warning);
        }
        else
        {
            JSONClass json = new JSONClass();
            string intList = null;

            string comment = str;
      

            //중복된거 지우고 온니 클라이언트 일때는 모두다 보낸다.
            List<int> idxBuddyList = QueryDataManager.friendScendData.FirendData.Select(arg => arg.friend_uniqe_idx).Distinct().ToList();
            //현재 영웅 안녕 기획서의 내용에 1,2,3,4,5은 응원하지 않습니다. 라고 적혀있고 false 값을 0을 주게되어있으니...0이 넘어오는 경우는 처리가 되지 않도록 수정하겠습니다(20150419)
            idxBuddyList = idxBuddyList.FindAll(obj => obj > 0);
            intList = idxBuddyList.Count.ToString();

            json.Add("datacnt", intList);

            json.Add("say", comment);

            for (int i = 0; i < idxBuddyList.Count; i++)
                json["frirequestlist"][i]["friendkey"] = idxBuddyList[i].ToString();

            WWWForm FormData = MakeProtocol.MakeData(HttpProtocol.All_Cheer_Msg_Send_Req, json);

            SimpleConnecter.Instance.ReqSeverMsg(HttpProtocol.All_Cheer_Msg_Send_Req, ReqAllCheerSendMsg, FormData);
        }
    }

    void EditOnCancle()
    {
        PannelWindow.SetActive(true);
        UI_BuddyList.SetActive(true);
    }
    void ReqAllCheerSendMsg(string wwwText)
    {
        JSONNode node = Extensions.GetJSJONData(wwwText);

        int revStatus = Extensions.GetRevStatus(node);

        if (revStatus == 100)
        {
            int revPoint = 0;
            if (DevSetting.serverType == ServerType.CLIENT_ONNY)
            {
                Extensions.SetPopToSetMessage(InfoText.LIKE_MSG_SEND_OK, MSG_POP_TYPE.info);
            }
            else
            {
                revPoint = node["data"]["revstuffpoint"].AsInt;
               
                if (revPoint > 0)
                {
                    string likeMsg = string.Format(EtcTextManager.GetEtcText(InfoText.LIKE_MSG_SEND_OK_AND_RECEIVE_POINT), revPoint);
                    Extensions.SetPopToSetMessage(likeMsg, MSG_POP_TYPE.info);
                }
                else
                    Extensions.SetPopToSetMessage(InfoText.LIKE_MSG_SEND_OK, MSG_POP_TYPE.info);
                
            }
                
            AppExitForAndroid.ClearOnBackPopBtn();
            DestroyObject(Edit_Message_Popup);
            PannelWindow.SetActive(true);
            UI_BuddyList.SetActive(true);
        }
        else if (revStatus == 400)
        {
            Extensions.SetPopToSetMessage(InfoText.LIKE_MSG_SEND_FAIL, MSG_POP_TYPE.Warning);
        }
    }

    void MoveFriendFindScene()
    {

        BtnSecenLoadManager bs = FindObjectOfType(typeof(BtnSecenLoadManager)) as BtnSecenLoadManager;

        MoveSceneCtrl.Instance.ReqSceneMoveOutAni(SCENE_INFO.FINDBUDDY, bs.PlayListOutAnimation, null, ReqFindRandomFriend);
    }

    void ReqFindRandomFriend(string wwwText)
    {
        LocalPosition = Vector3.zero;

        Extensions.GridMoveAnimation(FirendList);
    }


    #endregion

    #region [[[[[Func Action Event]]]]]

    void OnEventClick(GameObject obj)
    {
        if (state == FriendListState.FirendList ||
            state == FriendListState.FriendRequestList_View ||
            state == FriendListState.FriendWaitingList_View)
            OnBtnDetail(obj);
        else if (state == FriendListState.FriendRequestList_Edit ||
            state == FriendListState.FriendWaitingList_Edit)
            OnBtnEditDel(obj);
    }

    //에디트 모드가 아닌경우
    void OnBtnDetail(GameObject obj)
    {
        obj.GetComponent<TweenScale>().Reset();                 //tweenscale의 의 사이즈를 초기화 시키고
        obj.GetComponent<TweenScale>().enabled = true;          //다시 재생함

        sel_fri_id = obj.GetComponent<ItemStorage>().FriendKey;    //알아보기 쉽게 할려고 뺀것뿐이다.

        JSONClass json = new JSONClass();
        string intList = sel_fri_id.ToString();
        json.Add("datakey", intList);

        WWWForm FormData = MakeProtocol.MakeData(HttpProtocol.Firend_ProFile_Req, json);
        BtnSecenLoadManager bs = FindObjectOfType(typeof(BtnSecenLoadManager)) as BtnSecenLoadManager;

        MoveSceneCtrl.Instance.ReqSceneMoveOutAni(SCENE_INFO.BUDDYPROFILE, bs.PlayListOutAnimation, FormData, EventLoaFirendProFileSceneListener);
        AudioController.PlayEx(SoundNameExtern.get_item_c);
    }
    private void EventLoaFirendProFileSceneListener(string wwwText)
    {
        LocalPosition = new Vector3(ClippedView.transform.localPosition.x, ClippedView.transform.localPosition.y, ClippedView.transform.localPosition.z);

        Extensions.GridMoveAnimation(FirendList);
    }
    //Edit mode 에서 하트를 클릭하는 경우 
    void OnBtnEditDel(GameObject go)
    {
        go.GetComponent<BoxCollider>().enabled = false;

        ItemStorage item = go.GetComponent<ItemStorage>();

        DelItemList.Add(item.FriendKey);

        Hashtable tween = new Hashtable();
        tween.Add("x", go.transform.localPosition.x + 800);
        tween.Add("islocal", true);
        tween.Add("time", DelTime);
        tween.Add("easetype", easeType);
        tween.Add("oncomplete", "iTweenFinsh");
        tween.Add("onCompleteTarget", gameObject);
        tween.Add("oncompleteparams", go);

        iTween.MoveTo(go, tween);

        return;
    }

    public void iTweenFinsh(GameObject go)
    {
        FirendList.Remove(go);
        DestroyImmediate(go);

        go = null;

        FriendDataItemListRePosition();
    }

    #endregion

    void MakeBuddyListTemp(FriendListState _tstate)
    {
        if (QueryDataManager.friendScendData.FirendData.Count != 0)
            return;
        DataManager.MakeCharInfo();
        QueryDataManager.DestoryFriendData();

        #region [[[[[TEMP FRIEND SCENE GENERATION]]]]]

        QueryDataManager.friendScendData.SetData(cur_friend_cnt, max_friend_cnt, true, true, true, 1000);

        if (_tstate == FriendListState.FirendList)
        {
            for (int i = 0; i < 30; i++)
            {
                int wep_uniq_idx = WeaponManager.Instance.getWeaponInfoRandom().uniq_idx;
                bool isWepLegendry = (i % 2 == 0 ? true : false);
                int wepLv = UnityEngine.Random.Range(1, 100);

                FirendListData friendListData = new FirendListData((i + 1) * 1000, wep_uniq_idx, char_idx[i], player_name[i], player_lv[i], Say[i], cur_friends_cnt[i], max_friends_cnt, lastPlay[i], friendRating[i], offer_time[i], isWepLegendry, wepLv);
                QueryDataManager.friendScendData.AddFirendListData(friendListData);
            }
        }
        else if (_tstate == FriendListState.FriendRequestList_View)
        {
            List<int> listNumber = new List<int>();
            listNumber = Enumerable.Range(0, 30).ToList();
            int n = 0;
            listNumber.ShuffleList();
            for (int i = 0; i < 10; i++)
            {
                n = listNumber[i];
                int wep_uniq_idx = WeaponManager.Instance.getWeaponInfoRandom().uniq_idx;
                bool isWepLegendry = (i % 2 == 0 ? true : false);
                int wepLv = UnityEngine.Random.Range(1, 100);

                FirendListData friendListData = new FirendListData((n + 1) * 1000, wep_uniq_idx, char_idx[n], player_name[n], player_lv[n], Say[n], cur_friends_cnt[n], max_friends_cnt, lastPlay[n], friendRating[n], offer_time[n], isWepLegendry, wepLv);
                QueryDataManager.friendScendData.AddFirendListData(friendListData);
            }
        }
        else if (_tstate == FriendListState.FriendWaitingList_View)
        {
            List<int> listNumber = new List<int>();
            listNumber = Enumerable.Range(0, 30).ToList();
            int n = 0;
            listNumber.ShuffleList();
            for (int i = 0; i < 5; i++)
            {

                n = listNumber[i];
                int wep_uniq_idx = WeaponManager.Instance.getWeaponInfoRandom().uniq_idx;
                bool isWepLegendry = (i % 2 == 0 ? true : false);
                int wepLv = UnityEngine.Random.Range(1, 100);

                FirendListData friendListData = new FirendListData((n + 1) * 1000, wep_uniq_idx, char_idx[n], player_name[n], player_lv[n], Say[n], cur_friends_cnt[n], max_friends_cnt, lastPlay[n], friendRating[n], offer_time[n], isWepLegendry, wepLv);
                QueryDataManager.friendScendData.AddFirendListData(friendListData);
            }
        }
        #endregion
    }


    int cur_friend_cnt = 28;
    int max_friend_cnt = 30;

    int[] char_idx =
    {
        20000, 30000, 40000, 50000, 60000, 
        20000, 30000, 40000, 50000, 60000,
        20000, 30000, 40000, 50000, 60000,
        20000, 30000, 40000, 50000, 60000,
        20000, 30000, 40000, 50000, 60000,
        20000, 30000, 40000, 50000, 60000
    };

    string[] player_name =
    {
        "KingL","봉숙이","ALRIVEX","두꺼비아빠","里德猎人","Hellow","CloverTable","개뿌꾸","뚜벅이","다잡아",
        "鋼の男","레이드헌터?","꼬꼬마헌터","钢人","아빠도헌터","굿모닝몬스터!", "~(@.@)/~", "순삭가이", "초월체 순둥이", "헐렁헐렁",
        "レイドハンター","里德猎人","獸王","鋼人。","앗남자다!","GSTAR화이팅","ALRIVEX최고!","어머나?","달려라","몹도아파요."
    };

    int[] player_lv =
    {
        10, 5, 3, 15, 20, 21, 50, 60, 80, 99,
        100,5,10,20, 56, 66, 44, 32, 19, 23,
         10, 5, 3, 15, 20, 21, 50, 60, 80, 99,
        100,5,10,20, 56, 66, 44, 32, 19, 23,
         10, 5, 3, 15, 20, 21, 50, 60, 80, 99,
        100,5,10,20, 56, 66, 44, 32, 19, 23
    };

    string[] Say =
    {
        "어서와!레이드헌터가 곧 출시할거야!","달려볼까요??","Yd온라인은 처음이지?", "뽀하하하", "지스타~!!?", "스테미너 빨리차는방법좀!!","안녕하세요.^^/","어쩐지 난 니가 싫더라...?","레이드헌터는 처음이지?","공성전 3번탑에 몰빵합시다!!우와와와!!",
        "와시쟈!!", "공성 선봉대장은 이몸이 접수해주마!!","친구 분들 화이팅!","위에님 바보!!","あなたは最高です。","你是最好的。","언제 출시해요?","12월 중순쯤에 나온데요↑.","大好きです","어쩐지...난..말야..",
        "6성무기를!!달라!!","같이 나누어 먹어보아요! ㅠㅠ", "친추 ID : ADS23  꼭 넣어주삼!","@(=_★)※☆○●◎◎◇◆□△♥♤", "♬⊙◐▨☎†↖", "SSS급만 친추!", "쿠쿠 난 최고의 무기 컬렉터!", 
        "후후후후후후후", "몬스터왕자!!", "딜좀넣어주세요ㅠㅠ"
    };

    int[] cur_friends_cnt =
    {
        15,20, 15, 5, 30, 15,18,20,30,21,
        15,20, 15, 5, 30, 15,18,20,30,21,
        15,20, 15, 5, 30, 15,18,20,30,21
        
    };
    int max_friends_cnt = 30;

    string[] lastPlay =
    {
        "오늘","1일전","2일전","3일전","1개월 전","오늘","1일전","2일전","3일전","1개월 전",
        "오늘","1일전","2일전","3일전","1개월 전","오늘","1일전","2일전","3일전","1개월 전",
        "오늘","1일전","2일전","3일전","1개월 전","오늘","1일전","2일전","3일전","1개월 전"
        
    };

    FriendShip[] friendRating = 
    {
        FriendShip.LOW,
        FriendShip.VERY_LOW,FriendShip.NORMAL,FriendShip.HIGH,FriendShip.VERY_HIGH,FriendShip.LOW,FriendShip.VERY_LOW,FriendShip.NORMAL,FriendShip.HIGH,FriendShip.VERY_HIGH,
        FriendShip.LOW,FriendShip.VERY_LOW,FriendShip.NORMAL,FriendShip.HIGH,FriendShip.VERY_HIGH,FriendShip.LOW,FriendShip.VERY_LOW,FriendShip.NORMAL,FriendShip.HIGH,FriendShip.VERY_HIGH,
        FriendShip.LOW,FriendShip.VERY_LOW,FriendShip.NORMAL,FriendShip.HIGH,FriendShip.VERY_HIGH,FriendShip.LOW,FriendShip.VERY_LOW,FriendShip.NORMAL,FriendShip.HIGH,FriendShip.VERY_HIGH
    };

    string[] offer_time =
    {
        "12/31 12:59","12/31 12:59","12/31 12:59","12/31 12:59","12/31 12:59","12/31 12:59","12/31 12:59","12/31 12:59","12/31 12:59","12/31 12:59","12/31 12:59","12/31 12:59","12/31 12:59","12/31 12:59","12/31 12:59",
        "12/31 12:59","12/31 12:59","12/31 12:59","12/31 12:59","12/31 12:59","12/31 12:59","12/31 12:59","12/31 12:59","12/31 12:59","12/31 12:59","12/31 12:59","12/31 12:59","12/31 12:59","12/31 12:59","12/31 12:59"
    };


}
