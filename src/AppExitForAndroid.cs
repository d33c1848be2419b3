/*
 * Handles the Android back key (Escape) through static callback slots that screens and popups fill
 * and clear. Until the player reaches the tutorial step Tutorial_Step_Done_2, every back press
 * opens the exit popup. After that, Update gives the press to the first filled slot in a fixed
 * priority order: web view, like message, reward, weapon detail, general popup, then a GameObject
 * to destroy, then the scene's main back callback. Each callback slot is emptied once it is used,
 * and its callback is skipped while SimpleConnecter reports a connection in progress. If nothing
 * claims the press, the exit popup appears and registers itself as the GameObject to destroy on
 * the next press.
 */
using UnityEngine;

public class AppExitForAndroid : MonoBehaviour
{
    public delegate void RegistBackBtn();
    public static event RegistBackBtn OnBackBtn;
    /// <summary>
    /// Destroyed by a back press when no callback slot is filled; ShowExitPop stores its popup here
    /// so a second press closes it.
    /// </summary>
    public static GameObject BackGameObject = null;

    public delegate void RegistBackPopBtn();
    public static event RegistBackPopBtn OnBackPopBtn;
	public static event RegistBackPopBtn OnBackPopBtnWepDetail;
	public static event RegistBackPopBtn OnBackPopBtnReward;
	public static event RegistBackPopBtn OnBackLikeMsg;
	public static event RegistBackPopBtn OnBackWebView;

    /// <summary>
    /// The one live exit popup, replaced by each ShowExitPop call and cleared by BtnNo.
    /// </summary>
    static private GameObject ExitPop;
    /// <summary>
    /// Scene that was current when the main back callback was set; Update compares it with the
    /// current scene so a callback left over from another scene is ignored.
    /// </summary>
    static private SCENE_INFO Regist_Scene;

    void Start()
    {
    }

    
    /// <summary>
    /// Resets the main back state and the general and reward popup slots, and destroys any open
    /// exit popup.
    /// </summary>
    public static void Init()
    {
        Regist_Scene = SCENE_INFO.NONE;
        OnBackBtn = null;
        BackGameObject = null;

        OnBackPopBtn = null;
		OnBackPopBtnReward = null;

        Destroy(ExitPop);
    }

    // Set Main BackBtn (Now scene and setting BackBtn same otherwise Or Null)
    public static void SetOnMainBackBtn(RegistBackBtn backBtn)
    {	
        // Recording the scene here ties the callback to it, so it fires only while that scene is
        // still current.
        Regist_Scene = SceneManager.GetCurrentSceneInfo();
        // Plain assignment replaces any earlier subscriber, so each slot holds at most the last
        // callback set.
        OnBackBtn = backBtn;
    }

    //Set PopupBtn Event what button should working when back pushed.
    public static void SetOnBackPopBtn(RegistBackPopBtn backBtn)
    {
        OnBackPopBtn = backBtn;
    }

    public static void ClearOnBackPopBtn()
    {
        OnBackPopBtn = null;
    }

	//Set PopupBtn Event what button should working when back pushed.
	public static void SetOnBackBtnWepDetail(RegistBackPopBtn backBtn)
	{
		OnBackPopBtnWepDetail = backBtn;
	}
	
	public static void ClearOnBackBtnWepDetail()
	{
		OnBackPopBtnWepDetail = null;
	}

	//Set PopupBtn Event what button should working when back pushed.
	public static void SetOnBackBtnReward(RegistBackPopBtn backBtn)
	{
		OnBackPopBtnReward = backBtn;
	}
	
	public static void ClearOnBackBtnWepReward()
	{
		OnBackPopBtnReward = null;
	}

	public static void SetOnBackLikeMsg(RegistBackPopBtn backBtn)
	{
		OnBackLikeMsg = backBtn;
	}
	
	public static void ClearOnBackLikeMsg()
	{
		OnBackLikeMsg = null;
	}

	public static void SetOnBackWebView(RegistBackPopBtn backBtn)
	{
		OnBackWebView = backBtn;
	}
	
	public static void ClearOnBackWebView()
	{
		OnBackWebView = null;
	}

    public static void SetOnBackPopBtnGameObject(GameObject backBtn)
    {
        BackGameObject = backBtn;
    }

    /// <summary>
    /// Polls for the back key once per frame and sends each release to exactly one handler.
    /// </summary>
    void Update()
    {
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            // Before this step, popups and scene callbacks are not consulted and the press always
            // asks to quit.
            if (GPlayer.gameStarStep != GameStartStep.Tutorial_Step_Done_2)
            {
                ShowExitPop();
            }
            else
            {
                // Only the first filled slot handles a press; lower-priority slots wait for later
                // presses.
                if (OnBackWebView != null)
                {
                    // While a request is connecting the callback is not run, yet the slot is still
                    // cleared below, so that press uses up the slot without acting.
                    if(SimpleConnecter.Instance.isConnecting == false)
					{
						OnBackWebView();
					}
                    OnBackWebView = null;
                }
                else if (OnBackLikeMsg != null)
                {
                    if(SimpleConnecter.Instance.isConnecting == false)
                    {
                        OnBackLikeMsg();
                    }
                    OnBackLikeMsg = null;
                }
				else if (OnBackPopBtnReward != null) // popwin_weapReward
				{
					if(SimpleConnecter.Instance.isConnecting == false)
					{
						OnBackPopBtnReward();
					}
					OnBackPopBtnReward = null;
				}
				else if (OnBackPopBtnWepDetail != null) // popwin_weapDetail
				{
					if(SimpleConnecter.Instance.isConnecting == false)
					{
						OnBackPopBtnWepDetail();
					}
					OnBackPopBtnWepDetail = null;
				}
                else if (OnBackPopBtn != null)
                {
                    if(SimpleConnecter.Instance.isConnecting == false)
					{
	                    OnBackPopBtn();
					}
                    OnBackPopBtn = null;
                }
                else if (BackGameObject != null)
                {
                    // Reached only when every callback slot is empty, for example when the exit
                    // popup is open.
                    DestroyObject(BackGameObject);
                    BackGameObject = null;
                }
                else
                {
                    SCENE_INFO scene_Info = SceneManager.GetCurrentSceneInfo();

                    // Scenes where a registered main back callback may run; in any other scene the
                    // press falls through to the exit popup.
                    SCENE_INFO[] Main_Back_Scene = new SCENE_INFO[]
                    {
                        SCENE_INFO.CHAR_SELECT,
                        SCENE_INFO.INVENTROYEDIT,
                        SCENE_INFO.COLLECTION,
                        SCENE_INFO.UPGRADE,
                        SCENE_INFO.GACHA,
                        SCENE_INFO.USER_PROFILE,
                        SCENE_INFO.RANKING,
                        SCENE_INFO.ITEM_SHOP,
                        SCENE_INFO.FINDBUDDY,
                        SCENE_INFO.SELECTMONSTER,
                        SCENE_INFO.OPTION,
                        SCENE_INFO.BUDDYLIST,
                        SCENE_INFO.BUDDYPROFILE,
                        SCENE_INFO.PLAYED_STORY_VIEW,
                        SCENE_INFO.CHEERHISTORY,
                        SCENE_INFO.MAIL_SCENE,
						SCENE_INFO.COLLECTION_DETAIL,
						SCENE_INFO.EXPLORE,
						SCENE_INFO.EXPLORE_LIST,
						SCENE_INFO.MON_BATTLE_READY_MOVE_SCENE,
						SCENE_INFO.MON_BATTLE_HISTORY,
                        SCENE_INFO.COIN_SHOP,
                        SCENE_INFO.DAILYQUEST_SCENE,
                       SCENE_INFO.GREATBATTLE_SCENE,
                        SCENE_INFO.GREATBATTLE_ATTACK_SCENE,
                        SCENE_INFO.GREATBATTLE_WEP_SCENE,
                        SCENE_INFO.MAIN_LOBBY // 이거랑상관없이 백버튼에주어진기능이있다면 무조건 실행하게 하기엔 상점, 가챠 등에서 찔리는 부분이 많습니다.
                    };

                    bool is_Exist = false;

                    // Both checks must pass. Example: a callback set in GACHA, then a move to
                    // RANKING, makes Regist_Scene differ from scene_Info, so is_Exist stays false
                    // and the exit popup shows.
                    if (Regist_Scene == scene_Info && OnBackBtn != null)
                    {
                        foreach (SCENE_INFO si in Main_Back_Scene)
                        {
                            if (scene_Info == si)
                            {
                                is_Exist = true;
                                break;
                            }
                        }
                    }

                    if (is_Exist == true)
                    {
						if(SimpleConnecter.Instance.isConnecting == false)
						{
							OnBackBtn();
						}
                        OnBackBtn = null;
                    }
                    else
                    {
                        // 끊김 현상이 해결된 시점에서 Popup 이 다 없어지면 강제 종료 Popup 이 출현한다
                        ShowExitPop();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Destroys any earlier exit popup so only one exists, creates the prefab under the object
    /// named PopUp_AppExit, and wires its yes and no buttons.
    /// </summary>
    public static void ShowExitPop()
    {
        if (ExitPop != null)
        {
            Destroy(ExitPop);
        }

        GameObject tempPopUpExit = GameObject.Find("PopUp_AppExit");

        ExitPop = Extensions.AddChildToParentTypeNGUI("Prefabs/Pops/ExitMsgPop", tempPopUpExit);

        YesNoMsgPop popComponent = ExitPop.GetComponent<YesNoMsgPop>();

        popComponent.SetMsgPop(EtcTextManager.GetEtcText(InfoText.LABEL_APP_EXIT), BtnYes, BtnNo, SoundNameExtern.click_equip, SoundNameExtern.click_clear);

        // Lets the next back press close this popup through the BackGameObject branch when no
        // callback slot is filled.
        SetOnBackPopBtnGameObject(ExitPop);
    }

	public static void BtnYes()
	{
		Application.Quit();
	}

	public static void BtnNo()
	{
		// Both references are cleared so a later back press does not target the destroyed popup.
		Destroy(ExitPop);
		ExitPop = null;
		BackGameObject = null;
	}
}
