/*
 * Wires a fixed set of lobby buttons to scene transitions and handles going back to an earlier
 * scene. On Awake, Init finds each named button and subscribes RunBtnAction to its press event,
 * then can play the in-animations backwards from their last frame. A button press destroys the
 * objects in DestoryItemList and asks MoveSceneCtrl to play PlayListOutAnimation and load the
 * target scene. MoveBackScene picks the destination from BackScene_Info, which it fills from
 * SceneManager while it equals NONE. For some destinations it builds a server request, and it
 * passes a callback that animates the stored grid list or shows a warning popup when the response
 * status is 400.
 */
using SimpleJSON;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class BtnSecenLoadManager : MonoBehaviour
{
    private void Awake()
    {
        this.Init();
    }

    public void Init()
    {
        // Names are matched exactly by GameObject.Find, which returns only active objects, so
        // buttons that are missing or inactive when Init runs are skipped by the null check below.
        // RunBtnAction has no case for BT_Edit_Confirm, so a press on it does nothing here.
        string[] btnNameArr = new string[]
        {
            "BT_Edit_Confirm",
            "BT_Inven_Edit",
            "BT_Upgrade",
            "BT_Gacha",
            "BT_BuddyList",
            "BT_SelectMonster",
            "BT_UpgradeConfirm",
            "BT_PostBox",
            "BT_Shop",
            "BT_DailyQuest",
            "BT_Collection"
        };
        btnNameArr.ToList<string>().ForEach(delegate (string obj)
        {
            GameObject gameObject = GameObject.Find(obj);
            if (gameObject != null)
            {
                UIEventListener uieventListener = UIEventListener.Get(gameObject);
                // Subscribing with += means each extra call to Init adds another handler, and one
                // press would then run the action once per handler.
                uieventListener.onPress += new UIEventListener.BoolDelegate(this.RunBtnAction);
            }
        });
        // Plays each clip backwards: speed -1 with time set to the clip length starts at the last
        // frame and runs to the first. Each Animation must have a default clip.
        if (this.isReversePlayListInAnimation && this.PlayListInAnimation.Count > 0)
        {
            this.PlayListInAnimation.ForEach(delegate (Animation obj)
            {
                obj[obj.clip.name].speed = -1f;
                obj[obj.clip.name].time = obj[obj.clip.name].length;
                obj.Play();
            });
        }
    }

    private void ReqMoveGachaScene(string wwwText)
    {
        // Runs as the gacha move's callback and hides the player sprite anchor. The server text is
        // not read.
        GameObject gameObject = GameObject.Find("Anchor_Player_Sprit");
        gameObject.SetActive(false);
    }

    private void RunBtnAction(GameObject obj, bool isPress)
    {
        // onPress fires on both press and release; only the press (true) starts a move.
        if (!isPress)
        {
            return;
        }
        string name = obj.name;
        switch (name)
        {
            case "BT_Inven_Edit":
                // Every branch destroys the DestoryItemList entries before starting its
                // transition. The list is not cleared, so its entries stay as destroyed
                // references.
                this.DestoryItemList.ForEach(delegate (GameObject Delobj)
                {
                    DestroyObject(Delobj);
                });
                // Null request data means the move sends no server request.
                MoveSceneCtrl.Instance.ReqSceneMoveOutAni(SCENE_INFO.INVENTROYEDIT, this.PlayListOutAnimation, null);
                break;
            case "BT_UpgradeConfirm":
            case "BT_Upgrade":
                this.DestoryItemList.ForEach(delegate (GameObject Delobj)
                {
                    DestroyObject(Delobj);
                });
                MoveSceneCtrl.Instance.ReqSceneMoveOutAni(SCENE_INFO.UPGRADE, this.PlayListOutAnimation, null);
                break;
            case "BT_Gacha":
                this.DestoryItemList.ForEach(delegate (GameObject Delobj)
                {
                    DestroyObject(Delobj);
                });
                // The gacha path uses gotoGacha, which rebuilds PlayListOutAnimation before
                // moving.
                this.gotoGacha();
                break;
            case "BT_BuddyList":
                this.DestoryItemList.ForEach(delegate (GameObject Delobj)
                {
                    DestroyObject(Delobj);
                });
                // The friend list state is set before the move so it is already in place when the
                // scene loads.
                FriendListManager.state = FriendListState.FirendList;
                MoveSceneCtrl.Instance.ReqSceneMoveOutAni(SCENE_INFO.BUDDYLIST, this.PlayListOutAnimation, null);
                break;
            case "BT_SelectMonster":
                this.DestoryItemList.ForEach(delegate (GameObject Delobj)
                {
                    DestroyObject(Delobj);
                });
                MoveSceneCtrl.Instance.ReqSceneMoveOutAni(SCENE_INFO.SELECTMONSTER, this.PlayListOutAnimation, null);
                break;
            case "BT_PostBox":
                this.DestoryItemList.ForEach(delegate (GameObject Delobj)
                {
                    DestroyObject(Delobj);
                });
                MoveSceneCtrl.Instance.ReqSceneMoveOutAni(SCENE_INFO.MAIL_SCENE, this.PlayListOutAnimation, null);
                break;
            case "BT_Shop":
                this.DestoryItemList.ForEach(delegate (GameObject Delobj)
                {
                    DestroyObject(Delobj);
                });
                MoveSceneCtrl.Instance.ReqSceneMoveOutAni(SCENE_INFO.ITEM_SHOP, this.PlayListOutAnimation, null);
                break;
            case "BT_DailyQuest":
                this.DestoryItemList.ForEach(delegate (GameObject Delobj)
                {
                    DestroyObject(Delobj);
                });
                MoveSceneCtrl.Instance.ReqSceneMoveOutAni(SCENE_INFO.DAILYQUEST_SCENE, this.PlayListOutAnimation, null);
                break;
            case "BT_Collection":
                this.DestoryItemList.ForEach(delegate (GameObject Delobj)
                {
                    DestroyObject(Delobj);
                });
                MoveSceneCtrl.Instance.ReqSceneMoveOutAni(SCENE_INFO.COLLECTION, this.PlayListOutAnimation, null);
                break;
        }
    }

    private Animation GetMainLobbyCameraAni()
    {
        // The camera is found by its exact object name, and its legacy Animation component is
        // returned.
        GameObject gameObject = GameObject.Find("BGCamera(not UI)");
        return gameObject.animation;
    }

    public void MoveBackScene(List<GameObject> GridList, bool isMainLobbyAndExploreBack)
    {
        this.GridGameObjectList = GridList;
        // The out-animations come from whichever BtnSecenLoadManager FindObjectOfType returns,
        // which need not be this instance.
        BtnSecenLoadManager btnSecenLoadManager = UnityEngine.Object.FindObjectOfType(typeof(BtnSecenLoadManager)) as BtnSecenLoadManager;
        // BackScene_Info is filled only while it is NONE, so once set it is reused on later calls.
        // The flag chooses between the two GetBackScene overloads.
        if (this.BackScene_Info == SCENE_INFO.NONE)
        {
            if (isMainLobbyAndExploreBack)
            {
                this.BackScene_Info = SceneManager.GetBackScene(true);
            }
            else
            {
                this.BackScene_Info = SceneManager.GetBackScene();
            }
        }
        // The order of checks matters. EXPLORE wins even when the flag is true, and otherwise the
        // flag forces the main lobby. Example: with BackScene_Info = MON_BATTLE_HISTORY and the
        // flag true, the main lobby branch runs and the history request is never built.
        if (this.BackScene_Info == SCENE_INFO.EXPLORE)
        {
            // The request carries the saved area's dungeon_ver and unique_idx as strings, and
            // unique_idx is also passed as the last argument.
            JSONClass jsonclass = new JSONClass();
            string value = QueryDataManager.SaveAreaData.dungeon_ver.ToString();
            string value2 = QueryDataManager.SaveAreaData.unique_idx.ToString();
            jsonclass.Add("explorelistver", value);
            jsonclass.Add("exploreareaidx", value2);
            WWWForm createData = MakeProtocol.MakeData(HttpProtocol.Explore_Scene_Req, jsonclass);
            MoveSceneCtrl.Instance.ReqSceneMoveOutAni(SCENE_INFO.EXPLORE, btnSecenLoadManager.PlayListOutAnimation, createData, new MoveSceneCtrl.AddEventHandler(this.ReqMoveExploreScene), QueryDataManager.SaveAreaData.unique_idx.ToString());
        }
        else if (this.BackScene_Info == SCENE_INFO.NONE || isMainLobbyAndExploreBack)
        {
            MoveSceneCtrl.Instance.ReqSceneMoveOutAni(SCENE_INFO.MAIN_LOBBY, btnSecenLoadManager.PlayListOutAnimation, null, new MoveSceneCtrl.AddEventHandler(this.ReqMoveBackMainLobbyExploreScene));
        }
        else if (this.BackScene_Info == SCENE_INFO.MON_BATTLE_READY_MOVE_SCENE)
        {
            // The war key from the saved battle-ready data identifies the battle for the ready
            // request.
            JSONClass jsonclass2 = new JSONClass();
            string value3 = QueryDataManager.monBattleReady.warkey.ToString();
            jsonclass2.Add("warkey", value3);
            WWWForm createData2 = MakeProtocol.MakeData(HttpProtocol.Mon_Battle_Ready_Req, jsonclass2);
            MoveSceneCtrl.Instance.ReqSceneMoveOutAni(SCENE_INFO.MON_BATTLE_READY_MOVE_SCENE, btnSecenLoadManager.PlayListOutAnimation, createData2, new MoveSceneCtrl.AddEventHandler(this.ReqMoveMonReadyScene));
        }
        else if (this.BackScene_Info == SCENE_INFO.MON_BATTLE_HISTORY)
        {
            JSONClass jsonclass3 = new JSONClass();
            string value4 = QueryDataManager.monBattleHistory.warkey.ToString();
            jsonclass3.Add("warkey", value4);
            WWWForm createData3 = MakeProtocol.MakeData(HttpProtocol.Mon_Battle_History_Req, jsonclass3);
            MoveSceneCtrl.Instance.ReqSceneMoveOutAni(SCENE_INFO.MON_BATTLE_HISTORY, btnSecenLoadManager.PlayListOutAnimation, createData3, new MoveSceneCtrl.AddEventHandler(this.ReqMoveBattleHistory));
        }
        else if (!isMainLobbyAndExploreBack)
        {
            // This branch passes the stored scene with no request data and only animates the grid
            // on arrival.
            MoveSceneCtrl.Instance.ReqSceneMoveOutAni(this.BackScene_Info, btnSecenLoadManager.PlayListOutAnimation, null, new MoveSceneCtrl.AddEventHandler(this.ReqMoveBackScene));
        }
    }

    private void ReqMoveBattleHistory(string wwwText)
    {
        // Only status 400 gets a reaction: a warning popup whose close handler sends the player to
        // monster selection. Any other status returns without doing anything.
        JSONNode jsjondata = wwwText.GetJSJONData();
        int revStatus = jsjondata.GetRevStatus();
        if (revStatus != 400)
        {
            return;
        }
        GameObject gameObject = "Prefabs/Pops/MsgPopupWindow".AddChildToParentTypeNGUI(PopUpSeq.seq_2, true);
        MsgPop component = gameObject.GetComponent<MsgPop>();
        component.setMessageAutoDel(EtcTextManager.GetEtcText(InfoText.LABEL_BATTLE_READY_MONSTER_DIE), new MsgPop.OnCloseEventHandler(this.OnClickMonsterListScene), MSG_POP_TYPE.Warning);
    }

    private void ReqMoveMonReadyScene(string wwwText)
    {
        // Handles the response the same way as ReqMoveBattleHistory: status 400 shows the
        // monster-died warning, and any other status does nothing.
        JSONNode jsjondata = wwwText.GetJSJONData();
        int revStatus = jsjondata.GetRevStatus();
        if (revStatus != 400)
        {
            return;
        }
        GameObject gameObject = "Prefabs/Pops/MsgPopupWindow".AddChildToParentTypeNGUI(PopUpSeq.seq_2, true);
        MsgPop component = gameObject.GetComponent<MsgPop>();
        component.setMessageAutoDel(EtcTextManager.GetEtcText(InfoText.LABEL_BATTLE_READY_MONSTER_DIE), new MsgPop.OnCloseEventHandler(this.OnClickMonsterListScene), MSG_POP_TYPE.Warning);
    }

    private void OnClickMonsterListScene()
    {
        // Moves straight to monster selection with no out-animations and no request.
        MoveSceneCtrl.Instance.ReqSceneMove(SCENE_INFO.SELECTMONSTER, null, null);
    }

    public void MoveBackScene(List<GameObject> GridList)
    {
        this.MoveBackScene(GridList, false);
    }

    private void ReqMoveBackMainLobbyExploreScene(string wwwText)
    {
        // GridGameObjectList is whatever the last MoveBackScene call received, and it stays null
        // if that call passed null.
        if (this.GridGameObjectList != null)
        {
            this.GridGameObjectList.GridMoveAnimation();
            // The friend list state is reset only when a grid list exists.
            FriendListManager.state = FriendListState.FirendList;
        }
    }

    private void ReqMoveExploreScene(string wwwText)
    {
        // Arriving at explore gets the same grid animation as any other back move.
        this.ReqMoveBackScene(wwwText);
    }

    private void ReqMoveBackScene(string wwwText)
    {
        if (this.GridGameObjectList != null)
        {
            this.GridGameObjectList.GridMoveAnimation();
        }
    }

    private void gotoGacha()
    {
        // Keeps only the first out-animation and puts the lobby camera animation before it.
        // Example: [A, B] becomes [Camera, A], and B is dropped. The list must hold at least one
        // entry, and because the change is permanent, a second call starts from [Camera, A].
        Animation animation = this.PlayListOutAnimation[0];
        this.PlayListOutAnimation.Clear();
        this.PlayListOutAnimation.Add(this.GetMainLobbyCameraAni());
        this.PlayListOutAnimation.Add(animation);
        MoveSceneCtrl.Instance.ReqSceneMoveOutAni(SCENE_INFO.GACHA, this.PlayListOutAnimation, null, new MoveSceneCtrl.AddEventHandler(this.ReqMoveGachaScene));
    }

    private void ActoinReturnCamera()
    {
        GameObject gameObject = GameObject.Find("BGCamera(not UI)");
        string name = "BGCamera_InActive";
        // The state is played, after setAniRollBack is called on it, only while the camera
        // animation is idle, so a running animation is not cut off.
        if (!gameObject.animation.isPlaying)
        {
            gameObject.animation[name].setAniRollBack();
            gameObject.animation.Play(name);
        }
    }

    /// <summary>
    /// When true, Init plays PlayListInAnimation in reverse as the scene opens.
    /// </summary>
    public bool isReversePlayListInAnimation;

    /// <summary>
    /// These are the out-animations handed to each button-triggered move; gotoGacha rewrites this
    /// list in place.
    /// </summary>
    public List<Animation> PlayListOutAnimation = new List<Animation>();

    public List<Animation> PlayListInAnimation = new List<Animation>();

    /// <summary>
    /// Objects destroyed before any button-triggered move.
    /// </summary>
    public List<GameObject> DestoryItemList = new List<GameObject>();

    private bool test_cc;

    /// <summary>
    /// Starts at the enum's default value; MoveBackScene looks it up only when it equals NONE.
    /// </summary>
    private SCENE_INFO BackScene_Info;

    /// <summary>
    /// The grid objects given to MoveBackScene, animated by the move callbacks once the scene move
    /// completes.
    /// </summary>
    private List<GameObject> GridGameObjectList;
}
