using UnityEngine;
using System;
using SimpleJSON;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SocialPlatforms;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using FiveRocksUnity;

/// <summary>
/// 에스 플로어모드 매니저 클래스
/// </summary>
public class ExploreManager : MonoBehaviour {

	private List<ExploreRunTextData>		ExploreRunTextDataList = new List<ExploreRunTextData>();	
	private Dictionary<string, GameObject>	BtnObj = new Dictionary<string, GameObject>();
	private ExploreGetType explore_gainType = ExploreGetType.EVENT_NONE;
	
	private TweenPosition InMonsterAppear;
	private TweenPosition OutMonsterAppear;

	[HideInInspector]
	public GamePopMgr	game_pop_mrg;									// 우상단 성주링크

	private float LevelUpShowTime = 2f;
	
	private bool isCheckTutorial = false;

	// 오브젝트 핀
	private Dictionary<string, GameObject>	UIElementDic = new Dictionary<string, GameObject>();
	// 긴축배경(g_bg_1)
	private GameObject						Explore_BackGround_1;
	// 짧은호박이(g_bg_2) 
	private GameObject						Explore_BackGround_2;
	// 플레이어 3D 캐릭터
	private GameObject						PlayerChar3D;
	private Animation						CharAnimation;
	// 클라이언트 테스트용 탐색 결과 순번
	private int TestExploreOutValue;
	// 메시지 창
	private GameObject						msg_pop;
	// 클라이언트 테스트용 탐색률
	private int testExploreRate;
	// 몬스터 출현 표시 UI 현재 표시 여부
	private bool Cur_IsAppear;
	// 성장단계
	private GameObject						StatusEditBackGround;
	// 레벨업 연출스킵 UI
	private GameObject						LevelUpDirect;
	// 캐릭터 얼굴
	private GameObject 						CharFaceLarge2D;
	// 캐릭터 대사 텍스트
	private GameObject 						Explore_ChrText;
	private GameObject 						ScreenBlocker;
	// 몬스터 조우 캐릭터
	private GameObject 						MonAppearPop;
	// 탐색 런 후 나온 보상 창
	private GameObject 						Base_item;
	// 초기 탐색시 이벤트 아이템 텍스트값
	private int								EventTotalCount = 0;
	// 이벤트 효과 순환 인덱스
	private int								LoopEventEffectCounter = 0;
	
	// 탐색 버튼
	public UIButton BtExploreRun;
	
	// 연속 탐색 체킹
	private bool							isExploreContinueRun = false;

	public	Animation BGAnimation; 
	public	GameObject					Anchor_CenterMsg;
	private GameObject						PlayerFace;	
	
	public float		GainPopShowTime = 1.5f;											// 보상 출력 창 다음 창으로 넘어가기 까지 매킈 시간
	public float		ItemPopAppearTime = 1.5f;										// 보상 출력 창 다음 창으로 넘어가기 까지 매킈 시간
	public float		itemPopTouchAppearTime = 1.5f;									// 보상 출력 창 다음 창으로 넘어가기 까지 매킈 시간
	public float		MaskTime = 1f;	
   #region [Init It] --------------------------------------------
   private void Start() {
		Extensions.SetScreenAndAudioController();
		// The scene info is NONE when this scene starts first. A test area is set so the data
		// below can load.
		if(SceneManager.GetCurrentSceneInfo() == SCENE_INFO.NONE)
		{
			SceneManager.SetCurrentScene(SCENE_INFO.EXPLORE);
			SceneManager.SetData(SCENE_INFO.EXPLORE,"testData","2001");
		
		}
		
		// Level-up and scenario flags are cleared on entry so a value left from an earlier visit
		// cannot start those flows.
		QueryDataManager.exploreRunData.isLevelUP = false;
		QueryDataManager.exploreRunData.isScenarioView = false;
		
	 	//---- 데이터 쿼리 ----
		QueryDataManager.exploreRunData.getType = ExploreGetType.EVENT_NONE;
		
		GPlayer.LoadPlayerBasicInfoValue();
		DataManager.MakeItemSheetInfo();			//---- 미션지 저장
		DataManager.MakeMainScenarioList();			//---- 메인 시나리오
		WeaponManager.Instance.SetWeaponManager();	//---- 무기
		DataManager.MakeMonsterInfo();				//---- 몬스터
		
		ExploreDataManager.MakeExploreList();		//---- 탐색
		DataManager.MakeExploreRunText(ref ExploreRunTextDataList);	//---- 탐색 중 나오는 알림말

		RegistBtn();		
		GetUIElementList();
		SetBasicUI();		
		
		game_pop_mrg.SetGamePopMrg();
		
		LoadPlayerChar3DAndWeapon();
		
		// This area is stored as the last visited map.
		Extensions.SaveExploreLastMap (QueryDataManager.exploreRunSceneData.AreaData.unique_idx);	//----- 지난번 방문맵 저장
		if(DevSetting.isONDebug) Debug.Log( "ExploreManager Start: " +GPlayer.gameStarStep);
		
		//최초에 튜토리얼이
		if(GPlayer.gameStarStep != GameStartStep.Tutorial_Step_Done_2){		
			TutorialManager.Instance.ScriptStart();
		}
		
		TutorialManager.Instance.LoadTutorialData();	//---- TutorialManager.Instance.CheckOnceTutorial가 isCheckTutorial 로 바뀜
		// Read once at start; later tutorial checks here use this value.
		isCheckTutorial = TutorialManager.Instance.isCheckOnceTutorial();	//----- 튜토리얼 최초 확인
		// 연속 탐색이 가능한 상태에서 실행되면 튜토리얼을 넘긴다
		

		bool canExploreauto = SetExploreAutoRun();		//--- 자동탐색 실행 조정
		// The auto-explore tutorial is checked only after the main tutorial is done and auto
		// explore is available.
		if(GPlayer.gameStarStep == GameStartStep.Tutorial_Step_Done_2 && canExploreauto){
			TutorialManager.Instance.CheckOnceTutorial(TutorialDefine.auto_explore_run);	//---- 자동탐색
		}
		
		SetBG(0);

	}
	
	// BG는 두개의 이미지를 번갈아 끼우기때문에 잠시동안 분리가 발생한다. 이를 방지하기 위함이다
	private void SetBG(int LoadFlow){
			GameObject Explore_Anchor = GameObject.Find ("Explore_Anchor");

		// Flow 0 loads the area background at start. Any other value copies it once into a second
		// background so the two can alternate while running.
		if(LoadFlow == 0){
			Explore_BackGround_1 = LoadAB.Instance.LoadDungeonBG (QueryDataManager.exploreRunSceneData.AreaData.BgExplorePrefabs,Explore_Anchor);
			Explore_BackGround_1.name = "GAME_BG_1";
		}else{
			// The copy is made only once and then reused on later steps.
			if(Explore_BackGround_2 == null){
				Explore_BackGround_2 = Extensions.AddCopyGameObjectAll(Explore_BackGround_1,Explore_Anchor);
				Explore_BackGround_2.name = "GAME_BG_2";				
				Explore_BackGround_2.transform.localPosition = new Vector3(0f,0f,0f);
			}
		}

	}

	// 캐릭터 3D 와 무기 3D 를 읽어드린다
	private void LoadPlayerChar3DAndWeapon(){
		// 캐릭터 불러오기
		PlayerChar3D = LoadAB.Instance.LoadBattle3DChar(QueryDataManager.exploreRunSceneData.charinfo.prefabs_3d,UIElementDic["Chr_Anchor"]);
		// 애니를 등록한다
		CharAnimation = PlayerChar3D.animation;
		
		// 무기 불러오기
		LoadPlayerWeapon();
	}
	
	// 무기 갯수가 두개가 될 수 있기 때문에 메소드를 따로 뺴놨다
	private void LoadPlayerWeapon(){
		GameObject ParentAnchor = UIElementDic["Chr_Anchor"];
		GameObject Wep_Model_1  = null;
		GameObject Wep_Model_2  = null;
		
		// 무기의 이름
		Weapon wepInfo = QueryDataManager.exploreRunSceneData.wepInfo;
		Wep_Model_1 = LoadAB.Instance.LoadBattleWeapon(wepInfo,wepInfo.Wep3DName,ParentAnchor,QueryDataManager.exploreRunSceneData.wep_lv,QueryDataManager.exploreRunSceneData.wep_legendy);		
		Extensions.SetWeaponLegendry(Wep_Model_1,wepInfo,QueryDataManager.exploreRunSceneData.wep_legendy,false);
		
		// 두번째 무기
		if(
			!wepInfo.Explore_Anchor_2.Equals("null") && !wepInfo.Wep3DName_2.Equals("null")
		){
			Wep_Model_2 = LoadAB.Instance.LoadBattleWeapon(wepInfo,wepInfo.Wep3DName_2,ParentAnchor,QueryDataManager.exploreRunSceneData.wep_lv,QueryDataManager.exploreRunSceneData.wep_legendy);
			Extensions.SetWeaponLegendry(Wep_Model_2,wepInfo,QueryDataManager.exploreRunSceneData.wep_legendy,false);
		}
		
		// 무기를 캐릭터에 장착
		if(!wepInfo.Explore_Anchor_1.Equals("null")){
			// The weapon is attached only if the named bone exists on the character.
			Transform AnchorObject = PlayerChar3D.transform.Search(wepInfo.Explore_Anchor_1);
			if(AnchorObject != null){
				AnchorObject.gameObject.AttachChildFromParent(Wep_Model_1);
				// A spine anchor uses the explore attach pose; any other anchor uses the battle
				// pose.
				if(wepInfo.Explore_Anchor_1.Contains("wep_Spine")){
					Extensions.SetWeaponAnchor(Wep_Model_1,Wep_Model_1,AttachType.ForExplore);
				}else{
					Extensions.SetWeaponAnchor(Wep_Model_1,Wep_Model_1,AttachType.ForBattle);
				}
			}
		}
		if(
			!wepInfo.Explore_Anchor_2.Equals("null") && !wepInfo.Wep3DName_2.Equals("null")
		){
			Transform AnchorObject = PlayerChar3D.transform.Search(wepInfo.Explore_Anchor_2);
			if(AnchorObject != null){
				AnchorObject.gameObject.AttachChildFromParent(Wep_Model_2);
				if(wepInfo.Explore_Anchor_1.Contains("wep_Spine")){
					Extensions.SetWeaponAnchor(Wep_Model_2,Wep_Model_2,AttachType.ForExplore);
				}else{
					Extensions.SetWeaponAnchor(Wep_Model_2,Wep_Model_2,AttachType.ForBattle);
				}
			}
		}
	}
	
	private void InitBtnMonsterAppear(){
		TweenPosition[] myTweenPos = UIElementDic["Anchor_Mon_warning"].GetComponents<TweenPosition>();
		myTweenPos.ToList<TweenPosition>().ForEach(f_obj => {
			// The component in tween group 0 is the slide-in; any other group is taken as the
			// slide-out. Both must exist on the anchor or the lines below throw.
			if(f_obj.tweenGroup == 0){
				InMonsterAppear = f_obj;
			}else{
				OutMonsterAppear = f_obj;
			}
		});

		// 컴포넌트를 꺼둔다
		InMonsterAppear.enabled = false;
		OutMonsterAppear.enabled = false;
	}
	
	private void SetBtnMonsterAppear(bool isAppear){
		// Returns early when the state is unchanged, so a repeated result with the same monster
		// flag does not restart a tween that is already showing.
		if(Cur_IsAppear == isAppear){
			return;
		}
		// 몬스터 등장 메세지
		if(isAppear){
			InMonsterAppear.enabled = true;
			InMonsterAppear.Reset();
			InMonsterAppear.ResetTime();
		}else{
			// 리셋전에 position 값을 저장해둔다.
			Vector3 MaxV = UIElementDic["Anchor_Mon_warning"].transform.localPosition;
			OutMonsterAppear.enabled = true;
			OutMonsterAppear.Reset();
			OutMonsterAppear.ResetTime();
			// Set after Reset so the captured position is not overwritten by it.
			OutMonsterAppear.from = MaxV;
		}
		Cur_IsAppear = isAppear;
	}	
	#endregion

	#region [Button Run] ---------------------------------------
	/// <summary>
	/// 버튼을 등록한다.
	/// </summary>
	private void RegistBtn(){
		GameObject[] BtnList = GameObject.FindGameObjectsWithTag("bt_element");
		BtnList.ToList<GameObject>().ForEach(obj => {
			// Dictionary.Add throws on a duplicate key, so every tagged button needs a unique
			// name.
			BtnObj.Add(obj.name,obj);
			UIEventListener.Get(obj).onPress += BtnRunAction;
		});
		// 버튼이 있는 곳이라면 백버튼 클래스에 버튼을 연결
		AppExitForAndroid.SetOnMainBackBtn(ExploreListMove);
	}
	
	// STEP 실행시
	private void BtnRunAction(GameObject go, bool isPress){
		if(!isPress){
			return;
		}
		//탐험하기!!!!
		if(go.name.Equals("BT_Explore_Run")){
			
			ExploreRun();
		}
		//뒤로가기!!
		if(go.name.Equals("BT_ExploreList")){
			ExploreListMove();
		}
		//상점가기!!!!
		if(go.name.Equals("BT_Shop")){
			ShopMove();
		}
		//몬스터 보기, 지형지물 보기 
		if(go.name.Equals("BT_SelectMonster")){
			MoveSelectMonster();
		}
		// 연속 탐색 시작
		if(go.name.Equals("BT_Explore_ContinueRunStart")){
			ExploreContinueRun();
		}
		// 연속 탐색 종료
		if(go.name.Equals("BT_ContinueRunStop")){
			StopExploreContinueRun();
		}
		// 연속 탐색 불능일 때!
		if(go.name.Equals("BT_Explore_ContinueRunDisAble")){
			string WarningText = string.Format(EtcTextManager.GetEtcText(InfoText.LABEL_AUTOEXPLORE_DISABLE),QueryDataManager.exploreRunSceneData.autoExploreLevel);
			
			Extensions.SetPopToSetMessage(WarningText,MSG_POP_TYPE.info);
		}
	}


	// 각모드 별 탐색 텍스트 출력
	private void SetExploreRunText(ExploreGetType gainType,float destoryTime ){
		// Any earlier line is removed first, so only one text shows at a time.
		if(Explore_ChrText != null){
			GameObject.DestroyObject(Explore_ChrText);
		}
		
		List<ExploreRunTextData> TextList = null;
		
		// Only item, soul and stamina results produce a line. Other types leave TextList null and
		// show nothing.
		if(gainType == ExploreGetType.EVENT_ITEM || gainType == ExploreGetType.GAME_ITEM || gainType == ExploreGetType.WEP_ITEM){
			TextList = ExploreRunTextDataList.FindAll(obj => obj.type == ExploreRunTextType.Item_Get 
				&& obj.char_idx == QueryDataManager.exploreRunSceneData.charinfo.index);
		}else if(gainType == ExploreGetType.SOUL){
			TextList = ExploreRunTextDataList.FindAll(obj => obj.type == ExploreRunTextType.SoulRecover 
				&& obj.char_idx == QueryDataManager.exploreRunSceneData.charinfo.index);
		}else if(gainType == ExploreGetType.STMINA){
			TextList = ExploreRunTextDataList.FindAll(obj => obj.type == ExploreRunTextType.StminaRecover 
				&& obj.char_idx == QueryDataManager.exploreRunSceneData.charinfo.index);
		}
		
		if(TextList != null){
			// 무작위로 선택되도록 함
			TextList.ShuffleList();

			// Expects at least one text for this type and character once a list is built. An empty
			// list fails on index 0.
			string text = TextList[0].text;
			Explore_ChrText = Extensions.AddChildToParentTypeNGUI("Prefabs/ExploreUI/Explore_ChrText",UIElementDic["TextAnchor"]);
			Explore_ChrText.GetComponentInChildren<UILabel>().text = text;
		}
		
		if(destoryTime > 0){
			// The text is removed 0.5 seconds before the given effect time ends; for example 2.0
			// becomes 1.5. With a time of 0 or less it is never scheduled for removal and stays
			// until the next call replaces it.
			destoryTime -= 0.5f;
		
			Invoke("DestoryExploreCharText",destoryTime);
		}
	}
	private void DestoryExploreCharText(){
		GameObject.DestroyObject(Explore_ChrText);
	}
	#endregion

	#region [Scene Move] --------------- 
	
	//탐색 리스트
	private void ExploreListMove(){
		// The area is saved before each scene move so it can be restored on return.
		QueryDataManager.SaveAreaData = QueryDataManager.exploreRunSceneData.AreaData;
		MoveSceneCtrl.Instance.ReqSceneMove(SCENE_INFO.EXPLORE_LIST);
	}
	
	//상점
	private void ShopMove(){
		QueryDataManager.SaveAreaData = QueryDataManager.exploreRunSceneData.AreaData;
		MoveSceneCtrl.Instance.ReqSceneMove(SCENE_INFO.ITEM_SHOP);
	}

	//몬스터 퍄악
	private void MoveSelectMonster(){
		QueryDataManager.SaveAreaData = QueryDataManager.exploreRunSceneData.AreaData;
		MoveSceneCtrl.Instance.ReqSceneMove(SCENE_INFO.SELECTMONSTER);
	}
	
	public void ExploreContinueRun(){
		// Continuous exploring starts only at or above the area's auto explore level.
		if(GPlayer.CurrentLevel >= QueryDataManager.exploreRunSceneData.autoExploreLevel){
			BtnObj["BT_Explore_ContinueRunDisAble"].SetActive(false);
			BtnObj["BT_Explore_ContinueRunStart"].SetActive(false);
			UIElementDic["BT_Explore_ContinueRunStop"].SetActive(true);
			isExploreContinueRun = true;
			ExploreRun();
		}
	}

	private void StopExploreContinueRun(){
		// Below the auto explore level the buttons are left unchanged.
		if(GPlayer.CurrentLevel >= QueryDataManager.exploreRunSceneData.autoExploreLevel){
			BtnObj["BT_Explore_ContinueRunDisAble"].SetActive(false);
			BtnObj["BT_Explore_ContinueRunStart"].SetActive(true);
			UIElementDic["BT_Explore_ContinueRunStop"].SetActive(false);
			isExploreContinueRun = false;
		}
	}

	private bool SetExploreAutoRun(){
		if(GPlayer.CurrentLevel < QueryDataManager.exploreRunSceneData.autoExploreLevel){
			// 연속 탐색버튼 끄기, 시작버튼 끄기 , 레벨 가이드 텍스트 켜기 	
			BtnObj["BT_Explore_ContinueRunDisAble"].SetActive(false);
			BtnObj["BT_Explore_ContinueRunStart"].SetActive(false);
			BtnObj["BT_Explore_ContinueRunDisAble"].SetActive(true);
			isExploreContinueRun = false;
			return false;
		}else{
			// 레벨 가이드 텍스트 끄기 	
			BtnObj["BT_Explore_ContinueRunDisAble"].SetActive(false);
		return true;
		}
	}
	#endregion
	
	private void SetActiveRunStop(bool isRun){
		if(isRun){
			// 버튼이 선택된 경우
			BGAnimation.animation.CrossFade("ExploreBackGroundAni",0.0f);
			// diable 상태여도 애니는 플레이 가능 몬스터타입일 때만 달리기 모션 안함
			if(QueryDataManager.exploreRunData.getType != ExploreGetType.MONSTER){
				// For a monster result the character does not run.
				CharAnimation.animation.CrossFade("run",0.5f);
			}
			
			// Run 만 적용
			BtExploreRun.isEnabled = false;
			if(ScreenBlocker != null){
				GameObject.DestroyObject(ScreenBlocker);
			}
			
			// The blocker is named like the stop button so that a press on it goes through
			// BtnRunAction and ends continuous exploring.
			ScreenBlocker = Extensions.AddChildToParentTypeNGUI("Prefabs/CommUI/ExploreSceneMoveBlocker",PopUpSeq.seq_2);
			ScreenBlocker.name = "BT_ContinueRunStop";
			UIEventListener.Get(ScreenBlocker).onPress += BtnRunAction;
		}else{
			// 버튼이 enable 상태가 된경우
			BtExploreRun.isEnabled = true;
			GameObject.DestroyObject(ScreenBlocker);

			CharAnimationStop();
			// The next step starts here only while continuous exploring is on and no level-up,
			// scenario or area clear is pending. Each of those flows restarts or ends the run on
			// its own.
			if(isExploreContinueRun && !QueryDataManager.exploreRunData.isLevelUP 
				&& !QueryDataManager.exploreRunData.isScenarioView
					&& !QueryDataManager.exploreRunData.isClearAreas){
				// 이어하기가 눌려 있는 상태에서 미션창이 떠있고 레벨업,시나리오뷰가 아닌 상태라면 억지로 탐색을 진행한다
				ExploreRun();
			}
		}
	}
	/// <summary>
	/// 탐색하기를 실행했을 때 불리는 메소드
	/// 1. 서버로부터 탐색하기를 결과를 읽어본다
	/// 2. 실패시 성공시 다를 수 있다.
	/// </summary>
	public void ExploreRun() {

		SetBG(1);
		SetActiveRunStop(true);

		// Flags are cleared before each request, so the close handlers see only this step's
		// result.
		QueryDataManager.exploreRunData.isScenarioView = false;
		QueryDataManager.exploreRunData.isLevelUP = false;

		// A random face is picked for each step.
		ChageCharFaceSpr();

		JSONClass ExploreRunJson = new JSONClass();
		string AreaVer = QueryDataManager.exploreRunSceneData.AreaData.dungeon_ver.ToString();
		string AreaIdx = QueryDataManager.exploreRunSceneData.AreaData.unique_idx.ToString();
		ExploreRunJson.Add("explorelistver",new JSONData(AreaVer));
		ExploreRunJson.Add("exploreareaidx",new JSONData(AreaIdx));
		
		WWWForm Req_Form = MakeProtocol.MakeData(HttpProtocol.Explore_Next_Req,ExploreRunJson);
		SimpleConnecter.Instance.ReqSeverMsg(HttpProtocol.Explore_Next_Req,ReqExploreRun,OnNetError,Req_Form);
	}	

	/// <summary>
	/// Any network failure removes the blocker and reward window, stops animations and continuous
	/// exploring, and enables the run button again.
	/// </summary>
	private void OnNetError(){
		GameObject.DestroyObject(ScreenBlocker);
		GameObject.DestroyObject(Base_item);
		CharAnimationStop();
		StopExploreContinueRun();
		BtExploreRun.isEnabled = true;
	}
	
	private void CharAnimationStop(){
		BGAnimation.animation.CrossFade("ExploreBackGroundAniIdle",0.5f);
		CharAnimation.animation.CrossFade("idle",0.5f);
	}
	/// <summary>
	/// HTTP 프로토콜로 탐색한 결과를 가져온다
	/// </summary>
	/// <param name="wwwText">Www text.</param>
	private void ReqExploreRun(string wwwText) {
		
		//탐색이 성공되었다는 사운드 출력
		AudioController.PlayEx(SoundNameExtern.go_slide);
		
		//1. 서버로부터 탐색하기를 결과를 읽어본다
		JSONNode responseJsnode = Extensions.GetJSJONData(wwwText);
		int MsgCode = Extensions.GetRevStatus(responseJsnode);

		LeadBoardWithAchievements.Instance.ExploreRun();
		
		// 정상적으로 응답 메세지가 도착하였을 때
		if(MsgCode == 100){
			
			if(DevSetting.serverType == ServerType.CLIENT_ONNY)	{
				
				// In client test mode the result types cycle through 0 to 7, one per step.
				if(TestExploreOutValue >= 8){
					TestExploreOutValue = 0;
				}
				explore_gainType = (ExploreGetType)TestExploreOutValue;
				
				MakeRunResultClientOnly(explore_gainType,responseJsnode);
				TestExploreOutValue += 1;
				
			}else{
				// The server's result type is cast straight to ExploreGetType, so the enum order
				// must match the server's numbering.
				int Gaintype = responseJsnode["data"]["resulttype"].AsInt;
				explore_gainType = (ExploreGetType)Gaintype;  
				MakeRunResult(explore_gainType,responseJsnode);
			}
			
			
		}
		// 기간만료
		else if(MsgCode == 400){
			// Cleans up the run first; the period-over popup then leads back to the CI scene.
			OnNetError();
			
			msg_pop = Extensions.AddChildToParentTypeNGUI("Prefabs/Pops/MsgPopupWindow",PopUpSeq.seq_2,true);
			msg_pop.GetComponent<MsgPop>().setMessageNotAutoDel(EtcTextManager.GetEtcText(InfoText.EXPLORE_PERIOD_OVER),OnPeriodOver,MSG_POP_TYPE.Warning);
		}
		//## 서버에서 결과 값 없음(탐색할 스태미너가 없음)
		else if(MsgCode == 401){
			// Cleans up the run before showing the stamina popup.
			OnNetError();
			
			msg_pop = Extensions.AddChildToParentTypeNGUI("Prefabs/Pops/StaminaPopup",PopUpSeq.seq_2,true);
			
			//!최초 스태미너 부족방지 튜토리얼 체킹
			TutorialManager.Instance.CheckOnceTutorial (TutorialDefine.first_stmina_less);	//--- 튜토리얼 리스트에 id 없으면 return
		}
	}	
	/// <summary>
	/// 기간 만료시 호출되는 메소드
	/// </summary>
	private void OnPeriodOver(){
		GameObject.DestroyObject(msg_pop);
		MoveSceneCtrl.Instance.MoveDirectScene(SCENE_INFO.CI);
	}
	/// <summary>
	/// 레벨업 조건을 만족할 시 초기 설정에 관한 데이터를 유저에게 입력받는다
	/// </summary>
	private void StartLevelProc(){
		StopExploreContinueRun();
		
		LevelUpDirect = Extensions.AddChildToParentTypeNGUI("Prefabs/Pops/LevelUpPopup",PopUpSeq.seq_2);
		Transform Anchor = LevelUpDirect.transform.Search("LvUPChrAnchor");

		GameObject.DestroyObject(CharFaceLarge2D);
		CharFaceLarge2D = LoadAB.Instance.Load2DCharFace(QueryDataManager.exploreRunSceneData.charinfo.sel_char,Anchor.gameObject);
		Transform CharFace = CharFaceLarge2D.transform.GetChild(0);
		CharFace.localPosition = Vector3.zero;
		CharFace.GetComponent<UISprite>().pivot = UIWidget.Pivot.Center;
		AudioController.PlayEx(SoundNameExtern.signal_win);
		
		// The stat edit popup opens after LevelUpShowTime seconds, 2 by default, so the level-up
		// popup can play first.
		Invoke("UISetStatupEdit",LevelUpShowTime);
		
		LeadBoardWithAchievements.Instance.AutoUnLockLevelAchievement();
		
		// A level-up event is sent with the level already raised.
		FiveRocks.TrackEvent("levelUp", (long)GPlayer.CurrentLevel);
		
		FiveRocksPlaceMentManager.Instance.UpDateBaseUserInfo();
		FiveRocksPlaceMentManager.Instance.CheckPlaceMent(FiveRockPlaceMentTag.LevelUp,null);		

	}
	/// <summary>
	/// 레벨업 스탯 설정팝오버
	/// </summary>
	private void UISetStatupEdit(){
		GameObject statusEditPop = Extensions.AddChildToParentTypeNGUI("Prefabs/Pops/StatusEditPopupWindow",PopUpSeq.seq_3);
		StatusEditManager edit = statusEditPop.GetComponent<StatusEditManager>();
		// 현재 성향 세팅
		edit.SetCurrentStamina(QueryDataManager.stateDivInfoData.Max_Stamina);
		edit.SetCurrentSoul(QueryDataManager.stateDivInfoData.Max_Soul);
		edit.SetCurrentPoint(QueryDataManager.stateDivInfoData.state_Point);
		
		edit.OnEventOnClose += StateusEditOnClose;  
		
		GameObject BackGroundAnchor = UIElementDic["Anchor_UI_LevelUP"];
		StatusEditBackGround = Extensions.AddChildToParentTypeNGUI("Prefabs/UI_Effect/StatUsEdit_BackGround",BackGroundAnchor);

		GameObject.DestroyObject(CharFaceLarge2D);
		// The level-up popup and its face are removed once the stat edit popup takes over.
		GameObject.DestroyObject(LevelUpDirect);
		
	}
	/// <summary>
	/// 레벨업 성장 단계 편집이 끝났을 때 실행
	/// </summary>
	/// <param name="max_stamina">Max_stamina.</param>
	/// <param name="max_soul">Max_soul.</param> 
	private void StateusEditOnClose(int max_stamina,int max_soul){
		// A value of zero or less keeps the current maximum.
		if(max_soul > 0){
			GPlayer.CurrentMaxSoul = max_soul;
		}
		if(max_stamina > 0){
			GPlayer.CurrentMaxStmina = max_stamina;
		}
		GameObject.DestroyObject(StatusEditBackGround);
		QueryDataManager.exploreRunData.isLevelUP = false;
		
		GameObject.Find("BT_Stamina").GetComponent<StminaManager>().ChageStminaMax();
		GameObject.Find("BT_Soul").GetComponent<SoulManager>().ChageSoulMax();
		
		BtnObj["BT_Soul"].GetComponent<SoulManager>().SetSoulEffect(false);
		BtnObj["BT_Stamina"].GetComponent<StminaManager>().SetStminaEffect(false);
		
		// The run state is reset before the clear or scenario check, so continuous exploring can
		// resume when neither applies.
		SetActiveRunStop(false);

		// Any pending scenario or area clear takes priority over the auto-explore tutorial check.
		if(CheckingClearWithScenario()){
			//여기서 시나리오 클리어면 뷰해버림. 
			CheckingExploreClearWithScenario();
		}else if(SetExploreAutoRun()){			
			if(isCheckTutorial){				//배너고아 도감 생기면 이컨디션을 추가해 줘야함	
				TutorialManager.Instance.CheckOnceTutorial(TutorialDefine.auto_explore_run);
			} 
		}
		
	}

	private void CheckingExploreClearWithScenario(){
		//탐색에 관한 클래스 클리어시 evt 시나리오ㅏ가 있으면 만들어 보여줘야함
		//				있는데 못보던 경우보여줘야지
		//				시나리오 보여 준다음 클리어야
		// 시나리오 뷰 이후 출력되어지는 것을 계산하여 처리
		if(QueryDataManager.exploreRunData.isScenarioView){
			
			if(QueryDataManager.exploreRunSceneData.AreaData.end_scenario_group != null){
				//여기서 시나리오 뷰 하고 클리어야
				CharAnimationStop();
				StopExploreContinueRun();
				
				BtnSecenLoadManager autoscenerio
					= (BtnSecenLoadManager) FindObjectOfType(typeof(BtnSecenLoadManager));
				//시나리오 보여주는 게임오브젝트 이름설정 ~ScenarioPlayList
				int episodeIdx = QueryDataManager.exploreRunSceneData.AreaData.end_scenario_group.unique_idx;
				ScenarioManager.runType = ScenearioRunType.GamePlay;
				
				JSONClass MainReqJson = new JSONClass();
				string episodeIdx_txt = episodeIdx.ToString();
				MainReqJson.Add("scenarioidx",new JSONData(episodeIdx_txt));


				WWWForm Req_Form = MakeProtocol.MakeData(HttpProtocol.Scenario_Play_Req,MainReqJson);
				// The scenario request is sent as part of the scene move, not through
				// SimpleConnecter.
				MoveSceneCtrl.Instance.ReqSceneMoveOutAni(SCENE_INFO.SCENARIO_PLAY_SCENE,autoscenerio.PlayListOutAnimation,Req_Form,null,episodeIdx.ToString());				

			}else if(QueryDataManager.exploreRunData.isClearAreas){
				//리턴이 있다, 시나리오는 있다. 시나리오가 true인데 만약 클리어 true면 시나리오엔드니까는 없어야한다. 하지만 사실 있을 수 있음
				CharAnimationStop();
				MakeClearPop();
			}

		}else{

			if(QueryDataManager.exploreRunData.isClearAreas){
				//리턴이 있다, 시나리오는 없다. 클리어 이였다
				CharAnimationStop();
				StopExploreContinueRun();
				MakeClearPop();
			}
			
		}
	}

	
	private bool CheckingClearWithScenario(){
		if(QueryDataManager.exploreRunData.isScenarioView){
				
			// A scenario view counts only if the area has an ending scenario or is cleared. This
			// mirrors the branches of CheckingExploreClearWithScenario.
			if(QueryDataManager.exploreRunSceneData.AreaData.end_scenario_group != null){
				//리턴이 있다, 시나리오는 있다. ScenarioView = True 이고 엔드노티가 있다
				return true;
			}else if(QueryDataManager.exploreRunData.isClearAreas){
				//리턴이 없다, 시나리오 있다. 클리어 이다
				return true;
			}
				
		}else{	
			
			if(QueryDataManager.exploreRunData.isClearAreas){
				//리턴이 없다. 시나리오 없다. 클리어 이였다
				return true;
			}
			
		}		

		return false;
	}


	#region [Mokup Method 목업 메소드]
	/// <summary>
	/// 서버에서 받은 탐색 결과를 적용하는 메소드
	/// </summary>
	
	private void MakeRunResult(ExploreGetType gainType, JSONNode RevData){
		ExploreRunData data = QueryDataManager.exploreRunData;


		int cursoul = RevData["data"]["cursoul"].AsInt;                  //	현재 소울
		int curmaxsoul  = RevData["data"]["curmaxsoul"].AsInt;  		 //  현재 소울맥스
		int curstmina  = RevData["data"]["curstmina"].AsInt;          	 //  현재 스테미나
		int curmaxstmina  = RevData["data"]["curmaxstmina"].AsInt;       //  현재 스테미나맥스
		int remainstminatime  = RevData["data"]["remainstminatime"].AsInt;  // 현재 스테미나 자동증가까지 남은 시간
		int remainsoultime  = RevData["data"]["remainsoultime"].AsInt;		 // 현재 소울 자동증가까지 남은 시간
		int soulitemcnt  = RevData["data"]["soulitemcnt"].AsInt;			 // 소울회복물약 개수
		int stminaitemcnt  = RevData["data"]["stminaitemcnt"].AsInt;      	 // 스테미나회복물약 개수
		int remainstatepoint  = RevData["data"]["remainstatepoint"].AsInt;   // 남은 스테이트 포인트
		
		bool islevelup  = RevData["data"]["islevelup"].AsBool;			 //  레벨업 플래그
		bool isscenario  = RevData["data"]["isscenario"].AsBool;            //  시나리오뷰 플래그
		bool iscleararea  = RevData["data"]["iscleararea"].AsBool;       	 //  지역클리어후 맵이동 플래그
		//전체적인 보정치
		int explorerate  = RevData["data"]["explorerate"].AsInt;        	 //  전체적인 탐색치 보정치
		
		//기본보상, 기본보상, 기본보상, 기본보상, 기본보상, 기본보상, 
		bool isbasereward  = RevData["data"]["isbasereward"].AsBool;           //  기본골드,경험치 이벤트 존재 여부
		int getgoldcnt  = RevData["data"]["getgoldcnt"].AsInt;            		//  기본보상 골드량
		int getexpcnt  = RevData["data"]["getexpcnt"].AsInt;            		//  기본보상 경험치량
		int playerexp  = RevData["data"]["playerexp"].AsInt;            		//  플레이어의 현재 경험치값
		
		//몬스터, 몬스터, 몬스터, 몬스터, 몬스터, 몬스터, 몬스터, 몬스터, 몬스터, 몬스터, 
		bool ismonster  = RevData["data"]["ismonster"].AsBool;             //  몬스터 출현 여부
		
		// 탐색에 소모된 스테미나 표시
		BtnObj["BT_Stamina"].GetComponent<StminaManager>().DecleaseStmina(QueryDataManager.exploreRunSceneData.exploresoul);
		
		// 기본설정, 스테미나와 소울에 대하여 변경된 수치 설정
		GPlayer.SetPlayerData(cursoul,
			curmaxsoul,
			curstmina,
			curmaxstmina,
			remainstminatime,
			remainsoultime,
			soulitemcnt,
			stminaitemcnt);
		SetBtnMonsterAppear(ismonster);
		
		// 골드와 경험치를 QueryDataManager에 저장		
		if(isbasereward){
			data.SetExploreGoldWithExp(getgoldcnt,getexpcnt);	
		}
		
		// 변수 선언부
		int _frienkey = 0;
		int _friendwepidx = 0;
		int _friendlv = 0;
		string _friendname = null;
		string _friendsay = null;
		bool _friendIsAble = false;
		int _friendwepLv = 0;
		bool _friendIslegend = false;
		int _friendcharIdx = 0;
		int _itemidx = 0;
		int _itemcnt = 0;
		int _expcnt = 0;
		int _monsterkey = 0;
		int _warkey = 0;
		bool _islegend = false;
		
		if(gainType ==  ExploreGetType.FRIEND){
			// 친구 관련 정보
			_frienkey  = RevData["data"]["friendkey"].AsInt;           		//  친구 키
			_friendwepidx  = RevData["data"]["friendwepidx"].AsInt;       		//  친구 무기 인덱스
			_friendlv  = RevData["data"]["friendlv"].AsInt;            		//  친구 레벨
			_friendname  = RevData["data"]["friendname"];             		//  친구 이름
			_friendsay  = RevData["data"]["friendsay"];              		//  친구 하고 싶은 말
			_friendIsAble  = RevData["data"]["isfriendable"].AsBool;          	//  친구 신청 가능 여부
			_friendwepLv  = RevData["data"]["friendweplv"].AsInt;				//  무기의 레벨
			_friendIslegend = RevData["data"]["frinedweplegendry"].AsBool;		//  친구가 전설 무기 착용여부
			_friendcharIdx = RevData["data"]["friendcharidx"].AsInt;            //	친구의 케릭터 인덱스 번호
		}else{
			// 이벤트 아이템 획득시 정보
			_itemidx  = RevData["data"]["itemidx"].AsInt;             		//  아이템 idx
			_itemcnt  = RevData["data"]["itemcnt"].AsInt;             		//  아이템 개수(이벤트 아이템, 소모품, 무기)
			_expcnt  = RevData["data"]["expcnt"].AsInt;              		//  경험치 량(몬스터전 승리 보상시 사용)
			// 몬스터 전 정보
			_monsterkey  = RevData["data"]["monsterkey"].AsInt;          		//  몬스터 키
			_warkey  = RevData["data"]["warkey"].AsInt;               		//  몬스터 전 키
			_islegend  = RevData["data"]["islegend"].AsBool; 					// 전설템 유니크 여부            	 
		}
		if(gainType ==  ExploreGetType.FRIEND){
			data.SetExploreRunData(_frienkey,
				_friendwepidx,
				_friendlv,
				_friendname,
				_friendsay,
				_friendIsAble,
				isscenario,
				explorerate,
				iscleararea,
				islevelup,
				_friendwepLv,
				_friendIslegend,
				_friendcharIdx);
		}else{
			data.SetExploreRunData(gainType,_itemidx,playerexp,explorerate,_itemcnt,islevelup,isscenario,iscleararea,playerexp,_warkey);
		}
		
		// 레벨업에 대한 설정 처리
		if(data.isLevelUP){
			// 성장단계를 배경 UI를 보여 준다.
			QueryDataManager.stateDivInfoData.SetData(curmaxstmina,curmaxsoul,remainstatepoint);
			// The level is raised here on the client, from the server's level-up flag, before the
			// stat edit popup opens.
			GPlayer.CurrentLevel += 1;
		}
		
		// When a base reward exists, the gold and experience popup is shown first. The actual
		// result follows GainPopShowTime seconds later, 1.5 by default.
		if(isbasereward){		
			MakeGainGameObject(ExploreGetType.EXP_WITH_GOLD,true);
			Invoke("NextMakeGainGameObject",GainPopShowTime);
		}else{	
			NextMakeGainGameObject();	
		}
	}
	
	void NextMakeGainGameObject(){
		MakeGainGameObject(explore_gainType);
		
		AdjustRunUI();
	}
	
	private void MakeRunResultClientOnly(ExploreGetType gainType, JSONNode result){
		// Test 조건 
		// 1회 ==> 레벨 업
		// 2회 ==> 스테미나 충전
		// 3회 ==> 초상화 출력
		// 4회 ==> 소울 충전
		// 5회 ==> 몬스터 
		//			(업무1 : 몬스터의 출현 확률인지 판독 방식)
		//			(업무2 : 최초 애니메이션 실황 및 출력 테스트)
		// 6회 ==> 이벤트 아이템 획득 
		// 7회 ==> 무기 아이템 획득
		// 8회 ==> 갯지도 출력

		ExploreRunData data = QueryDataManager.exploreRunData;	

		if(UnityEngine.Random.Range(0,2) == 0){
			GPlayer.SetPlayerData(0,100,0,100,0,0,10,10);
		}else{
			GPlayer.SetPlayerData(0,100,0,100,0,0,10,10);
		}
		testExploreRate += 10;
		if(gainType == ExploreGetType.FRIEND){
			int WepIdx = WeaponManager.Instance.getWeaponInfoRandom().uniq_idx;
			int RandomValue = UnityEngine.Random.Range(0,100);
			if(RandomValue < 50){
				data.SetExploreRunData(1000,WepIdx,10,"KingL","제발 막타좀 쳐주세요!",true,false,100,true,false,100,false,20000);				
			}else{
				data.SetExploreRunData(1000,WepIdx,50,"막타전문가","모든 막타는 내것",true,false,100,true,false,10,false,30000);				
			}
			AudioController.PlayEx(SoundNameExtern.get_item_c);
		}else{
			data.SetExploreGoldWithExp(1000,100);
			if(gainType == ExploreGetType.STMINA){
				data.SetExploreRunData(gainType,0,2800,testExploreRate,0,true,false,false,0,0);
				AudioController.PlayEx(SoundNameExtern.get_item_b);
				
			}else if(gainType == ExploreGetType.SOUL){
				data.SetExploreRunData(gainType,0,3800,testExploreRate,10,false,false,false,0,0);
				AudioController.PlayEx(SoundNameExtern.get_item_b);
			}else if(gainType == ExploreGetType.MONSTER){
				data.SetExploreRunData(gainType,20041,4800,testExploreRate,10,false,false,false,0,0);
			}else if(gainType == ExploreGetType.EVENT_ITEM){
				data.SetExploreRunData(gainType,9001,5800,testExploreRate,10,false,false,false,0,0);
				AudioController.PlayEx(SoundNameExtern.get_item_b);
			}else if(gainType == ExploreGetType.GAME_ITEM){
				data.SetExploreRunData(gainType,9001,6800,testExploreRate,1,false,false,false,0,0);
				AudioController.PlayEx(SoundNameExtern.get_item_b);
			}else if(gainType == ExploreGetType.WEP_ITEM){
				int idx = WeaponManager.Instance.getWeaponInfoRandom().uniq_idx;
				data.SetExploreRunData(gainType,idx,7800,testExploreRate,1,false,false,false,0,0);
				AudioController.PlayEx(SoundNameExtern.get_item_b);
			}else if(gainType == ExploreGetType.EVENT_NONE){ 
				data.SetExploreRunData(gainType,0,0,0,0,false,false,false,0,0);
			}
		}

		bool appearValue = UnityEngine.Random.Range(0,2) == 0 ? true : false;
		SetBtnMonsterAppear(appearValue);
		
		if(data.isLevelUP){
			GPlayer.CurrentLevel += 1;
			QueryDataManager.stateDivInfoData.SetData(100,100,10);
			
			FiveRocksPlaceMentManager.Instance.UpDateBaseUserInfo();
			FiveRocks.TrackEvent("levelUp", (long)GPlayer.CurrentLevel);
			FiveRocksPlaceMentManager.Instance.CheckPlaceMent(FiveRockPlaceMentTag.LevelUp,null);
		}		
		
		MakeGainGameObject(ExploreGetType.EXP_WITH_GOLD,true);
		Invoke("NextMakeGainGameObject",GainPopShowTime);
		
	}

	#endregion
	
	#region [결과물 획득후 동작]

	private void OnFrienBtnAction(GameObject go, bool isPress){
		if(!isPress){
			return;
		}
		if(go.name.Equals("BT_Friend_Request")){
			
			//--3. 친구 신청하기!!!! 
			StopExploreContinueRun();	//---자동탐색 중지
			
			JSONClass jitem = new JSONClass();
			string frienKey = QueryDataManager.exploreRunData.friend.friendKey.ToString();
			jitem.Add("friendkey",new JSONData(frienKey));
			
			WWWForm Req_Form = MakeProtocol.MakeData(HttpProtocol.Firend_Req_Req,jitem);
			SimpleConnecter.Instance.ReqSeverMsg(HttpProtocol.Firend_Req_Req,ReqListenerFriendReq,OnNetError,Req_Form);
		}else if(go.name.Equals("BT_Friend_Exit")){
			// 무조건 나가기!
			ExitFriendPop();
		}
	}
	// 친구 홴에서 뒤로가기때 취함
	private void ExitFriendPop(){
		// Clears the popup back handler before closing.
		AppExitForAndroid.ClearOnBackPopBtn();	
		OnCloseGainPop();
		GameObject.DestroyObject(Base_item);
	}

	// 친구에게 메세지를 보냄
	private void ReqListenerFriendReq(string wwwText) {
		// 보상 화면 삭제
		GameObject.DestroyObject(Base_item);
		
		GameObject sendPop 
			= Extensions.AddChildToParentTypeNGUI("Prefabs/Pops/MsgPopupWindow",PopUpSeq.seq_2,true);
		
		JSONNode responseJSON = Extensions.GetJSJONData(wwwText);
		int MsgCode = Extensions.GetRevStatus(responseJSON);
		//## 결과값 성공
		if(MsgCode == 100){
			sendPop.GetComponent<MsgPop>().setMessageAutoDel(EtcTextManager.GetEtcText(InfoText.SEND_FRIEND_REQ),OnCloseFriendResultPop,MSG_POP_TYPE.info);
		}
		//## 최대치 오버
		else if(MsgCode == 400){
			sendPop.GetComponent<MsgPop>().setMessageAutoDel(EtcTextManager.GetEtcText(InfoText.WARNING_FRIEND_IS_MAX),OnCloseFriendResultPop,MSG_POP_TYPE.Warning);
		}
		//## 결과값 실패 친구 갯수가 최대치를 오버함
		else if(MsgCode == 401){
			sendPop.GetComponent<MsgPop>().setMessageAutoDel(EtcTextManager.GetEtcText(InfoText.WARNING_MY_FRIEND_IS_MAX),OnCloseFriendResultPop,MSG_POP_TYPE.Warning);
		}
		//## 결과값 실패 존재하지 않는 친구
		else if(MsgCode == 402){
			sendPop.GetComponent<MsgPop>().setMessageAutoDel(EtcTextManager.GetEtcText(InfoText.LABEL_FRIEND_INVITE_ERR_NOT_EXIST_FRIEND),OnCloseFriendResultPop,MSG_POP_TYPE.Warning);
		}
	}

	private void OnCloseFriendResultPop(){
			OnCloseGainPop();
	}
	
	/// <summary>
	/// 배경 애니메이션을 멈춘다
	/// </summary>
	private void StopBGAnimation(){
		BGAnimation.animation.CrossFade("ExploreBackGroundAniIdle",0.5f);
	}
	///
	/// 탐색하여 만든 보상 창이 닿혀진 이후의 이벤트
	///
	private void OnCloseGainPop(){
		// Run 이후 나온 보상 창이 닫힘 Sequence 에 대하여의 메소드
		BtExploreRun.isEnabled = true;
		GameObject.DestroyObject(ScreenBlocker);
		
		CharAnimationStop();
		
		// A monster result always leads to battle preparation first. Level-up and clear checks are
		// then left to that flow.
		if(QueryDataManager.exploreRunData.getType == ExploreGetType.MONSTER){
			// 몬스터 발견시 몬스터 사전 이벤트 체킹 후 몬스터 전투 실시 ,자동탐색 중지
			StopExploreContinueRun();
			
			JSONClass ExploreRunJson = new JSONClass();
			string WarKey = QueryDataManager.exploreRunData.warkey.ToString();
			ExploreRunJson.Add("warkey",new JSONData(WarKey));
			
			WWWForm Req_Form = MakeProtocol.MakeData(HttpProtocol.Mon_Battle_Ready_Req,ExploreRunJson);
			// This request passes no error callback, unlike the exploration request.
			SimpleConnecter.Instance.ReqSeverMsg(HttpProtocol.Mon_Battle_Ready_Req,ReqMonsterBattleReady,Req_Form);
		} else if(QueryDataManager.exploreRunData.isLevelUP){
			// 탐색 레벨업시 레벨업 시퀀스 발동
			StartLevelProc();
		} else if(CheckingClearWithScenario()){
			// 지역 클리어 또는 시나리오 처리
			CheckingExploreClearWithScenario();
		} else if(isCheckTutorial){			
			// Each tutorial check stops continuous exploring when a tutorial shows. Otherwise the
			// run goes on as normal.
			if(QueryDataManager.exploreRunData.getType == ExploreGetType.EXP_WITH_GOLD){
				if(TutorialManager.Instance.CheckOnceTutorial(TutorialDefine.explore_get_exp)){
					StopExploreContinueRun();
				}else{
					SetActiveRunStop(false);
				}
			}else if(QueryDataManager.exploreRunData.getType == ExploreGetType.STMINA){
				if(TutorialManager.Instance.CheckOnceTutorial(TutorialDefine.explore_charge_stmina)){
					StopExploreContinueRun();
				}else{
					SetActiveRunStop(false);
				}				
			}else if(QueryDataManager.exploreRunData.getType == ExploreGetType.SOUL){
				if(TutorialManager.Instance.CheckOnceTutorial(TutorialDefine.explore_charge_soul)){
					StopExploreContinueRun();
				}else{
					SetActiveRunStop(false);
				}				
			}else if(QueryDataManager.exploreRunData.getType == ExploreGetType.WEP_ITEM){
				if(TutorialManager.Instance.CheckOnceTutorial(TutorialDefine.explore_get_wep)){
					StopExploreContinueRun();
				}else{
					SetActiveRunStop(false);
				}				
			}else{
				SetActiveRunStop(false);
			}
		}else{
			// 평상시 닫힘에 대한 처리 방법
			SetActiveRunStop(false);
		}
	}
	
	private void OnCloseGainExpGoldPop(){
		
	}
	/// <summary>
	/// 몬스터 전투 준비 결과를 받는다
	/// </summary>
	/// <param name="wwwText">Www text.</param>
	private void ReqMonsterBattleReady(string wwwText) {
		
		// 전투 설정이 이루어졌을시
		JSONNode node = Extensions.GetJSJONData(wwwText);
		int MsgCode = Extensions.GetRevStatus(node);
		
		//## 결과값의 전투 설정 성공
		if(MsgCode == 100){
			// 전투 준비 데이터 저장
			SceneManager.SetData(SCENE_INFO.MON_BATTLE_READY_MOVE_SCENE,wwwText);
			
			// 등장 패이
			SetMonsetAppearDirect();
			
			
		}
		//## 결과값 실패 -> 이벤트 발생 실패
		else if(MsgCode == 400){
			Extensions.SetPopToSetMessage(InfoText.LABEL_NET_ERROR_CODE_400,MSG_POP_TYPE.Warning);
			StopBGAnimation();
		}
	}
	
	private void SetMonsetAppearDirect(){
		// The explore UI and character are hidden while the encounter popup plays.
		UIElementDic["Anchor_UI_Explore"].SetActive(false);
		PlayerChar3D.SetActive(false);
		
		string popup = "Prefabs/ExploreUI/PopupMonster";
		GameObject popupAnchor = UIElementDic["Anchor_MonPop"];
		MonAppearPop = Extensions.AddChildToParentTypeNGUI(popup,popupAnchor);
		
		Transform Anchor_Monsteranim = MonAppearPop.transform.Search("MonsterAnchor");
		
		GameObject AppearAnchor = Anchor_Monsteranim.gameObject;
		
		// Monster 초상화 : Mon_Spr 에 로드하면 된다.
		GameObject Mon_Battle = LoadAB.Instance.LoadBattleMonster(QueryDataManager.exploreRunData.mon.battleReady_prefabs,AppearAnchor);
		// Idle switching is turned off so the appear animation is kept.
		Mon_Battle.GetComponent<SetMonsterValue>().IdleStateChange = false;
		Mon_Battle.GetComponent<SetMonsterValue>().state = MonAniState.Appear;
		
		Transform Explore_EncounterMon_Effect = MonAppearPop.transform.Search("MonPopWhite"); 
		
		AudioController.PlayEx(SoundNameExtern.monster_appear);
		// The scene changes only after the encounter particle effect has run for its full
		// duration.
		Invoke("MoveMonBattleReadyScene",Explore_EncounterMon_Effect.particleSystem.duration);
		
		FiveRocks.TrackEvent("meetMonster", 0);
		
	}
	
	private void MoveMonBattleReadyScene(){
		// The area is saved so a return from battle can restore it.
		QueryDataManager.SaveAreaData = QueryDataManager.exploreRunSceneData.AreaData;
		MoveSceneCtrl.Instance.MoveDirectScene(SCENE_INFO.MON_BATTLE_READY_MOVE_SCENE);
	}
	#endregion
	#region [UI] --------------------------------------   
	/// 초기화 UI 로드하기
	/// 탐색 관련 창중 기본이 되는 UI를 DropDictionary 로 관리함
	///
	/// UIElementDic 으로 참조 할 수 있음
	private void GetUIElementList(){
		GameObject[] UIElementList = GameObject.FindGameObjectsWithTag("element");
		UIElementList.ToList<GameObject>().ForEach(obj => {	
			// Same as for the buttons: every object tagged element needs a unique name.
			UIElementDic.Add(obj.name,obj);
		});
	}
	/// <summary>
	/// 기본 UI를 설정한다
	/// </summary>
	private void SetBasicUI(){
		// 공지사항 UI
		UISetMenuNotice();
		
		// 탐색 UI를 세팅한다
		ExploreScene exploreInfo = QueryDataManager.exploreRunSceneData;
		SetRunUI(exploreInfo.ExploreRate,exploreInfo.PlayerExp);
		//설명,지역 이름 , Explore_Time
		UIElementDic["Explore_Label"].GetComponent<UILabel>().text = exploreInfo.AreaData.dungen_name;
		// sort_order starts at 0 and is shown from 1; for example 0 shows as 1.
		UIElementDic["ExploreNum_Label"].GetComponent<UILabel>().text = string.Format(EtcTextManager.GetEtcText(InfoText.LABEL_246),exploreInfo.AreaData.sort_order + 1);
		
		// 보너스 Effect
		// 보너스 이펙트의 경우 지역 런 시퀀스 마다 보여주는 것으로 한다
		if(QueryDataManager.exploreRunSceneData.BnousEffect == null){
			// A null bonus text hides the bonus anchor.
			UIElementDic["BnouseAnchor"].SetActive(false);
		}else{
			UIElementDic["Bnouse_Label"].GetComponent<UILabel>().text = exploreInfo.BnousEffect;
		}

		if(QueryDataManager.exploreRunSceneData.EffectList.Count == 0){
			UIElementDic["EventAnchor"].SetActive(false);
		}else{
			LoopEventEffect();
		}

		// 예고 몬스터 세팅
		InitBtnMonsterAppear();
		// Seed the stored flag with the opposite of the wanted state so the next call cannot
		// return early and always plays the tween that matches the notice data.
		this.Cur_IsAppear = !QueryDataManager.menuNoticeData.isMonster;
		SetBtnMonsterAppear(QueryDataManager.menuNoticeData.isMonster);

		UIElementDic["BT_Explore_ContinueRunStop"].SetActive(false);
		
		SetPlayerFace(false);
		BtnObj["BT_Soul"].GetComponent<SoulManager>().RunSoulManager();
		BtnObj["BT_Stamina"].GetComponent<StminaManager>().RunStminaManager();
		
		BtnObj["BT_Soul"].GetComponent<SoulManager>().SetSoulEffect(false);
		BtnObj["BT_Stamina"].GetComponent<StminaManager>().SetStminaEffect(false);
		// 해당 지역에 출현하는 이벤트 아이템 출력
		if(exploreInfo.isEventAreas && exploreInfo.AreaData.evtItem != null){
			GameObject EvtItemIcon = LoadAB.Instance.LoadItemIcon(exploreInfo.AreaData.evtItem,UIElementDic["EvtItem_Img"]);
			//EvtItem_Img 의 경우 1개이기 때문에 이미지를 따로 변경하지 않고 텍스트만 조정해준다
			UIElementDic["EvtItem_Label"].GetComponent<UILabel>().text = Extensions.MakeNumberComma(exploreInfo.EventItemTotalCount);
			UIElementDic["EvtItemName_Label"].GetComponent<UILabel>().text = exploreInfo.AreaData.evtItem.Name;
			if(DevSetting.isONDebug) Debug.Log("data.AreaData.evtItem.Name: "+exploreInfo.AreaData.evtItem.Name);
			if(DevSetting.isONDebug)Debug.Log("data.AreaData.evtItem.Idx: "+exploreInfo.AreaData.evtItem.Idx);
			if(DevSetting.isONDebug) Debug.Log("data.AreaData.evtItem.Explain: "+exploreInfo.AreaData.evtItem.Explain);
			// Keeps the starting total so later event rewards can be added to it.
			EventTotalCount = exploreInfo.EventItemTotalCount;
			
		}else{
			UIElementDic["EvtItemAnchor"].SetActive(false);
		}		
	}
	
	private void LoopEventEffect(){
		int TotalCount = QueryDataManager.exploreRunSceneData.EffectList.Count;
		if(TotalCount > 1){
			UIElementDic["Event_Label"].GetComponent<UILabel>().text = QueryDataManager.exploreRunSceneData.EffectList[LoopEventEffectCounter];
			TweenPosition 	tween = UIElementDic["Event_Label"].GetComponent<TweenPosition>();
			tween.enabled = true;
			tween.Reset();
			tween.ResetTime();
			LoopEventEffectCounter++;
			// Wraps the index so the effects repeat in order.
			if(LoopEventEffectCounter >= TotalCount){
				LoopEventEffectCounter = 0;
			}
			// Reschedules itself every 3 seconds, but only while there is more than one effect. A
			// single effect is shown once, and the anchor is hidden when the list is empty.
			Invoke("LoopEventEffect",3);
		}else if(TotalCount == 1){
			UIElementDic["Event_Label"].GetComponent<UILabel>().text = QueryDataManager.exploreRunSceneData.EffectList[LoopEventEffectCounter];
		}
	}	
		

	private void SetPlayerFace(bool isBattle){
		if(PlayerFace != null){
			GameObject.DestroyObject(PlayerFace);
		}
		// 탐색, 전투시 변경되는 UI
		if(isBattle){
			PlayerFace = LoadAB.Instance.LoadExploreFace(QueryDataManager.exploreRunSceneData.charinfo.explore_battle_face,UIElementDic["PlayerFace"]);
		}else{
			PlayerFace = LoadAB.Instance.LoadExploreFace(QueryDataManager.exploreRunSceneData.charinfo.explore_basic_face,UIElementDic["PlayerFace"]);
		}
	}
	
	private void ChageCharFaceSpr(){
		// 플레이어 캐릭터의 얼굴 이미지를 변경한다
		UISprite exploreCharSprite = PlayerFace.GetComponent<UISprite>();
		List<string> sprFaceList = new List<string>();

		exploreCharSprite.atlas.spriteList.ForEach(obj => {
			bool chageValue = true;
			// 이름에 s0 ~ s19 가 들어간 스프라이트는 제외
			for(int i=0; i<20; i++){
				string valueInout = string.Format("s{0}",i);
				
				if(obj.name.Contains(valueInout)){
					chageValue = false;
					break;
				}
			}
			// 캐릭터 초상화 (out) 은 넣지 않음
			if(chageValue){
				sprFaceList.Add(obj.name);
			}
		});
		
		//무작위로 선택되도록 함
		sprFaceList.ShuffleList();
		Extensions.SpriteChage(exploreCharSprite,sprFaceList[0]);
	}
	
	private void SetRunUI(int _ExploreRate,int _PlayerExp){
		// 랭킹 표시  - 임시
		UIElementDic["CurExploreRate"].GetComponent<UILabel>().text = _ExploreRate.ToString();
		UIElementDic["EXP_Label"].GetComponent<UILabel>().text = _PlayerExp.ToString();

		// The explore rate is read as a percent of 100; for example a rate of 45 gives a slider
		// value of 0.45.
		float LevelUpExp = _ExploreRate;
		float LevelUpGage = 100f;
		UIElementDic["ExpGague_Bar"].GetComponent<UISlider>().sliderValue = LevelUpExp/LevelUpGage;
	}
	/// <summary>
	/// 공지사항 제작 그래프
	/// </summary>
	private void UISetMenuNotice(){
		GameObject MenuNoticeBackGround = GameObject.Find("MenuNotice");
		if(MenuNoticeBackGround == null){
			return;
		}
		// The notice background is hidden but never shown again here.
		if(!QueryDataManager.menuNoticeData.isMenuNotice){
			MenuNoticeBackGround.SetActive(false);
		}
	}
	/// <summary>
	/// 탐색 결과 보상 창을 만든다
	/// </summary>
	private void MakeGainGameObject(ExploreGetType gainType,bool isGoldExpPop = false){
		// Only one reward window exists at a time. The previous one is removed first.
		if(Base_item != null){
			GameObject.DestroyObject(Base_item);
		}
		string BasePrefabs = null;
		ExploreRunData data = QueryDataManager.exploreRunData;
		
		// 각 시퀀스에 출현하는 UI View 대하여 셋팅
		if(gainType == ExploreGetType.EXP_WITH_GOLD){
			AudioController.PlayEx(SoundNameExtern.get_item_a);
			BasePrefabs = "Prefabs/ExploreUI/Explore_GainExp";
		}
		
		if(gainType == ExploreGetType.STMINA){
			AudioController.PlayEx(SoundNameExtern.get_item_b); 
			BasePrefabs = "Prefabs/ExploreUI/Explore_GainSta";
		}else if(gainType == ExploreGetType.SOUL){
			AudioController.PlayEx(SoundNameExtern.get_item_b);
			BasePrefabs = "Prefabs/ExploreUI/Explore_GainSoul";				
		}else if(gainType == ExploreGetType.MONSTER){
			// 몬스터 발견됨
			CharAnimationStop();
			// A monster always ends continuous exploring before the encounter is shown.
			StopExploreContinueRun();
			
			AudioController.StopAll();
			AudioController.PlayEx(SoundNameExtern.mask_appear);
			// The face switches to its battle version for the encounter.
			SetPlayerFace(true);
			// The encounter popup follows after MaskTime seconds, 1 by default.
			Invoke("MakeMonAppearPop",MaskTime);			
		}else if(gainType == ExploreGetType.EVENT_ITEM){
			BasePrefabs = "Prefabs/ExploreUI/Explore_GainEvtItem";
			AudioController.PlayEx(SoundNameExtern.get_item_b);
		}else if(gainType == ExploreGetType.GAME_ITEM){
			BasePrefabs = "Prefabs/ExploreUI/Explore_GainGameItem";
			AudioController.PlayEx(SoundNameExtern.get_item_b);
		}else if(gainType == ExploreGetType.WEP_ITEM){
			BasePrefabs = "Prefabs/ExploreUI/Explore_GainWeapon";
			AudioController.PlayEx(SoundNameExtern.get_item_b);
		}else if(gainType == ExploreGetType.FRIEND){
			BasePrefabs = "Prefabs/ExploreUI/Explore_MeetUnKnowFriend";
			AudioController.PlayEx(SoundNameExtern.get_item_c);
		}else if(gainType == ExploreGetType.EVENT_NONE){
			// With no event, the run state is reset at once, then the level-up or clear flow
			// follows.
			SetActiveRunStop(false);
			if(QueryDataManager.exploreRunData.isLevelUP){
				StopExploreContinueRun();
				StartLevelProc();
			}else{
				CheckingExploreClearWithScenario();
			}						
		}

		MakeGainGameObjectSub(BasePrefabs,gainType,isGoldExpPop,data);				
	}
	
	private void MakeGainGameObjectSub(string base_prefabs,ExploreGetType gainType,bool isGoldExpPop,ExploreRunData data){
		// MONSTER and EVENT_NONE leave the prefab null and stop here. MONSTER comes back through
		// MakeMonAppearPop after MaskTime.
		if(base_prefabs == null){	
			return;
		}
		
		Base_item = Extensions.AddChildToParentTypeNGUI(base_prefabs,Anchor_CenterMsg);

		if(gainType == ExploreGetType.FRIEND){
			// The friend popup needs presses, so the blocker is removed here.
			GameObject.DestroyObject(ScreenBlocker);
			GameObject questionAnchor = GameObject.Find("BT_Friend_Exit");
			GameObject questionItem = GameObject.Find("BT_Friend_Request");
			GameObject ChrAnchor = GameObject.Find("Explore_MeetUnKnowFriend_AnchorChr");
			
			// 친구의 정보를 가져와서 초상화를 만들어 냄 (목각 데이터에서)
			CharacterInfoSheet char_data = DataManager.charinfoBasicList.Find(obj => obj.index == data.friend.friend_char_index);
			
			GameObject FriendProfile = LoadAB.Instance.LoadScenarioListResource(char_data.sel_char,ChrAnchor);
			
			// Anchor_CH 의 position 을 0 0 0으로 세팅해준다
			Transform[] ChildList = FriendProfile.GetComponentsInChildren<Transform>();
			// Every child of the profile is moved to local zero so it sits on the anchor.
			ChildList.ToList<Transform>().ForEach(obj => {
				obj.localPosition = new Vector3(0,0,0);
			});
			
			UIEventListener.Get(questionAnchor).onPress += OnFrienBtnAction;
			UIEventListener.Get(questionItem).onPress += OnFrienBtnAction;
			
			// 안드로이드 백버튼시 실행메서드
			AppExitForAndroid.SetOnBackPopBtn(ExitFriendPop);
			
			// During continuous exploring the friend popup closes by itself after 2.5 seconds. It
			// then either goes on to the clear or scenario flow or starts the next step.
			if(isExploreContinueRun){
				WaitTimeAndCallFunction  next = Base_item.AddComponent<WaitTimeAndCallFunction>();
				next.autoDestory = true;
				next.WaitTime = 2.5f;
				// Chosen at popup time, so a level-up, clear or scenario flag from this step ends the run
				// instead of going on.
				if(QueryDataManager.exploreRunData.isLevelUP){
					next.OnExit += StartLevelProc;
				}else if(CheckingClearWithScenario()){
					next.OnExit += CheckingExploreClearWithScenario;
				}else{
					next.OnExit += ExploreRun;
				}
			}else{
				CharAnimationStop();
			}
		}else if(isGoldExpPop){
			// 기본 아이템 획득등에 있어서의 골드경험치 출력 관계 
			// 기본 아이템이라 함은 모든 보상에 출력
			MsgPop gainGoldExpPop = Base_item.AddComponent<MsgPop>();
			gainGoldExpPop.setMessageAutoDelKeepPlayTime(OnCloseGainExpGoldPop,GainPopShowTime,MSG_POP_TYPE.info);
		}else if(gainType == ExploreGetType.EVENT_ITEM || gainType == ExploreGetType.GAME_ITEM || gainType == ExploreGetType.WEP_ITEM){
			// 별도의 페이지에서 처리한다. 
			// 별도의 인터랙션이 필요하기때문이다
			if(!isExploreContinueRun){
				CharAnimationStop();
			}
		}else{
			// 기본 보상화면
			MsgPop gainPop = Base_item.AddComponent<MsgPop>();
			gainPop.setMessageAutoDelKeepPlayTime(OnCloseGainPop,GainPopShowTime,MSG_POP_TYPE.info);
		}
		
		// 이처럼 다른 값에 대하여만 해줘야한다
		if(gainType != ExploreGetType.EVENT_ITEM  && gainType != ExploreGetType.GAME_ITEM && gainType != ExploreGetType.WEP_ITEM ){
			Transform[] AnchorUIList = Base_item.GetComponentsInChildren<Transform>();
			for(int i = 0; i < AnchorUIList.Length; i++){
				Transform objTr = AnchorUIList[i];
				if(objTr.name.Equals("Exp_Label")){
					objTr.GetComponent<UILabel>().text = data.ExpGainCount.ToString();
				}else if(objTr.name.Equals("Gold_Label")){
					objTr.GetComponent<UILabel>().text = data.GoldGainCount.ToString();	
				}else if(objTr.name.Equals("Soul_Label")) { 
					objTr.GetComponent<UILabel>().text = string.Format("{0} {1}"
					                                                   ,data.SoulFillCount
					                                                   ,EtcTextManager.GetEtcText(InfoText.LABEL_REFILL));	
				}else if(objTr.name.Equals("Sta_Label")) { 
					objTr.GetComponent<UILabel>().text = string.Format("{0} {1}"
					                                                   ,data.StminaFillCount
					                                                   ,EtcTextManager.GetEtcText(InfoText.LABEL_REFILL));	
				}else if(objTr.name.Equals("AnchorItemImage")) { 
					// Expects RevItem to hold item info whenever the prefab has this anchor.
					GameObject Item_Img = LoadAB.Instance.LoadItemIcon(data.RevItem.itemInfo , objTr.gameObject);
				}else if(objTr.name.Equals("ItemName_Label")){ 
					objTr.GetComponent<UILabel>().text = string.Format("{0} x {1}",data.RevItem.itemInfo.Name,data.RevItem.rewardItemcnt);	
				}else if(objTr.name.Equals("AnchorWeapon")){
					Weapon _weapon = null;
					int _weaponLv = 1;
					bool _weaponLegend = false;
					
					// A friend's weapon keeps its level and legend state. A found weapon always
					// shows level 1 and not legendary.
					if(gainType == ExploreGetType.FRIEND){
						_weapon = data.friend.wep;
						_weaponLv = data.friend.weplv;
						_weaponLegend = data.friend.isLegendry;
					}else{
						_weapon = data.RevItem.WeaponInfo;
						_weaponLv = 1;
						_weaponLegend = false;		
					}
					Extensions.SetWepIcon(_weapon,objTr.gameObject,false,false,false,false,false,_weaponLv,_weaponLegend);					
					
					
				}else if (objTr.name.Equals("AnchorWeaponIcon")){
					Weapon _weapon = null;
					int _weaponLv = 1;
					bool _weaponLegend = false;
					
					if(gainType == ExploreGetType.FRIEND){
						_weapon = data.friend.wep;
						_weaponLv = data.friend.weplv;
						_weaponLegend = data.friend.isLegendry;
					}else{
						_weapon = data.RevItem.WeaponInfo;
						_weaponLv = 1;
						_weaponLegend = false;		
					}
					Extensions.SetWepIcon(_weapon,objTr.gameObject,false,false,false,false,false,_weaponLv,_weaponLegend);
				}else if(objTr.name.Equals("WeaponName_Label")){
					if(gainType == ExploreGetType.FRIEND){
						objTr.GetComponent<UILabel>().text = data.friend.wep.name;
					}else{
						objTr.GetComponent<UILabel>().text =  data.RevItem.WeaponInfo.name;
					}
				}else if(objTr.name.Equals("FriendName_Label")) {
					objTr.GetComponent<UILabel>().text = data.friend.name;
				}else if(objTr.name.Equals("FriendSay_Label")) {
					objTr.GetComponent<UILabel>().text = data.friend.Say;
				}else if(objTr.name.Equals("FriendLv_Label")) {
					objTr.GetComponent<UILabel>().text = string.Format("Lv. {0}",data.friend.lv);
				}else if(objTr.name.Equals("BT_Friend_Request")){
					// The request button is hidden when the server says no request is possible.
					if(!data.friend.isFriendAble){
						objTr.gameObject.SetActive(false);
					}
				}
			}
		}
		else{
			Invoke("MakeItemRewardPop",ItemPopAppearTime);
		}
		
	}
	
	//몬스터 뿅뿅 팝업
	private void MakeMonAppearPop(){
		string mon_base_popupName = "Prefabs/ExploreUI/Explore_EncounterMon";
		MakeGainGameObjectSub(mon_base_popupName,ExploreGetType.MONSTER,false,QueryDataManager.exploreRunData);		
	}
	
	/// <summary>
	/// 미션시 먹는 아이템 팝업 
	/// </summary>
	private void MakeItemRewardPop(){
		
		GameObject rewardPop = Extensions.AddChildToParentTypeNGUI("Prefabs/Pops/RewardPopUpB",PopUpSeq.seq_2,true);
		
		// The extra argument is passed only during continuous exploring.
		if(isExploreContinueRun){
			rewardPop.GetComponent<MsgPop>().MakeRewardPop(QueryDataManager.exploreRunData.RevItem,null,itemPopTouchAppearTime,OnCloseItemRewardPop,1);
		}else{
			rewardPop.GetComponent<MsgPop>().MakeRewardPop(QueryDataManager.exploreRunData.RevItem,null,itemPopTouchAppearTime,OnCloseItemRewardPop);
		}
		
		// 이벤트 아이템 중 무기일때 도감에 체크해준다
		if(QueryDataManager.exploreRunData.RevItem.rewardType == ItemTypeIdx.Weapon){
			List<Weapon> weapons = new List<Weapon>();
			Weapon wep = new Weapon();
			wep = QueryDataManager.exploreRunData.RevItem.WeaponInfo;
			weapons.Add(wep);
			
			LeadBoardWithAchievements.Instance.CheckUnLockWep(weapons);
		}	
		
	}
	
	
	// 아이템 팝업 닫힘 세시_seq
	private void OnCloseItemRewardPop(){	
		GameObject.DestroyObject(Base_item);

		OnCloseGainPop();
		// The character line is cleared here, because item results give it no removal time.
		GameObject.DestroyObject(Explore_ChrText);
		
		// The next step starts after the popup closes, without waiting for a press.
		if(isExploreContinueRun && BtExploreRun.isEnabled){
			ExploreRun();
		}	

	}
	/// <summary>
	/// 팝업 닫힌 후 UI 상의 변경된 내용을 처리함
	/// </summary>
	private void AdjustRunUI(){
		ExploreRunData data 	  = QueryDataManager.exploreRunData;
		ExploreGetType getType 	  = data.getType;
		// 런 타입에 따른 UI 출력의 변경 내용 
		// 몬스터 등장 표기
		UISetMenuNotice();
		
		// 경험치		
		SetRunUI(data.ExploreRate,data.PlayerRemainExp);
		if(getType == ExploreGetType.STMINA){ //스터미나 회복
			BtnObj["BT_Stamina"].GetComponent<StminaManager>().ReLoadStmina();
			BtnObj["BT_Stamina"].GetComponent<StminaManager>().ChageStmina();
			SetExploreRunText(getType, BtnObj["BT_Stamina"].GetComponent<StminaManager>().GetEffectRunTime());	
		}else if(getType == ExploreGetType.SOUL){ //소울 회복
			BtnObj["BT_Soul"].GetComponent<SoulManager>().ReLoadSoul ();
			BtnObj["BT_Soul"].GetComponent<SoulManager>().ChageSoul();
			SetExploreRunText(getType, BtnObj["BT_Soul"].GetComponent<SoulManager>().GetEffectRunTime());
		}else if(
			getType == ExploreGetType.MONSTER
		    || getType == ExploreGetType.FRIEND
		){ // 몬스터 조우 or 친구 조우
		}else if(getType == ExploreGetType.EVENT_ITEM){
			// The event item count is kept on the client by adding each reward to the count loaded
			// at start.
			EventTotalCount += data.RevItem.rewardItemcnt; 
			UIElementDic["EvtItem_Label"].GetComponent<UILabel>().text = Extensions.MakeNumberComma(EventTotalCount);
			SetExploreRunText(getType,0);
		}else if(getType == ExploreGetType.GAME_ITEM){ //물약
		
			SetExploreRunText(getType,0);
		}else if(getType == ExploreGetType.WEP_ITEM){ // 무기
		
			SetExploreRunText(getType,0);
		}else if(getType == ExploreGetType.EVENT_NONE){		
			// 없을 없다!
		}
		
	}
	
	private void MakeClearPop(){
		StopExploreContinueRun();
		
		UIElementDic["Anchor_UI_Explore"].SetActive(false);
		
		string Clear_pop = "Prefabs/ExploreUI/Explore_Completed";	
		Extensions.AddChildToParentTypeNGUI(Clear_pop,PopUpSeq.seq_3);
		
	}
	
	
	#endregion
}
