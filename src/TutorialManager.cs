/*
 * Runs a scripted tutorial, one row at a time, from a language-specific text sheet in an asset
 * bundle. LoadTutorialData parses the rows of one group index into DataList. SetTutorialScript
 * starts the group and runs rows until one has to wait. After that, Update's ScriptProc runs each
 * further row once the typewriter has finished and the current finish term is Next. Rows that wait
 * (pointers, popups, server requests, scene moves) resume through callbacks that call ProcessNext,
 * which moves RunCount on and lets ScriptProc continue. Progress is kept in static fields, so it
 * survives scene loads, and eight one-time tutorial flags are saved under the "r0" key.
 */
using UnityEngine;
using System;
using SimpleJSON;
using System.Collections.Generic;
using System.Linq;

public class TutorialManager : MonoBehaviour
{
	
	
	#region 콤포넌트 값
	
	/// <summary>
	/// These strings must match the clickAction column of the sheet exactly. The switch in
	/// LoadTutorialData compares against them to pick ActionList, so "Empty" here is the literal
	/// sheet word, not an empty string.
	/// </summary>
	private const string strEmpty = "Empty";
	private const string act_scene_move = "scene_move";
	private const string wep_sel = "wep_sel";
	private const string slot_equip = "slot_equip";
	private const string move_wep = "move_wep";
	private const string move_slot = "move_slot";
	private const string slot_unequip = "slot_unequip";
	private const string set_reward = "set_reward";
	private const string show_pop = "show_pop";
	private const string req_step_done = "req_step_done";
	private const string save_step = "save_step";
	private const string set_refill = "set_refill";
	private const string explore_run = "explore_run";
	private const string confirm_inv = "confirm_inv";
	private const string str_auto_explore_run = "auto_explore_run";
	
	//튜토리얼 콤포넌트 값
	private const string tuto_mission_step_1 = "Prefabs/Tutorial/tuto_mission_step_1";
	private const string tuto_mission_step_2 = "Prefabs/Tutorial/tuto_mission_step_2";
	/// <summary>
	/// Pointer prefab paths used by the Set_Point branch of ProcessCommand. The normal pointer is
	/// moved to the row's clickPoint; the left, right and right-bottom pointers keep the position
	/// their prefab gives them.
	/// </summary>
	private const string tuto_normal_point = "Prefabs/Tutorial/tuto_normal_point";
	private const string tuto_left_point = "Prefabs/Tutorial/tuto_left_point";
	private const string tuto_right_point = "Prefabs/Tutorial/tuto_right_point";
	private const string tuto_rightbottom_point = "Prefabs/Tutorial/tuto_rightbottom_point";
	private const string tuto_textbox = "Prefabs/Tutorial/tuto_textbox";
	
	private const int MaxSaveData = 8;
	
	#endregion
	
	/// <summary>
	/// Gates ScriptProc: rows only advance while the state is TextPlay. Every waiting command sets
	/// Action_Wait or Connecting, and ProcessNext or OnCloseMissionPop sets TextPlay again.
	/// </summary>
	private enum TutorialState{
		//공통
		None,
		//텍스트만 출력됨
		TextPlay,
		//통신
		Connecting,
		
		/// <summary>
		/// Set while a row waits for a click, popup close or server reply. ScriptProc ignores this
		/// state, so progress must come from a callback.
		/// </summary>
		Action_Wait,
		
		/// <summary>
		/// Set only by the save_step form of Set_Tuto_Fin. No code here leaves this state, so
		/// ScriptProc stays idle until SetTutorialScript runs again.
		/// </summary>
		AllFinsh,
	}
	
	#region 스크립트 관련 enum
	/// <summary>
	/// Cast from a row's FinshTerm column (Empty 0, Next 1, EffectPlay 2, Exit 4). ScriptProc moves
	/// on only on Next. EffectPlay holds the script until a fade callback sets Next.
	/// </summary>
	private enum NextTerm{
		//텍스트가 필요없음
		Empty,
		//텍스트 끝나면 다음 텍스트 진행
		Next,
		//텍스트의 끝을 체크하지 않음
		EffectPlay,
		//텍스트 모드 끝
		Exit = 4,
	}
	/// <summary>
	/// Values 3 and 4 match the "rewardtype" strings that the Set_Item_Charge branch sends for
	/// stamina and soul.
	/// </summary>
	private enum RewardType{
		step_1_reward = 1,
		step_2_reward = 2,
		stmina_charge = 3,
		soul_charge = 4
		
	}
	#endregion
	
	//튜토리얼용 EditorData
	//이외의 그림들은 인게임 에디터 사용
	public ScenearioRunType runType;
	public int CollectionDataKey;
	public int PlayScenario_idx;
	/// <summary>
	/// Loaded once and kept statically. The sheet language is fixed by the first LoadTutorialData
	/// call, and later calls reuse the same asset.
	/// </summary>
	private static TextAsset ScenarioText = null;

	private static TypewriterEffectExtend ScenarioTextTyper;
	/// <summary>
	/// Static like the fields below it, so the running tutorial's position carries over when the
	/// scene changes and this component is rebuilt.
	/// </summary>
	static TutorialState state = TutorialState.None;
	static NextTerm CurrentCommand = NextTerm.Empty;

	private AudioSource sourceVoice;
	/// <summary>
	/// Index into DataList of the next row to run. SetTutorialScript resets it to 0, and
	/// ProcessNext, OnCloseMissionPop and ScriptProc move it forward.
	/// </summary>
	static int RunCount = 0;

	/// <summary>
	/// Which main tutorial group is running. CheckTutorial uses it to avoid restarting the same
	/// step when it is called again in a later scene.
	/// </summary>
	static TutorialDefine mainFlow;

	/// <summary>
	/// One flag per one-time tutorial. 0 means not done; once done it holds the tutorial's own
	/// TutorialDefine value, as written by SaveTutorialData.
	/// </summary>
	static int explore_get_exp = 0;
	static int explore_charge_stmina= 0;
	static int explore_charge_soul = 0;
	static int explore_get_wep = 0;
	static int first_level_up = 0;
	static int first_stmina_less = 0;
	static int first_soul_less = 0;
	static int auto_explore_run = 0;
	

	/// <summary>
	/// Rows of the group loaded last. LoadTutorialData replaces the list on every call.
	/// </summary>
	public List<CommandData> DataList;
	
	/// <summary>
	/// Popup roots looked up by name in Awake. UIPop_2 hosts the tutorial textbox.
	/// </summary>
	static GameObject UIPop_1;
	static GameObject UIPop_2;
	static GameObject UIPop_3;
	GameObject Tuto_textboxObj;
	/// <summary>
	/// Tells the caller of ProcessCommand whether the row finished at once (true) or is now waiting
	/// (false). SetTutorialScript and ScriptProc only move RunCount on when it is true.
	/// </summary>
	private bool ActionDone;
	private CommandList curCommand;
	private CommandData curcommandData;

	GameObject MissionPop;
	GameObject TargetPoint;
	GameObject RewardPop;

	/// <summary>
	/// Both dictionaries are keyed by GameObject name. Dictionary.Add throws if two tagged objects
	/// share a name.
	/// </summary>
	private Dictionary<string , GameObject> BtnObj = new Dictionary<string , GameObject>();
	private Dictionary<string , GameObject> UIElementDic = new Dictionary<string , GameObject>();

	#region 싱글톤
	static TutorialManager instance=null;
	public static TutorialManager Instance
	{
		get 
		{
			return instance;
		}		
	}
	#endregion
	
	/// <summary>
	/// The first instance becomes the singleton. The popup roots are looked up again on every
	/// Awake, so the newest scene's objects replace the static references.
	/// </summary>
	void Awake()
	{
		if( instance == null )
			instance = this;
		
		UIPop_1 = GameObject.Find("Tu_PopUp_1");
		UIPop_2 = GameObject.Find("Tu_PopUp_2");
		UIPop_3 = GameObject.Find("Tu_PopUp_3");
	}

	/// <summary>
	/// Clears every static progress value, including mainFlow, so that CheckTutorial can start
	/// Step_1 again.
	/// </summary>
	public void InitAll(){
		explore_get_exp = 0;
		explore_charge_stmina = 0;
		explore_charge_soul = 0;
		explore_get_wep = 0;
		first_level_up = 0;
		first_stmina_less = 0;
		first_soul_less = 0;
		auto_explore_run = 0;

		RunCount = 0;
		mainFlow = TutorialDefine.None;
		
		CurrentCommand = NextTerm.Empty;
	}
	//메인씬 시작에서 체크
	
	public void CheckTutorial(){
		if(DevSetting.isONDebug)
			Debug.Log("CheckTutorial GPlayer.gameStarStep : "+GPlayer.gameStarStep);
		// gameStarStep picks what runs. Any step other than Done_1 or Done_2 starts Step_1, Done_1
		// starts Step_2, and Done_2 only reloads the saved one-time flags.
		if( GPlayer.gameStarStep != GameStartStep.Tutorial_Step_Done_1 &&  GPlayer.gameStarStep != GameStartStep.Tutorial_Step_Done_2  ){
			if(DevSetting.isONDebug){
				Debug.Log("GPlayer.gameStarStep != GameStartStep.Tutorial_Step_Done_1 &&  GPlayer.gameStarStep != GameStartStep.Tutorial_Step_Done_2 : ");
				Debug.Log("mainFlow : "+mainFlow);
			}
			// mainFlow is static, so a second CheckTutorial call in another scene during Step_1
			// skips re-registering buttons and restarting the script.
			if( mainFlow != TutorialDefine.Step_1){
				
				RegistBtn();
				GetUIElementList();
				DataManager.MakeItemSheetInfo();
				DataManager.MakeCharInfo();
				
				mainFlow = TutorialDefine.Step_1;
				SetTutorialScript(TutorialDefine.Step_1);
				SetTutoralBlocker(true);
			}
		}
		else if( GPlayer.gameStarStep == GameStartStep.Tutorial_Step_Done_1 ){
			if(DevSetting.isONDebug){
				Debug.Log("GPlayer.gameStarStep == GameStartStep.Tutorial_Step_Done_1 &&  GPlayer.gameStarStep != GameStartStep.Tutorial_Step_Done_2 ");
				Debug.Log("mainFlow : "+mainFlow);
			}
			if( mainFlow != TutorialDefine.Step_2){
				RegistBtn();
				GetUIElementList();
				DataManager.MakeItemSheetInfo();
				DataManager.MakeCharInfo();
				
				mainFlow = TutorialDefine.Step_2;
				SetTutorialScript(TutorialDefine.Step_2);
				SetTutoralBlocker(true);
			}
		}
		 else if( GPlayer.gameStarStep == GameStartStep.Tutorial_Step_Done_2){
			 LoadTutorialData();
		 }
		
	}
	private void RegistBtn(){
		// Every object tagged "bt_element" gets BtnRunAction on press. BtnRunAction only reacts to
		// objects named "Btn_Set_Point".
		GameObject[] all = GameObject.FindGameObjectsWithTag("bt_element");
		BtnObj.Clear();
		all.ToList().ForEach(obj =>
		                     {
			BtnObj.Add(obj.name, obj);
			UIEventListener.Get(obj).onPress +=BtnRunAction;
			
		});
		
	}
	private void GetUIElementList(){
		UIElementDic.Clear();
		// Collects every object tagged "element" by name.
		GameObject[] all = GameObject.FindGameObjectsWithTag("element");
		all.ToList().ForEach(obj => 
		                     {
			UIElementDic.Add(obj.name,obj);
			
		});
	}
	
	private void SetTutoTextBox(bool Show){
		
		// The textbox and the typewriter are created on first use, even when hiding. This is why
		// SetTutorialScript calls SetTutoTextBox(false) before it uses ScenarioTextTyper.
		if(Tuto_textboxObj == null){
			Tuto_textboxObj = tuto_textbox.AddChildToParentTypeNGUI(UIPop_2);
			
			ScenarioTextTyper = FindObjectOfType(typeof(TypewriterEffectExtend)) as TypewriterEffectExtend;
			ScenarioTextTyper.InitTyper();
			ScenarioTextTyper.isDoneText = true;
		}
		// Showing text also raises the input blocker. Hiding the textbox leaves the blocker as it
		// is.
		if(Show){
			SetTutoralBlocker(true);
		}
		Tuto_textboxObj.SetActive(Show);
	}
	// 시나리오를 curr으로 정한다
	private void SetTutorialScript(TutorialDefine loadidx)
	{
		// Resetting RunCount and loading the group must happen before the loop, which reads
		// DataList from index 0.
		RunCount = 0;
		state = TutorialState.TextPlay;
		LoadTutorialData((int)loadidx);
		// Besides hiding the box, this call makes sure ScenarioTextTyper exists before the loop
		// calls it.
		SetTutoTextBox(false);
		
		// The counter i only bounds the loop. Rows are read by RunCount, which moves with i until
		// a row makes the loop break.
		for(int i = 0; i < DataList.Count;i++){
			// A text row shows its line and sets ActionDone false. After RunCount moves past it
			// the loop breaks, and ScriptProc continues from the next row once the typing ends and
			// FinshTerm is Next.
			if(DataList[RunCount].command == CommandList.Text_View){
				
				SetTutoTextBox(true);
				ScenarioTextTyper.SetText(DataList[RunCount].Text);
				
				if( sourceVoice == null ){
					sourceVoice = gameObject.GetComponent<AudioSource>();
					
					if(sourceVoice != null)
						sourceVoice.Stop();
				}
				
				// The fixed "tuto" tag, the row's character bundle, face and sound ID, and this
				// object are handed to the typewriter to show the speaker.
				ScenarioTextTyper.SetTextChar("tuto", DataList[RunCount].bundleName, DataList[RunCount].face_name,0,0, DataList[RunCount].SoundID, gameObject );
				CurrentCommand = (NextTerm)DataList[RunCount].FinshTerm;
				
				ActionDone = false;
			}
			else{
				
				// Marking the typer done lets ScriptProc run the following rows, since there is no
				// text to wait for.
				ScenarioTextTyper.isDoneText = true;
				
				ProcessCommand(DataList[RunCount]);
				// A waiting command (pointer, popup, request) stops the loop without moving
				// RunCount. Its callback later calls ProcessNext, which moves past it.
				if(!ActionDone){
					break;
				}
			}
			
			RunCount++;
			if(!ActionDone){
				break;
			}
			
		}
		
		
		
	}

	//사운드 출력
	private void SoundPlay( string SoundID )
	{
		// 음악 출력
		if( AudioController.IsMusicEnabled() && !SoundID.Equals("0") ){
			// The sound ID "0" in a row means no sound. Nothing plays while music is off.
			AudioController.PlayEx(SoundID, 1f, 0f, 0f);
		}
	}

	void Update(){
		
		// Runs the script pump once per frame.
		ScriptProc();
	}
	
	/// <summary>
	/// Runs at most one row per frame, and only while the state is TextPlay, the typewriter has
	/// finished and the finish term is Next. A waiting row or an EffectPlay term stops it.
	/// </summary>
	void ScriptProc(){
		//대기가 없을땐 계속 다음스크립트 수행, 대기가 있을땐 스크립트가 끝났을때 수행
		if(state == TutorialState.TextPlay &&  ScenarioTextTyper != null &&ScenarioTextTyper.isDoneText  &&  CurrentCommand != NextTerm.Empty && CurrentCommand == NextTerm.Next   ){

			// Example: with 5 rows and RunCount 5, the else branch closes the tutorial by removing
			// the textbox and the blocker and setting the state to None.
			if(RunCount < DataList.Count){
				NextTerm backUpTherm = (NextTerm)DataList[RunCount].FinshTerm;
				ProcessCommand(DataList[RunCount]);
				if(ActionDone){
					RunCount++;
				}
			}
			else{
				if(Tuto_textboxObj != null)
					DestroyObject(Tuto_textboxObj);

				SetTutoralBlocker(false);
				state = TutorialState.None;
			}
		}
			
		
	}
	/// <summary>
	/// Runs one row. It records the row in curcommandData, which the callbacks and BtnRunAction
	/// read later. It sets ActionDone only for rows that finish at once (text and screen effects);
	/// every other branch leaves it false and sets a wait state.
	/// </summary>
	private void ProcessCommand(CommandData commandData){

		curcommandData = commandData;
		curCommand = commandData.command;
		ActionDone= false;
		if(curCommand == CommandList.Text_View){
			SetTutoTextBox(true);
			ScenarioTextTyper.SetText(commandData.Text);
			state = TutorialState.TextPlay;
			
			if( sourceVoice == null ){
				sourceVoice = gameObject.GetComponent<AudioSource>();
				
				if(sourceVoice != null)
					sourceVoice.Stop();
			}
			
			ScenarioTextTyper.SetTextChar("tuto", commandData.bundleName, commandData.face_name,0,0, commandData.SoundID, gameObject );
			CurrentCommand = (NextTerm)commandData.FinshTerm;
			
			// A text row finishes at once here. ScriptProc will not run the row after it until the
			// typing ends and FinshTerm is Next.
			ActionDone = true;
			
		}
		else if( curCommand == CommandList.Set_Item_Charge){
			// Asks the server for a stamina or soul refill. OnItemCharge resumes the script
			// whatever status comes back.
			state = TutorialState.Action_Wait;
			JSONClass rs = new JSONClass();
			//3스테미나 4소울
			
			if(curcommandData.chargeType == TutoChargeType.Soul)
				rs.Add("rewardtype","4");
			else if(curcommandData.chargeType == TutoChargeType.Stmina)
				rs.Add("rewardtype","3");
			
			WWWForm form = MakeProtocol.MakeData(HttpProtocol.Tutorial_Reward_Req, rs);
			SimpleConnecter.Instance.ReqSeverMsgTryReConnect(HttpProtocol.Tutorial_Reward_Req, OnItemCharge, form);
		}
		else if( curCommand == CommandList.Set_Load_Tuto){
			// Switches straight to another group, chosen by the row's LoadTutoNum. The group
			// starts from its first row with RunCount reset to 0.
			state = TutorialState.Action_Wait;
			SetTutorialScript((TutorialDefine)curcommandData.LoadTutoNum);
		}
		else if( curCommand == CommandList.Set_Mission){
			state = TutorialState.Action_Wait;
			
			// missionNum picks which mission prefab is shown. The item icon goes under the anchor
			// that prefab provides, and closing the popup calls OnCloseMissionPop, which moves on.
			if(curcommandData.missionNum == 1 ){
				MissionPop = tuto_mission_step_1.AddChildToParentTypeNGUI(PopUpSeq.seq_3);
				
			}
			else if(curcommandData.missionNum == 2 ){
				MissionPop = tuto_mission_step_2.AddChildToParentTypeNGUI(PopUpSeq.seq_3);
				
			}
			
			GameObject anchor =  GameObject.Find("tuto_mission_step_Anchor_Item");
			LoadAB.Instance.LoadItemIcon(curcommandData.itemInfo.itemInfo, anchor );
			
			MsgPop msgPop = MissionPop.AddComponent<MsgPop>();
			
			msgPop.setNotAutoDel(OnCloseMissionPop, 0.8f, MSG_POP_TYPE.info);
		}
		else if( curCommand == CommandList.Set_Point){
			// Each pointer form removes the old pointer first, so only one TargetPoint exists at a
			// time. The hover target is named "Btn_Set_Point" when a click on it should reach
			// BtnRunAction.
			state = TutorialState.Action_Wait;
			SetTutoTextBox(false);
			
			
			if(TargetPoint != null)
				DestroyObject(TargetPoint);
			state = TutorialState.Action_Wait;
			// Weapon select: unblocks the inventory, places the pointer at the row's clickPoint
			// and waits for it to be pressed.
			if(curcommandData.ScriptAction == ActionList.wep_sel){
				
				
				SetTutoralBlocker(false);
				InventoryEditManager temp = 	FindObjectOfType(typeof(InventoryEditManager)) as InventoryEditManager;
				temp.SetTutorialBlockOnClick(false);
				
				TargetPoint = tuto_normal_point.AddChildToParentTypeNGUI(PopUpSeq.seq_1);
				TargetPoint.name = "Btn_Set_Point";
				TargetPoint.transform.localPosition = commandData.clickPoint;
				
				UIEventListener.Get(TargetPoint).onPress +=BtnRunAction;
				
				
			}
			else if(curcommandData.ScriptAction == ActionList.move_wep){
				
				// No click handler is hooked here. The row waits until outside code calls
				// DonePointAction or ScriptStart.
				SetTutoralBlocker(false);
				
				TargetPoint = tuto_left_point.AddChildToParentTypeNGUI(PopUpSeq.seq_1);
				
				InventoryEditManager temp = 	FindObjectOfType(typeof(InventoryEditManager)) as InventoryEditManager;
				temp.SetTutorialBlockOnClick(true);
				SetTutoralBlocker(false);
			}
			else if(curcommandData.ScriptAction == ActionList.move_slot){
				// The slot pointer keeps its prefab position. Pressing it sends the row's "to"
				// slot to the inventory in BtnRunAction.
				SetTutoralBlocker(false);
				
				TargetPoint = tuto_right_point.AddChildToParentTypeNGUI(PopUpSeq.seq_1);
				
				TargetPoint.name = "Btn_Set_Point";
				
				UIEventListener.Get(TargetPoint).onPress +=BtnRunAction;
			}
			else if(curcommandData.ScriptAction == ActionList.slot_equip){
				SetTutoralBlocker(false);
				TargetPoint = tuto_normal_point.AddChildToParentTypeNGUI(PopUpSeq.seq_1);
				TargetPoint.name = "Btn_Set_Point";
				TargetPoint.transform.localPosition = commandData.clickPoint;
				
				UIEventListener.Get(TargetPoint).onPress +=BtnRunAction;
			}
			else if(curcommandData.ScriptAction == ActionList.slot_unequip){
				
				// Hands targetNum to WeaponSlotDrag and hooks no click handler, so this row also
				// waits for DonePointAction.
				TargetPoint = tuto_rightbottom_point.AddChildToParentTypeNGUI(PopUpSeq.seq_1);
				
				WeaponSlotDrag temp = 	FindObjectOfType(typeof(WeaponSlotDrag)) as WeaponSlotDrag;
				temp.SetTutorialSlotDel( curcommandData.targetNum);
				
				InventoryEditManager temp2 = 	FindObjectOfType(typeof(InventoryEditManager)) as InventoryEditManager;
				temp2.SetTutorialBlockOnClick(false);
				
				
				
				SetTutoralBlocker(false);
			}
			else{
				// Any other action (for example Empty, explore_run or scene_move) uses the normal
				// pointer at clickPoint, and BtnRunAction decides what pressing it does.
				SetTutoralBlocker(false);
				TargetPoint = tuto_normal_point.AddChildToParentTypeNGUI(PopUpSeq.seq_1);
				TargetPoint.transform.localPosition = commandData.clickPoint;
				
				TargetPoint.name = "Btn_Set_Point";
				
				UIEventListener.Get(TargetPoint).onPress += BtnRunAction;
			}
			
		}
		else if( curCommand == CommandList.Set_Reward){
			// subParam holds column 5 of the row, sent as the reward type. OnReward resumes the
			// script.
			state = TutorialState.Action_Wait;
			JSONClass rs = new JSONClass();
			
			rs.Add("rewardtype",curcommandData.subParam.ToString() );
			WWWForm form = MakeProtocol.MakeData(HttpProtocol.Tutorial_Reward_Req, rs);
			
			SimpleConnecter.Instance.ReqSeverMsgTryReConnect(HttpProtocol.Tutorial_Reward_Req, OnReward, form);
			
			
		}
		else if( curCommand == CommandList.Set_Tuto_Fin){
			state = TutorialState.Action_Wait;
			
			// An Empty action reports the game step from clickActionParam to the server, and
			// OnSetTuroFin moves on. A save_step action stores the flag locally and ends the
			// script without calling ProcessNext.
			if(commandData.ScriptAction == ActionList.Empty){
				JSONClass rs = new JSONClass();
				string valueStr = commandData.clickActionParam.ToString();
				rs.Add("gamestep",valueStr);
				
				WWWForm form = MakeProtocol.MakeData(HttpProtocol.GameStepUpdate_Req,rs);
				SimpleConnecter.Instance.ReqSeverMsgTryReConnect(HttpProtocol.GameStepUpdate_Req, OnSetTuroFin, form);
			}
			else if(commandData.ScriptAction == ActionList.save_step){
				
				SaveTutorialData(commandData.saveKey);
				state = TutorialState.AllFinsh;
				DestoryAll();
				
			}
			
		}
		else if( curCommand == CommandList.Script_Stop){
			// Hides the box and blocker and waits. The script only continues when ScriptStart or
			// another ProcessNext caller runs.
			state = TutorialState.Action_Wait;
			SetTutoTextBox(false);
			SetTutoralBlocker(false);
			
		}
		
		else{
			// Any other command is treated as a screen effect, which finishes at once.
			// ScreenEffectProc sets CurrentCommand itself, so the finish term comes from the
			// effect.
			ScreenEffectProc(commandData);
			ActionDone= true;
		}
	}
	
	/// <summary>
	/// The blocker is found by its object name, so repeated show calls reuse one instance, and hide
	/// destroys whichever one exists.
	/// </summary>
	private  void SetTutoralBlocker(bool isShow){
		if(isShow){
			GameObject blocker = GameObject.Find("TutoralBlocker");
			if(blocker == null){
				GameObject anchor = GameObject.Find("TutorialBlockerAnchor");
				blocker = "Prefabs/Tutorial/TutorialBlocker".AddChildToParentTypeNGUIAllTransformCopy(anchor);
				blocker.name = "TutoralBlocker";
			}
		}
		else{
			
			GameObject oldObj = GameObject.Find("TutoralBlocker");
			DestroyObject(oldObj);
		}
	}
	/// <summary>
	/// Used when a one-time tutorial saves: removes the pointer, the textbox and the blocker.
	/// </summary>
	private void DestoryAll(){
		
		DestroyObject(TargetPoint);
		DestroyObject(Tuto_textboxObj);
		SetTutoralBlocker(false);
	}
	
	/// <summary>
	/// Acts only on the press-down event of the "Btn_Set_Point" object. The branch is chosen by the
	/// ScriptAction of the row that placed the pointer.
	/// </summary>
	private void BtnRunAction(GameObject go,bool isPress ){
		if(!isPress)
		return;
			if(go.name.Equals("Btn_Set_Point") == true){
				
				
				// Re-blocking before moving on keeps the player from pressing other UI while the
				// next row plays.
				if(curcommandData.ScriptAction == ActionList.Empty){
					//위치가 정해져서 넘어감
					SetTutoralBlocker(true);
					state = TutorialState.Action_Wait;
					DestroyObject(TargetPoint);
					
					// ProcessNext increments RunCount, so the next ScriptProc pass runs the row
					// after this Set_Point.
					ProcessNext();
					
					
				}
				else if(curcommandData.ScriptAction == ActionList.move_slot){
					// Puts the selected weapon into the row's "to" slot, then moves on.
					InventoryEditManager temp = FindObjectOfType(typeof(InventoryEditManager)) as InventoryEditManager;
					temp.WepSelecterAttachSlot( curcommandData.to );
					
					
					DestroyObject(TargetPoint);
					
					ProcessNext();
					
					
				}
				else if(curcommandData.ScriptAction == ActionList.explore_run){
					// Starts exploring without calling ProcessNext, so this row stays waiting
					// until outside code resumes the script.
					SetTutoralBlocker(false);
					state = TutorialState.Action_Wait;
					DestroyObject(TargetPoint);
					ExploreManager expM = FindObjectOfType(typeof(ExploreManager))as ExploreManager;
					
					expM.ExploreRun();
					
					
				}
				else if(curcommandData.ScriptAction == ActionList.show_pop){
					
					state = TutorialState.Action_Wait;
					DestroyObject(TargetPoint);
					MainLobby mail = FindObjectOfType(typeof(MainLobby))as MainLobby;
					mail.SetStartPop();
					ProcessNext();
				}
				else if(curcommandData.ScriptAction == ActionList.scene_move){
					
					// Moves on only after the scene change: MoveScene subscribes OnSceneMoveDone,
					// which calls ProcessNext.
					SetTutoralBlocker(true);
					state = TutorialState.Action_Wait;
					DestroyObject(TargetPoint);

					MoveScene(curcommandData.moveScene);
				}
				else if(curcommandData.ScriptAction == ActionList.confirm_inv){
					
					// The pointer stays while the inventory is confirmed.
					// OnEventInvenEditUpdateReqListener removes it and moves to the lobby only
					// when the status is 100.
					SetTutoralBlocker(true);
					state = TutorialState.Action_Wait;
					
					InventoryEditManager temp3 = 	FindObjectOfType(typeof(InventoryEditManager)) as InventoryEditManager;
					temp3.ComfirmInvenEditForTutorial(OnEventInvenEditUpdateReqListener);
					
				}
				else if(curcommandData.ScriptAction == ActionList.auto_explore_run){
					
					
					// Auto-explore is started and the script moves on at once, without removing
					// the pointer.
					ExploreManager expM = FindObjectOfType(typeof(ExploreManager))as ExploreManager;
					
					expM.ExploreContinueRun();
					ProcessNext();
				}
				else if(curcommandData.ScriptAction == ActionList.wep_sel){
					
					RideGridManager temp = 	FindObjectOfType(typeof(RideGridManager)) as RideGridManager;
					
					temp.ClickInvenItemEquip(curcommandData.targetNum);
					DestroyObject(TargetPoint);
					ProcessNext();
				}
				else if(curcommandData.ScriptAction == ActionList.slot_equip){
					InventoryEditManager temp3 = 	FindObjectOfType(typeof(InventoryEditManager)) as InventoryEditManager;
					temp3.SlotEquipWeapon();
					
					DestroyObject(TargetPoint);
					ProcessNext();
				}
				
			}
	
	}
	
	/// <summary>
	/// Public entry that resumes a script stopped by Script_Stop or by another row left waiting.
	/// </summary>
	public void ScriptStart(){
		
		ProcessNext();
		
	}
	
	
	
	/// <summary>
	/// Lets outside code finish the rows whose pointer has no click handler (move_wep,
	/// slot_unequip).
	/// </summary>
	public void DonePointAction(){
		
		DestroyObject(TargetPoint);
		
		ProcessNext();
	}
	/// <summary>
	/// Moves to the next row and re-arms ScriptProc. The finish term of the row just finished
	/// decides whether ScriptProc runs the next one at once.
	/// </summary>
	private void ProcessNext(){
		RunCount++;
		state = TutorialState.TextPlay;
		ActionDone = true;
		if(curcommandData != null)
			CurrentCommand = (NextTerm)curcommandData.FinshTerm;

	}

	#region 공통 콜백
	/// <summary>
	/// TutoFinNum 4 marks the whole first-run tutorial done (Done_2) and lowers the blocker.
	/// TutoFinNum 3 only marks Done_1. Both go on to the next row.
	/// </summary>
	private void OnSetTuroFin(string wwwText){
		
		if(curcommandData.TutoFinNum == 4){
			mainFlow = TutorialDefine.Step_2;
			GPlayer.gameStarStep = GameStartStep.Tutorial_Step_Done_2;
			SetTutoralBlocker(false);
			
			FiveRocksUnity.FiveRocks.TrackEvent("completeTutorial");

		}
		else if(curcommandData.TutoFinNum == 3){
			//1스텝 끝
			GPlayer.gameStarStep = GameStartStep.Tutorial_Step_Done_1;
		}
		ProcessNext();
		
		
	}
	
	/// <summary>
	/// Does the same as ProcessNext after destroying the mission popup.
	/// </summary>
	private void OnCloseMissionPop(){
		DestroyObject(MissionPop);
		RunCount++;
		
		state = TutorialState.TextPlay;
		ActionDone = true;
		if(curcommandData != null)
			CurrentCommand = (NextTerm)curcommandData.FinshTerm;
			
	}

	#region 튜토리얼용 
	private void OnReward(string wwwText){
		SimpleJSON.JSONNode node = wwwText.GetJSJONData();
		int rev = node.GetRevStatus();
		
			SetTutoTextBox(false);
		SetTutoralBlocker(false);		
		// A reply of 100 shows the reward popup, and the script resumes when it closes. A reply of
		// 401 or any other code skips the popup and resumes the script.
		if(rev == 100){
			RewardPop = "Prefabs/Pops/RewardPopUpB".AddChildToParentTypeNGUI(PopUpSeq.seq_2, true);
			RewardPop.GetComponent<MsgPop>().MakeRewardPop(curcommandData.itemInfo, null, 1f, OnCloseItemRewardPop);
		}
		else{
			OnCloseItemRewardPop();
		}
		
	}
	private void OnCloseItemRewardPop()
	{
		ProcessNext();
	}
	/// <summary>
	/// The script resumes before the status is checked, so a failed refill still moves on. Only
	/// status 100 closes the tutorial part of StminaSoulPop.
	/// </summary>
	private void OnItemCharge(string wwwText){
		SimpleJSON.JSONNode node = wwwText.GetJSJONData();
		int rev = node.GetRevStatus();
		
		ProcessNext();
		
		if(rev == 100){
			if(DevSetting.isONDebug)
				Debug.Log("충전 완료");
			
			StminaSoulPop stmphop = FindObjectOfType(typeof(StminaSoulPop))as StminaSoulPop;
			if(stmphop!= null){
				
				stmphop.DestoryTutorial();
			}
			
			
		}
		else if(rev == 401){
			if(DevSetting.isONDebug)
			Debug.Log("이미 충전 함. 완료");
			
		}
	}
	
	#endregion
	#endregion
	
	#region 특수 튜토리얼용 퍼블릭 함수
	/// <summary>
	/// Returns false only when all eight one-time flags are nonzero, meaning every one-time
	/// tutorial has been saved.
	/// </summary>
	public bool isCheckOnceTutorial(){
		
		//전부 진행하면 false값 반환
		
		
		if(explore_get_exp != 0 &&
		   explore_charge_stmina != 0 &&
		   explore_get_wep != 0&&
		   explore_charge_soul != 0&&
		   first_level_up != 0 &&
		   first_stmina_less != 0 &&
		   first_soul_less != 0&&
		   auto_explore_run != 0
		   ){
			return false;
		}
		else{
			return true;
		}
		
	}
	/// <summary>
	/// Runs only after Done_2. It reloads the saved flags first, then starts the group for
	/// checkType if its flag does not yet hold that type's own value. For example, after
	/// explore_get_exp saves, its flag equals (int)TutorialDefine.explore_get_exp, the test fails
	/// and false is returned.
	/// </summary>
	public bool CheckOnceTutorial(TutorialDefine checkType){
		bool returnVal = false;
		int checkVal = (int)checkType;
		//튜토리얼을 처음부터까지 다 진행한 후 아래 스크립트를 진행할 수 있다
		if(GPlayer.gameStarStep == GameStartStep.Tutorial_Step_Done_2 ){
			//현재 파일을 다시 로드해준다
			LoadTutorialData();
			
			if(checkType == TutorialDefine.explore_get_exp && explore_get_exp != checkVal){
				SetTutorialScript(checkType);
				returnVal = true;
			}
			else if(checkType == TutorialDefine.explore_charge_stmina && explore_charge_stmina != checkVal){
				SetTutorialScript(checkType);
				returnVal = true;
			}
			else if(checkType == TutorialDefine.explore_charge_soul && explore_charge_soul != checkVal){
				SetTutorialScript(checkType);
				returnVal = true;
			}
			else if(checkType == TutorialDefine.explore_get_wep && explore_get_wep != checkVal){
				SetTutorialScript(checkType);
				returnVal = true;
			}
			else if(checkType == TutorialDefine.first_level_up && first_level_up != checkVal){
				
				// The level-up tutorial waits until the player is above level 1, even if it is not
				// yet done.
				if( GPlayer.CurrentLevel > 1 ) {
					
					SetTutorialScript(checkType);
					returnVal = true;
				}
			}
			else if(checkType == TutorialDefine.first_stmina_less && first_stmina_less != checkVal){
				SetTutorialScript(checkType);
				
				returnVal = true;
			}
			else if(checkType == TutorialDefine.first_soul_less && first_soul_less != checkVal){
				SetTutorialScript(checkType);
				
				returnVal = true;
			}
			else if(checkType == TutorialDefine.auto_explore_run && auto_explore_run != checkVal){
				SetTutorialScript(checkType);
				
				returnVal = true;
			}
		}
		return returnVal;
		
	}

	/// <summary>
	/// Sets Connecting so that ScriptProc stays idle while the move is under way. SCENE_INFO.NONE,
	/// which getScene returns for unknown names, matches no case, and no move is requested.
	/// </summary>
	private void MoveScene(SCENE_INFO moveScene){
		state = TutorialState.Connecting;
		// The subscription lasts for this one move: the event drops its handlers once raised.
		SceneManager.onMoveDoneEvent += OnSceneMoveDone;
		switch(moveScene){
			
			case SCENE_INFO.MAIN_LOBBY:
				
				MoveSceneCtrl.Instance.ReqSceneMove(SCENE_INFO.MAIN_LOBBY, null);
			break;
			
			
			case SCENE_INFO.INVENTROYEDIT:
				MoveSceneCtrl.Instance.ReqSceneMove(SCENE_INFO.INVENTROYEDIT, null);
			break;

			case SCENE_INFO.GACHA:
				MoveSceneCtrl.Instance.ReqSceneMove(SCENE_INFO.GACHA, null);
			break;
			// This case does not change scene. It starts the tutorial gacha on whichever gacha
			// manager exists, trying GaChaManager first.
			case SCENE_INFO.CRAFTING_ONE:
				GaChaManager gachaM = FindObjectOfType(typeof(GaChaManager)) as GaChaManager;
				GaChaRewardManager gachaReM = FindObjectOfType(typeof(GaChaRewardManager)) as GaChaRewardManager;
				if(gachaM != null){
					gachaM.ConnectingOnTutorialGacha();
				}
				else if(gachaReM != null){
					gachaReM.ConnectingOneTutorialGacha();
				}

			break;
			// The explore move goes through ExploreListManager, so that manager must exist in the
			// current scene.
			case SCENE_INFO.EXPLORE:
				ExploreListManager expM = FindObjectOfType(typeof(ExploreListManager))as ExploreListManager;
				expM.TutorialMoveExploreScene();
			break;
			case SCENE_INFO.EXPLORE_LIST:
				MoveSceneCtrl.Instance.ReqSceneMove(SCENE_INFO.EXPLORE_LIST, null);
			break;



		}
		
	}
	
	
	#region 튜토리얼용 MoveScene 관련
	//인벤토리 장비변경을 위한 서버 통신 반환
	//튜토리얼 인벤토리 편성
	private void OnEventInvenEditUpdateReqListener(string wwwText)
	{
		
		SimpleJSON.JSONNode node = wwwText.GetJSJONData();
		int rev= node.GetRevStatus();
		// Any status other than 100 lowers the blocker, so the player can use the warning popup.
		if(rev != 100)
			SetTutoralBlocker(false);
		if(rev == 100){

			state = TutorialState.Action_Wait;
			DestroyObject(TargetPoint);
			MoveScene(SCENE_INFO.MAIN_LOBBY);

			
		}
		else if ( rev == 401 )
		{
			// 통신 삭제
			SimpleConnecter.Instance.DestoryConnecting();
			(rev.ToString() + EtcTextManager.GetEtcText( InfoText.LABEL_260 )).SetPopToSetMessage(MSG_POP_TYPE.Warning);
		}
		else if( rev == 400 )
		{
			
			SimpleConnecter.Instance.DestoryConnecting();
			(rev.ToString() + EtcTextManager.GetEtcText( InfoText.LABEL_261)).SetPopToSetMessage(MSG_POP_TYPE.Warning);
		}
		else if( rev == 402 )
		{
			
			
			SimpleConnecter.Instance.DestoryConnecting();
			
			// Builds one line from every set number in the cost-over list, each followed by
			// LABEL_259, with COST_OVER on the next line. Adding to a null string starts from
			// empty, so sets 2 and 5 give "2…5…\n…".
			string message = null;
			int setCount = node["data"]["costoversetlist"].Count;
			for( int i = 0; i <setCount;i++){
				
				int postNum = node["data"]["costoversetlist"][i]["setnum"].AsInt;
				message = message +  postNum.ToString() + EtcTextManager.GetEtcText( InfoText.LABEL_259);
			}
			message = string.Format("{0}\n{1}" ,message, EtcTextManager.GetEtcText (InfoText.COST_OVER ));
			message.SetPopToSetMessage(MSG_POP_TYPE.Warning);
		}
		
	}
	/// <summary>
	/// Called through the subscription made in MoveScene. It hides the text and moves on to the
	/// next row.
	/// </summary>
	private void OnSceneMoveDone(){
		SetTutoTextBox(false);
		ProcessNext();
	}
	
	
	#endregion
	
	#endregion

	
	
	#region 특수 스크립트 관련
	/// <summary>
	/// The flashes and the sound rows set Next, so ScriptProc runs the row after them on the next
	/// frame. The fades pause the typer and set EffectPlay until their callback fires.
	/// </summary>
	private void ScreenEffectProc( CommandData parts )
	{
		CommandList effType = parts.command;
		if( effType ==CommandList.Black_Flash ){	//검은색 화면 번쩍임
			CurrentCommand = NextTerm.Next;
			FillScreen.StartFillFlashScreen(Color.black, 0.1f, 0.5f, 0.1f);
		}
		else if( effType ==CommandList.White_Flash ){ //흰색 화면 번쩍임
			CurrentCommand = NextTerm.Next;
			FillScreen.StartFillFlashScreen(Color.white, 0.1f, 0.5f, 0.1f);
		}
		else if( effType ==CommandList.Red_Flash ){ //빨강색 화면 번쩍임
			CurrentCommand = NextTerm.Next;
			FillScreen.StartFillFlashScreen(Color.red, 0.1f, 0.5f, 0.1f);
		}
		else if( effType ==CommandList.Fade_In ){	//Fade in
			// Fade in takes 1.0 second. OnFinshFadeIn resumes the typer and sets Next.
			ScenarioTextTyper.SetRun(false);
			CurrentCommand = NextTerm.EffectPlay;
			
			CameraFade.StartAlphaFade( Color.black, true, 1.0f,0f, OnFinshFadeIn );
			
		}
		else if( effType ==CommandList.Fade_Out ){	//Fade out
			ScenarioTextTyper.SetRun(false);
			CurrentCommand = NextTerm.EffectPlay;
			
			// Fade out takes 3.0 seconds. OnFinshFadeOut then fades back in through Fade_Out_In.
			CameraFade.StartAlphaFade( Color.black, false, 3.0f,0f, OnFinshFadeOut );
		}
		else if( effType ==CommandList.Sound_Play ){	//사운드 출력
			CurrentCommand = NextTerm.Next;
			SoundPlay( parts.SoundID );
			
		}
		else if( effType ==CommandList.Fade_Out_In ){
			ScenarioTextTyper.SetRun(true);
			CurrentCommand = NextTerm.Next;
			CameraFade.StartAlphaFade( Color.black, true, 1.0f,0f, true );
		}
		else if( effType ==CommandList.Sound_Stop ){	//사운드 끊기
			CurrentCommand = NextTerm.Next;
			AudioController.StopAll();
			
		}
		
	}
	/// <summary>
	/// Ends an EffectPlay wait: the typer resumes and ScriptProc may move on again.
	/// </summary>
	void OnFinshFadeIn()
	{
		
		ScenarioTextTyper.SetRun(true);
		//페이드 끝
		CurrentCommand = NextTerm.Next;
		
	}
	void OnFinshFadeOut()
	{
		
		// When the fade-out finishes, a Fade_Out_In command is run, which fades back in, resumes
		// the typer and sets Next.
		CommandData temp = new CommandData();

		temp.command = CommandList.Fade_Out_In;
		ScreenEffectProc(temp);
	}
	
	//시나리오 스크린 특수 효과 끝 반환
	void OnScreenFinsh()
	{

		// Ends an EffectPlay wait the same way as OnFinshFadeIn, but leaves the typer paused or
		// running as it was.
		CurrentCommand = NextTerm.Next;
	}
	#endregion

	#region 튜토리얼 스크립트 로드
	//script sheet를 로드한다.
	public void LoadTutorialData(int GroupIdx)
	{
		
		// Reads the whole sheet and keeps only the rows whose first column equals GroupIdx. Row
		// order in the sheet is run order.
		if(DataList != null)
			DataList.Clear();
		//텍스트 시트 가져오기
		DataList = new List<CommandData>();
		
		string lang = DeviceUtil.GetLanguage();
		
		string baseStoreSheetName = null;
		
		
		// "ja" and "ko" pick their own sheets, and every other language falls back to the English
		// sheet.
		if(lang.Equals("ja")){
			//일본
			baseStoreSheetName = "turotial_ja";
		}
		else if(lang.Equals("ko")){
			//한국어
			baseStoreSheetName = "turotial_kr";
		}
		else{
			baseStoreSheetName ="turotial_en";
			
		}
		if(  ScenarioText == null ) {
			ScenarioText = LoadAB.Instance.GetBundleAssetTextAsset( baseStoreSheetName );
			
			
		}
		
		
		// 라인유닛으로 나누기
		
		string[] splitLine = ScenarioText.text.Split("\n"[0]);
		
		// Starting at 1 skips the header line, and stopping before the last element skips what
		// follows the final newline.
		for(int i=1; i < splitLine.Length -1; ++i){
			
			string[] splitCmma = splitLine[i].Split("|"[0]);
			
			int currStep=0;
			
			// An empty first column or a bare "\r" ends parsing, so no rows after a blank line are
			// read.
			if(splitCmma[currStep] == string.Empty || splitCmma[currStep] == "\r"){
				break;
			}
			
			
			//mainGroupIdx에서 순서를 잡는다!
			int MainIdx = Convert.ToInt32(splitCmma[currStep]);
			++currStep;
			
			// Rows of other groups are skipped, but their first column must still be an integer,
			// or Convert.ToInt32 throws.
			if(MainIdx != GroupIdx){
				continue;
			}

			
			CommandData currTutorialStruct = new CommandData();
			//묶음번호
			currTutorialStruct.MainGroupIdx =MainIdx ;
			// Column 1 is stepped over, so the line text comes from column 2.
			++currStep;
			
			//대사
			currTutorialStruct.Text = splitCmma[currStep];
			++currStep;
			
			currTutorialStruct.clickAction =  splitCmma[currStep] ;
			++currStep;
			currTutorialStruct.clickActionParam 	= splitCmma[currStep];
			++currStep;
			//targetNum
			string temp = splitCmma[currStep];
			// temp holds column 5. Its meaning depends on the command (point "x,y", item id or
			// sub-parameter). Column 6 is stepped over next.
			++currStep;
			//음성폴더가 있는 번들이름
			++currStep;
			
			currTutorialStruct.face_name = splitCmma[currStep];
			++currStep;
			
			//사운드 아이디
			currTutorialStruct.SoundID = splitCmma[currStep];
			++currStep;
			
			//눌러야 하는 조건
			currTutorialStruct.FinshTerm = Convert.ToInt32( splitCmma[currStep] );
			// Columns 9 and 10 must be integers: the finish term (a NextTerm value) and the
			// command (a CommandList value).
			++currStep;
			//실행 조건, 텍스트와 특수효과..
			currTutorialStruct.command = (CommandList)Convert.ToInt32( splitCmma[currStep] );
			++currStep;
			
			
			
			// Turns the two characters backslash and n written in the sheet into real line breaks.
			currTutorialStruct.Text = currTutorialStruct.Text.Replace("\\n","\n");
			
			//캐릭터 번들
			currTutorialStruct.bundleName = "Chr02_01_Ill";
			
			// Column 5 is parsed according to the command. Set_Point expects "x,y", for example
			// "120,-40" gives clickPoint (120,-40,0). Set_Mission reads an item id. Every command
			// not handled below reads column 5 as subParam, so it must be an integer there too.
			if(currTutorialStruct.command == CommandList.Set_Point){
				
				string[] vec = temp.Split(","[0]);
				
				int vec1 = Convert.ToInt32(vec[0]);
				int vec2 = Convert.ToInt32(vec[1]);
				currTutorialStruct.clickPoint = new Vector3(vec1, vec2, 0);
				
			}
			else if(currTutorialStruct.command == CommandList.Set_Mission){
				currTutorialStruct.missionNum = Convert.ToInt32(currTutorialStruct.clickActionParam);
				
				int itemid = Convert.ToInt32(temp);
				currTutorialStruct.itemInfo = new CommmonItem();
				currTutorialStruct.itemInfo.SetCommmonItem(ItemTypeIdx.GameItem, itemid, currTutorialStruct.subParam );
				
			}
			else if(currTutorialStruct.command == CommandList.Set_Tuto_Fin){
				currTutorialStruct.TutoFinNum = Convert.ToInt32(currTutorialStruct.clickActionParam);
			}
			else if(currTutorialStruct.command == CommandList.Set_Load_Tuto ){
				currTutorialStruct.LoadTutoNum = Convert.ToInt32(currTutorialStruct.clickActionParam);
				
				
			}
			else{
				//Set_Reward || Set_Refill
				currTutorialStruct.subParam =Convert.ToInt32(temp);
				
			}
			
			#region clickAction에 따라 다른 자료형 변경~!
			// clickAction sets ScriptAction and parses clickActionParam into the field that action
			// uses. A word matching no case leaves ScriptAction at its default.
			switch( currTutorialStruct.clickAction )
			{
				case strEmpty:	//바로다음 이벤트로 넘어감
					currTutorialStruct.ScriptAction = ActionList.Empty;
					break;
				case act_scene_move:	//화면 이동 action
					currTutorialStruct.ScriptAction = ActionList.scene_move;
					
					currTutorialStruct.moveScene = getScene(currTutorialStruct.clickActionParam);
					break;
				case wep_sel:
					currTutorialStruct.ScriptAction = ActionList.wep_sel;
					currTutorialStruct.targetNum = Convert.ToInt32(currTutorialStruct.clickActionParam);
					
					
					break;
				case slot_equip:
					currTutorialStruct.ScriptAction = ActionList.slot_equip;
					currTutorialStruct.targetNum = Convert.ToInt32(currTutorialStruct.clickActionParam);
					break;

				case move_wep:	// 인벤토리에서 무기 위치 변경
					
					// The parameter is "from_to", for example "3_1" gives from 3 and to 1.
					string[] vec2= currTutorialStruct.clickActionParam.Split("_"[0]);
					
					int vec3 = Convert.ToInt32(vec2[0]);
					int vec4 = Convert.ToInt32(vec2[1]);
					
					currTutorialStruct.from = vec3;
					currTutorialStruct.to = vec4;
					
					
					currTutorialStruct.ScriptAction = ActionList.move_wep;
					break;
				case move_slot:	//장착 슬롯 변경
					string[] vec5 = currTutorialStruct.clickActionParam.Split("_"[0]);
					
					int vec6 = Convert.ToInt32(vec5[0]);
					int vec7 = Convert.ToInt32(vec5[1]);
					
					currTutorialStruct.from = vec6;
					currTutorialStruct.to = vec7;
					
					
					currTutorialStruct.ScriptAction = ActionList.move_slot;
					break;

				case confirm_inv:	//인벤토리 편성 확정
					currTutorialStruct.ScriptAction = ActionList.confirm_inv;
					
					break;
					
				case str_auto_explore_run:	//자동 탐색 시작
					currTutorialStruct.ScriptAction = ActionList.auto_explore_run;
					break;
				case slot_unequip:
					currTutorialStruct.ScriptAction = ActionList.slot_unequip;
					currTutorialStruct.targetNum = Convert.ToInt32(currTutorialStruct.clickActionParam);

					break;
				
				
				case set_reward:	//보상
				{
					// Here subParam already holds column 5 from the branch above when the command
					// is none of the four handled there. It is passed into the item and then read
					// again from column 5.
					int itemid = Convert.ToInt32(currTutorialStruct.clickActionParam);
					currTutorialStruct.itemInfo = new CommmonItem();
					currTutorialStruct.itemInfo.SetCommmonItem(ItemTypeIdx.GameItem, itemid, currTutorialStruct.subParam );
					
					currTutorialStruct.ScriptAction = ActionList.set_reward;
					currTutorialStruct.subParam = Convert.ToInt32(temp);
				}
					break;
				case show_pop:	//팝업 보여주기
					currTutorialStruct.ScriptAction = ActionList.show_pop;
					currTutorialStruct.showMainLobbyStartPop = true;
					
					
					break;
				case save_step:	//튜토리얼 저장 스텝
					
					currTutorialStruct.ScriptAction = ActionList.save_step;
					currTutorialStruct.saveKey = Convert.ToInt32(currTutorialStruct.clickActionParam);
					break;
				
				case set_refill:	//충전
					currTutorialStruct.ScriptAction = ActionList.set_refill;
					// "1" selects stamina and "2" selects soul. Any other value leaves chargeType
					// as it was, so Set_Item_Charge then sends no rewardtype.
					if(currTutorialStruct.clickActionParam.Equals("1")){
						currTutorialStruct.chargeType = TutoChargeType.Stmina;
					}
					else if(currTutorialStruct.clickActionParam.Equals("2")){
						currTutorialStruct.chargeType = TutoChargeType.Soul;
					}
					break;
				case explore_run:	//탐색 시작
					currTutorialStruct.ScriptAction = ActionList.explore_run;
					break;
			}
			#endregion
			
			DataList.Add(currTutorialStruct);
			
		}
		
	}
	/// <summary>
	/// Maps the sheet's scene names to SCENE_INFO. Any unknown name gives NONE.
	/// </summary>
	private SCENE_INFO getScene(string scene_name){
		switch(scene_name){
			
			case "MAIN_LOBBY":
				return SCENE_INFO.MAIN_LOBBY;
				
				
			case "INVENTROYEDIT":
				return SCENE_INFO.INVENTROYEDIT;
				
				
			case "GACHA":
				return SCENE_INFO.GACHA;
				
				
			case "CRAFTING_ONE":
				return SCENE_INFO.CRAFTING_ONE;
				
			case "EXPLORE":
				return SCENE_INFO.EXPLORE;
				
			case "EXPLORE_LIST":
				return SCENE_INFO.EXPLORE_LIST;
				
			default :
				return SCENE_INFO.NONE;
		}
		
		
		
	}
	/// <summary>
	/// The key is cast to TutorialDefine, and the matching flag takes the key's own value, which is
	/// what CheckOnceTutorial later compares against. A key matching no flag changes nothing but
	/// still rewrites the save.
	/// </summary>
	private void SaveTutorialData(int SaveData)
	{
		//튜토리얼 길이는 8로 한다
		TutorialDefine temp = (TutorialDefine)SaveData;
		
		string savestr = null;
		if(temp == TutorialDefine.explore_get_exp){
			explore_get_exp = SaveData;
		}
		else if(temp == TutorialDefine.explore_charge_stmina){
			explore_charge_stmina= SaveData;
		}
		else if(temp == TutorialDefine.explore_get_wep){
			explore_get_wep = SaveData;
		}
		else if(temp == TutorialDefine.first_level_up){
			first_level_up = SaveData;
		}
		else if(temp == TutorialDefine.first_stmina_less){
			first_stmina_less = SaveData;
		}
		else if(temp == TutorialDefine.first_soul_less){
			first_soul_less = SaveData;
		}
		else if(temp == TutorialDefine.explore_charge_soul){
			explore_charge_soul = SaveData;
		}
		else if(temp == TutorialDefine.auto_explore_run){
			auto_explore_run = SaveData;
		}
		
		// The order written here must match the read order in LoadTutorialData(): exp, stamina,
		// soul, weapon, level-up, stamina-less, soul-less, auto-explore.
		savestr = string.Format("{0}|" , explore_get_exp);
		savestr += string.Format("{0}|" , explore_charge_stmina);
		savestr += string.Format("{0}|" , explore_charge_soul);
		savestr += string.Format("{0}|" , explore_get_wep);
		savestr += string.Format("{0}|" , first_level_up);
		savestr += string.Format("{0}|" , first_stmina_less);
		savestr += string.Format("{0}|" , first_soul_less);
		savestr += string.Format("{0}|" , auto_explore_run);
		// Twenty zero values follow the eight flags, each ending in '|', so the saved string holds
		// 28 values and a trailing separator.
		for(int i = 0; i < 20; i++){
			savestr += string.Format("{0}|" , 0);
		}
		
		savestr.SaveUserData("r0");
	}
	
	/// <summary>
	/// Restores the eight one-time flags from "r0". Nothing changes when no save exists or when it
	/// holds fewer than eight values.
	/// </summary>
	public void LoadTutorialData(){
		int tutonum =0;
		
		string loadstr = "r0".LoadUserData();
		if(loadstr == null){
			return;
		}
		// The trailing '|' leaves an empty last element, so Length - 1 counts the values. A full
		// save splits into 29 parts, and 28 ≥ 8 passes.
		string[] LoadvalList = loadstr.Split("|"[0]);

		//+마지막에 파일을하나 자르고 들어온다
		if( LoadvalList.Length -1 < 8 ){
			//튜토리얼 첫 시작
			return;
		}
		else{

			// Values are read in the same order SaveTutorialData writes them. Each must parse as
			// an integer.
			explore_get_exp = Convert.ToInt32(LoadvalList[tutonum++]);
			explore_charge_stmina= Convert.ToInt32(LoadvalList[tutonum++]);
			explore_charge_soul = Convert.ToInt32(LoadvalList[tutonum++]);
			explore_get_wep = Convert.ToInt32(LoadvalList[tutonum++]);
			first_level_up = Convert.ToInt32(LoadvalList[tutonum++]);
			first_stmina_less = Convert.ToInt32(LoadvalList[tutonum++]);
			first_soul_less = Convert.ToInt32(LoadvalList[tutonum++]);
			auto_explore_run = Convert.ToInt32(LoadvalList[tutonum++]);
		}
		
		
	}

	#endregion
}
