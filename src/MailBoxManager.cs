/*
 * Builds and drives the mail box screen. On start it collects tagged buttons and UI elements by
 * name, spawns one list row per mail from the shared mail scene data, stacks the rows, slides the
 * clipped view in, and fills the box count and the inventory top bar. A tap on a row is detected
 * through the drag panel's press and release: it either asks the server for that one mail's reward
 * or, if the reward was already received, shows a popup describing it. The receive-all button
 * works through a queue of unreceived mails one request at a time, and each reply advances the
 * queue. A separate request loads the box list and opens the box popup.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class MailBoxManager : MonoBehaviour
{
    /// <summary>
    /// Only its y is read. It is the local y that the clipped view tweens to in SetInitcuq.
    /// </summary>
    public UnityEngine.Vector3 LocalPosition = UnityEngine.Vector3.zero;
    public UIDraggablePanel dragPanel;
    /// <summary>
    /// The popup instance created each time a successful box reply arrives.
    /// </summary>
    private GameObject BoxItemPop;
    /// <summary>
    /// Rebuilt from scratch on every successful box reply, sorted by idx, then handed to the popup
    /// controller.
    /// </summary>
    private List<BoxItemPopData> BoxItemPopList = new List<BoxItemPopData>();

    public UIGrid grid;
    private UnityEngine.Vector3 GridCenter = Vector3.zero;

    /// <summary>
    /// Holds one entry per mail, in the same order as MailDataList. SetMailBoxItemRewardFinsh
    /// indexes both lists with the same i, so the two orders must stay aligned.
    /// </summary>
    private List<MailGameObject> DataItemList = new List<MailGameObject>();
    /// <summary>
    /// Holds the buttons tagged bt_element, keyed by GameObject name. Dictionary.Add throws if two
    /// tagged buttons share a name.
    /// </summary>
    private Dictionary<string, GameObject> BtnObj = new Dictionary<string, GameObject>();

    /// <summary>
    /// Holds the objects tagged element, keyed by name. Lookups such as "Label_Have_BoxCount" throw
    /// KeyNotFoundException when no tagged object has that name.
    /// </summary>
    private Dictionary<string, GameObject> UIElementDic = new Dictionary<string, GameObject>();

    private GameObject ClippedViewPostion;
    private UIPanel GridPanel;
    public iTween.EaseType InitGridEaseType = iTween.EaseType.easeInOutQuint;
    /// <summary>
    /// The local position the clipped view is snapped to before it tweens up to LocalPosition.y.
    /// </summary>
    public Vector3 GridStartPos = new Vector3(0, -300, 0);

    /// <summary>
    /// The receive-all queue. Its head is the mail currently requested, and the head is removed
    /// only after a successful reply.
    /// </summary>
    private List<MailData> RewardList = new List<MailData>();

    /// <summary>
    /// Datakey of the mail whose reward request is in flight. Both reply handlers look the mail up
    /// by this field rather than by anything in the reply, so it must still hold the requested key
    /// when the reply arrives.
    /// </summary>
    private int selected_idx;

    /// <summary>
    /// The order of these steps matters. RegistBtn and GetUIElementList must run before UISetList,
    /// UISetBoxInfo and SetUITop, because those read BtnObj and UIElementDic. MakeSpiriteInfo must
    /// run before row building, which searches DataManager.SpiriteInfoList for spirit rewards.
    /// </summary>
    void Start()
    {
        Extensions.SetScreenAndAudioController();

        // When no scene is recorded as current, the mail scene registers itself as current and
        // sets its data to the string "testData".
        if (SceneManager.GetCurrentSceneInfo() == SCENE_INFO.NONE)
        {
            SceneManager.SetCurrentScene(SCENE_INFO.MAIL_SCENE, null);
            SceneManager.SetData(SCENE_INFO.MAIL_SCENE, "testData");
        }

        //무기 씬에서 인포 정보를 관리한다.
        WeaponManager.Instance.SetWeaponManager();

        DataManager.MakeSpiriteInfo();


        RegistBtn();

        GetUIElementList();

        UISetList();

        UISetBoxInfo(QueryDataManager.mailSceneData.TotalBoxItemCount);

        SetUITop(QueryDataManager.mailSceneData.Cur_WepCount, QueryDataManager.mailSceneData.Max_WepCount,
                 QueryDataManager.mailSceneData.Cur_StuffCount, QueryDataManager.mailSceneData.Max_StuffCount);

        // Row taps are recognised from the drag panel's press events in OnEventPress, not from
        // listeners on each row.
        dragPanel.onPress = OnEventPress;
    }

    /// <summary>
    /// Writes the count as plain text, for example 12 becomes "12".
    /// </summary>
    private void UISetBoxInfo(int totalboxitemcnt)
    {
        UIElementDic["Label_Have_BoxCount"].GetComponent<UILabel>().text = string.Format("{0}", totalboxitemcnt);
    }

    private void SetBoxItemPop()
    {
        // The box popup is opened at popup sequence seq_2.
        BoxItemPop = Extensions.AddChildToParentTypeNGUIAllTransformCopy("Prefabs/Pops/BoxItemPopupWindow", PopUpSeq.seq_2);
        // Hides the main animated anchor while the popup is open. ExitBoxItemPop is passed as the
        // close callback so the anchor is shown again afterwards.
        UIElementDic["Anchor_Animation_Parent"].SetActive(false);
        BoxItemPop.GetComponent<BoxItemController>().MakePop(BoxItemPopList, ExitBoxItemPop);
    }

    /// <summary>
    /// Called when the box popup closes. It restores the anchor and re-reads TotalBoxItemCount from
    /// the shared data into the label.
    /// </summary>
    private void ExitBoxItemPop()
    {
        UIElementDic["Anchor_Animation_Parent"].SetActive(true);
        UISetBoxInfo(QueryDataManager.mailSceneData.TotalBoxItemCount);
    }

    #region 서버 연결.
    #region 소방서 상자 팝업
    /// <summary>
    /// Asks the server for the box list. The reply is handled by RevBoxItemPop.
    /// </summary>
    private void ReqBoxItemPop()
    {
        WWWForm Data = MakeProtocol.MakeData(HttpProtocol.Box_Item_Pop_Req);
        SimpleConnecter.Instance.ReqSeverMsg(HttpProtocol.Box_Item_Pop_Req, RevBoxItemPop, Data, true);
    }

    /// <summary>
    /// Only status 100 rebuilds BoxItemPopList and opens the popup. Any other status shows the
    /// generic error message and leaves the previous list contents in place.
    /// </summary>
    private void RevBoxItemPop(string wwwText)
    {
        SimpleJSON.JSONNode resultJson = Extensions.GetJSJONData(wwwText);
        int resultCallBack = Extensions.GetRevStatus(resultJson);

        if (resultCallBack == 100)
        {

            BoxItemPopList.Clear();

            // In client-only mode, gold and the box list come from the fixed local arrays. The
            // i-th entry of each of the three arrays forms one box.
            if (DevSetting.serverType == ServerType.CLIENT_ONNY)
            {
                int havegold = 500000;
                GPlayer.Gold = havegold;

                int[] boxType = new int[] { 30004, 30003, 30002, 30001, 30000, 30005, 30006, 30007, 30008 };
                int[] boxHave = new int[] { 1, 0, 15, 1, 30, 0, 15, 1, 30 };
                int[] boxPirce = new int[] { 100, 500, 10000, 50000, 100000, 500, 10000, 50000, 100000 };


                for (int i = 0; i < boxType.Length; i++)
                {
                    int idx = boxType[i];
                    int haveCnt = boxHave[i];
                    int boxPrice = boxPirce[i];

                    BoxItemPopData addboxitempop = new BoxItemPopData(idx, haveCnt, boxPrice);
                    BoxItemPopList.Add(addboxitempop);
                }
            }
            else
            {
                int havegold = resultJson["data"]["havegold"].AsInt;
                GPlayer.Gold = havegold;

                // Each element of data.boxitemlist gives one box through its boxidx, boxhavecnt
                // and boxopenprice fields.
                for (int i = 0; i < resultJson["data"]["boxitemlist"].Count; i++)
                {
                    int idx = resultJson["data"]["boxitemlist"][i]["boxidx"].AsInt;
                    int haveCnt = resultJson["data"]["boxitemlist"][i]["boxhavecnt"].AsInt;
                    int boxPrice = resultJson["data"]["boxitemlist"][i]["boxopenprice"].AsInt;

                    BoxItemPopData addboxitempop = new BoxItemPopData(idx, haveCnt, boxPrice);
                    BoxItemPopList.Add(addboxitempop);
                }
            }
            //인덱스 순으로 리스트 정렬.
            BoxItemPopList.Sort(delegate (BoxItemPopData x, BoxItemPopData y)
            {
                return(x.idx.CompareTo(y.idx));
            });

            SetBoxItemPop();
        }
        else
        {
            Extensions.SetPopToSetMessage(InfoText.LABEL_ETC_ERROR, MSG_POP_TYPE.error);
        }

    }
    #endregion

    #endregion

    #region UISetUI

    #region 우편함 아이템 셋팅
    /// <summary>
    /// For each mail, instantiates a row under the object named "UIGrid" and stores the mail's
    /// datakey in the row's ItemStorage. It then walks every descendant transform and fills the
    /// children by their exact names. Each finished row is recorded in DataItemList, in mail order.
    /// </summary>
    private void MakeMailBoxDataItem()
    {
        string prefab_path = "Prefabs/CommUI/Base_MailBox";
        GameObject test_grid = GameObject.Find("UIGrid");

        for (int i = 0; i < QueryDataManager.mailSceneData.MailDataList.Count; i++)
        {
            MailData item = QueryDataManager.mailSceneData.MailDataList[i];
            GameObject item_data_obj = null;
            MailGameObject mailgo = new MailGameObject();

            item_data_obj = Extensions.AddChildToParentTypeNGUI(prefab_path, test_grid);
            // OnEventPress only acts on raycast hits whose name contains "MailItem", so this
            // naming is what makes a row tappable.
            item_data_obj.name = string.Format("MailItem_{0}", i);
            // The stored dataKey is how OnBtnReward and both reply handlers map a row back to its
            // MailData.
            item_data_obj.GetComponent<ItemStorage>().dataKey = item.datakey;
            item_data_obj.GetComponent<ItemStorage>().ItemName = item.datakey.ToString();
            // The array includes the row root itself. Anchors and labels are recognised only by an
            // exact name match below.
            Transform[] traList = item_data_obj.GetComponentsInChildren<Transform>();


            GameObject msgLabel = null;
            GameObject recievedLabel = null;

            foreach (Transform tra in traList)
            {

                if (tra.name.Equals("ItemAnchor"))
                {
                    // The reward type decides which anchor gets an icon. Characters, event items
                    // and game items use ItemAnchor; box items use BoxAnchor; weapons use
                    // WeaponAnchor; spirits use SpiriteAnchor. Any other type leaves every anchor
                    // empty.
                    if (item.DataItem.rewardType == ItemTypeIdx.Character)
                    {
                        GameObject GoCharImage = LoadAB.Instance.LoadCharFaceIcon(item.DataItem.charinfo, tra.gameObject);
                        GoCharImage.name = string.Format("char_icon_{0}", item.DataItem.charinfo.index);
                    }
                    else if (item.DataItem.rewardType == ItemTypeIdx.EventItem || item.DataItem.rewardType == ItemTypeIdx.GameItem)
                    {
                        GameObject GoItemIcon = LoadAB.Instance.LoadItemIcon(item.DataItem.itemInfo, tra.gameObject);
                        GoItemIcon.name = string.Format("item_icon_{0}", item.DataItem.itemInfo.SpriteName);
                    }
                }
                else if (tra.name.Equals("BoxAnchor"))
                {
                    if (item.DataItem.rewardType == ItemTypeIdx.BoxItem)
                    {
                        GameObject GoItemIcon = LoadAB.Instance.LoadItemIcon(item.DataItem.itemInfo, tra.gameObject);
                        GoItemIcon.name = string.Format("item_icon_{0}", item.DataItem.itemInfo.SpriteName);
                    }


                }

                else if (tra.name.Equals("WeaponAnchor"))
                {
                    if (item.DataItem.rewardType == ItemTypeIdx.Weapon || item.DataItem.rewardType == ItemTypeIdx.Weapon_Legendry)
                    {
                        Weapon temp = item.DataItem.WeaponInfo;
                        // The icon's BoxCollider is disabled, so the icon itself takes no part in
                        // touch or raycast hits.
                        GameObject GoWepIcon = Extensions.SetWepIcon(temp, tra.gameObject, false, false, true, true, false, item.weplv, item.islegendry);
                        GoWepIcon.GetComponent<BoxCollider>().enabled = false;
                    }
                }

                else if (tra.name.Equals("SpiriteAnchor"))
                {
                    if (item.DataItem.rewardType == ItemTypeIdx.Spirite)
                    {
                        // Needs a SpiriteInfoList entry whose unique_idx equals rewardItemIdx. The
                        // displayed name is always taken for SpiritType.Wind.
                        SpiriteInfo temp = DataManager.SpiriteInfoList.Find(obj => obj.unique_idx == item.DataItem.rewardItemIdx);
                        string SpiriteName = Extensions.GetSpiriteNameByType(SpiritType.Wind, temp);
                        GameObject GoItemIcon = LoadAB.Instance.LoadSpiriteGod(temp.assetBundleName, SpiriteName, tra.gameObject);
                        GoItemIcon.name = string.Format("SpriiteItem_{0}", SpiriteName);
                    }


                }
                else if (tra.name.Equals("Msg_Label"))
                {
                    tra.GetComponent<UILabel>().text = item.explain;
                }
                else if (tra.name.Equals("Name_Label"))
                {
                    tra.GetComponent<UILabel>().text = item.title;
                }
                else if (tra.name.Equals("Num_Label"))
                {
                    // Shows the reward count with an "x" prefix, for example 3 becomes "x3".
                    tra.GetComponent<UILabel>().text = string.Format("x{0}", item.DataItem.rewardItemcnt);
                }

                else if (tra.name.Equals("Recieve_Label"))
                {
                    // Recieve_Label is shown while the reward is unreceived, and Recieved_Label is
                    // shown once it is received. Both labels are kept on the MailGameObject so
                    // later updates can toggle them without searching the row again.
                    msgLabel = tra.gameObject;

                    if (item.rewardState == MailItemRewardState.NO_Reward)
                    {
                        msgLabel.SetActive(true);
                    }
                    else
                    {
                        msgLabel.SetActive(false);
                    }
                }
                else if (tra.name.Equals("Recieved_Label"))
                {
                    recievedLabel = tra.gameObject;
                    if (item.rewardState == MailItemRewardState.YES_Reward)
                    {
                        recievedLabel.SetActive(true);
                    }
                    else
                    {
                        recievedLabel.SetActive(false);
                    }
                }
            }

            mailgo.Base_item = item_data_obj;
            mailgo.Receive_Label_On = msgLabel;
            mailgo.Received_Label_Off = recievedLabel;

            // Runs the label language translation on the whole row after its texts are set.
            Extensions.PrefabsLabelLangTrans(mailgo.Base_item);

            DataItemList.Add(mailgo);
        }
    }
    #endregion

    #region 보상 정보 셋팅 

    /// <summary>
    /// Re-syncs the two state labels on every row from each mail's rewardState, then updates the
    /// receive-all buttons. It pairs DataItemList[i] with MailDataList[i], so both lists must have
    /// the same length and order.
    /// </summary>
    private void SetMailBoxItemRewardFinsh()
    {
        GameObject test_grid = GameObject.Find("UIGrid");

        for (int i = 0; i < QueryDataManager.mailSceneData.MailDataList.Count; i++)
        {
            MailData item = QueryDataManager.mailSceneData.MailDataList[i];

            if (item.rewardState == MailItemRewardState.NO_Reward)
            {
                DataItemList[i].Received_Label_Off.SetActive(false);
                DataItemList[i].Receive_Label_On.SetActive(true);
            }
            else
            {
                DataItemList[i].Received_Label_Off.SetActive(true);
                DataItemList[i].Receive_Label_On.SetActive(false);
            }
        }

        UIChangeSet();
    }
    #endregion

    #region 보상 UI 변경
    /// <summary>
    /// Counts the mails still in NO_Reward. For example, 3 left shows BT_MailRecieveAll and hides
    /// BT_MailRecieveAllNon, while 0 left swaps them.
    /// </summary>
    private void UIChangeSet()
    {
        int DataItemRemainCount = QueryDataManager.mailSceneData.MailDataList.Count(obj => obj.rewardState == MailItemRewardState.NO_Reward);
        if (DataItemRemainCount > 0)
        {
            BtnObj["BT_MailRecieveAll"].SetActive(true);
            BtnObj["BT_MailRecieveAllNon"].SetActive(false);
        }
        else
        {
            BtnObj["BT_MailRecieveAll"].SetActive(false);
            BtnObj["BT_MailRecieveAllNon"].SetActive(true);
        }
    }

    #endregion

    #region 버튼 리스너 등록
    /// <summary>
    /// Registers every object tagged bt_element under its name and routes its press events to
    /// BtnRunAction. The Android back button goes to MoveBackScene.
    /// </summary>
    private void RegistBtn()
    {
        GameObject[] btnGameObjects = GameObject.FindGameObjectsWithTag("bt_element");
        btnGameObjects.ToList().ForEach(obj => {
            BtnObj.Add(obj.name, obj);

            UIEventListener.Get(obj).onPress += BtnRunAction;
        });

        AppExitForAndroid.SetOnMainBackBtn(MoveBackScene);
    }
    #endregion

    #region UI 존재 리스트
    /// <summary>
    /// Collects every object tagged element under its name, so later code can reach labels and
    /// anchors directly.
    /// </summary>
    private void GetUIElementList()
    {
        GameObject[] elementArr = GameObject.FindGameObjectsWithTag("element");
        elementArr.ToList().ForEach(obj => UIElementDic.Add(obj.name, obj));
    }
    #endregion

    #region UI Top Setting
    /// <summary>
    /// Weapon counts are written as plain numbers, with "/ " before the maximum. Stuff counts go
    /// through MakeNumberComma, with "/" and no space before the maximum.
    /// </summary>
    private void SetUITop(int cur_wep_cnt, int max_wep_cnt, int cur_stuff_cnt, int max_stuff_cnt)
    {

        UIElementDic["cur_wep"].GetComponent<UILabel>().text = cur_wep_cnt.ToString();
        UIElementDic["max_wep"].GetComponent<UILabel>().text = string.Format("/ {0}", max_wep_cnt);

        UIElementDic["cur_stuff"].GetComponent<UILabel>().text = Extensions.MakeNumberComma(cur_stuff_cnt);
        UIElementDic["max_stuff"].GetComponent<UILabel>().text = string.Format("/{0}", Extensions.MakeNumberComma(max_stuff_cnt));
    }
    #endregion
    #endregion



    #region 버튼 리스너 액션
    /// <summary>
    /// Acts only on press-down (isPress true), so a release never triggers an action. The button is
    /// identified by its GameObject name.
    /// </summary>
    private void BtnRunAction(GameObject go, bool isPress)
    {
        if (!isPress)
            return;

        if (go.name.Equals("BT_MailRecieveAll"))
        {
            RewardList.Clear();
            // Takes the unreceived mails in MailDataList order as the queue, then starts the chain
            // with the head.
            RewardList = QueryDataManager.mailSceneData.MailDataList.FindAll(obj => obj.rewardState == MailItemRewardState.NO_Reward);
            MailBoxAllGetCall();

        }
        else if (go.name.Equals("BT_MoveBackScene"))
        {
            MoveBackScene();
        }
        else if (go.name.Equals("BT_GoBoxPop"))
        {
            ReqBoxItemPop();
        }
    }

    #endregion

    #region 전부 받기
    /// <summary>
    /// Sends one request for the queue head and records its key in selected_idx. An empty queue
    /// sends nothing, which ends the chain. Each successful reply removes the head and calls this
    /// method again, so requests go strictly one after another. For example, with three unreceived
    /// mails A, B and C: A is requested, its reply removes A and requests B, and so on until the
    /// queue is empty.
    /// </summary>
    private void MailBoxAllGetCall()
    {
        if (RewardList.Count > 0)
        {
            SimpleJSON.JSONClass subRq = new SimpleJSON.JSONClass();

            subRq.Add("datakey", RewardList[0].datakey.ToString());

            selected_idx = RewardList[0].datakey;

            WWWForm Data = MakeProtocol.MakeData(HttpProtocol.Mail_Box_One_Item_Get_Req, subRq);
            SimpleConnecter.Instance.ReqSeverMsg(HttpProtocol.Mail_Box_One_Item_Get_Req, ReqMailItemAllGetListener, Data, true);
        }

    }

    /// <summary>
    /// Reply handler for each receive-all request. Status 100 applies the reward, 400 may prune
    /// weapon mails and continue, and 401 and 402 show a warning and stop the chain with the queue
    /// left as it is.
    /// </summary>
    private void ReqMailItemAllGetListener(string wwwText)
    {
        SimpleJSON.JSONNode resultJson = Extensions.GetJSJONData(wwwText);

        int resultCallBack = Extensions.GetRevStatus(resultJson);

        if (resultCallBack == 100)
        {

            // In client-only mode, every mail whose datakey is (i+1)*10000 for i below
            // TotalMailCount is marked received. For example, TotalMailCount 3 matches keys 10000,
            // 20000 and 30000. Box mails add their counts to the box total, and the top bar gets
            // the fixed values 50 and 2500. This branch does not advance RewardList.
            if (DevSetting.serverType == ServerType.CLIENT_ONNY)
            {
                bool invenover = false;

                if (invenover == false)
                {
                    for (int i = 0; i < QueryDataManager.mailSceneData.TotalMailCount; i++)
                    {
                        uint rewardUnique_Idx = (uint)((i + 1) * 10000);

                        MailData mail = QueryDataManager.mailSceneData.MailDataList.Find(obj => obj.datakey == rewardUnique_Idx);

                        if (mail != null)
                        {
                            mail.rewardState = MailItemRewardState.YES_Reward;

                            if (mail.DataItem.rewardType == ItemTypeIdx.BoxItem)
                            {
                                QueryDataManager.mailSceneData.TotalBoxItemCount += mail.DataItem.rewardItemcnt;
                            }
                        }
                    }

                    SetMailBoxItemRewardFinsh();
                    BtnObj["BT_MailRecieveAll"].SetActive(false);
                    BtnObj["BT_MailRecieveAllNon"].SetActive(true);

                    SetUITop(50, QueryDataManager.mailSceneData.Max_WepCount, 2500, QueryDataManager.mailSceneData.Max_StuffCount);
                }
                else
                {
                    GameObject singlePop = Extensions.AddChildToParentTypeNGUI("Prefabs/Pops/MsgPopupWindow", PopUpSeq.seq_1, true);
                    singlePop.GetComponent<MsgPop>().setMessage(EtcTextManager.GetEtcText(InfoText.MAIL_ITEM_INVEN_OVER_INFO), MSG_POP_TYPE.info);

                    for (int i = 0; i < QueryDataManager.mailSceneData.TotalMailCount / 2; i++)
                    {
                        uint rewardUnique_Idx = (uint)((i + 1) * 10000);

                        MailData mail = QueryDataManager.mailSceneData.MailDataList.Find(obj => obj.datakey == rewardUnique_Idx);

                        if (mail != null)
                        {
                            if (mail.DataItem.rewardType == ItemTypeIdx.BoxItem)
                            {
                                QueryDataManager.mailSceneData.TotalBoxItemCount += mail.DataItem.rewardItemcnt;
                            }

                            mail.rewardState = MailItemRewardState.YES_Reward;
                        }

                    }

                    SetUITop(QueryDataManager.mailSceneData.Max_WepCount, QueryDataManager.mailSceneData.Max_WepCount,
                             QueryDataManager.mailSceneData.Cur_StuffCount, QueryDataManager.mailSceneData.Max_StuffCount);

                    SetMailBoxItemRewardFinsh();
                }


                UISetBoxInfo(QueryDataManager.mailSceneData.TotalMailCount);
            }
            else
            {

                //선택된 idx 값 만 업데이트.
                int updateIdx = selected_idx;

                MailData mail = QueryDataManager.mailSceneData.MailDataList.Find(obj => obj.datakey == updateIdx);

                if (mail != null)
                {
                    mail.rewardState = MailItemRewardState.YES_Reward;

                    MailGameObject select_item = DataItemList.Find(obj => obj.Base_item.GetComponent<ItemStorage>().dataKey == updateIdx);

                    if (select_item != null)
                    {
                        select_item.Received_Label_Off.SetActive(true);
                        select_item.Receive_Label_On.SetActive(false);
                    }

                    // Current weapon and stuff counts come from the reply, and the maximums come
                    // from the player's basic info. Both are stored in the shared mail data before
                    // the UI is refreshed from it.
                    int cur_wep_cnt = resultJson["data"]["curwepcnt"].AsInt;
                    int stuff_cnt = resultJson["data"]["curstuffcnt"].AsInt;

                    int max_wep_cnt = GPlayer.playerBasicInfoValue.MaxInvenWepCount;
                    int max_stuff_cnt = GPlayer.playerBasicInfoValue.MaxStuffCount;

                    //UI 데이터 갱신.
                    QueryDataManager.mailSceneData.SetData(cur_wep_cnt, max_wep_cnt, stuff_cnt, max_stuff_cnt, QueryDataManager.mailSceneData.MailDataList.Count);

                    //소화전 박스일 경우 박스 갯수 변환.
                    if (mail.DataItem.rewardType == ItemTypeIdx.BoxItem)
                    {
                        QueryDataManager.mailSceneData.TotalBoxItemCount += mail.DataItem.rewardItemcnt;
                    }

                    UISetBoxInfo(QueryDataManager.mailSceneData.TotalBoxItemCount);

                    //상단바 셋팅.
                    SetUITop(QueryDataManager.mailSceneData.Cur_WepCount,
                             QueryDataManager.mailSceneData.Max_WepCount,
                             QueryDataManager.mailSceneData.Cur_StuffCount,
                             QueryDataManager.mailSceneData.Max_StuffCount);

                    //all btn 상황 체크.
                    UIChangeSet();

                    //획득 무기 정보가 있을경우 해금으로 체크.
                    if (mail.DataItem.rewardType == ItemTypeIdx.Weapon || mail.DataItem.rewardType == ItemTypeIdx.Weapon_Legendry)
                    {
                        // Builds a list with one entry per rewardItemcnt, each being the mail's
                        // WeaponInfo, flagged TempisLegendry for legendary rewards. The list is
                        // handed to CheckUnLockWep.
                        List<Weapon> temp_weps = new List<Weapon>();

                        for (int i = 0; i < mail.DataItem.rewardItemcnt; i++)
                        {
                            Weapon temp_wep = new Weapon();
                            temp_wep = mail.DataItem.WeaponInfo;

                            if (mail.DataItem.rewardType == ItemTypeIdx.Weapon_Legendry)
                            {
                                temp_wep.TempisLegendry = true;
                            }

                            temp_weps.Add(temp_wep);
                        }

                        LeadBoardWithAchievements.Instance.CheckUnLockWep(temp_weps);
                    }
                }
                #region 받기 카운트 처리.



                // Advances the queue even when no matching mail was found, so one missing key does
                // not stall receive-all.
                if (RewardList.Count > 0)
                {
                    RewardList.RemoveAt(0);
                    MailBoxAllGetCall();
                }
                #endregion
            }
        }
        else if (resultCallBack == 400)
        {
            // Shows the inventory-full warning. If the head is not a weapon mail, the chain stops
            // here and the head stays in the queue.
            Extensions.SetPopToSetMessage(InfoText.MAIL_ITEM_INVEN_OVER_INFO, MSG_POP_TYPE.Warning, OnCloseRewardAllError);

            //무기 파트, 만약 무기 정보가 아이템 리스트에 있는데 오버될 경우 무기 리리스트 날려버림.
            if (RewardList[0].DataItem.rewardType == ItemTypeIdx.Weapon || RewardList[0].DataItem.rewardType == ItemTypeIdx.Weapon_Legendry)
            {
                // Walks backwards so that RemoveAt never shifts an index that has not yet been
                // visited.
                for (int i = RewardList.Count - 1; i >= 0; i--)
                {
                    if (RewardList[i].DataItem.rewardType == ItemTypeIdx.Weapon || RewardList[i].DataItem.rewardType == ItemTypeIdx.Weapon_Legendry)
                    {
                        RewardList.RemoveAt(i);
                    }
                }

                //무기 건 이외에 건들이 리스트에 있을 경우 , 보상을 계속 받는다.
                if (RewardList.Count > 0)
                {
                    MailBoxAllGetCall();
                }


            }
        }
        else if (resultCallBack == 401)
        {
            Extensions.SetPopToSetMessage(InfoText.LABEL_MAIL_ERR_MAX_OVER, MSG_POP_TYPE.Warning, OnCloseRewardAllError);
        }
        else if (resultCallBack == 402)
        {
            Extensions.SetPopToSetMessage(InfoText.LABEL_MAIL_ERR_NOT_EXIST, MSG_POP_TYPE.Warning, OnCloseRewardAllError);
        }
    }

    /// <summary>
    /// Close callback for the receive-all warning popups. It does nothing.
    /// </summary>
    private void OnCloseRewardAllError()
    {
    }

    /// <summary>
    /// Collects the root object of every row and passes the list to the BtnSecenLoadManager found
    /// in the scene, which handles leaving the scene.
    /// </summary>
    private void MoveBackScene()
    {
        BtnSecenLoadManager sceneObj = FindObjectOfType(typeof(BtnSecenLoadManager)) as BtnSecenLoadManager;

        List<GameObject> GridItem = new List<GameObject>();


        DataItemList.ForEach(obj => GridItem.Add(obj.Base_item));

        sceneObj.MoveBackScene(GridItem);
    }

    /// <summary>
    /// Passes the same row roots to GridMoveAnimation. The result parameter is not read.
    /// </summary>
    void CallOutAniStartFunction(WWW result)
    {
        List<GameObject> GridItem = new List<GameObject>();

        DataItemList.ForEach(obj => GridItem.Add(obj.Base_item));

        Extensions.GridMoveAnimation(GridItem);
    }

    #endregion

    /// <summary>
    /// Rows are built, then stacked, then the receive-all buttons are set from BtnObj, and finally
    /// the list slides in.
    /// </summary>
    private void UISetList()
    {
        MakeMailBoxDataItem();
        MailDataItemListRePosition();

        UIChangeSet();

        SetInitcuq();
    }


    /// <summary>
    /// Turns off any SpringPanel so it cannot move the view while the tween runs. It then places
    /// the clipped view at GridStartPos and tweens its local y to LocalPosition.y over 0.3 seconds
    /// with InitGridEaseType. OncompleteTweenInitCuq runs on every tween update and once more on
    /// completion.
    /// </summary>
    private void SetInitcuq()
    {
        ClippedViewPostion = GameObject.Find("ClippedView");

        SpringPanel clipchk = ClippedViewPostion.GetComponent<SpringPanel>();

        if (clipchk != null)
        {
            clipchk.enabled = false;
        }

        GridPanel = ClippedViewPostion.GetComponent<UIPanel>();

        GridPanel.clipRange = new Vector4(GridPanel.clipRange.x, GridPanel.clipRange.y, GridPanel.clipRange.z, GridPanel.clipRange.w);
        ClippedViewPostion.transform.localPosition = GridStartPos;

        Hashtable param = new Hashtable();
        param.Add("y", LocalPosition.y);
        param.Add("islocal", true);
        param.Add("time", 0.3f);
        param.Add("easetype", InitGridEaseType);
        param.Add("oncomplete", "OncompleteTweenInitCuq");
        param.Add("onCompleteTarget", this.gameObject);
        param.Add("onupdate", "OncompleteTweenInitCuq");
        param.Add("onupdatetarget", this.gameObject);

        iTween.MoveTo(ClippedViewPostion, param);
    }

    private void OncompleteTweenInitCuq()
    {
        // The y of clipRange is the clip centre's y. Zeroing it on every tween step keeps the clip
        // centre at the panel's origin while the panel moves.
        GridPanel.clipRange = new Vector4(GridPanel.clipRange.x, 0f, GridPanel.clipRange.z, GridPanel.clipRange.w);
    }


    /// <summary>
    /// Stacks the rows downward at y = -cellHeight * index, keeping each row's x and z. With
    /// cellHeight 120, the rows land at 0, -120 and -240. gridHalfHeight holds the full cellHeight.
    /// </summary>
    private void MailDataItemListRePosition()
    {
        int ReSetIdx = 0;
        float gridHalfHeight = grid.cellHeight;

        for (int i = 0; i < DataItemList.Count; i++)
        {
            Transform item_tra = DataItemList[i].Base_item.transform;
            float temp_z_pos = item_tra.localPosition.z;

            item_tra.localPosition = new Vector3(item_tra.localPosition.x, -gridHalfHeight * ReSetIdx, temp_z_pos);

            ReSetIdx++;
        }
    }


    #region 일반 터치 이벤트 처리

    /// <summary>
    /// The ray origins recorded at press and at release. PressRelease is also the start point of
    /// the tap raycast.
    /// </summary>
    private UnityEngine.Vector3 PressOn;
    private UnityEngine.Vector3 PressRelease;
    private Vector3 Press_true = UnityEngine.Vector3.zero;
    private Vector3 Press_false = Vector3.zero;

    /// <summary>
    /// Records the ray origin (GetPoint(0)) at press and again at release. On release, a vertical
    /// move of at most 0.05 counts as a tap. For example, press at y 0.30 and release at 0.32 gives
    /// 0.02, a tap; release at 0.40 gives 0.10, which is ignored as a drag. A tap raycasts 100
    /// units along this object's forward from the release point. The first hit whose name contains
    /// "MailItem" goes to OnBtnReward.
    /// </summary>
    void OnEventPress(bool pressed)
    {
        Ray ray = UICamera.currentCamera.ScreenPointToRay(UICamera.lastTouchPosition);

        if (pressed)
        {
            float distance = 0.0f;
            PressOn = ray.GetPoint(distance);
            Press_true = ray.GetPoint(0);
        }
        else
        {
            float distance = 0.0f;
            PressRelease = ray.GetPoint(distance);
            Press_false = ray.GetPoint(0);
        }

        //버튼, 아이템창을 건들지 않았을 경우에 동작.
        if (!pressed)
        {
            float figureDistance = Mathf.Abs(Press_true.y - Press_false.y);

            if (Mathf.Abs(figureDistance) <= 0.05f)
            {
                // Press_true, Press_false y 값을 갖고 판단해보고 일정 범위 안에 있을때 실행.
                RaycastHit[] hits = Physics.RaycastAll(PressRelease, transform.forward, 100);

                GameObject _tempGo = null;

                for (int s = 0; s < hits.Length; s++)
                {
                    _tempGo = hits[s].collider.gameObject;

                    if (_tempGo != null && _tempGo.name.Contains("MailItem"))
                    {
                        OnBtnReward(_tempGo);
                        break;
                    }
                }
            }

            // Resetting the press point means a release without a fresh press measures from zero.
            Press_true = UnityEngine.Vector3.zero;
        }
    }

    #endregion

    #region 아이템 보상 받기.

    /// <summary>
    /// For any row that maps to a mail, plays the scale tween and the click sound. An unreceived
    /// mail sends a reward request answered by ReqMailItemOneReward. A received mail shows a popup
    /// built from its reward's name, plus its explanation for characters and items. Any other
    /// reward type passes a null message.
    /// </summary>
    private void OnBtnReward(GameObject obj)
    {
        int item_idx = obj.GetComponent<ItemStorage>().dataKey;

        MailData mail = QueryDataManager.mailSceneData.MailDataList.Find(mail_obj => mail_obj.datakey == item_idx);

        if (mail != null)
        {
            #region 클릭 애니메이션
            obj.GetComponent<TweenScale>().Reset();
            obj.GetComponent<TweenScale>().enabled = true;
            #endregion

            //==========클릭 사운드==========
            AudioController.PlayEx(SoundNameExtern.weapon_result);

            if (mail.rewardState == MailItemRewardState.NO_Reward)
            {
                // Set before the request so that ReqMailItemOneReward can find this mail when the
                // reply arrives.
                selected_idx = item_idx;

                string mailboxidx = selected_idx.ToString();

                SimpleJSON.JSONClass subRq = new SimpleJSON.JSONClass();

                subRq.Add("datakey", mailboxidx);

                WWWForm Data = MakeProtocol.MakeData(HttpProtocol.Mail_Box_One_Item_Get_Req, subRq);
                SimpleConnecter.Instance.ReqSeverMsg(HttpProtocol.Mail_Box_One_Item_Get_Req, ReqMailItemOneReward, Data, true);
            }
            else
            {
                string getReward = null;

                if (mail.DataItem.rewardType == ItemTypeIdx.Character)
                {
                    getReward = string.Format("{0}\n{1}", mail.DataItem.charinfo.Name, mail.DataItem.charinfo.explain);
                }
                else if (mail.DataItem.rewardType == ItemTypeIdx.EventItem || mail.DataItem.rewardType == ItemTypeIdx.GameItem || mail.DataItem.rewardType == ItemTypeIdx.BoxItem)
                {
                    getReward = string.Format("{0}\n{1}", mail.DataItem.itemInfo.Name, mail.DataItem.itemInfo.Explain);
                }
                else if (mail.DataItem.rewardType == ItemTypeIdx.Weapon || mail.DataItem.rewardType == ItemTypeIdx.Weapon_Legendry)
                {
                    getReward = string.Format("{0}", mail.DataItem.WeaponInfo.name);
                }
                else if (mail.DataItem.rewardType == ItemTypeIdx.Spirite)
                {
                    getReward = string.Format("{0}", mail.DataItem.spirite_info.name);
                }

                GameObject popgo = Extensions.AddChildToParentTypeNGUI("Prefabs/Pops/MsgPopupWindow", PopUpSeq.seq_1, true);
                popgo.GetComponent<MsgPop>().setMessage(getReward, MSG_POP_TYPE.info);
            }
        }
    }

    /// <summary>
    /// Status 100 marks the mail at selected_idx as received and toggles its row labels. In
    /// client-only mode only the weapon count is incremented; otherwise the inventory counts come
    /// from the reply. It then adds any box count, checks weapon unlocks, and refreshes the labels
    /// and buttons. Here status 401 means period over, 402 max over and 403 not found.
    /// </summary>
    private void ReqMailItemOneReward(string wwwText)
    {
        SimpleJSON.JSONNode resultJson = Extensions.GetJSJONData(wwwText);

        int resultCallBack = Extensions.GetRevStatus(resultJson);

        if (resultCallBack == 100)
        {
            //받았을때 모습 처리.

            MailData mail = QueryDataManager.mailSceneData.MailDataList.Find(obj => obj.datakey == selected_idx);

            if (mail != null)
            {
                mail.rewardState = MailItemRewardState.YES_Reward;

                MailGameObject select_item = DataItemList.Find(obj => obj.Base_item.GetComponent<ItemStorage>().dataKey == selected_idx);

                if (select_item != null)
                {
                    select_item.Received_Label_Off.SetActive(true);
                    select_item.Receive_Label_On.SetActive(false);
                }

                if (DevSetting.serverType == ServerType.CLIENT_ONNY)
                {
                    QueryDataManager.mailSceneData.Cur_WepCount++;
                }
                else
                {
                    int cur_wep_cnt = resultJson["data"]["curwepcnt"].AsInt;
                    int stuff_cnt = resultJson["data"]["curstuffcnt"].AsInt;

                    int max_wep_cnt = GPlayer.playerBasicInfoValue.MaxInvenWepCount;
                    int max_stuff_cnt = GPlayer.playerBasicInfoValue.MaxStuffCount;

                    //UI 데이터 갱신.
                    QueryDataManager.mailSceneData.SetData(cur_wep_cnt, max_wep_cnt, stuff_cnt, max_stuff_cnt, QueryDataManager.mailSceneData.MailDataList.Count);
                }


                //소화전 박스일 경우 박스 갯수 변환.
                if (mail.DataItem.rewardType == ItemTypeIdx.BoxItem)
                {
                    QueryDataManager.mailSceneData.TotalBoxItemCount += mail.DataItem.rewardItemcnt;
                }

                //획득 무기 정보가 있을경우 해금으로 체크.
                if (mail.DataItem.rewardType == ItemTypeIdx.Weapon || mail.DataItem.rewardType == ItemTypeIdx.Weapon_Legendry)
                {
                    List<Weapon> temp_weps = new List<Weapon>();

                    for (int i = 0; i < mail.DataItem.rewardItemcnt; i++)
                    {
                        Weapon temp_wep = new Weapon();
                        temp_wep = mail.DataItem.WeaponInfo;

                        if (mail.DataItem.rewardType == ItemTypeIdx.Weapon_Legendry)
                        {
                            temp_wep.TempisLegendry = true;
                        }

                        temp_weps.Add(temp_wep);
                    }

                    LeadBoardWithAchievements.Instance.CheckUnLockWep(temp_weps);
                }

                UISetBoxInfo(QueryDataManager.mailSceneData.TotalBoxItemCount);

                //상단바 셋팅.
                SetUITop(QueryDataManager.mailSceneData.Cur_WepCount,
                         QueryDataManager.mailSceneData.Max_WepCount,
                         QueryDataManager.mailSceneData.Cur_StuffCount,
                         QueryDataManager.mailSceneData.Max_StuffCount);

                //all btn 상황 체크.
                UIChangeSet();
            }
        }
        else if (resultCallBack == 400)
        {
            Extensions.SetPopToSetMessage(InfoText.MAIL_ITEM_INVEN_OVER_INFO, MSG_POP_TYPE.Warning);
        }
        else if (resultCallBack == 401)
        {
            Extensions.SetPopToSetMessage(InfoText.LABEL_MAIL_ERR_PERIOD_OVER, MSG_POP_TYPE.Warning);
        }
        else if (resultCallBack == 402)
        {
            Extensions.SetPopToSetMessage(InfoText.LABEL_MAIL_ERR_MAX_OVER, MSG_POP_TYPE.Warning);
        }
        else if (resultCallBack == 403)
        {
            Extensions.SetPopToSetMessage(InfoText.LABEL_MAIL_ERR_NOT_EXIST, MSG_POP_TYPE.Warning);
        }
    }
    #endregion

    /// <summary>
    /// Per-row handles. Receive_Label_On is the not-yet-received label and Received_Label_Off is
    /// the received label. Each is null if the row has no child with the matching name.
    /// </summary>
    private class MailGameObject
    {
        public GameObject Base_item;
        public GameObject Receive_Label_On;
        public GameObject Received_Label_Off;
    }

}
