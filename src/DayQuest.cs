/*
 * Builds and drives the daily-quest screen: one card per quest, a row of total-reward tiers, and a
 * reset button that swaps the active quest for a new one. Start loads quest definitions, indexes
 * the tagged buttons and labels by object name, then UISetList creates the cards from
 * QueryDataManager.dayQuestData and scrolls the panel to the most relevant card. Button presses
 * send server requests, and the response callbacks update the shared quest data and toggle each
 * card's buttons. Reset runs as a chain: confirmation popup, request, a tween that slides the old
 * card out, then a rebuilt card tweening in, with isTweening blocking further resets until it
 * ends.
 */
using SimpleJSON;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class DayQuest : MonoBehaviour
{
    /// <summary>
    /// Links one QuestData to the card created for it, keeping the child objects whose visibility
    /// changes after server replies. Cards built for a DisActive quest leave every GameObject field
    /// null and StarList empty.
    /// </summary>
    public class QuestDataItem
    {
        public QuestData data;
        public GameObject Base_item;
        public GameObject RewardItem;
        public GameObject ClearAndRewardFinsh;
        public GameObject BT_GetReward;
        public GameObject BT_Confirm;
        public GameObject BT_Move;

        /// <summary>
        /// Extra star clones made beside the prefab's own star; the prefab star is not in this
        /// list.
        /// </summary>
        public List<GameObject> StarList = new List<GameObject>();
    }
    public UIGrid grid;
    /// <summary>
    /// Scroll target for the clipped panel; FocusQuest writes its y and SetInitcuq tweens the panel
    /// there.
    /// </summary>
    public Vector3 LocalPosition = Vector3.zero;
    public Vector3 GridCenter = Vector3.zero;
    /// <summary>
    /// Per-quest-type definitions, filled in Start and searched by quest_type for description text
    /// and the scene each type's move button opens.
    /// </summary>
    List<DayQuestBase> DayQuestBaseList = new List<DayQuestBase>();
    /// <summary>
    /// One entry per card on screen, in creation order; reset removes the old entry and appends the
    /// new one at the end.
    /// </summary>
    List<QuestDataItem> DataItemList = new List<QuestDataItem>();
    /// <summary>
    /// Objects tagged "bt_element", keyed by name; Dictionary.Add throws if two tagged objects
    /// share a name.
    /// </summary>
    Dictionary<string, GameObject> BtnObj = new Dictionary<string, GameObject>();

    /// <summary>
    /// Objects tagged "element", keyed by name; lookups such as "Reset_Label" throw
    /// KeyNotFoundException if the scene lacks that name.
    /// </summary>
    Dictionary<string, GameObject> UIElementDic = new Dictionary<string, GameObject>();

    /// <summary>
    /// Reset confirmation popup currently open, destroyed by either answer.
    /// </summary>
    GameObject YesNoPop;

    public iTween.EaseType InitGridEaseType = iTween.EaseType.easeInOutQuint;

    /// <summary>
    /// Inventory-full flag from the last reward response; read when the reward popup closes.
    /// </summary>
    bool isinvenover = false;
    /// <summary>
    /// Quest index of the most recent reward press, kept so the asynchronous reward callbacks and
    /// ReFlashAll know which card to update.
    /// </summary>
    int getreward_questidx = 0;
    /// <summary>
    /// Quest index of the most recent confirm press, read by ReqDayQuestConfirm to find its card.
    /// </summary>
    int confirm_questidx = 0;
    void Start()
    {
        Extensions.SetScreenAndAudioController();

        // When no scene is recorded as current, this scene is registered with a data value so
        // later SceneManager lookups have something to read.
        if (SceneManager.GetCurrentSceneInfo() == SCENE_INFO.NONE)
        {
            SceneManager.SetCurrentScene(SCENE_INFO.DAILYQUEST_SCENE);
            SceneManager.SetData(SCENE_INFO.DAILYQUEST_SCENE, "testData");
        }

        // Definitions must be loaded before UISetList, because building cards looks up each
        // quest's DayQuestBase.
        DataManager.MakeDayQuestBaseList(ref DayQuestBaseList);

        // Both dictionaries must be filled before UISetList, which reads labels and buttons from
        // them by name.
        RegistBtn();
        GetUIElementList();

        UISetList();
    }

    /// <summary>
    /// The label shows the free reset count while any remain; once FreeResetCnt reaches 0 it shows
    /// the paid price instead.
    /// </summary>
    void SetResetBtnLabel()
    {
        if (QueryDataManager.dayQuestData.FreeResetCnt > 0)
        {
            UIElementDic["Reset_Label"].GetComponent<UILabel>().text = string.Format(EtcTextManager.GetEtcText(InfoText.LABEL_DAILY_FREE_RESET), QueryDataManager.dayQuestData.FreeResetCnt);
        }
        else
        {
            UIElementDic["Reset_Label"].GetComponent<UILabel>().text = string.Format(EtcTextManager.GetEtcText(InfoText.LABEL_DAILY_PAID_RESET), QueryDataManager.dayQuestData.PaidResetPrice);
        }
    }

    /// <summary>
    /// Hides the reset button once no quest is Active, DisActive or Need_Confirm; nothing here
    /// shows it again.
    /// </summary>
    void SetResetBtn()
    {
        int QuestAvailCnt = QueryDataManager.dayQuestData.QuestDataList.Count(obj => obj.queststate == QuestState.Active);
        int Quest_DisAvailCnt = QueryDataManager.dayQuestData.QuestDataList.Count(obj => obj.queststate == QuestState.DisActive);
        int QuestNeedConCnt = QueryDataManager.dayQuestData.QuestDataList.Count(obj => obj.queststate == QuestState.Need_Confirm);

        if (QuestAvailCnt == 0 && Quest_DisAvailCnt == 0 && QuestNeedConCnt == 0)
        {
            BtnObj["BT_QuestReset"].SetActive(false);
        }
    }

    #region 리스트 설정
    /// <summary>
    /// Fills the total-reward row. Tiers are numbered by position, so the ii-th tier (from 0) uses
    /// objects RewardAnchor{ii+1}, Stamp{ii+1}, RewardLabel{ii+1} and StarLabel{ii+1}; for example
    /// three tiers need RewardAnchor1 through RewardAnchor3 in UIElementDic.
    /// </summary>
    void MakeTotalRewardItem()
    {
        // Sorts the shared list in place by QuestValue ascending, so tier 1 is always the one
        // needing the fewest points.
        QueryDataManager.dayQuestData.QuestTotalRewardList.Sort((x, y) => x.QuestValue.CompareTo(y.QuestValue));
        for (int ii = 0; ii < QueryDataManager.dayQuestData.QuestTotalRewardList.Count; ++ii)
        {
            string RewardAnchor = string.Format("RewardAnchor{0}", ii + 1);
            string Stamp = string.Format("Stamp{0}", ii + 1);
            string RewardLabel = string.Format("RewardLabel{0}", ii + 1);
            string StarLabel = string.Format("StarLabel{0}", ii + 1);

            QuestTotalReweard tempReward = QueryDataManager.dayQuestData.QuestTotalRewardList[ii];

            // Only the first reward of each tier is shown, so each tier's QuestRewardItemList
            // needs at least one entry.
            CommmonItem item = tempReward.QuestRewardItemList[0];

            // The stamp is visible only for tiers whose isfinshed flag is set.
            UIElementDic[Stamp].SetActive(tempReward.isfinshed);
            UIElementDic[StarLabel].GetComponent<UILabel>().text = string.Format(EtcTextManager.GetEtcText(InfoText.LABEL_245), tempReward.QuestValue);

            // Each reward type loads a different icon kind under the anchor; a type outside these
            // four branches gets neither icon nor label text.
            if (item.rewardType == ItemTypeIdx.Character)
            {
                GameObject go = LoadAB.Instance.LoadCharFaceIcon(item.charinfo, UIElementDic[RewardAnchor]);
                go.name = string.Format("char_icon_{0}", item.charinfo.index);

                UIElementDic[RewardLabel].GetComponent<UILabel>().text = string.Format("{0} x {1}", item.charinfo.Name, item.rewardItemcnt);

            }
            else if (item.rewardType == ItemTypeIdx.Weapon || item.rewardType == ItemTypeIdx.Weapon_Legendry)
            {
                Weapon common_wep = item.WeaponInfo;

                GameObject IconWep = null;

                // Plain weapons use the default icon call; legendary ones pass the longer argument
                // list.
                if (item.rewardType == ItemTypeIdx.Weapon)
                {
                    IconWep = Extensions.SetWepIcon(common_wep, UIElementDic[RewardAnchor]);
                }
                else
                {
                    IconWep = Extensions.SetWepIcon(common_wep, UIElementDic[RewardAnchor], false, false, true, true, false, true, 1, true);
                }
                UIElementDic[RewardLabel].GetComponent<UILabel>().text = string.Format("{0} x {1}", item.WeaponInfo.name, item.rewardItemcnt);

            }
            else if (item.rewardType == ItemTypeIdx.Spirite)
            {
                string SpiriteSprite = Extensions.GetSpiriteNameByType(SpiritType.Wind, item.spirite_info);
                GameObject go = LoadAB.Instance.LoadSpiriteGod(item.spirite_info.assetBundleName, SpiriteSprite, UIElementDic[RewardAnchor]);
                go.name = string.Format("spirite_icon_{0}", item.spirite_info.unique_idx);

                UIElementDic[RewardLabel].GetComponent<UILabel>().text = string.Format("{0} x {1}", item.spirite_info.name, item.rewardItemcnt);

            }
            else if (item.rewardType == ItemTypeIdx.EventItem || item.rewardType == ItemTypeIdx.GameItem || item.rewardType == ItemTypeIdx.BoxItem)
            {
                GameObject go = LoadAB.Instance.LoadItemIcon(item.itemInfo, UIElementDic[RewardAnchor]);
                go.name = string.Format("item_icon_{0}", item.itemInfo.SpriteName);

                UIElementDic[RewardLabel].GetComponent<UILabel>().text = string.Format("{0} x {1}", item.itemInfo.Name, item.rewardItemcnt);
            }
        }
    }
    #endregion

    /// <summary>
    /// Instantiates one quest card under the object named "UIGrid", fills it from the quest data
    /// and appends it to DataItemList. Children are matched by exact name, so renaming prefab
    /// children silently skips their setup.
    /// </summary>
    void SetDayQuestBoxDataItem(QuestData data)
    {

        GameObject parent = GameObject.Find("UIGrid");
        string prefabRespath = "Prefabs/CommUI/Base_DailyQuest";

        QuestDataItem QDataItem = new QuestDataItem();
        QDataItem.Base_item = Extensions.AddChildToParentTypeNGUI(prefabRespath, parent);
        QDataItem.Base_item.name = string.Format("dayQuest_{0}", data.quest_number);
        QDataItem.data = data;

        // Takes the first definition whose quest_type matches; it is only read for the
        // "Questname_label" child.
        DayQuestBase grs = DayQuestBaseList.Find(obj => obj.quest_type == data.questtype);

        // A DisActive quest only hides its "Available" child and skips all other setup, so its
        // card keeps prefab defaults and has no button references.
        if (QDataItem.data.queststate == QuestState.DisActive)
        {
            Extensions.Search(QDataItem.Base_item.transform, "Available").gameObject.SetActive(false);
        }
        else
        {
            // Passing true includes inactive children; the array is captured once, so star clones
            // added later in the loop are not revisited.
            Transform[] ResultTrans = QDataItem.Base_item.GetComponentsInChildren<Transform>(true);

            for (int ii = 0; ii < ResultTrans.Length; ++ii)
            {
                if (ResultTrans[ii].name.Equals("QuestBar"))
                {
                    // Both counts are cast to float before dividing, so 3 of 5 gives a slider
                    // value of 0.6 rather than integer 0.
                    float cur = (float)QDataItem.data.curprogresscnt;
                    float max = (float)QDataItem.data.maxprogresscnt;
                    ResultTrans[ii].GetComponent<UISlider>().sliderValue = cur / max;
                }
                else if (ResultTrans[ii].name.Equals("BT_GetReward"))
                {
                    // Each action button stores the quest index (or quest type for BT_Move) in an
                    // ItemStorage, which BtnRunAction reads because all cards share the same
                    // button names.
                    QDataItem.BT_GetReward = ResultTrans[ii].gameObject;
                    UIEventListener.Get(ResultTrans[ii].gameObject).onPress += BtnRunAction;

                    ResultTrans[ii].gameObject.AddComponent<ItemStorage>().idx = QDataItem.data.questidx;

                    // Of the three action buttons, only the one matching the quest's state stays
                    // visible: GetReward for ClearAndExistReward, Confirm for Need_Confirm, Move
                    // for Active.
                    if (QDataItem.data.queststate != QuestState.ClearAndExistReward)
                    {
                        ResultTrans[ii].gameObject.SetActive(false);
                    }
                }
                else if (ResultTrans[ii].name.Equals("BT_Confirm"))
                {
                    QDataItem.BT_Confirm = ResultTrans[ii].gameObject;
                    UIEventListener.Get(ResultTrans[ii].gameObject).onPress += BtnRunAction;

                    ResultTrans[ii].gameObject.AddComponent<ItemStorage>().idx = QDataItem.data.questidx;
                    if (QDataItem.data.queststate != QuestState.Need_Confirm)
                    {
                        ResultTrans[ii].gameObject.SetActive(false);
                    }
                }
                else if (ResultTrans[ii].name.Equals("BT_Move"))
                {
                    QDataItem.BT_Move = ResultTrans[ii].gameObject;
                    UIEventListener.Get(ResultTrans[ii].gameObject).onPress += BtnRunAction;

                    ResultTrans[ii].gameObject.AddComponent<ItemStorage>().quest_type = QDataItem.data.questtype;
                    if (QDataItem.data.queststate != QuestState.Active)
                    {
                        ResultTrans[ii].gameObject.SetActive(false);
                    }
                }
                else if (ResultTrans[ii].name.Equals("Cur_Label"))
                { 
                    ResultTrans[ii].GetComponent<UILabel>().text = QDataItem.data.curprogresscnt.ToString();
                }
                else if (ResultTrans[ii].name.Equals("Max_Label"))
                {
                    ResultTrans[ii].GetComponent<UILabel>().text = QDataItem.data.maxprogresscnt.ToString();
                }
                else if (ResultTrans[ii].name.Equals("NumQuest_Label"))
                {
                    ResultTrans[ii].GetComponent<UILabel>().text = string.Format("{0}", QDataItem.data.quest_number);
                }

                else if (ResultTrans[ii].name.Equals("ClearAndRewardFinsh"))
                {
                    QDataItem.ClearAndRewardFinsh = ResultTrans[ii].gameObject;
                    // The finished marker stays only for quests already rewarded; ReFlashAll turns
                    // it on after a successful claim.
                    if (QDataItem.data.queststate != QuestState.ClearAndRewarded)
                    {
                        ResultTrans[ii].gameObject.SetActive(false);
                    }
                }
                else if (ResultTrans[ii].name.Equals("Questname_label"))
                {
                    // The description is the definition's Explain format string; the three
                    // targeted types insert the target's name looked up by targetidx, followed by
                    // maxprogresscnt. Types not listed here keep the prefab's text.
                    if (grs.quest_type == QuestType.Key_Mon_Find)
                    {
                        MonsterData target = DataManager.MonsterBasicList.Find(obj => obj.unique_idx == QDataItem.data.targetidx);
                        ResultTrans[ii].GetComponent<UILabel>().text = string.Format(grs.Explain, target.name, QDataItem.data.maxprogresscnt);
                    }
                    else if (grs.quest_type == QuestType.Key_Explore_Clear)
                    {
                        ExporeMainData target = ExploreDataManager.ExploreList.Find(obj => obj.unique_idx == QDataItem.data.targetidx);
                        ResultTrans[ii].GetComponent<UILabel>().text = string.Format(grs.Explain, target.dungen_name, QDataItem.data.maxprogresscnt);
                    }
                    else if (grs.quest_type == QuestType.Key_Wep_Get)
                    {
                        Weapon target = WeaponManager.Instance.getWeaponInfo(QDataItem.data.targetidx);
                        ResultTrans[ii].GetComponent<UILabel>().text = string.Format(grs.Explain, target.name, QDataItem.data.maxprogresscnt);
                    }
                    else if (grs.quest_type == QuestType.PosionCapsule_Use)
                    {
                        ResultTrans[ii].GetComponent<UILabel>().text = grs.Explain;
                    }
                    else if (
                           grs.quest_type == QuestType.SoulStone_Use ||
                           grs.quest_type == QuestType.SoulItem_Use ||
                           grs.quest_type == QuestType.StminaItem_Use ||
                           grs.quest_type == QuestType.BattlePointGet ||
                           grs.quest_type == QuestType.Star3_WepGet ||
                           grs.quest_type == QuestType.Star4_WepGet ||
                           grs.quest_type == QuestType.Star5_WepGet ||
                           grs.quest_type == QuestType.DemageTotal ||
                           grs.quest_type == QuestType.Mon_Attack ||
                           grs.quest_type == QuestType.Send_Like_Msg ||
                           grs.quest_type == QuestType.Every_Explore_Clear ||
                           grs.quest_type == QuestType.Stuff_Wep_Get ||
                           grs.quest_type == QuestType.Friend_Mon_Attack ||
                           grs.quest_type == QuestType.Wep_Sell ||
                           grs.quest_type == QuestType.Wep_Upgrade
                           )
                    {
                        ResultTrans[ii].GetComponent<UILabel>().text = string.Format(grs.Explain, QDataItem.data.maxprogresscnt);
                    }




                }
                else if (ResultTrans[ii].name.Equals("Reward_Label"))
                {
                    // Shows only the reward count; the icon is built under RewardItemAnchor.
                    ResultTrans[ii].GetComponent<UILabel>().text = QDataItem.data.rewarditem.rewardItemcnt.ToString();
                }
                else if (ResultTrans[ii].name.Equals("RewardItemAnchor"))
                {
                    // Any earlier icon is destroyed before building a new one so the anchor holds
                    // a single icon.
                    if (QDataItem.RewardItem != null)
                    {
                        UnityEngine.GameObject.DestroyObject(QDataItem.RewardItem);
                    }

                    if (QDataItem.data.rewarditem.rewardType == ItemTypeIdx.Character)
                    {
                        QDataItem.RewardItem = LoadAB.Instance.LoadCharFaceIcon(QDataItem.data.rewarditem.charinfo, ResultTrans[ii].gameObject);
                        QDataItem.RewardItem.name = string.Format("char_icon_{0}", QDataItem.data.rewarditem.charinfo.index);
                    }
                    else if (QDataItem.data.rewarditem.rewardType == ItemTypeIdx.Weapon || QDataItem.data.rewarditem.rewardType == ItemTypeIdx.Weapon_Legendry)
                    {
                        Weapon common_wep = QDataItem.data.rewarditem.WeaponInfo;
                        if (QDataItem.data.rewarditem.rewardType == ItemTypeIdx.Weapon)
                        {
                            QDataItem.RewardItem = Extensions.SetWepIcon(common_wep, ResultTrans[ii].gameObject);
                        }
                        else
                        {
                            QDataItem.RewardItem = Extensions.SetWepIcon(common_wep, ResultTrans[ii].gameObject, false, false, true, true, false, true, 1, true);
                        }

                    }
                    else if (QDataItem.data.rewarditem.rewardType == ItemTypeIdx.Spirite)
                    {
                        string SpiriteSprite = Extensions.GetSpiriteNameByType(SpiritType.Wind, QDataItem.data.rewarditem.spirite_info);
                        QDataItem.RewardItem = LoadAB.Instance.LoadSpiriteGod(QDataItem.data.rewarditem.spirite_info.assetBundleName, SpiriteSprite, ResultTrans[ii].gameObject);
                        QDataItem.RewardItem.name = string.Format("spirite_icon_{0}", QDataItem.data.rewarditem.spirite_info.unique_idx);
                    }
                    else if (QDataItem.data.rewarditem.rewardType == ItemTypeIdx.EventItem || QDataItem.data.rewarditem.rewardType == ItemTypeIdx.GameItem || QDataItem.data.rewarditem.rewardType == ItemTypeIdx.BoxItem)
                    {
                        QDataItem.RewardItem = LoadAB.Instance.LoadItemIcon(QDataItem.data.rewarditem.itemInfo, ResultTrans[ii].gameObject);
                        QDataItem.RewardItem.name = string.Format("item_icon_{0}", QDataItem.data.rewarditem.itemInfo.SpriteName);
                    }
                }
                else if (ResultTrans[ii].name.Equals("DailyQuestStar"))
                {
                    // Horizontal spacing in local units between neighbouring stars.
                    int gap = 22;

                    QDataItem.StarList.ForEach(delobj => DestroyObject(delobj));
                    QDataItem.StarList.Clear();

                    // The prefab already holds one star, so difficulty - 1 clones are added:
                    // difficulty 3 gives clones at x + 22 and x + 44, three stars total;
                    // difficulty 1 or less adds none.
                    for (int jj = 1; jj < QDataItem.data.difficulty; jj++)
                    {
                        GameObject go = Instantiate(ResultTrans[ii].gameObject) as GameObject;

                        // Clones share the original's parent and copy its position (shifted on x)
                        // and scale.
                        go.transform.parent = ResultTrans[ii].gameObject.transform.parent;
                        go.transform.localPosition = 
                            new Vector3(ResultTrans[ii].gameObject.transform.localPosition.x + (jj* gap), 
                                        ResultTrans[ii].gameObject.transform.localPosition.y,
                                        ResultTrans[ii].gameObject.transform.localPosition.z);

                        go.transform.localScale = 
                            new Vector3(ResultTrans[ii].gameObject.transform.localScale.x,
                                        ResultTrans[ii].gameObject.transform.localScale.y,
                                        ResultTrans[ii].gameObject.transform.localScale.z);

                        QDataItem.StarList.Add(go);

                    }
                }

            }
        }

        // Added even for DisActive quests, so every quest has an entry whether or not its card was
        // filled.
        DataItemList.Add(QDataItem);
    }

    void RegistBtn()
    {
        // Every tagged button routes through BtnRunAction, which dispatches on the object's name.
        GameObject[] FindBtnTarget = GameObject.FindGameObjectsWithTag("bt_element");
        FindBtnTarget.ToList().ForEach(obj =>
        {
            BtnObj.Add(obj.name, obj);
            UIEventListener.Get(obj).onPress += BtnRunAction;
        }
        );

        // The Android back button runs the same handler as the on-screen back button.
        AppExitForAndroid.SetOnMainBackBtn(MoveBackScene);
    }

    void GetUIElementList()
    {
        GameObject[] FindBtnTarget = GameObject.FindGameObjectsWithTag("element");
        FindBtnTarget.ToList().ForEach(obj =>
        {
            UIElementDic.Add(obj.name, obj);
        }
        );
    }

    /// <summary>
    /// Writes weapon and material counts into the top bar; material counts use comma grouping and
    /// the max weapon text gets a count suffix.
    /// </summary>
    void SetUITop(int cur_wep_cnt, int max_wep_cnt, int cur_stuff_cnt, int max_stuff_cnt)
    {
        UIElementDic["cur_wep"].GetComponent<UILabel>().text = cur_wep_cnt.ToString();
        UIElementDic["max_wep"].GetComponent<UILabel>().text = string.Format("/ {0} {1} ", max_wep_cnt, EtcTextManager.GetEtcText(InfoText.LABEL_COUNT_TYPE_2));
        UIElementDic["cur_stuff"].GetComponent<UILabel>().text = Extensions.MakeNumberComma(cur_stuff_cnt);
        UIElementDic["max_stuff"].GetComponent<UILabel>().text = string.Format("/{0}", Extensions.MakeNumberComma(max_stuff_cnt));
    }
    #region 버튼 이벤트 정의
    /// <summary>
    /// NGUI onPress fires on both press and release; returning on release makes each action run
    /// once per touch, on press down. Card buttons are told apart by their stored ItemStorage
    /// values.
    /// </summary>
    void BtnRunAction(GameObject go, bool isPress)
    {
        if (!isPress)
        {
            return;
        }

        if (go.name.Equals("BT_Move"))
        {
            QuestType moveType = go.GetComponent<ItemStorage>().quest_type;

            // The definition's MoveScene is mapped to a scene through SceneManager before
            // requesting the move.
            DayQuestBase DayItemData = DayQuestBaseList.Find(obj => obj.quest_type == moveType);

            SCENE_INFO nextScene = SceneManager.GetSceneName(DayItemData.MoveScene);
            MoveSceneCtrl.Instance.ReqSceneMove(nextScene);
        }
        else if (go.name.Equals("BT_GetReward"))
        {
            // The quest index is kept in a field because the server reply arrives later in
            // ReqDayQuestItemGetListener, which reads it back.
            getreward_questidx = go.GetComponent<ItemStorage>().idx;
            JSONClass data = new JSONClass();
            data.Add("questidx", getreward_questidx.ToString());
            WWWForm www = MakeProtocol.MakeData(HttpProtocol.Quest_Reward_Req, data);
            SimpleConnecter.Instance.ReqSeverMsg(HttpProtocol.Quest_Reward_Req, ReqDayQuestItemGetListener, www);
        }
        else if (go.name.Equals("BT_Confirm"))
        {
            // Stored for ReqDayQuestConfirm, which finds the card by this index.
            confirm_questidx = go.GetComponent<ItemStorage>().idx;
            JSONClass data = new JSONClass();
            data.Add("questidx", confirm_questidx.ToString());
            WWWForm www = MakeProtocol.MakeData(HttpProtocol.Quest_Confirm_Req, data);
            SimpleConnecter.Instance.ReqSeverMsg(HttpProtocol.Quest_Confirm_Req, ReqDayQuestConfirm, www);
        }
        else if (go.name.Equals("BT_MoveBackScene"))
        {
            MoveBackScene();
        }
        else if (go.name.Equals("BT_QuestReset") && !isTweening)
        {
            YesNoPop = Extensions.AddChildToParentTypeNGUI("Prefabs/Pops/CommYesNoMsgPop", PopUpSeq.seq_2);

            // With no free resets left the popup shows the hunter-coin cost text; otherwise the
            // free-reset text.
            if (QueryDataManager.dayQuestData.FreeResetCnt == 0)
            {
                YesNoPop.GetComponent<YesNoMsgPop>().SetMsgPop(EtcTextManager.GetEtcText(InfoText.LABEL_QUEST_RESET_USE_HUNTER_COIN), QuestResetYes, QuestResetNo, SoundNameExtern.click_equip, SoundNameExtern.click_clear);
            }
            else
            {
                YesNoPop.GetComponent<YesNoMsgPop>().SetMsgPop(EtcTextManager.GetEtcText(InfoText.QUEST_FREE_REST), QuestResetYes, QuestResetNo, SoundNameExtern.click_equip, SoundNameExtern.click_clear);
            }

            // While the popup is open, the Android back button answers No.
            AppExitForAndroid.SetOnBackPopBtn(QuestResetNo);
        }
    }

    /// <summary>
    /// Clears the back-button override and closes the popup before sending the request.
    /// </summary>
    void QuestResetYes()
    {
        AppExitForAndroid.ClearOnBackPopBtn();

        DestroyObject(YesNoPop);
        QuestReset();
    }
    void QuestResetNo()
    {
        AppExitForAndroid.ClearOnBackPopBtn();

        DestroyObject(YesNoPop);
    }

    /// <summary>
    /// Requests a reset of the quest whose index is ActiveQuestidx, which must name an existing
    /// quest for ReqQuestReset to find.
    /// </summary>
    void QuestReset()
    {
        JSONClass Senddata = new JSONClass();
        string tempQuestidx = QueryDataManager.dayQuestData.ActiveQuestidx.ToString();
        Senddata.Add("questidx", tempQuestidx);

        WWWForm www = MakeProtocol.MakeData(HttpProtocol.Quest_Reset_Req, Senddata);
        SimpleConnecter.Instance.ReqSeverMsg(HttpProtocol.Quest_Reset_Req, ReqQuestReset, www);
    }

    /// <summary>
    /// Only status 100 changes data: the old quest is removed, a new QuestData is built reusing the
    /// old quest_number so it keeps the same card number, ActiveQuestidx is moved to it and the old
    /// card starts sliding out. Statuses 400 and 401 only show warnings; other codes do nothing.
    /// </summary>
    void ReqQuestReset(string wwwText)
    {
        JSONNode data = Extensions.GetJSJONData(wwwText);
        int RevStatus = Extensions.GetRevStatus(data);

        if (RevStatus == 100)
        {

            int old_datanumnber = 0;

            QuestData findData = QueryDataManager.dayQuestData.QuestDataList.Find(obj => obj.questidx == QueryDataManager.dayQuestData.ActiveQuestidx);

            old_datanumnber = findData.quest_number;
            QueryDataManager.dayQuestData.QuestDataList.Remove(findData);

            // The old card is looked up before ActiveQuestidx changes, since the lookup key is the
            // old index; it is kept in a field for FinshDailyOutChangeEvent.
            Changequestdataitem = DataItemList.Find(obj => obj.data.questidx == QueryDataManager.dayQuestData.ActiveQuestidx);

            // With serverType CLIENT_ONNY the response body is not read; the replacement quest is
            // built locally with fixed values and a quest type taken from testQuestArray.
            if (DevSetting.serverType == ServerType.CLIENT_ONNY)
            {
                QueryDataManager.dayQuestData.SetMainData(4, 5, 10001, 10, 5);

                int questidx = 10011;
                int targetidx = 0;
                int maxprogresscnt = 1;
                int curprogresscnt = 0;
                int difficulty = 1;
                int rewardtype = 1100;
                int rewarditemidx = 9000;
                int rewarditemcnt = 1;
                int getquestpoint = 3;
                int queststate = 1;
                int freeresetcnt = 0;
                int[] testQuestArray = new int[]
                {
                    506000,
                    507000,
                    508000,
                    510000,
                    512000,
                    514000,
                    515000,
                    517000,
                    518000,
                    519000,
                    520000,
                    530000,
                    540000,
                    550000,
                };
                Changequest_data = new QuestData(questidx, testQuestArray[testcnt], targetidx, maxprogresscnt, curprogresscnt, difficulty, rewardtype, rewarditemidx, rewarditemcnt, getquestpoint, queststate, old_datanumnber);
                QueryDataManager.dayQuestData.QuestDataList.Add(Changequest_data);
                QueryDataManager.dayQuestData.FreeResetCnt = freeresetcnt;
                // testcnt steps through the 14 entries and wraps to 0 after the last, so
                // successive resets cycle the list.
                testcnt++;

                if (testcnt >= testQuestArray.Length)
                {
                    testcnt = 0;
                }
            }
            else
            {
                // Every field of the replacement quest comes from the response's "data" object.
                int freeresetcnt = data["data"]["freeresetcnt"].AsInt;
                int questidx = data["data"]["questidx"].AsInt;
                int questtype = data["data"]["questtype"].AsInt;
                int targetidx = data["data"]["targetidx"].AsInt;
                int maxprogresscnt = data["data"]["maxprogresscnt"].AsInt;
                int curprogresscnt = data["data"]["curprogresscnt"].AsInt;
                int difficulty = data["data"]["difficulty"].AsInt;
                int rewardtype = data["data"]["rewardtype"].AsInt;
                int rewarditemidx = data["data"]["rewarditemidx"].AsInt;
                int rewarditemcnt = data["data"]["rewarditemcnt"].AsInt;
                int getquestpoint = data["data"]["getquestpoint"].AsInt;
                int queststate = data["data"]["queststate"].AsInt;

                Changequest_data = new QuestData(questidx, questtype, targetidx, maxprogresscnt, curprogresscnt, difficulty, rewardtype,
                                                    rewarditemidx, rewarditemcnt, getquestpoint, queststate, old_datanumnber);
                QueryDataManager.dayQuestData.QuestDataList.Add(Changequest_data);
                QueryDataManager.dayQuestData.FreeResetCnt = freeresetcnt;
            }
            // Set before the tween starts because FinshDailyOutChangeEvent finds the new card by
            // this index.
            QueryDataManager.dayQuestData.ActiveQuestidx = Changequest_data.questidx;

            // Only the TweenPosition in group 99 is used: it slides the old card from its current
            // spot to x = -640 on the same row, then calls FinshDailyOutChangeEvent by message
            // name, so that method must keep its exact name.
            TweenPosition[] tp = Changequestdataitem.Base_item.GetComponents<TweenPosition>();
            tp.ToList().ForEach(obj =>
            {
                if (obj.tweenGroup == 99)
                {
                    obj.eventReceiver = gameObject;
                    obj.callWhenFinished = "FinshDailyOutChangeEvent";
                    obj.from = Changequestdataitem.Base_item.transform.localPosition;
                    obj.to = new Vector3(-640, Changequestdataitem.Base_item.transform.localPosition.y, Changequestdataitem.Base_item.transform.localPosition.z);
                    obj.enabled = true;
                    obj.Reset();
                    obj.ResetTime();
                }
            });

            // Cleared only by FinshDailyChangeInEvent at the end of the slide-in, so reset stays
            // blocked for the whole swap.
            isTweening = true;

            // The label is refreshed because the reply updated FreeResetCnt.
            SetResetBtnLabel();
        }
        else if (RevStatus == 400)
        {
            Extensions.SetPopToSetMessage(InfoText.LABEL_QUEST_RESET_NOT_ENOUGH_HUNTER_COIN, MSG_POP_TYPE.Warning);
        }
        else if (RevStatus == 401)
        {
            Extensions.SetPopToSetMessage(InfoText.LABEL_QUEST_EXIT, MSG_POP_TYPE.Warning);
        }
    }

    /// <summary>
    /// Card being replaced and its new data, carried from ReqQuestReset to
    /// FinshDailyOutChangeEvent.
    /// </summary>
    QuestDataItem Changequestdataitem;
    QuestData Changequest_data;
    bool isTweening = false;
    /// <summary>
    /// Position in testQuestArray for the next CLIENT_ONNY reset.
    /// </summary>
    int testcnt = 0;
    /// <summary>
    /// Runs when the slide-out tween ends: destroys the old card, builds the new one (appended last
    /// in DataItemList) and places it at the old card's final position before tweening it in.
    /// </summary>
    void FinshDailyOutChangeEvent()
    {
        Vector3 CurrentPositon = Changequestdataitem.Base_item.transform.localPosition;
        UnityEngine.GameObject.DestroyObject(Changequestdataitem.Base_item);
        DataItemList.Remove(Changequestdataitem);

        SetDayQuestBoxDataItem(Changequest_data);

        QuestDataItem activeData = DataItemList.Find(obj => obj.data.questidx == QueryDataManager.dayQuestData.ActiveQuestidx);
        activeData.Base_item.transform.localPosition = CurrentPositon;

        TweenPosition[] tp = activeData.Base_item.GetComponents<TweenPosition>();
        tp.ToList().ForEach(obj =>
        {
            if (obj.tweenGroup == 100)
            {
                obj.enabled = true;
                // The group-100 tween brings the new card from x = 640 to x = 0 on the same row,
                // then calls FinshDailyChangeInEvent by name.
                obj.from = new Vector3(640, activeData.Base_item.transform.localPosition.y, activeData.Base_item.transform.localPosition.z);
                obj.to = new Vector3(0, activeData.Base_item.transform.localPosition.y, activeData.Base_item.transform.localPosition.z);
                obj.eventReceiver = gameObject;
                obj.callWhenFinished = "FinshDailyChangeInEvent";
                obj.Reset();
                obj.ResetTime();
            }
        });
    }

    void FinshDailyChangeInEvent()
    {
        isTweening = false;
    }

    /// <summary>
    /// On status 100 the card swaps its Confirm button for the Move button; the QuestData's state
    /// is not changed here. Status 400 shows the time-over warning.
    /// </summary>
    void ReqDayQuestConfirm(string wwwText)
    {
        JSONNode data = Extensions.GetJSJONData(wwwText);
        int RevStatus = Extensions.GetRevStatus(data);

        if (RevStatus == 100)
        {
            QuestDataItem Item = DataItemList.Find(obj => obj.data.questidx == confirm_questidx);
            Item.BT_Confirm.SetActive(false);
            Item.BT_Move.SetActive(true);
        }
        else if (RevStatus == 400)
        {
            Extensions.SetPopToSetMessage(InfoText.LABEL_QUEST_REWARD_TIME_OVER, MSG_POP_TYPE.Warning);
        }
    }

    /// <summary>
    /// On status 100, isinvenover is read from the response only outside CLIENT_ONNY (otherwise it
    /// keeps its previous value) and the reward popup opens for the stored quest index. Statuses
    /// 400 and 401 show warnings.
    /// </summary>
    void ReqDayQuestItemGetListener(string wwwText)
    {
        JSONNode data = Extensions.GetJSJONData(wwwText);
        int RevStatus = Extensions.GetRevStatus(data);

        if (RevStatus == 100)
        {
            if (DevSetting.serverType == ServerType.CLIENT_ONNY)
            {
                MakeItemRewardPop(getreward_questidx);
            }
            else
            {
                isinvenover = data["data"]["isinvenover"].AsBool;
                MakeItemRewardPop(getreward_questidx);
            }
        }
        else if (RevStatus == 400)
        {
            Extensions.SetPopToSetMessage(InfoText.LABEL_QUEST_NO_EXIST_REWARD, MSG_POP_TYPE.Warning);
        }
        else if (RevStatus == 401)
        {
            Extensions.SetPopToSetMessage(InfoText.LABEL_QUEST_REWARD_TIME_OVER, MSG_POP_TYPE.Warning);
        }

    }

    /// <summary>
    /// Reward popup currently shown.
    /// </summary>
    GameObject RewardPop;
    /// <summary>
    /// Shows the quest's reward item in a popup that calls OnCloseItemRewardPop when closed, and
    /// reports a daily quest clear to LeadBoardWithAchievements.
    /// </summary>
    void MakeItemRewardPop(int quest_idx)
    {
        QuestData SetQuestData = QueryDataManager.dayQuestData.QuestDataList.Find(qdata => qdata.questidx == quest_idx);
        CommmonItem item = SetQuestData.rewarditem;
        RewardPop = Extensions.AddChildToParentTypeNGUI("Prefabs/Pops/RewardPopUpB", PopUpSeq.seq_2, true);
        RewardPop.GetComponent<MsgPop>().MakeRewardPop(item, null, 1f, OnCloseItemRewardPop);
        LeadBoardWithAchievements.Instance.DailyQuestClear();
    }

    /// <summary>
    /// When the inventory was full, a warning that removes itself runs ReFlashAll afterwards;
    /// otherwise the card updates at once.
    /// </summary>
    void OnCloseItemRewardPop()
    {
        if (isinvenover)
        {
            GameObject ErrorPop = Extensions.AddChildToParentTypeNGUI("Prefabs/Pops/MsgPopupWindow", PopUpSeq.seq_2, true);
            ErrorPop.GetComponent<MsgPop>().setMessageAutoDel(EtcTextManager.GetEtcText(InfoText.LABEL_QUEST_INVEN_FULL), ReFlashAll, MSG_POP_TYPE.Warning);
        }
        else
        {
            ReFlashAll();
        }
    }

    /// <summary>
    /// Turns the claimed card to its rewarded look by showing the finished marker and hiding the
    /// reward button.
    /// </summary>
    void ReFlashAll()
    {
        QuestDataItem Item = DataItemList.Find(obj => obj.data.questidx == getreward_questidx);

        Item.ClearAndRewardFinsh.SetActive(true);
        Item.BT_GetReward.SetActive(false);
    }

    /// <summary>
    /// Resets the scroll target and hands every card to BtnSecenLoadManager.MoveBackScene.
    /// </summary>
    void MoveBackScene()
    {
        LocalPosition = Vector3.zero;
        BtnSecenLoadManager btn_load_mgr = FindObjectOfType(typeof(BtnSecenLoadManager)) as BtnSecenLoadManager;

        List<GameObject> GridItem = new List<GameObject>();

        DataItemList.ForEach(obj => GridItem.Add(obj.Base_item));

        btn_load_mgr.MoveBackScene(GridItem);
    }

    /// <summary>
    /// Plays the grid move animation on every card; the WWW argument is not read.
    /// </summary>
    void CallOutAniStartFunction(WWW result)
    {
        List<GameObject> GridItem = new List<GameObject>();
        DataItemList.ForEach(obj => GridItem.Add(obj.Base_item));
        Extensions.GridMoveAnimation(GridItem);
    }
    #endregion

    #region UI 처리
    /// <summary>
    /// Shows TotalQuestValue through the localized star-count format.
    /// </summary>
    void UISetQuestTotalPoint()
    {
        UIElementDic["CurStarLabel"].GetComponent<UILabel>().text =
                        string.Format(EtcTextManager.GetEtcText(InfoText.LABEL_DAILY_QUEST_STAR_CNT),
                                        (QueryDataManager.dayQuestData.TotalQuestValue));
    }


    /// <summary>
    /// Order matters: cards must exist and be positioned before SetInitcuq, because FocusQuest
    /// reads card positions to choose the scroll target.
    /// </summary>
    void UISetList()
    {
        UISetQuestTotalPoint();

        MakeTotalRewardItem();

        foreach (QuestData item in QueryDataManager.dayQuestData.QuestDataList)
        {
            SetDayQuestBoxDataItem(item);
        }
        DayQuestDataItemListRePosition();

        SetResetBtnLabel();

        SetResetBtn();

        SetInitcuq();
    }

    /// <summary>
    /// Stacks cards downward one cellHeight apart in list order, keeping x and z: with cellHeight
    /// 100 the cards land at y 0, -100, -200.
    /// </summary>
    void DayQuestDataItemListRePosition()
    {
        int i = 0;
        float height = grid.cellHeight;
        for (int ii = 0; ii < DataItemList.Count; ++ii)
        {
            Transform trans = DataItemList[ii].Base_item.transform;
            float z = trans.localPosition.z;
            trans.localPosition = new Vector3(trans.localPosition.x, -height * i, z);
            i++;
        }
    }

    /// <summary>
    /// Picks the first quest in this state priority, then sets LocalPosition.y so that card sits at
    /// the top of the panel.
    /// </summary>
    void FocusQuest()
    {
        QuestData data = QueryDataManager.dayQuestData.QuestDataList.Find(obj => obj.queststate == QuestState.ClearAndExistReward); // 0.우선보상받을 퀘스트
        if (data == null)
        {
            data = QueryDataManager.dayQuestData.QuestDataList.Find(obj => obj.queststate == QuestState.Need_Confirm);             // 1.우선확인받지않은 퀘스트
        }

        if (data == null)
        {
            data = QueryDataManager.dayQuestData.QuestDataList.Find(obj => obj.queststate == QuestState.Active);                   // 2.활성화된 퀘스트
        }

        if (data == null)
        {
            data = QueryDataManager.dayQuestData.QuestDataList.Find(obj => obj.queststate == QuestState.ClearAndRewarded);         // 3.완료된 퀘스트
        }

        if (data == null)
        {
            data = QueryDataManager.dayQuestData.QuestDataList.Find(obj => obj.queststate == QuestState.DisActive);                 // 4.비활성화된 퀘스트
        }

        if (data != null)
        {
            float anchor = 0;

            // Cards numbered above 3 scroll to card 3 shifted by half a cell instead: with
            // cellHeight 120 and card 3 at y -240, LocalPosition.y becomes -(-240 - 60) = 300.
            if (data.quest_number > 3)
            {
                data = QueryDataManager.dayQuestData.QuestDataList.Find(obj => obj.quest_number == 3);
                anchor = grid.cellHeight / 2;
            }

            Vector3 MyRankingFocus = Vector3.zero;
            // If no card has the chosen quest index, MyRankingFocus stays zero and the target y is
            // the anchor negated.
            DataItemList.ForEach(
                obj => { if (obj.data.questidx == data.questidx) { MyRankingFocus = obj.Base_item.transform.localPosition; } }
                );


            LocalPosition = new Vector3(LocalPosition.x, -(MyRankingFocus.y - anchor), LocalPosition.z);

        }
    }

    /// <summary>
    /// Clipped panel object that is scrolled; it must carry a UIPanel.
    /// </summary>
    public GameObject ClippedViewPostion;
    UIPanel GridPanel;
    /// <summary>
    /// Local position the panel is reset to before the scroll tween starts.
    /// </summary>
    public Vector3 GridStartPos = Vector3.zero;
    /// <summary>
    /// Disables any SpringPanel so it does not fight the tween, resets the panel to GridStartPos,
    /// then tweens its local y to LocalPosition.y over 0.3 seconds with InitGridEaseType.
    /// </summary>
    void SetInitcuq()
    {
        FocusQuest();

        SpringPanel defaultSp = ClippedViewPostion.GetComponent<SpringPanel>();
        if (defaultSp != null)
        {
            defaultSp.enabled = false;
        }

        GridPanel = ClippedViewPostion.GetComponent<UIPanel>();
        GridPanel.clipRange = new Vector4(GridPanel.clipRange.x, GridPanel.clipRange.y, GridPanel.clipRange.z, GridPanel.clipRange.w);

        ClippedViewPostion.transform.localPosition = GridStartPos;

        Hashtable param = new Hashtable();

        param.Add("y", LocalPosition.y);
        param.Add("islocal", true);
        param.Add("time", 0.3f);
        param.Add("easetype", InitGridEaseType);
        // The same handler runs on every update and on completion, so the clip region follows the
        // panel during the whole move; iTween calls it by name.
        param.Add("oncomplete", "OncompleteTweenInitCuq");
        param.Add("onCompleteTarget", this.gameObject);
        param.Add("onupdate", "OncompleteTweenInitCuq");
        param.Add("onupdatetarget", this.gameObject);
        iTween.MoveTo(ClippedViewPostion, param);
    }

    /// <summary>
    /// Sets the clip center's y to the negative of the panel's local y, so moving the panel up by
    /// some amount moves the clip region down by the same amount and the visible window holds
    /// still.
    /// </summary>
    void OncompleteTweenInitCuq()
    {
        GridPanel.clipRange = new Vector4(GridPanel.clipRange.x, -ClippedViewPostion.transform.localPosition.y, GridPanel.clipRange.z, GridPanel.clipRange.w);
    }

    #endregion

}
