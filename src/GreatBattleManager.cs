/*
 * Runs the great battle lobby screen: it builds seven egg widgets from scene objects tagged
 * "element" and "bt_element", then lays out the UI for either the attack phase or the wait phase,
 * chosen by QueryDataManager.gbBaseData.isAttackProcess. ReqMapState puts up a blocker and asks
 * GreatBattleReceiver for the phase's map state; ChangeMapState, the success callback, rebuilds
 * the UI and arms the timers, and FailChangeMapState only removes the blocker. Three TimeCheckers
 * are ticked from Update; when the main one runs out, WaitSceneEnd or ProcessSceneEnd flips the
 * phase flag and calls ReqMapState again. nSelectEgg, the local egg index (-1 for none), is shared
 * by the egg callbacks, the join button and SetEnterMap.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

public class GreatBattleManager : MonoBehaviour
{
    #region 상수

    /// <summary>
    /// Number of egg slots; GetUIElementList looks up "0Egg" to "6Egg" and "0_Fail" to "6_Fail", so
    /// the scene must hold all of those named element objects.
    /// </summary>
    public static readonly int GREAT_EGG_CNT = 7;

    #endregion
    #region 변수
    /// <summary>
    /// Keyed by the name of each object tagged "element"; Add throws on a duplicate name and every
    /// lookup throws if a name is absent, so the scene's names must match the keys used here.
    /// </summary>
    Dictionary<string, GameObject> UIElementDic = new Dictionary<string, GameObject>();
    /// <summary>
    /// Same as UIElementDic but for objects tagged "bt_element"; BtnRunAction tells buttons apart
    /// only by these names.
    /// </summary>
    Dictionary<string, GameObject> BtnObj = new Dictionary<string, GameObject>();
    /// <summary>
    /// The list position equals the local egg index 0 to 6, which is the index used by nSelectEgg
    /// and ConvertToIndex.
    /// </summary>
    List<GreatBattleEgg> eggInfoList = new List<GreatBattleEgg>();
    /// <summary>
    /// Destroyed and emptied whenever SelectEgg moves to no selection.
    /// </summary>
    List<GameObject> rankGameObjectList = new List<GameObject>();
    GreatBattleTicket gbTicket;
    GreatBattleWeather gbWeather;
    GreatBattleAlarm gbAlarm;
    GameObject charImg;
    /// <summary>
    /// Item index of the weapon icon on show; it starts at 0, so an item index of 0 matches it and
    /// loads no icon.
    /// </summary>
    int wepIndex;
    GameObject wepImg;

    UISprite bgSprite;

    /// <summary>
    /// Makes SetEnterMap pan the camera only on its first run after Awake.
    /// </summary>
    bool bFirstCameraMove = true;

    /// <summary>
    /// -1 means no egg is selected, otherwise 0 to 6.
    /// </summary>
    int nSelectEgg = -1;

    /// <summary>
    /// Attack-phase timer for the periodic process refresh; ReqRefreshData re-arms it each time it
    /// fires.
    /// </summary>
    TimeChecker refreshTimeChecker = new TimeChecker(false);
    /// <summary>
    /// Counts down the current phase's remaining time and fires WaitSceneEnd or ProcessSceneEnd.
    /// </summary>
    TimeChecker mainTimeChecker = new TimeChecker(false);
    /// <summary>
    /// Attack-phase timer for rank refreshes; ReqRefreshRankData re-arms it each time it fires.
    /// </summary>
    TimeChecker rankTimeChecker = new TimeChecker(false);

    /// <summary>
    /// Shown rank while it counts up: FixedUpdate adds fMixGap per step until it reaches the real
    /// rank.
    /// </summary>
    float fMixRank;
    float fMixGap;

    /// <summary>
    /// Set when the server sends a negative remaining time for the current phase; while set, the
    /// phase-end callbacks neither flip the phase nor send a new request.
    /// </summary>
    Boolean bRecvInvalidTime;

    /// <summary>
    /// Created in ReqMapState and destroyed in ChangeMapState or FailChangeMapState, so it covers
    /// the screen only while a map-state request is pending.
    /// </summary>
    GameObject GreateBattleBlocker;
    #endregion

    #region 이벤트 인덱스 설정

    /// <summary>
    /// Maps a server data index to a 0-based egg index by subtracting the first GreatBattleMonList
    /// entry's index; -1 passes through as "none". If that first index were 50, data index 53 gives
    /// egg 3.
    /// </summary>
    public static int ConvertToIndex(int nDataIndex)
    {
        if(nDataIndex == -1) return nDataIndex;

        return nDataIndex - DataManager.GreatBattleMonList [0].index;
    }

    /// <summary>
    /// Inverse of ConvertToIndex: with a first index of 50, egg 3 gives data index 53, and -1 stays
    /// -1.
    /// </summary>
    public static int ConvertToDataIndex(int nIndex)
    {
        if(nIndex == -1) return nIndex;

        return nIndex + DataManager.GreatBattleMonList [0].index;
    }

    #endregion

    #region Base
    void Awake()
    {
        Extensions.SetScreenAndAudioController();

        // When no scene is recorded, as when this scene is opened directly, it registers itself
        // with test data.
        if(SceneManager.GetCurrentSceneInfo() == SCENE_INFO.NONE)
        {
            SceneManager.SetCurrentScene(SCENE_INFO.GREATBATTLE_SCENE);
            SceneManager.SetData(SCENE_INFO.GREATBATTLE_SCENE, "test");
        }

        // The data tables are built before the eggs and rank panel read the DataManager lists.
        DataManager.MakeGreatBattleMonsterInfo();
        DataManager.MakeGreatBattleWepInfo();
        DataManager.MakeGreatBattleWepNameInfo();

        bFirstCameraMove = true;
        RegistBtn();
        GetUIElementList();
        SetEmergency(false);
        SelectEgg(-1, true);
        // Must come last: ChangeMapState reads UIElementDic, eggInfoList and the widgets set up
        // above. The battle's status (attack or wait phase) comes first.
        GreatBattleReceiver.Instance.ReqMapState(ReqMapState);
    }

    void RegistBtn()
    {
        // Every tagged button gets BtnRunAction as its press handler; names must be unique or Add
        // throws.
        List<GameObject> btlist = GameObject.FindGameObjectsWithTag("bt_element").ToList<GameObject>();
        btlist.ForEach(obj =>
        {
            BtnObj.Add(obj.name, obj);
            UIEventListener.Get(obj).onPress += BtnRunAction;
        });

        // The device back button leaves the same way as BT_BackToMain.
        AppExitForAndroid.SetOnMainBackBtn(MoveBackScene);
    }

    void GetUIElementList()
    {
        List<GameObject> totalUI = GameObject.FindGameObjectsWithTag("element").ToList<GameObject>();
        totalUI.ForEach(obj =>
        {
            UIElementDic.Add(obj.name, obj);
        });

        for(int i = 0; i < GreatBattleManager.GREAT_EGG_CNT; i++)
        {
            GameObject eggObject = UIElementDic[i + "Egg"];
            GameObject eggFail = UIElementDic[i + "_Fail"];
            // Each egg prefab is placed under its slot, and SetEgg gets the draggable camera, the
            // slot's fail object, the index and SelectEgg, so a tap on the egg calls back into
            // SelectEgg.
            GreatBattleEgg gbegg = Extensions.AddChildToParentTypeNGUI("Prefabs/CommUI/GB_Egg", eggObject).GetComponent<GreatBattleEgg>();

            gbegg.SetEgg(UIElementDic["bgCamera"].GetComponent<UIDraggableCamera>(), eggFail, i, SelectEgg);

            eggInfoList.Add(gbegg);
        }

        gbTicket = UIElementDic["GB_Ticket"].GetComponent<GreatBattleTicket>();
		gbWeather = UIElementDic["GB_Weather"].GetComponent<GreatBattleWeather>();
		gbAlarm = UIElementDic["GB_Alam"].GetComponent<GreatBattleAlarm>();
        // The starting layout is the wait-phase one until ChangeMapState applies the real phase.
        UIElementDic["FightTitle"].SetActive(false);
        UIElementDic["WaitTitle"].SetActive(true);
        UIElementDic["Renew_set"].SetActive(true);
        UIElementDic["Referesh_set"].SetActive(false);
        UIElementDic["RemainTime"].SetActive(true);
        UIElementDic["GB_Alam"].SetActive(false);
        UIElementDic["GB_Ticket"].SetActive(false);
        UIElementDic["GetTicket"].SetActive(false);
        UIElementDic["GB_RANK"].SetActive(false);
		gbWeather.gameObject.SetActive(false);
        BtnObj["BT_Join"].SetActive(false);
		UIElementDic["Egg_Select_Effect"].SetActive(false);
		UIElementDic["Enter_text1"].SetActive(false);
		UIElementDic["Enter_text2"].SetActive(false);

        // SetEmergency tints this sprite, so it has to be loaded before Awake calls SetEmergency.
        bgSprite = LoadAB.Instance.LoadMainBG("GB_Background", UIElementDic["Anchor_BG"]).GetComponentInChildren<UISprite>();
    }

    /// <summary>
    /// Each frame this clamps the camera's x to the range -320 to 320, ticks the timers, syncs the
    /// red alarm look and keeps at least three egg comments showing.
    /// </summary>
    void Update()
    {
        // 카메라 위치가 중앙을 넘어가지 않도록..
        if(UIElementDic["bgCamera"].transform.localPosition.x < -320f)
            UIElementDic["bgCamera"].transform.localPosition = new Vector3(-320f, UIElementDic["bgCamera"].transform.localPosition.y, UIElementDic["bgCamera"].transform.localPosition.z);
        if(UIElementDic["bgCamera"].transform.localPosition.x > 320f)
            UIElementDic["bgCamera"].transform.localPosition = new Vector3(320f, UIElementDic["bgCamera"].transform.localPosition.y, UIElementDic["bgCamera"].transform.localPosition.z);

        // Ticking the timers can fire their callbacks, which send server requests.
        RemainTimeUpdate();

        // SetEmergency returns at once when the state is unchanged, so this per-frame call only
        // acts on a change.
        SetEmergency(gbAlarm.IsAlarm());

        // 코멘트
        int nCommentCnt = 0;
        foreach (GreatBattleEgg gbegg in eggInfoList)
        {
            if(gbegg.IsCommentShow)
            {
                nCommentCnt++;
            }
        }

        // At most one egg is switched on per frame; the random pick may hit an egg already
        // showing, so the count reaches three over several frames.
        if(nCommentCnt < 3)
        {
            int nRandEgg = UnityEngine.Random.Range(0, eggInfoList.Count);
            eggInfoList [nRandEgg].IsCommentShow = true;
        }
    }

    void FixedUpdate()
    {
        // The count-up runs only in the attack phase, with the rank panel visible, an egg joined
        // and a known rank.
        if(QueryDataManager.gbBaseData.isAttackProcess)
        {
            if(UIElementDic ["GB_RANK"].activeSelf)
            {
                if(QueryDataManager.gbProcessData.joinMapIndex != -1)
                {
                    if(QueryDataManager.gbMyRank.rank != -1)
                    {
                        // Compares the truncated value; for ranks under 10 UpdateRankInfo sets
                        // fMixRank equal to the rank, so nothing counts. For rank 40 the gap is 2,
                        // so 1, 3, … 39, then 41 is clamped to 40: 20 steps.
                        if((int)fMixRank != QueryDataManager.gbMyRank.rank)
                        {
                            fMixRank += fMixGap;
                            if(fMixRank > QueryDataManager.gbMyRank.rank)
                                fMixRank = QueryDataManager.gbMyRank.rank;
                            UIElementDic["Level"].GetComponent<UILabel>().text = ((int)fMixRank).ToString();
                        }
                    }
                }
            }
        }
    }

    void MoveBackScene()
    {
        GreatBattleReceiver.Instance.MsgAllClear();
        // The scene must contain a BtnSecenLoadManager, because its out animation is passed to the
        // scene move.
        BtnSecenLoadManager sceneLoadManager = UnityEngine.Object.FindObjectOfType(typeof(BtnSecenLoadManager)) as BtnSecenLoadManager;
        MoveSceneCtrl.Instance.ReqSceneMoveOutAni(SCENE_INFO.MAIN_LOBBY, sceneLoadManager.PlayListOutAnimation, null);
    }

    #endregion

    #region 버튼 이벤트
    void BtnRunAction(GameObject go, bool isPress)
    {
        // Acts on press-down only, so the release does not run the action a second time.
        if(!isPress)
            return;

        if(go.name.Equals("BT_BackToMain"))
        {
            MoveBackScene();
        }
        else if(go.name.Equals("BT_Join"))
        {
            // Once an egg has been joined, the button works only while that same egg is selected.
            if(QueryDataManager.gbProcessData.joinMapIndex != -1 && ConvertToIndex(QueryDataManager.gbProcessData.joinMapIndex) != nSelectEgg)
                return;

            // In the attack phase, a non-zero protectNum on the joined egg shows the
            // AREADY_GREATBATTLE_END warning and stops here.
            if(QueryDataManager.gbBaseData.isAttackProcess && QueryDataManager.gbProcessData.joinMapIndex != -1)
            {
                GreatBattleEGGInfo eggInfo = QueryDataManager.gbBaseRefreshData.EGGInfoList.Find(obj => obj.eggIndex == QueryDataManager.gbProcessData.joinMapIndex);
                if(eggInfo != null && eggInfo.protectNum != 0)
                {
                    Extensions.SetPopToSetMessage(InfoText.AREADY_GREATBATTLE_END, MSG_POP_TYPE.Warning);
                    return;
                }
            }

            // Not joined yet: a confirmation popup runs JoinYes on yes. Already joined, and the
            // joined egg is selected (checked above): go straight to the attack scene.
            if(QueryDataManager.gbProcessData.joinMapIndex == -1 && nSelectEgg != -1)
            {
                AudioController.PlayEx(SoundNameExtern.get_item_c);

                GameObject goPop = Extensions.AddChildToParentTypeNGUI("Prefabs/Pops/GB_Point", PopUpSeq.seq_2);
                GreatBattleYesNoPop popComp = goPop.GetComponent<GreatBattleYesNoPop>();
                popComp.SetMsgPop(this.JoinYes, null, SoundNameExtern.click_equip, SoundNameExtern.click_clear);
            }
            else if(QueryDataManager.gbProcessData.joinMapIndex != -1 && nSelectEgg != -1)
            {
                MoveSceneCtrl.Instance.ReqSceneMove(SCENE_INFO.GREATBATTLE_ATTACK_SCENE);
            }
        }
        else if(go.name.Equals("BT_AllRanking"))
        {
            AudioController.PlayEx(SoundNameExtern.get_item_a);
            MoveSceneCtrl.Instance.ReqSceneMove(SCENE_INFO.RANKING);
        }
        else if(go.name.Equals("BT_Indemnification"))
        {
            AudioController.PlayEx(SoundNameExtern.get_item_a);
			
            PlugInManager.Instance.SetWebView(WebViewType.GreatBattle_Reward_Info, null);
        }
        else if(go.name.Equals("BT_Detail"))
        {
            AudioController.PlayEx(SoundNameExtern.get_item_c);
            MoveSceneCtrl.Instance.ReqSceneMove(SCENE_INFO.USER_PROFILE);
        }
        else if(go.name.Equals("BT_GoPanSite"))
        {
            PlugInManager.Instance.MoveGoPanSite();
        }
    }

    void JoinYes()
    {
        // The server expects the data index, so the local selection is converted; JoinEgg runs
        // when the reply arrives.
        GreatBattleReceiver.Instance.ReqJoinMapIndex(ConvertToDataIndex(nSelectEgg), JoinEgg);
    }

    /// <summary>
    /// Restarts the select effect and the enter text at the selected egg, 22 and 71 units below it
    /// and 1 lower in z, then moves to the attack scene.
    /// </summary>
    void JoinEgg()
    {
		UIElementDic["Enter_text1"].SetActive(false);
		TweenAlpha tAlpha = UIElementDic["Egg_Select_Effect"].GetComponent<TweenAlpha>();
        Animation anim = UIElementDic["Enter_text1"].GetComponent<Animation>();
            		tAlpha.enabled = true;
		// The tween and animation are reset before being shown again, so they replay from the
		// start.
		tAlpha.Reset();
		anim.Rewind();
        UIElementDic["Egg_Select_Effect"].SetActive(true);
        UIElementDic["Enter_text1"].SetActive(true);
        UIElementDic["Enter_text1"].transform.localPosition = new Vector3(UIElementDic[nSelectEgg+"Egg"].transform.localPosition.x, UIElementDic[nSelectEgg+"Egg"].transform.localPosition.y - 71,UIElementDic[nSelectEgg+"Egg"].transform.localPosition.z - 1);
        UIElementDic["Egg_Select_Effect"].transform.localPosition = new Vector3(UIElementDic[nSelectEgg+"Egg"].transform.localPosition.x, UIElementDic[nSelectEgg+"Egg"].transform.localPosition.y - 22,UIElementDic[nSelectEgg+"Egg"].transform.localPosition.z - 1);

        AudioController.PlayEx(SoundNameExtern.weapon_making3);

        MoveSceneCtrl.Instance.ReqSceneMove(SCENE_INFO.GREATBATTLE_ATTACK_SCENE, null);
    }
    #endregion

    void SetEmergency(bool bEmergency)
    {
        // Returns when GB_Red already matches, so the music is not restarted on every call.
        if(UIElementDic ["GB_Red"].activeSelf == bEmergency)
            return;

        UIElementDic ["GB_Red"].SetActive(bEmergency);

        UISprite[] list = UIElementDic["Anchor_Clouds"].GetComponentsInChildren<UISprite>();
        if(bEmergency)
        {
            AudioController.StopAll();
            AudioController.PlayMusic(SoundNameExtern.ActionBannerSound);

            // The alarm tint, RGB 255, 156, 156, is put on the background and every cloud sprite;
            // leaving the alarm state sets them back to white.
            bgSprite.color = Extensions.GetColorRGBA(255, 156, 156, 1);
            foreach (UISprite spr in list)
            {
                spr.color = Extensions.GetColorRGBA(255, 156, 156, 1);
            }
        }
        else
        {
            AudioController.StopAll();

            bgSprite.color = Color.white;
            foreach (UISprite spr in list)
            {
                spr.color = Color.white;
            }

            AudioController.PlayMusic(SoundNameExtern.BattleBG_Loop);
        }
    }

    /// <summary>
    /// Success callback of the map-state request: refreshes every egg, then lays out the UI for the
    /// current phase.
    /// </summary>
    void ChangeMapState()
    {
		UIElementDic["Egg_Select_Effect"].SetActive(false);
		UIElementDic["Enter_text1"].SetActive(false);
        foreach(GreatBattleEgg gbegg in eggInfoList)
        {
            gbegg.ChangeEggState();
        }

        // Only the current phase's remaining time is checked; a negative value blocks the
        // phase-end callbacks.
        bRecvInvalidTime = false;
        if(QueryDataManager.gbBaseData.isAttackProcess)
        {
            if(QueryDataManager.gbProcessData.remainTime < 0)
                bRecvInvalidTime = true;
        }
        else
        {
            if(QueryDataManager.gbWaitData.remainTime < 0)
                bRecvInvalidTime = true;
        }

        if(QueryDataManager.gbBaseData.isAttackProcess)
        {
            UIElementDic ["PointSelect"].SetActive(true);
            UIElementDic ["FightTitle"].SetActive(true);
            UIElementDic ["WaitTitle"].SetActive(false);
            UIElementDic ["Renew_set"].SetActive(false);
            UIElementDic ["Referesh_set"].SetActive(true);
            UIElementDic ["RemainTime"].SetActive(true);
            gbWeather.gameObject.SetActive(true);
            UIElementDic ["GB_Alam"].SetActive(true);
            UIElementDic ["GB_Ticket"].SetActive(true);
            BtnObj ["BT_Join"].SetActive(true);
            UIElementDic ["Reward_text"].SetActive(false);

            SetEmergency(false);

            // When the attack phase's time runs out, ProcessSceneEnd switches to the wait phase.
            mainTimeChecker.SetTimeChecker(QueryDataManager.gbProcessData.remainTime, ProcessSceneEnd);

            gbAlarm.SetEventData();
            gbTicket.UpdateTicketUI();

            // Refreshes process and rank data at once; the timers then repeat this every
            // refreshTime.
            RefreshProcessState();
            ReqRefreshRankData();
            refreshTimeChecker.SetTimeChecker(QueryDataManager.gbProcessData.refreshTime, ReqRefreshData);

            // 생산량
            if(0 != QueryDataManager.gbRewardInfo.getTicketCnt
                && QueryDataManager.gbRewardInfo.getTicketCnt <= QueryDataManager.gbRewardInfo.maxTicketCnt)
            {
                UIElementDic ["GetTicket"].SetActive(true);
                // For 3 tickets of a 12 maximum the ratio is 0.25, the label reads "25%" and the
                // slider is set to 0.75.
                float Ratio = (float)QueryDataManager.gbRewardInfo.getTicketCnt / (float)QueryDataManager.gbRewardInfo.maxTicketCnt;
                UIElementDic ["GetTicketLabel"].GetComponent<UILabel>().text = (Ratio * 100.0f).ToString() + "%";
                UIElementDic ["GetTicketIcon_Slider"].GetComponent<UISlider>().sliderValue = 1.0f - Ratio;
            }
            else
            {
                UIElementDic ["GetTicket"].SetActive(false);
            }
        }
        else
        {
            UIElementDic ["PointSelect"].SetActive(false);
            UIElementDic ["FightTitle"].SetActive(false);
            UIElementDic ["WaitTitle"].SetActive(true);
            UIElementDic ["Renew_set"].SetActive(true);
            UIElementDic ["Referesh_set"].SetActive(false);
            UIElementDic ["RemainTime"].SetActive(true);
            gbWeather.gameObject.SetActive(false);
            UIElementDic ["GB_Alam"].SetActive(false);
            UIElementDic ["GB_Ticket"].SetActive(false);
            BtnObj["BT_Join"].SetActive(false);

            UIElementDic ["GetTicket"].SetActive(false);
            UIElementDic ["Reward_text"].SetActive(true);

            SetEmergency(false);

            gbWeather.UpdateWeather();

            mainTimeChecker.SetTimeChecker(QueryDataManager.gbWaitData.remainTime, WaitSceneEnd);

            UpdateRankInfo();
        }

        // Runs after the layout so the joined egg is selected and marked in the current phase's
        // state.
        SetEnterMap();

        // The blocker is removed only after the UI has been rebuilt.
        UnityEngine.Object.DestroyObject(GreateBattleBlocker);
    }

    void FailChangeMapState()
    {
        // Removes the blocker on a failed request too, so the screen stays usable.
        UnityEngine.Object.DestroyObject(GreateBattleBlocker);
    }

    void RefreshProcessState()
    {
        gbTicket.UpdateTicketCnt();
		gbWeather.UpdateWeather();

        foreach(GreatBattleEgg gbegg in eggInfoList)
        {
            gbegg.UpdateEgg();
        }

        gbAlarm.SetEventData();
    }

    /// <summary>
    /// The timer is re-armed right away with the refreshTime value at this moment, without waiting
    /// for the reply.
    /// </summary>
    void ReqRefreshData()
    {
		GreatBattleReceiver.Instance.ReqProcRefreshData(RefreshProcessState);
		refreshTimeChecker.SetTimeChecker(QueryDataManager.gbProcessData.refreshTime, ReqRefreshData);
    }

    void ReqRefreshRankData()
    {
		// The rank panel updates in the reply callback while the timer is re-armed at once, so
		// rank requests repeat every refreshTime in the attack phase.
		GreatBattleReceiver.Instance.ReqRankInfo(UpdateRankInfo);
		rankTimeChecker.SetTimeChecker(QueryDataManager.gbProcessData.refreshTime, ReqRefreshRankData);
    }

    void UpdateRankInfo()
    {
        // The rank source depends on the phase: live rank while attacking, the wait data's final
        // rank otherwise; the panel is hidden when no egg is joined.
        GreatBattleRankUserInfo ruserInfo = null;
        if(QueryDataManager.gbBaseData.isAttackProcess)
        {
            if(QueryDataManager.gbProcessData.joinMapIndex == -1)
            {
				UIElementDic ["GB_RANK"].SetActive(false);
                return;
            }
				
            ruserInfo = QueryDataManager.gbMyRank;

            UIElementDic ["rank_now"].SetActive(true);
            UIElementDic ["rank_final"].SetActive(false);
        }
        else
        {
            if(QueryDataManager.gbWaitData.joinMapIndex == -1)
            {
                UIElementDic ["GB_RANK"].SetActive(false);
                return;
            }

            ruserInfo = QueryDataManager.gbWaitData.rankUserInfo;

            UIElementDic["rank_now"].SetActive(false);
            UIElementDic["rank_final"].SetActive(true);
        }

        // An empty name or a rank of 0 or -1 counts as no rank, and the panel stays hidden.
        if(null == ruserInfo.name || 0 == ruserInfo.name.Length 
            || 0 == ruserInfo.rank || -1 == ruserInfo.rank)
        {
            UIElementDic ["GB_RANK"].SetActive(false);
            return;
        }

        // 랭킹

        UIElementDic ["GB_RANK"].SetActive(true);

        // The label and the count-up below use ruserInfo, like the other fields.
        UIElementDic ["Level"].GetComponent<UILabel>().text = ruserInfo.rank.ToString();
        // Ranks under 10 are shown as they are; higher ranks count up from 1 in steps of 5% of the
        // rank, about 20 FixedUpdate steps. For rank 200 the step is 10.
        if(ruserInfo.rank < 10)
        {
            fMixRank = ruserInfo.rank;
            UIElementDic ["Level"].GetComponent<UILabel>().text = ruserInfo.rank.ToString();
        }
        else
        {
            fMixRank = 1;
            fMixGap = ruserInfo.rank * 0.05f;
        }

        // Labels are reassigned only when their text differs.
        if(ruserInfo.name != UIElementDic ["RankName"].GetComponent<UILabel>().text)
            UIElementDic ["RankName"].GetComponent<UILabel>().text = ruserInfo.name.ToString();

        if(ruserInfo.hitCnt.ToString() != UIElementDic ["Hit_Num"].GetComponent<UILabel>().text)
            UIElementDic ["Hit_Num"].GetComponent<UILabel>().text = ruserInfo.hitCnt.ToString();

        if(ruserInfo.accDamage.ToString() != UIElementDic ["damage_num"].GetComponent<UILabel>().text)
            UIElementDic ["damage_num"].GetComponent<UILabel>().text = ruserInfo.accDamage.ToString();

        // The face icon is loaded only while charImg is null, so later updates keep the first icon
        // loaded.
        if(null == charImg)
        {
            CharacterInfoSheet charInfo = DataManager.charinfoBasicList.Find(obj => obj.index == ruserInfo.charTypeIdx);
            if(null != charInfo)
            {
                charImg = LoadAB.Instance.LoadCharFaceIcon(charInfo, UIElementDic ["Anchor_Face_Icon"]);
            }
        }


        // On a new item index the old icon is destroyed at once before the new one is loaded; if
        // the index has no table entry, no icon is shown.
        if(wepIndex != ruserInfo.gbItemIndex)
        {
            wepIndex = ruserInfo.gbItemIndex;
            if(wepImg != null)
            {
                UnityEngine.Object.DestroyImmediate(wepImg);
            }
            GreatBattleWepInfo wp_info = DataManager.GreatBattleWepList.Find(obj => obj.index == ruserInfo.gbItemIndex);
            if(wp_info != null)
            {
                wepImg = LoadAB.Instance.LoadGBItemIcon(wp_info, UIElementDic ["Anchor_WeaponIcon"]);
            }
        }

    }

    void SetEnterMap()
    {
		// Takes the joined data index of the current phase; -1 and values up to 1000 are treated
		// as no joined egg.
		int eggIndex = -1;

        if(QueryDataManager.gbBaseData.isAttackProcess)
        {
            eggIndex = QueryDataManager.gbProcessData.joinMapIndex;
        }
        else
        {
            eggIndex = QueryDataManager.gbWaitData.joinMapIndex;
        }

        if(eggIndex == -1 || eggIndex <= 1000)
        {
			UIElementDic["Enter_text2"].SetActive(false);
            eggIndex = -1; // SelectEgg는 0~6까지만 지원..

        }
        else
        {
            eggIndex = ConvertToIndex(eggIndex);
			if(UIElementDic[eggIndex+"Egg"] != null)
			{
				UIElementDic["Enter_text2"].SetActive(true);
				UIElementDic["Enter_text2"].transform.localPosition = new Vector3(UIElementDic[eggIndex+"Egg"].transform.localPosition.x, UIElementDic[eggIndex+"Egg"].transform.localPosition.y - 71,UIElementDic[eggIndex+"Egg"].transform.localPosition.z - 1);
			}
        }

        SelectEgg(eggIndex, true);

        // Only on the first call, the camera is placed at -320 and moved linearly to the joined
        // egg's x, clamped to the range -320 to 320, or to 320 when no egg is joined.
        if(bFirstCameraMove)
        {
            float posX = 320;
            if (eggIndex != -1) {
                posX = UIElementDic[eggIndex+"Egg"].transform.localPosition.x;
            } else {
                eggIndex = 7;
            }
            if (posX < -320) {
                posX = -320;
            }
            if (posX > 320) {
                posX = 320;
            }
            // The duration grows with the egg index: egg 0 gives 0 s, egg 3 gives 3 × 0.41 = 1.23
            // s, and no egg (7) gives 7 × 0.29 = 2.03 s.
            float durationTime = eggIndex * (0.5f - eggIndex * 0.03f);

            UIElementDic ["bgCamera"].transform.localPosition = new Vector3(-320f, UIElementDic ["bgCamera"].transform.localPosition.y, UIElementDic ["bgCamera"].transform.localPosition.z);

            iTween.MoveTo(UIElementDic ["bgCamera"], iTween.Hash("x", posX, "easetype", iTween.EaseType.linear, "time", durationTime, "islocal", true));

            bFirstCameraMove = false;
        }
    }

    void SelectEgg(int nIndex, bool bEnter)
    {
        // Reselecting the current egg does nothing.
        if(nSelectEgg == nIndex)
            return;

        if(-1 == nIndex)
        {
            foreach (GameObject elem in rankGameObjectList)
            {
                UnityEngine.Object.DestroyImmediate(elem);
            }
            rankGameObjectList.Clear();
        }
        else
        {
            if(false == QueryDataManager.gbBaseData.isAttackProcess)
            {
                // In the wait phase an egg with no firstClassName cannot be selected; the return
                // leaves nSelectEgg unchanged.
                GreatBattleWaitEggData eggData = QueryDataManager.gbWaitData.GetProtectInfo(eggInfoList [nIndex].dataIndex);
                if(null == eggData.firstClassName || 0 == eggData.firstClassName.Length)
                    return;
            }
            else
            {
                TweenAlpha tAlpha = UIElementDic["Egg_Select_Effect"].GetComponent<TweenAlpha>();
                
				tAlpha.enabled = true;
				tAlpha.Reset();
				UIElementDic["Egg_Select_Effect"].SetActive(true);
				UIElementDic["Egg_Select_Effect"].transform.localPosition = new Vector3(UIElementDic[nIndex+"Egg"].transform.localPosition.x, UIElementDic[nIndex+"Egg"].transform.localPosition.y - 22f, UIElementDic[nIndex+"Egg"].transform.localPosition.z - 1);
            }
        }

        if(QueryDataManager.gbBaseData.isAttackProcess)
        {
            // The slide sound plays only for taps (bEnter false), not when SetEnterMap selects the
            // egg itself.
            if(nIndex != -1 && false == bEnter)
                AudioController.PlayEx(SoundNameExtern.go_slide);

            // The join button is dimmed to 0.5 alpha with an empty label when nothing is selected
            // or the selection differs from the joined egg.
            if(QueryDataManager.gbProcessData.joinMapIndex != -1 && ConvertToIndex(QueryDataManager.gbProcessData.joinMapIndex) != nIndex
                || nIndex == -1)
            {
                BtnObj ["BT_Join"].GetComponentInChildren<UISprite>().alpha = 0.5f;
                BtnObj ["BT_Join"].GetComponentInChildren<UILabel>().text = "";
            }
            else
            {
                BtnObj ["BT_Join"].GetComponentInChildren<UISprite>().alpha = 1;
                BtnObj ["BT_Join"].GetComponentInChildren<UILabel>().text = EtcTextManager.GetEtcText(InfoText.LABEL_256);
            }

            // Once joined, the point-select prompt is hidden.
            if(QueryDataManager.gbProcessData.joinMapIndex != -1)
                UIElementDic ["PointSelect"].SetActive(false);


            // Each egg is told whether it is the selected one, so exactly one egg is highlighted,
            // or none for -1.
            for(int i=0; i<eggInfoList.Count; i++)
            {
                if(nIndex == i)
                {
                    eggInfoList [i].SelectEgg(true);
                }
                else
                {
                    eggInfoList [i].SelectEgg(false);
                }
            }
        }

        nSelectEgg = nIndex;
    }

    /// <summary>
    /// The main timer always ticks; the rank and refresh timers tick only in the attack phase, so
    /// their callbacks stop in the wait phase.
    /// </summary>
    void RemainTimeUpdate()
    {
        mainTimeChecker.TimeUpdate();
        UIElementDic ["RemainTime"].GetComponent<UILabel>().text = mainTimeChecker.GetString(QueryDataManager.gbBaseData.isAttackProcess);

        if(QueryDataManager.gbBaseData.isAttackProcess)
        {
            rankTimeChecker.TimeUpdate();
            refreshTimeChecker.TimeUpdate();
        }
    }

    void ReqMapState()
    {
        // The blocker goes up before the request, and ChangeMapState or FailChangeMapState removes
        // it.
        GreateBattleBlocker = Extensions.AddChildToParentTypeNGUIAllTransformCopy("Prefabs/CommUI/GreateBattleBlocker", PopUpSeq.seq_2);

        if(QueryDataManager.gbBaseData.isAttackProcess)
        {
            GreatBattleReceiver.Instance.ReqProcMapState(ChangeMapState, FailChangeMapState);
        }
        else
        {
            GreatBattleReceiver.Instance.ReqWaitMapState(ChangeMapState, FailChangeMapState);
        }
    }

    void WaitSceneEnd()
    {
        // With a negative server time the phase is not flipped, which keeps it from re-requesting
        // in a loop.
        if(bRecvInvalidTime)
            return;

        // Switches to the attack phase locally, then reloads the map state for it.
        QueryDataManager.gbBaseData.isAttackProcess = true;
        ReqMapState();
    }

    void ProcessSceneEnd()
    {
        if(bRecvInvalidTime)
            return;

        // Switches back to the wait phase locally, then reloads the map state for it.
        QueryDataManager.gbBaseData.isAttackProcess = false;
        ReqMapState();
    }
}
