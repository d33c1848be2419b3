/*
 * Connects the popup menu's buttons, looked up by object name, to one press handler. Most buttons
 * play a sound and request a scene move; a few open an SDK page or a leaderboard or achievements
 * view. Start subscribes every button it finds. It then hides the exit button in the main lobby
 * and the refresh button everywhere else. Tapping the background closes the menu at once. Exit and
 * refresh close it only after the main lobby load reports back through
 * EventLoadMainLobbySceneListener.
 */
using UnityEngine;
using SimpleJSON;

public class MenuPopManager : MonoBehaviour {
	
	/// <summary>
	/// Set once in Start and only used there to decide which of exit or refresh stays visible.
	/// </summary>
	public SCENE_INFO curScene;

	void Start () {
		
		// These strings must match scene object names exactly and also the case labels in
		// RunBtnAction, so renaming a button means changing both places.
		string[] objNames = new string[]{ "Menu1_Ranking", "Menu2_Collection", "Menu3_Gacha", "Menu4_Upgrade",
			                                "Menu5_Option", "Menu6_Notice","Menu_Itemshop","Menu8_MonsterSelect",
			                                "Menu9_Profile","Menu_Exit", "MenuOutBackGround", "Menu_Refresh","Menu7_Buddy",
											"Menu10_StoryScene", "Menu11_FightingHistory", "Menu12_GoPanSite",
			                                "Menu13_LB_personal","Menu14_Achievements", "Menu16_GiftBox"
		                                  };
		
		foreach(string name in  objNames){
			GameObject obj = GameObject.Find(name);
			// Names not present in the current menu are skipped, so a menu without some of these
			// buttons still gets the rest wired.
			if(obj != null){
				UIEventListener.Get(obj).onPress += this.RunBtnAction;			
			}
		}
		
		curScene = SceneManager.GetCurrentSceneInfo();
		// Only one of exit and refresh remains visible; both of them lead to MenuMoveMainLobby.
		if(curScene == SCENE_INFO.MAIN_LOBBY){
			GameObject.Find("Menu_Exit").SetActive(false);
		}else{
			GameObject.Find("Menu_Refresh").SetActive(false);
		}
		
	}
	
	/// <summary>
	/// onPress fires on press and on release; the release is dropped at once, so each action runs
	/// once per touch, on touch down.
	/// </summary>
	void RunBtnAction(GameObject obj, bool isPress){
	
		switch(isPress){
			case false: return;
		}
		// A pressed object whose name matches no case does nothing.
		switch(obj.name){
		case "Menu1_Ranking":
			AudioController.PlayEx(SoundNameExtern.get_item_c);
				MoveSceneCtrl.Instance.ReqSceneMove(SCENE_INFO.RANKING);
				break;
		case "Menu2_Collection":
			AudioController.PlayEx(SoundNameExtern.get_item_c);
				MoveSceneCtrl.Instance.ReqSceneMove(SCENE_INFO.COLLECTION);
				break;
		case "Menu3_Gacha":
			AudioController.PlayEx(SoundNameExtern.get_item_c);
				MoveSceneCtrl.Instance.ReqSceneMove(SCENE_INFO.GACHA);
				break;
		case "Menu4_Upgrade":
			AudioController.PlayEx(SoundNameExtern.get_item_c);
				MoveSceneCtrl.Instance.ReqSceneMove(SCENE_INFO.UPGRADE);
				break;
		case "Menu5_Option":
			AudioController.PlayEx(SoundNameExtern.get_item_c);
				MoveSceneCtrl.Instance.ReqSceneMove(SCENE_INFO.OPTION);
				break;
		case "Menu6_Notice":
			AudioController.PlayEx(SoundNameExtern.get_item_c);
				ShowNoticeWebView();
				break;
		case "Menu7_Buddy":
			AudioController.PlayEx(SoundNameExtern.get_item_c);
				MoveSceneCtrl.Instance.ReqSceneMove(SCENE_INFO.BUDDYLIST);
				break;
		case "Menu8_MonsterSelect":
			AudioController.PlayEx(SoundNameExtern.get_item_c);
				MoveSceneCtrl.Instance.ReqSceneMove(SCENE_INFO.SELECTMONSTER);
				break;
		case "Menu9_Profile":
			AudioController.PlayEx(SoundNameExtern.get_item_c);
				MoveSceneCtrl.Instance.ReqSceneMove(SCENE_INFO.USER_PROFILE);
				break;
		// The background closes the menu without any scene move.
		case "MenuOutBackGround":
				MenuExit();
				break;
		case "Menu_Exit":
			AudioController.PlayEx(SoundNameExtern.click_clear);
				MenuMoveMainLobby();
				break;
		case "Menu_Refresh":
			AudioController.PlayEx(SoundNameExtern.get_item_c);
				MenuMoveMainLobby();
				break;	
		case "Menu_Itemshop":
			AudioController.PlayEx(SoundNameExtern.get_item_c);
			MoveSceneCtrl.Instance.ReqSceneMove(SCENE_INFO.ITEM_SHOP);
				break;
		case "Menu10_StoryScene": 
			AudioController.PlayEx(SoundNameExtern.get_item_c);
			MoveSceneCtrl.Instance.ReqSceneMove(SCENE_INFO.PLAYED_STORY_VIEW);	
			break;
		case "Menu11_FightingHistory":
			AudioController.PlayEx(SoundNameExtern.get_item_c);
			MoveSceneCtrl.Instance.ReqSceneMove(SCENE_INFO.CHEERHISTORY);
			break;
		// These three cases play no click sound, unlike the scene-move buttons.
		case "Menu12_GoPanSite":
			PlugInManager.Instance.MoveGoPanSite();
			break;
		case "Menu13_LB_personal":
			LeadBoardWithAchievements.Instance.ShowLeaderboardUI(LeadBoardType.personal);
			break;
		case "Menu14_Achievements":
			LeadBoardWithAchievements.Instance.ShowAchievementsUI();
			break;	
		case "Menu16_GiftBox":
			AudioController.PlayEx(SoundNameExtern.get_item_c);
			MoveSceneCtrl.Instance.ReqSceneMove(SCENE_INFO.MAIL_SCENE);
			break;
		}
	}
		
		
	/// <summary>
	/// The listener is passed so the menu object survives until the lobby load reports back; the
	/// reply text is ignored.
	/// </summary>
	void MenuMoveMainLobby(){
		MoveSceneCtrl.Instance.ReqSceneMove(SCENE_INFO.MAIN_LOBBY, new MoveSceneCtrl.AddEventHandler(EventLoadMainLobbySceneListener));
	}
	
	/// <summary>
	/// Destroying the menu object also drops the press listeners added in Start.
	/// </summary>
	void MenuExit(){
		
		AudioController.PlayEx(SoundNameExtern.click_clear);
		Destroy(gameObject);
		
		
	}
	void EventLoadMainLobbySceneListener(string wwwText){
		Destroy(gameObject);
	}
	
	/// <summary>
	/// The coroutine runs on this component, so destroying the menu object stops it.
	/// </summary>
	void goToTempScene( GameObject obj ){
		StartCoroutine( SceneManager.MoveSceneFromName(SCENE_INFO.TEMP, null) );
	}
	
	void ShowNoticeWebView(){
		PlugInManager.Instance.CallTypePage(YD_SDK_PageType.CS, null);
	}

	
}
