/*
 * Runs the popup shown after an exploration area is cleared. On Start it walks every child
 * transform by name: it fills the clear-count and area labels, hides the next-level button when no
 * area follows the current one, wires the three buttons to BtnClearPopAction, and shows an item
 * reward if one matches the new clear count. Replay and next level both end in MoveSceneCtrl's
 * animated scene move, which is handed the popup's own Animation. Next level first asks the server
 * for the following area. It then either plays that area's start scenario or explores it directly,
 * keeping the chosen area in next_Dungeon so the scenario reply can save it.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using SimpleJSON;
using System;

public class ClearPop : MonoBehaviour
{
    /// <summary>
    /// Holds only the popup's own Animation, added in MakeClearPop and passed as the out-animation
    /// to every scene move.
    /// </summary>
    private List<Animation>         ClearPopAnimation       = new List<Animation>();
    /// <summary>
    /// Refilled through DataManager.MakeExplorePointItemList and then filtered down to the current
    /// area's rewards.
    /// </summary>
    private List<ExplorePointItem>  ExplorePointBaseItemList= new List<ExplorePointItem>();
    /// <summary>
    /// Assigned in ReqNextDungeonInfo before any scene move starts, so ReqScenarioPlay can read it;
    /// the local of the same name in MakeClearPop is separate and leaves this field untouched.
    /// </summary>
    private ExporeMainData          next_Dungeon;

    //UIObject
    private GameObject              msg_pop;
    /// <summary>
    /// Kept so OnCloseItemRewardPop can destroy the reward popup it created.
    /// </summary>
    private GameObject              RewardPop;

	private void Start ()
    {
        MakeClearPop();
	}

    /// <summary>
    /// Sends the current area's version and index; the reply goes to ReqNextDungeonInfo.
    /// </summary>
    private void ExploreNextLevel()
    {
        JSONClass exploreNextInfoData   = new JSONClass();
        string exploreListVerStr        = QueryDataManager.exploreRunSceneData.AreaData.dungeon_ver.ToString();
        string exploreAreaIdxStr        = QueryDataManager.exploreRunSceneData.AreaData.unique_idx.ToString();

        exploreNextInfoData.Add("explorelistver",   exploreListVerStr);
        exploreNextInfoData.Add("exploreareaidx",   exploreAreaIdxStr);
        WWWForm exploreNextInfo         = MakeProtocol.MakeData(HttpProtocol.Explore_Next_Dungeon_Info_Req, exploreNextInfoData);
        SimpleConnecter.Instance.ReqSeverMsg(HttpProtocol.Explore_Next_Dungeon_Info_Req, ReqNextDungeonInfo, exploreNextInfo, false);
    }

    /// <summary>
    /// Status 100 moves on to the next area, 400 shows a not-found warning, and 401 opens a
    /// period-over popup; any other status does nothing.
    /// </summary>
    private void ReqNextDungeonInfo(string wwwText)
    {
        JSONNode responseData   = wwwText.GetJSJONData();
        int status              = responseData.GetRevStatus();

        if (status == 100)
        {
            int     nextDungeonIdx  = responseData["data"]["nextexploreareaidx"].AsInt;
            bool    isScenario      = responseData["data"]["isscenario"].AsBool;

            // In CLIENT_ONNY mode the server's values are replaced by a fixed area index and the
            // scenario path is forced.
            if (DevSetting.serverType == ServerType.CLIENT_ONNY)
            {
                nextDungeonIdx = 1005;
                isScenario = true;
            }

            // Find returns null when the local list has no area with this index, and the not-found
            // warning is shown instead.
            next_Dungeon = ExploreDataManager.ExploreList.Find(obj => obj.unique_idx == nextDungeonIdx);

            if (next_Dungeon == null)
            {
                Extensions.SetPopToSetMessage(InfoText.NOT_FIND_NEXT_DUNGEON, MSG_POP_TYPE.Warning);
                return;
            }

            // Scenario path: the request plays the next area's start scenario group, and
            // ReqScenarioPlay handles its reply.
            if(isScenario)
            {
                int scArea                  = next_Dungeon.start_scenario_group.unique_idx;
                string    scenarioIdxStr    = scArea.ToString();
                JSONClass scenarioPlayData  = new JSONClass();

                ScenarioManager.runType     = ScenearioRunType.GamePlayDungeonStart;
                scenarioPlayData.Add("scenarioidx", scenarioIdxStr);
                WWWForm scenarioPlayInfo      = MakeProtocol.MakeData(HttpProtocol.Scenario_Play_Req, scenarioPlayData);

                // Scenario Move Call
                MoveSceneCtrl.Instance.ReqSceneMoveOutAni(SCENE_INFO.SCENARIO_PLAY_SCENE, 
                                                            ClearPopAnimation, 
                                                            scenarioPlayInfo, 
                                                            ReqScenarioPlay, 
                                                            scArea.ToString());
            }
            else
            {
                // Direct path: the explore scene is requested for the next area with the same keys
                // that replay uses, and no reply callback is given.
                JSONClass     exploreStartData    = new JSONClass();
                string exploreListVerStr      = next_Dungeon.dungeon_ver.ToString();
                string exploreAreaIdxStr      = next_Dungeon.unique_idx.ToString();

                exploreStartData.Add("explorelistver", exploreListVerStr);
                exploreStartData.Add("exploreareaidx", exploreAreaIdxStr);
                WWWForm exploreStartInfo            = MakeProtocol.MakeData(HttpProtocol.Explore_Scene_Req, exploreStartData);

                // Explore Dungeon Move Call
                MoveSceneCtrl.Instance.ReqSceneMoveOutAni(SCENE_INFO.EXPLORE, 
                                                            ClearPopAnimation, 
                                                            exploreStartInfo, 
                                                            null,
                                                            next_Dungeon.unique_idx.ToString());
            }
        }
        else if (status == 400)
        {
            Extensions.SetPopToSetMessage(InfoText.NOT_FIND_NEXT_DUNGEON, MSG_POP_TYPE.Warning);
        }
        else if (status == 401)
        {
            msg_pop = Extensions.AddChildToParentTypeNGUI("Prefabs/Pops/MsgPopupWindow", PopUpSeq.seq_2);

            // The message does not delete itself; it stays open until OnPeriodOver destroys it and
            // sends the player to the CI scene.
            msg_pop.GetComponent<MsgPop>().setMessageNotAutoDel(
                EtcTextManager.GetEtcText(InfoText.EXPLORE_PERIOD_OVER),
                OnPeriodOver,
                MSG_POP_TYPE.Warning);
        }
    }

    /// <summary>
    /// On success the pending next area becomes SaveAreaData; any other status leaves SaveAreaData
    /// unchanged.
    /// </summary>
    private void ReqScenarioPlay(string wwwText)
    {
        JSONNode responseData   = wwwText.GetJSJONData();
        int revStatus           = responseData.GetRevStatus();

        if (revStatus == 100)
        {
            QueryDataManager.SaveAreaData = next_Dungeon;
        }
    }

    /// <summary>
    /// Each child is matched by exact GameObject name, so renaming a prefab child silently skips
    /// its setup.
    /// </summary>
    private void MakeClearPop()
    {
        Transform[] childTransList = gameObject.GetComponentsInChildren<Transform>();
        bool isLastDungeon = false;

        //GameObject Component Setting
        foreach (var eachTrans in childTransList)
        {
            if (eachTrans.name.Equals("Completed_Clear_Label"))
            {
                // Shows one more than the stored count, e.g. ClearCnt 2 is displayed as 3 through
                // the LABEL_CLEAR_COUNT format.
                int ClearIdx = QueryDataManager.exploreRunSceneData.ClearCnt + 1;
                eachTrans.GetComponent<UILabel>().text = string.Format(EtcTextManager.GetEtcText(InfoText.LABEL_CLEAR_COUNT), ClearIdx);
            }
            else if (eachTrans.name.Equals("Completed_Area_Label"))
            {
                eachTrans.GetComponent<UILabel>().text = QueryDataManager.exploreRunSceneData.AreaData.dungen_name;
            }
            else if (eachTrans.name.Equals("BT_Explore_Completed_Menu"))
            {
                UIEventListener.Get(eachTrans.gameObject).onPress += BtnClearPopAction;
            }
            else if (eachTrans.name.Equals("BT_NextLevel"))
            {
                int Cur_AreaIdx = QueryDataManager.exploreRunSceneData.AreaData.unique_idx;
                // The following area is the one whose before_idx equals the current unique_idx; if
                // none exists, the next-level button is hidden and gets no listener.
                ExporeMainData next_Dungeon = ExploreDataManager.ExploreList.Find(obj => obj.before_idx == Cur_AreaIdx);

                if(next_Dungeon == null)
                {
                    eachTrans.gameObject.SetActive(false);
                    isLastDungeon = true;
                }
                else
                {
                    UIEventListener.Get(eachTrans.gameObject).onPress += BtnClearPopAction;
                }
            }
            else if (eachTrans.name.Equals("BT_Replay"))
            {
                UIEventListener.Get(eachTrans.gameObject).onPress += BtnClearPopAction;
            }
            else if(eachTrans.name.Equals("Completed_MenuNotice"))
            {
                // The notice object stays visible only while the menu notice flag is set.
                if (!QueryDataManager.menuNoticeData.isMenuNotice)
                    eachTrans.gameObject.SetActive(false);
            }
        }

        // Uses the legacy animation property of the popup's root object.
        Animation sceneAnimation = gameObject.animation;
        ClearPopAnimation.Add(sceneAnimation);

        MakeClearReward();

        // The placement checks fire only on the first clear (ClearCnt 0), and only for areas with
        // sort_order 0 or 11.
        if (QueryDataManager.exploreRunSceneData.ClearCnt == 0 && QueryDataManager.exploreRunSceneData.AreaData.sort_order == 0)
        {
            // 전광판 조건 1
            FiveRocksPlaceMentManager.Instance.CheckPlaceMent(FiveRockPlaceMentTag.FinshFirstAreaExplore);
        }
        else if (QueryDataManager.exploreRunSceneData.ClearCnt == 0 && QueryDataManager.exploreRunSceneData.AreaData.sort_order == 11)
        {
            // 전광판 조건 2
            FiveRocksPlaceMentManager.Instance.CheckPlaceMent(FiveRockPlaceMentTag.FinshExplore);
        }
    }

    private void MakeClearReward()
    {
        DataManager.MakeExplorePointItemList(ref ExplorePointBaseItemList);

        // Keeps only the reward entries whose areaIdx is the area just cleared.
        List<ExplorePointItem> filterClearRewardData    = ExplorePointBaseItemList.FindAll(obj => obj.areaIdx == QueryDataManager.exploreRunSceneData.AreaData.unique_idx).ToList();
        // e.g. a stored ClearCnt of 4 looks for a reward entry with clearCnt 5.
        int CurClearCount                               = QueryDataManager.exploreRunSceneData.ClearCnt + 1;//ClearPop 에서 들어오기 전에 Save 값을 업데이트 후 들어오기 때문에 +1 을 해줌

        if (filterClearRewardData != null)
        {
            ExplorePointItem rewardItem = null;
            
            // Every entry is visited, so if several entries qualify, the last one in list order
            // wins; entries whose reward has no itemInfo are skipped.
            filterClearRewardData       .ForEach
                                        (
                                            obj =>
                                            {
                                                if (obj.rewarditem.itemInfo != null && CurClearCount == obj.clearCnt)
                                                {
                                                    rewardItem = obj;
                                                }
                                            }
                                        );

            if(rewardItem != null)
            {
                CommmonItem commonItem  = rewardItem.rewarditem;
                RewardPop               = Extensions.AddChildToParentTypeNGUI("Prefabs/Pops/RewardPopUpB", PopUpSeq.seq_2);

                // Closing the reward popup calls OnCloseItemRewardPop, which destroys it.
                RewardPop.GetComponent<MsgPop>().MakeRewardPop(commonItem, null, 1f, OnCloseItemRewardPop);
            }
        }
    }

    private void OnCloseItemRewardPop()
    {
        DestroyObject(RewardPop);
    }

    private void OnPeriodOver()
    {
        DestroyObject(msg_pop);
        MoveSceneCtrl.Instance.MoveDirectScene(SCENE_INFO.CI);
    }

    private void BtnClearPopAction(GameObject go, bool isPress)
    {
        // onPress fires for both press and release, so release events are ignored to run each
        // action once.
        if (!isPress) return;

        string btn_name = go.name;

        // The names match the buttons wired in MakeClearPop; any other name does nothing.
        switch (btn_name)
        {
            case "BT_Replay":       ExploreReplay();        break;
            case "BT_NextLevel":    ExploreNextLevel();     break;
            case "BT_Explore_Completed_Menu": ExploreMenu();  break;
        }
    }

    private void ExploreMenu()
    {
        // Expects a GamePopMgr in the scene; if none exists the as-cast yields null and the next
        // call throws NullReferenceException.
        GamePopMgr baseGameObject   = FindObjectOfType(typeof(GamePopMgr)) as GamePopMgr;

        baseGameObject.menuPopup();
    }

    /// <summary>
    /// Restarts the same area by sending its own version and index in the explore-scene request,
    /// with no reply callback.
    /// </summary>
    private void ExploreReplay()
    {
        JSONClass exploreReplayData     = new JSONClass();
        string exploreAreaDungeonVer    = QueryDataManager.exploreRunSceneData.AreaData.dungeon_ver.ToString();
        string exploreReplayAreaIdx     = QueryDataManager.exploreRunSceneData.AreaData.unique_idx.ToString();

        exploreReplayData.Add("explorelistver", exploreAreaDungeonVer);
        exploreReplayData.Add("exploreareaidx", exploreReplayAreaIdx);
        WWWForm exploreReplayInfo       = MakeProtocol.MakeData(HttpProtocol.Explore_Scene_Req, exploreReplayData);

        MoveSceneCtrl.Instance.ReqSceneMoveOutAni(SCENE_INFO.EXPLORE, ClearPopAnimation, exploreReplayInfo, null, exploreReplayAreaIdx);
    }
}
