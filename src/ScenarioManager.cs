/*
 * Plays one scenario group as typed dialogue with character faces, backgrounds and screen effects,
 * then sends the server requests that follow it. Start sets the run type and index, caches the
 * tagged buttons and UI elements, loads a text asset for the device language and shows the chapter
 * title. ChapterDisappearFinsh then calls SetScenario, which parses the group's rows into DataList
 * and shows the first text row. From then on Update calls ScenarioProc whenever the typewriter
 * reports its text done, and each call consumes the row at RunCount. Effect rows and server
 * callbacks rewrite CurrentCommand and state to hold or resume playback, and once RunCount passes
 * the end of the list the run type picks how the scenario exits.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using SimpleJSON;

public class ScenarioManager : MonoBehaviour {

	/// <summary>
	/// Coarse playback phase. Update advances dialogue only in TextPlay, so each server request
	/// sets Connecting and the callbacks that resume playback set TextPlay again.
	/// </summary>
	private enum ScenarioState
	{
		None = 0,
		Chapter,
		ChapterDisapper,
		TextPlay,
		Connecting,
		BossBattle,
		ReceiveReq,
		ClearCheckReq,
		GiftPop,
		AllFinsh,
	}


	/// <summary>
	/// Cast directly from each row's FinshTerm integer, so the numbering must match the asset:
	/// Empty 0, Next 1, Boss_Battle_Req 2, Receive_Req 3, EffectPlay 4. EffectPlay has no case in
	/// ScenarioProc, so it holds playback until a fade callback replaces it.
	/// </summary>
	private enum ScenarioTerm
	{
		Empty = 0,
		Next,
		Boss_Battle_Req,
		Receive_Req,
		EffectPlay
	}


	/// <summary>
	/// Chooses both the asset family in LoadScenarioAsset and the exit path ScenarioProc takes when
	/// the rows run out.
	/// </summary>
	public static ScenearioRunType runType;
	public static int CollectionDataKey; //도전과제만


	/// <summary>
	/// Group number whose rows LoadScenario keeps. Start overwrites it from the shared play data,
	/// except in client-only test runs with no current scene.
	/// </summary>
	public int PlayScenario_idx;
	/// <summary>
	/// Seconds the chapter title stays up before Invoke calls ChapterDisappearFinsh.
	/// </summary>
	public float chapterPlayTime = 3.2f;
	/// <summary>
	/// Read only in client-only test runs where no scene info is set.
	/// </summary>
	public TestScenarioType scenarioPlayType = TestScenarioType.Collection;

	
	/// <summary>
	/// Keyed by GameObject name. Dictionary.Add throws on a duplicate key, so two tagged buttons
	/// with the same name would stop RegistBtn partway through.
	/// </summary>
	Dictionary<string, GameObject> BtnObj = new Dictionary<string, GameObject>();
	Dictionary<string, GameObject> UIElementDic = new Dictionary<string, GameObject>();

	// Voc Sound
	public GameObject CharVoice = null;

	// 스크립트 파일 초기화
	TextAsset ScenarioText = null;

	/// <summary>
	/// Assigned in SetScenario. Its isDoneText flag is what lets Update advance to the next row.
	/// </summary>
	TypewriterEffectExtend ScenarioTextTyper = null;

	ScenarioState state = ScenarioState.None;
	/// <summary>
	/// Decides what ScenarioProc does on its next call. It is set from row terms, effect handling
	/// and server callbacks.
	/// </summary>
	ScenarioTerm CurrentCommand = ScenarioTerm.Empty;

	/// <summary>
	/// Source of the chapter title, subtitle and number shown by SetUIChapter.
	/// </summary>
	ScenarioMain curScenarioMain = null;
		
	public ShakeAnchor shakeAnchor; 

	public GameObject NameBG;

	/// <summary>
	/// Rows of the current group in file order. RunCount indexes the next row to consume.
	/// </summary>
	public List<ScenarioParts> DataList = null;

	/// <summary>
	/// Message popup currently shown; the popup's callbacks destroy it.
	/// </summary>
	GameObject msg_pop = null;


	// Btn behavior
	bool isAllSkip = false;
	
	// Scenario ID count
	int RunCount = 0;
	
	// obj
	GameObject ScenarioBG = null;

	// sound
	AudioSource sourceVoice = null;


	// Notice Label
	GameObject Notice = null;
	
	// Scenario Complete Button Pop
	GameObject ScenarioPop = null;


	/// <summary>
	/// Startup order matters: the run type and index must be settled before LoadScenarioAsset picks
	/// a file, and the UI dictionaries must be filled before SetUIChapter looks up labels by name.
	/// </summary>
	void Start () {

		Extensions.SetScreenAndAudioController();

		// Client-only builds opened with no scene info set up their own play data according to
		// scenarioPlayType.
		if (DevSetting.serverType == ServerType.CLIENT_ONNY) {
			if (SceneManager.GetCurrentSceneInfo() == SCENE_INFO.NONE) {
				if (scenarioPlayType == TestScenarioType.Prologue) {
					DataManager.MakeMainScenarioList();
					DataManager.MakeCharInfo();
					runType = ScenearioRunType.First_Prologue;
					QueryDataManager.scanrioPlayData.SetScanarioPlaySceneData(DataManager.GetPrologueIndex(), 20000, false);
				} else if (scenarioPlayType == TestScenarioType.Collection) {
					DataManager.MakeMainScenarioList();
					DataManager.MakeCharInfo();
					runType = ScenearioRunType.CcollectionScenario;
					DataManager.MakeCollectionScenarioList();
					QueryDataManager.scanrioPlayData.SetScanarioPlaySceneData(PlayScenario_idx, 20000, false);
				} else {
					runType = ScenearioRunType.GamePlay;
					SceneManager.SetData(SCENE_INFO.SCENARIO_PLAY_SCENE, "testData", PlayScenario_idx.ToString());
				}
			} else {
				// In normal flow the index comes from the shared play data set by the scene that
				// opened this one.
				PlayScenario_idx = QueryDataManager.scanrioPlayData.PlaySceanrioIdx;
			}
		} else {
			PlayScenario_idx = QueryDataManager.scanrioPlayData.PlaySceanrioIdx;
		}

		// 버튼 초기 세팅
		RegistBtn ();

		// 기본 UI 오프젝트 리스트
		GetUIElementList ();

		DataManager.MakeItemSheetInfo ();

		// Read after the test branches above, so it reflects any play data they stored.
		curScenarioMain = QueryDataManager.scanrioPlayData.curScenarioMain;

		// 시나리오 파일 로드
		LoadScenarioAsset ();

		// 챕터 표시
		SetUIChapter ();
	}


	/// <summary>
	/// Caches every object tagged bt_element and routes its press events to BtnRunAction.
	/// </summary>
	void RegistBtn()
	{
		GameObject[] Btns = GameObject.FindGameObjectsWithTag("bt_element");

		Btns.ToList().ForEach( obj => {
			BtnObj.Add(obj.name, obj);
			
			// onPress fires on both press and release; BtnRunAction returns early on release.
			UIEventListener.Get(obj).onPress += BtnRunAction;
		});
	}

	/// <summary>
	/// When isShowChapter is 1, shows the title labels and chapter sound, then starts playback
	/// after chapterPlayTime. Any other value starts playback at once.
	/// </summary>
	void SetUIChapter()
	{
		if (curScenarioMain.isShowChapter == 1) {
			state = ScenarioState.Chapter;
			UIElementDic ["ChapteName_Label"].GetComponent<UILabel> ().text = curScenarioMain.Title;
			UIElementDic ["ChapteNameSmall_Label"].GetComponent<UILabel> ().text = curScenarioMain.SubTitle;
			UIElementDic ["Chapter_Label"].GetComponent<UILabel> ().text = curScenarioMain.ChapterNum;

			AudioController.StopAll ();
			AudioController.PlayEx (SoundNameExtern.chapter);
			// Invoke looks the method up by its string name, so renaming ChapterDisappearFinsh
			// would silently stop playback from starting.
			Invoke ("ChapterDisappearFinsh", chapterPlayTime);
		} else {
			ChapterDisappearFinsh ();
		}
	}

	/// <summary>
	/// Handles the skip-all button, which jumps straight to the end of the group.
	/// </summary>
	void BtnRunAction(GameObject go, bool isPress)
	{
		if (!isPress)
			return;
		
		if (go.name.Equals("Btn_AllSkip") && isAllSkip == false && DataList != null)
		{
			// 마지막 리스트 ID 검색
			int LastScenarioIdx = DataList.Count-1;
			
			// Takes the last row's term as the command, so a closing Receive_Req or
			// Boss_Battle_Req row is still acted on.
			CurrentCommand = (ScenarioTerm)DataList[LastScenarioIdx].FinshTerm;
			
			// With RunCount equal to Count, a Next command goes straight to the end branch. For
			// example, with 5 rows and a last term of 1 (Next), ScenarioProc sees 5 < 5 as false
			// and runs the exit for the run type.
			RunCount = DataList.Count;
			
			ScenarioProc();
			
			ScenarioTextTyper.setSkip();
			
			// Blocks a second skip. DataList null also blocks skipping before SetScenario has
			// parsed the rows.
			isAllSkip = true;
		}
	}

	// 초기 로딩시 BG Scenario Element 들의 리스트를 캐싱
	void GetUIElementList() 
	{
		// Caches every object tagged element by name for the label and anchor lookups that follow.
		GameObject[] elements = GameObject.FindGameObjectsWithTag ("element");
		elements.ToList ().ForEach(obj => {
			UIElementDic.Add (obj.name, obj);
		});
	}

	/// <summary>
	/// End of a GamePlay run: removes the scenario background, hides the scenario anchor, loads the
	/// area's explore background under Explore_Anchor, then shows the completed popup.
	/// </summary>
	void MakeExploreClearPop()
	{
		DestroyObject (ScenarioBG);
		
		UIElementDic["Anchor_Scenario"].SetActive(false);
		
		GameObject ParentPastArea = UIElementDic["Explore_Anchor"];
		
		LoadAB.Instance.LoadDungeonBG(QueryDataManager.exploreRunSceneData.AreaData.BgExplorePrefabs, ParentPastArea);

		MakeClearPop();
	}

	/// <summary>
	/// Hides the skip button first so it cannot be pressed again after the popup is up.
	/// </summary>
	void MakeClearPop()
	{
		BtnObj["Btn_AllSkip"].SetActive(false);

		string popPath = "Prefabs/ExploreUI/Explore_Completed";

		Extensions.AddChildToParentTypeNGUI(popPath, PopUpSeq.seq_3);
	}

	/// <summary>
	/// Chooses the file by language and run type: "ja" and "ko" get their own suffix and any other
	/// language uses _en. For example, RePlay with "ko" loads "ScenarioPart_kr". Run types not
	/// named in the first two tests, First_Prologue among them, use the prologue files.
	/// </summary>
	void LoadScenarioAsset()
	{
		String Lanauge = DeviceUtil.GetLanguage();

		string fileName = null;
		if (runType == ScenearioRunType.GamePlay || 
		    runType == ScenearioRunType.RePlay || 
		    runType == ScenearioRunType.GamePlayDungeonStart)
		{
			if (Lanauge.Equals("ja")) fileName = "ScenarioPart_ja";
			else if (Lanauge.Equals("ko")) fileName = "ScenarioPart_kr";
			else fileName = "ScenarioPart_en";

			ScenarioText = LoadAB.Instance.GetBundleAssetTextAsset (fileName);
        }
		else if(runType == ScenearioRunType.CcollectionScenario) 
		{
			if (Lanauge.Equals("ja")) fileName = "collecttionScenario_ja";
			else if (Lanauge.Equals("ko")) fileName = "collecttionScenario_kr";
			else fileName = "collecttionScenario_en";
			
			ScenarioText = LoadAB.Instance.GetBundleAssetTextAsset (fileName);
		}
		else {
			if (Lanauge.Equals("ja")) fileName = "ScenarioPart_Prologue_ja";
			else if (Lanauge.Equals("ko")) fileName = "ScenarioPart_Prologue_kr";
			else fileName = "ScenarioPart_Prologue_en";
			
			ScenarioText = LoadAB.Instance.GetBundleAssetTextAsset (fileName);
		}
	}



	/// <summary>
	/// Parses the group, then walks rows from RunCount. Each effect row runs at once and the walk
	/// stops after the first text row is shown. For example, with rows [Fade_In, text, text] and
	/// RunCount 0, the fade starts, the first text row shows, and RunCount ends at 2.
	/// </summary>
	void SetScenario()
	{
		state = ScenarioState.TextPlay;
		
		InitScenario (PlayScenario_idx);
		
		ScenarioTextTyper = GameObject.FindObjectOfType(typeof(TypewriterEffectExtend)) as TypewriterEffectExtend;

		ScenarioTextTyper.InitTyper ();

		bool isVisible = false;
		// i only bounds the number of steps; every row is read through RunCount, which the loop
		// advances.
		for (int i=0;i<DataList.Count;i++) 
		{
			if (DataList [RunCount].effect == ScenarioEffect.Empty) {
				ScenarioTextTyper.SetText (DataList [RunCount].Text);
				
				// The AudioSource is fetched once, and it is stopped only on that first fetch.
				if (sourceVoice == null) {
					sourceVoice = CharVoice.GetComponent<AudioSource> ();
					
					if (sourceVoice != null)
						sourceVoice.Stop ();
				}

				// A Charter value of "0" marks a row with no speaker, so the name background is
				// hidden.
				if (DataList [RunCount].Charter.Equals("0")) {
					NameBG.SetActive(false);
				}else {
					NameBG.SetActive(true);
				}

				ScenarioTextTyper.SetTextChar (DataList [RunCount].Charter, 
                                               DataList [RunCount].bundleName,
                                               DataList [RunCount].face_name, 
			                                   DataList [RunCount].CharPos, 
			                                   DataList [RunCount].DeleteAllFace,
			                                   DataList [RunCount].SoundID,
                                               CharVoice);

				MakeScearioBackGround (DataList [RunCount].BGPrefabs);

                CurrentCommand = (ScenarioTerm)DataList [RunCount].FinshTerm;

				isVisible = true;
			} else {
				
				// Marks the typer done so that Update is free to advance past an effect row.
				ScenarioTextTyper.isDoneText = true;
				if(!DataList [RunCount].BGPrefabs.Equals("0")) MakeScearioBackGround(DataList [RunCount].BGPrefabs);
				ScreenEffectProc(DataList[RunCount]);

			}

			// RunCount advances for effect rows and text rows alike, so ScenarioProc resumes at
			// the row after the one shown.
			RunCount++;
			
			if(isVisible) break;
		}
	} // end SetScenario()

	// Sound ID를 체크하여 사운드 Play
	void SoundPlay(string SoundID)
	{
		// Plays only when music is enabled; "0" means the row has no sound.
		if(AudioController.IsMusicEnabled() && !SoundID.Equals("0"))
			AudioController.PlayEx(SoundID, 1.0f, 0.0f, 0.0f);
	}

	/// <summary>
	/// A null or "0" name leaves the current background in place. Any other name destroys it and
	/// loads a replacement: BGmain01 comes from a prefab path under Anchor_MainBG, and every other
	/// name comes from the asset bundle under Anchor_ScenarioBG.
	/// </summary>
	void MakeScearioBackGround(string bgName) 
	{
		if (bgName == null)
			return;
		if (bgName.Equals ("0"))
			return;
		
		DestroyObject (ScenarioBG);

		if (bgName.Equals (Extensions.BGmain01)) {
			ScenarioBG = Extensions.AddChildToParentTypeNGUIAllTransformCopy ("Prefabs/MainBackground/BGmain01", UIElementDic ["Anchor_MainBG"]);
		} else {
			ScenarioBG = LoadAB.Instance.LoadScenarioBG(bgName, UIElementDic ["Anchor_ScenarioBG"]);
		}

		return;
	}

	
	void Update () 
	{
		// The state test comes first, so the typer is not read before SetScenario assigns it. An
		// Empty command stops playback here until something else sets a command.
		if (state == ScenarioState.TextPlay && ScenarioTextTyper.isDoneText && CurrentCommand != ScenarioTerm.Empty)
		{
			ScenarioProc();
		}
	}

	void MoveScenarioPlay(){
	}

	/// <summary>
	/// Shows the row at PreViewCounter the way the Next branch does, but it neither advances
	/// RunCount nor acts on request rows. Its bounds test uses RunCount, so callers must pass an
	/// index inside DataList.
	/// </summary>
	void SetPreViewProc(int PreViewCounter)
	{
		if(RunCount < DataList.Count) 
		{
			ScenarioTerm preCommand = (ScenarioTerm)DataList [PreViewCounter].FinshTerm;
			
			if(DataList[PreViewCounter].effect == ScenarioEffect.Empty 
			   && preCommand != ScenarioTerm.Receive_Req
			   && preCommand != ScenarioTerm.Boss_Battle_Req) 
			{
				ScenarioTextTyper.SetText(DataList[PreViewCounter].Text);
				
				if(sourceVoice == null) {
					sourceVoice = CharVoice.GetComponent<AudioSource>();
					
					if(sourceVoice != null)
						sourceVoice.Stop();
				}

				if (DataList [PreViewCounter].Charter.Equals("0")) {
					NameBG.SetActive(false);
				}else {
					NameBG.SetActive(true);
				}

				ScenarioTextTyper.SetTextChar(DataList [PreViewCounter].Charter, 
                                              DataList [PreViewCounter].bundleName,
                                              DataList [PreViewCounter].face_name, 
				                              DataList [PreViewCounter].CharPos, 
				                              DataList [PreViewCounter].DeleteAllFace,
				                              DataList [PreViewCounter].SoundID,
                                              CharVoice);

				MakeScearioBackGround(DataList [PreViewCounter].BGPrefabs);

				CurrentCommand = (ScenarioTerm)DataList [PreViewCounter].FinshTerm;


			} else if(preCommand != ScenarioTerm.Receive_Req && preCommand != ScenarioTerm.Boss_Battle_Req) 
			{
				ScreenEffectProc(DataList[PreViewCounter]);
			}

		}
	}

	/// <summary>
	/// Drives playback one row per call. Next consumes the row at RunCount or ends the scenario,
	/// and the two request terms start server calls or fall back to Next depending on the run type.
	/// </summary>
	void ScenarioProc()
	{
		switch(CurrentCommand)
		{
		case ScenarioTerm.Next:
			
			if(RunCount < DataList.Count) 
			{
                    // The row's own term is checked before the row is shown, so request rows are
                    // never displayed.
                    ScenarioTerm preCommand = (ScenarioTerm)DataList[RunCount].FinshTerm;
				
					if (DataList [RunCount].effect == ScenarioEffect.Empty
					    && preCommand != ScenarioTerm.Receive_Req
					    && preCommand != ScenarioTerm.Boss_Battle_Req)
					{
						ScenarioTextTyper.SetText (DataList [RunCount].Text);

					if(sourceVoice == null) {
						sourceVoice = CharVoice.GetComponent<AudioSource>();
					
						if(sourceVoice != null)
							sourceVoice.Stop();						
					}
					
					if (DataList [RunCount].Charter.Equals("0")) {
						NameBG.SetActive(false);
					}else {
						NameBG.SetActive(true);
					}

						ScenarioTextTyper.SetTextChar (DataList[RunCount].Charter, 
                                                       DataList[RunCount].bundleName,
                                                       DataList[RunCount].face_name, 
				                                       DataList[RunCount].CharPos, 
				                                       DataList[RunCount].DeleteAllFace,
				                                       DataList[RunCount].SoundID,
                                                       CharVoice);

						MakeScearioBackGround (DataList[RunCount].BGPrefabs);
						
						// The next step follows the shown row's term: Next advances once typing
						// finishes, and Empty stops playback.
						CurrentCommand = (ScenarioTerm)DataList [RunCount].FinshTerm;
						
					} else if(preCommand != ScenarioTerm.Receive_Req && preCommand != ScenarioTerm.Boss_Battle_Req) 
					{
                        ScreenEffectProc(DataList[RunCount]);

                    } else if(preCommand == ScenarioTerm.Receive_Req)
                    {
                        // For request rows only the command is set, so the next Update call sends
                        // the request. RunCount still advances below, so that row's text is
                        // skipped.
                        CurrentCommand = preCommand;
                    } else if(preCommand == ScenarioTerm.Boss_Battle_Req)
                    {
                        CurrentCommand = preCommand;
                    }
                
                RunCount++;
			} else {
				// The rows are used up, so the run type picks the exit. The scene moves and the
				// network paths set Connecting, which stops Update from calling in again.
				if (runType == ScenearioRunType.GamePlay) {
						
					state = ScenarioState.Connecting;

					MakeExploreClearPop();
				
				// ============================== 게임 시작 하기전 스토리 들을 틀었을때
				} else if(runType == ScenearioRunType.GamePlayDungeonStart) {

                    MoveExploreScene();

				} else if(runType == ScenearioRunType.CcollectionScenario) {

                    MoveCollectionModeScene();

                } else if(runType == ScenearioRunType.First_Prologue) {

					state = ScenarioState.Connecting;

					JSONClass gameStepParams = new JSONClass();
					gameStepParams.Add("gamestep", "2");

					// The prologue exit reports the game step to the server and moves to the lobby
					// in ReqPrologueDone.
					WWWForm form = MakeProtocol.MakeData(HttpProtocol.GameStepUpdate_Req, gameStepParams);

					SimpleConnecter.Instance.ReqSeverMsgTryReConnect(HttpProtocol.GameStepUpdate_Req, ReqPrologueDone, form, true);

				} else {
                    MoveBackScenarioRePlayScene();
					state = ScenarioState.Connecting;
				}
			}
				
			break;
			
		// Boss requests run only in GamePlay; other run types simply continue to the next row.
		case ScenarioTerm.Boss_Battle_Req:
				if (runType == ScenearioRunType.GamePlay) {
					SetBossBattleReq();
				} else {
					CurrentCommand = ScenarioTerm.Next;
				}

			break;
			
		case ScenarioTerm.Receive_Req:
			// The clear request is sent only in GamePlay and GamePlayDungeonStart; other run types
			// continue to the next row.
			if (runType == ScenearioRunType.GamePlay || runType == ScenearioRunType.GamePlayDungeonStart) {
				state = ScenarioState.Connecting;
				
				// 시나리오 클리어 요청
				JSONClass jsonData = new JSONClass ();
				
				// The index sent comes from the shared play data, not from PlayScenario_idx.
				string scenarioIdx = QueryDataManager.scanrioPlayData.PlaySceanrioIdx.ToString();
				
				jsonData.Add ("scenarioidx", scenarioIdx);
				
				WWWForm form = MakeProtocol.MakeData (HttpProtocol.Scenario_Clear_Req, jsonData);
				SimpleConnecter.Instance.ReqSeverMsgTryReConnect (HttpProtocol.Scenario_Clear_Req, ScenarioClearReq, form, true);
			} else {
				CurrentCommand = ScenarioTerm.Next;
			}
			break;

		} // end switch
	} // end ScenarioProc()


    #region 콜렉션 시나리오
    /// <summary>
    /// Stops all audio and requests the collection detail scene for CollectionDataKey, which is
    /// sent as idx.
    /// </summary>
    void MoveCollectionModeScene()
    {
        AudioController.StopAll();

        state = ScenarioState.Connecting;

        var jsonData = new JSONClass();
        jsonData.Add("idx", CollectionDataKey.ToString());

        var form = MakeProtocol.MakeData(HttpProtocol.Collection_Detail_Scene_Req, jsonData);

        MoveSceneCtrl.Instance.ReqSceneMove(SCENE_INFO.COLLECTION_DETAIL, null, form, CollectionDataKey.ToString());
    }
    #endregion



    #region 원정화면으로 이동
    /// <summary>
    /// Requests the explore scene for the saved area, sending the dungeon list version and the area
    /// index.
    /// </summary>
    void MoveExploreScene()
    {
        state = ScenarioState.Connecting;

        var jsonData = new JSONClass();
        string listVer = QueryDataManager.SaveAreaData.dungeon_ver.ToString();
        string areaIdx = QueryDataManager.SaveAreaData.unique_idx.ToString();
        jsonData.Add("explorelistver", listVer);
        jsonData.Add("exploreareaidx", areaIdx);

        var form = MakeProtocol.MakeData(HttpProtocol.Explore_Scene_Req, jsonData);
        MoveSceneCtrl.Instance.ReqSceneMove(SCENE_INFO.EXPLORE, null, form, areaIdx, true);
    }
    #endregion 



    /// <summary>
    /// Only status 100 records Prologue_Done and moves to the lobby. Any other status leaves state
    /// at Connecting, so playback stays paused.
    /// </summary>
    void ReqPrologueDone(string wwwText)
	{
		var jsonData = Extensions.GetJSJONData (wwwText);
		var rev_status = Extensions.GetRevStatus (jsonData);
		
		if (rev_status == 100)
		{
			GPlayer.gameStarStep = GameStartStep.Prologue_Done;
			MoveBackMainLobbyScene();
		}
	}
	
	/// <summary>
	/// Shakes, flashes and sounds set Next at once, so dialogue keeps advancing while they play.
	/// Fade_In and Fade_Out pause the typer and set EffectPlay until their callbacks fire. Effects
	/// without a case here leave CurrentCommand unchanged.
	/// </summary>
	void ScreenEffectProc(ScenarioParts parts)
	{
		ScenarioEffect effect = parts.effect;
		
		switch (effect) 
		{
		case ScenarioEffect.Shake_Low:
			CurrentCommand = ScenarioTerm.Next;
			
			shakeAnchor.SetOption (3.0f, 3.0f);
			shakeAnchor.StartUpDownShake (2.0f);
			
			break;
			
		case ScenarioEffect.Shake_Mid:
			CurrentCommand = ScenarioTerm.Next;
			
			shakeAnchor.SetOption (5.0f, 5.0f);
			shakeAnchor.StartUpDownShake (2.0f);
			
			break;
			
		case ScenarioEffect.Shake_High:
			
			CurrentCommand = ScenarioTerm.Next;
			
			shakeAnchor.SetOption (15.0f, 15.0f);
			// Only the high shake passes a finish callback; OnScreenFinsh then sets Next unless a
			// request command is pending.
			shakeAnchor.StartUpDownShake (2.0f, OnScreenFinsh);
			
			break;
			
		case ScenarioEffect.Black_Flash:
			
			CurrentCommand = ScenarioTerm.Next;
			
			FillScreen.StartFillFlashScreen(Color.black, 0.1f, 0.5f, 0.1f);
			
			break;
			
		case ScenarioEffect.White_Flash:
			CurrentCommand = ScenarioTerm.Next;
			
			FillScreen.StartFillFlashScreen(Color.white, 0.1f, 0.5f, 0.1f);
			
			break;
			
		case ScenarioEffect.Red_Flash:
			
			CurrentCommand = ScenarioTerm.Next;
			
			FillScreen.StartFillFlashScreen(Color.red, 0.1f, 0.5f, 0.1f);
			
			break;
			
		case ScenarioEffect.Fade_In:
			
			ScenarioTextTyper.SetRun(false);
			
			CurrentCommand = ScenarioTerm.EffectPlay;
			
			CameraFade.StartAlphaFade(Color.black, true, 1.0f, 0.0f, OnFinshFadeIn);
			
			break;
			
		case ScenarioEffect.Fade_Out:
			
			ScenarioTextTyper.SetRun(false);
			
			CurrentCommand = ScenarioTerm.EffectPlay;
			
			// Fade_Out chains into Fade_Out_In through OnFinshFadeOut, which resumes the typer and
			// sets Next.
			CameraFade.StartAlphaFade(Color.black, false, 3.0f, 0.0f, OnFinshFadeOut);
			
			break;

		case ScenarioEffect.Fade_Out_In:
			
			ScenarioTextTyper.SetRun(true);
			
			CurrentCommand = ScenarioTerm.Next;
			
			CameraFade.StartAlphaFade(Color.black, true, 1.0f, 0.0f, true);
			
			break;
			
		case ScenarioEffect.Sound_Play:
			CurrentCommand = ScenarioTerm.Next;
			SoundPlay (parts.SoundID);
			break;
			
		case ScenarioEffect.Sound_Stop:
			CurrentCommand = ScenarioTerm.Next;
			AudioController.StopAll ();
			break;
		}
	}
	
	/// <summary>
	/// Resumes typing and advancement when a fade-in ends.
	/// </summary>
	void OnFinshFadeIn()
	{
		ScenarioTextTyper.SetRun(true);
		
		CurrentCommand = ScenarioTerm.Next;
	}
	
	/// <summary>
	/// Builds a throwaway row carrying only the effect, so ScreenEffectProc runs the Fade_Out_In
	/// case.
	/// </summary>
	void OnFinshFadeOut()
	{
		ScenarioParts tempParts = new ScenarioParts ();
		tempParts.effect = ScenarioEffect.Fade_Out_In;
		
		ScreenEffectProc (tempParts);
	}
	
	void OnScreenFinsh()
	{
		// Boss 와 보상 받기는 Next 로 넘기지 않는다
		if (CurrentCommand != ScenarioTerm.Receive_Req && CurrentCommand != ScenarioTerm.Boss_Battle_Req) {
			CurrentCommand = ScenarioTerm.Next;
		}
	}

    #region 메인 로비로 이동
    void MoveBackMainLobbyScene()
    {
        MoveSceneCtrl.Instance.ReqSceneMove(SCENE_INFO.MAIN_LOBBY, null, true);
    }
    #endregion 


    #region 저장된 스토리 화면으로 이동 처리
    /// <summary>
    /// Returns to the played-story view using the out animation from the BtnSecenLoadManager found
    /// in the scene.
    /// </summary>
    void MoveBackScenarioRePlayScene()
    {
        var loadManager = GameObject.FindObjectOfType(typeof(BtnSecenLoadManager)) as BtnSecenLoadManager;
		
        var outAni = loadManager.PlayListOutAnimation;

		MoveSceneCtrl.Instance.ReqSceneMoveOutAni(SCENE_INFO.PLAYED_STORY_VIEW, outAni, null);
    }
    #endregion 

    /// <summary>
    /// Hides the chapter logo and stops the chapter sound before playback starts, whether it was
    /// reached by Invoke or called directly.
    /// </summary>
    void ChapterDisappearFinsh()
	{

		UIElementDic ["ScenarioLogo"].SetActive (false);
		
		AudioController.StopAll ();

		SetScenario();

	}

	#region == Boss Battle ==


	/// <summary>
	/// Sends the boss request with no form, sets Connecting so Update waits, and shows a notice
	/// label under the Notice object.
	/// </summary>
	void SetBossBattleReq()
	{
		SimpleConnecter.Instance.ReqSeverMsgTryReConnect (HttpProtocol.Scenario_BossBattle_Req, BossBattleReqEventListener, null, true);

		state = ScenarioState.Connecting;

		GameObject NoticeNode = GameObject.Find ("Notice");
		
		Notice = Extensions.AddChildToParentTypeNGUI ("Prefabs/StateShowLabel", NoticeNode);

	}
	
	/// <summary>
	/// Resumes playback on any response without reading a status, and removes the notice label.
	/// </summary>
	public void BossBattleReqEventListener(string wwwText)
	{
		print ("BossBattleReqEventListener = " + wwwText);

		state = ScenarioState.TextPlay;
		CurrentCommand = ScenarioTerm.Next;
		
		DestroyObject (Notice);

	} // end BossBattleReqEventListener() 

	#endregion

	#region == Check Complete ==



	/// <summary>
	/// Status 100 goes on to the reward request. Status 401 shows a popup that leads to the CI
	/// scene. Any other status leaves state at ClearCheckReq, so Update never advances.
	/// </summary>
	public void ScenarioClearReq(string wwwText)
	{
		
		JSONNode jsonData = Extensions.GetJSJONData (wwwText);
		int rev_status = Extensions.GetRevStatus (jsonData);
		
		state = ScenarioState.ClearCheckReq;


		if (rev_status == 100) 
		{
			SimpleJSON.JSONClass jsonComleteCheckObj = new SimpleJSON.JSONClass ();
			
			string nexidx = QueryDataManager.scanrioPlayData.PlaySceanrioIdx.ToString ();
			jsonComleteCheckObj.Add ("scenarioidx", nexidx);
			
			WWWForm form = MakeProtocol.MakeData (HttpProtocol.Scenario_Clear_Reward_Item_Req, jsonComleteCheckObj);
			
			SimpleConnecter.Instance.ReqSeverMsgTryReConnect (HttpProtocol.Scenario_Clear_Reward_Item_Req, ReceiveReqEventListener, form, true);
			
			state = ScenarioState.Connecting;
			
		} else if(rev_status == 401) 
		{
			msg_pop = Extensions.AddChildToParentTypeNGUI("Prefabs/Pops/MsgPopupWindow", PopUpSeq.seq_2, true);
			     msg_pop.GetComponent<MsgPop>().setMessageNotAutoDel(EtcTextManager.GetEtcText(InfoText.LABEL_SCANRION_PLAY_PERIOD_OVER), OnScenarioPeriodOver, MSG_POP_TYPE.Warning);
		
		}


	} // end ScenarioClearReq() 


	/// <summary>
	/// Closes the popup and moves directly to the CI scene.
	/// </summary>
	void OnScenarioPeriodOver()
	{
		DestroyObject (msg_pop);
		
		MoveSceneCtrl.Instance.MoveDirectScene (SCENE_INFO.CI);
	}

	#endregion

	#region == Clear / Item Receive Complete ==

	// 보상 받기 버튼
	public void ReceiveReqEventListener(string wwwText)
	{
		state = ScenarioState.GiftPop;
		
		JSONNode jsonData = Extensions.GetJSJONData (wwwText);
		int rev_status = Extensions.GetRevStatus (jsonData);
		if (rev_status == 100) 
		{
			var rewardList = new List<CommmonItem> ();
			
			// Client-only runs build two rewards from the constants below and never read the
			// response.
			int RewardCount = 2; // 기본 가지고 있는 템 갯수
			if(DevSetting.serverType == ServerType.CLIENT_ONNY)
			{
				if(RewardCount == 1)
					ScenarioPop = Extensions.AddChildToParentTypeNGUI ("Prefabs/Pops/ScenarioGiftPopOne", PopUpSeq.seq_2);
				else if(RewardCount == 2)
					ScenarioPop = Extensions.AddChildToParentTypeNGUI ("Prefabs/Pops/ScenarioGiftPopTwo", PopUpSeq.seq_2);
				
				for(int RewardIdx = 0 ; RewardIdx <  RewardCount ; RewardIdx++)
				{
					int itemType = 1100;
					int itemcnt = 2;
					int itemidx = 9001;
					
					CommmonItem data = new CommmonItem();
					data.SetCommmonItem((ItemTypeIdx)itemType, itemidx, itemcnt, false);
					rewardList.Add(data);
				}
				
			} else {
				
				// Popups exist only for one or two rewards.
				RewardCount = jsonData ["data"] ["totalitemcnt"].AsInt;
				
				if(RewardCount == 1)
					ScenarioPop = Extensions.AddChildToParentTypeNGUI ("Prefabs/Pops/ScenarioGiftPopOne", PopUpSeq.seq_2);
				else if(RewardCount == 2)
					ScenarioPop = Extensions.AddChildToParentTypeNGUI ("Prefabs/Pops/ScenarioGiftPopTwo", PopUpSeq.seq_2);
				else {
					// No popup fits this count: rewards go to the mail box, and with none playback resumes.
					if(RewardCount > 0) {
						// For other positive counts, the reward request goes straight to the mail
						// box without waiting for a button press.
						OnClickMailBoxGetItem(null, true);
					} else {
						state = ScenarioState.TextPlay;
						CurrentCommand = ScenarioTerm.Next;
					}
					return;
				}
				
				
				for (int RewardIdx = 0; RewardIdx < RewardCount; RewardIdx++) {
					// Each giftlist entry supplies the type, count, index and legend flag for one
					// reward.
					int itemType = jsonData ["data"] ["giftlist"] [RewardIdx] ["itemtype"].AsInt;
					int itemcnt = jsonData ["data"] ["giftlist"] [RewardIdx] ["itemcnt"].AsInt;
					int itemidx = jsonData ["data"] ["giftlist"] [RewardIdx] ["itemidx"].AsInt;
					bool isLegend = jsonData ["data"] ["giftlist"] [RewardIdx] ["islegend"].AsBool;
					
					CommmonItem data = new CommmonItem();
					data.SetCommmonItem((ItemTypeIdx)itemType, itemidx, itemcnt, isLegend);
					rewardList.Add(data);
				}
			}

            // Both anchors live inside the gift popup just added, so they exist only after it is
            // created.
            GameObject IconAnchorA = GameObject.Find("IconAnchorA");
            GameObject IconAnchorB = GameObject.Find("IconAnchorB");
			
				if(RewardCount == 1) {
					MakeRevPop ("AItemName"   , rewardList[0], IconAnchorA);
				} else if(RewardCount == 2) {
					MakeRevPop ("AItemName", rewardList[0], IconAnchorA);
					MakeRevPop ("BItemName", rewardList[1], IconAnchorB);
				}
			
			// 나중에 받기
			UIEventListener.Get(GameObject.Find ("BT_GetLater")).onPress += OnClickMailBoxGetItem;
			
			AudioController.PlayEx (SoundNameExtern.weapon_result);
			
		} else {
			// Other statuses leave state at GiftPop with no popup, so playback stays paused.
			if( rev_status == 402 || rev_status == 401)
			{
								
				msg_pop = Extensions.AddChildToParentTypeNGUI("Prefabs/Pops/MsgPopupWindow", PopUpSeq.seq_1, true);
				msg_pop.GetComponent<MsgPop>().setMessageNotAutoDel(EtcTextManager.GetEtcText(InfoText.LABE__SCENARIO_GIFT_NOT_EXIST_ERR), OnClickGetItemReqErrorPop, MSG_POP_TYPE.Warning);
				
				
			}
		}

	} // end ReceiveReqEventListener() 


	/// <summary>
	/// Picks the icon loader by reward type and writes "name x count" to the label found by
	/// LabelName. For a count of 2 the label reads "{name} x 2". Reward types with no branch here
	/// leave both the parent and the label untouched.
	/// </summary>
	public void MakeRevPop(string LabelName, CommmonItem data, GameObject Parent)
	{               
		if (data.rewardType == ItemTypeIdx.Character) {

			LoadAB.Instance.LoadCharFaceIcon(data.charinfo, Parent);
			
			GameObject.Find(LabelName).GetComponent<UILabel>().text = string.Format("{0} x {1}", data.charinfo.Name, data.rewardItemcnt);
			
		} else if (data.rewardType == ItemTypeIdx.EventItem ||
		           data.rewardType == ItemTypeIdx.GameItem ||
		           data.rewardType == ItemTypeIdx.BoxItem) {

			LoadAB.Instance.LoadItemIcon(data.itemInfo, Parent);
			
			GameObject.Find(LabelName).GetComponent<UILabel>().text = string.Format("{0} x {1}", data.itemInfo.Name, data.rewardItemcnt);
			
		} else if (data.rewardType == ItemTypeIdx.Weapon || data.rewardType == ItemTypeIdx.Weapon_Legendry) {
			
			Weapon weapon = data.WeaponInfo;

			GameObject itemWeapon = Extensions.SetWepIcon(weapon, 
			                                              Parent, 
			                                              false, 
			                                              false, 
			                                              true, 
			                                              true, 
			                                              false,
			                                              1, 
			                                              data.isLegendry);
			
			// The weapon icon's collider is disabled so the icon takes no clicks inside the popup.
			BoxCollider col = itemWeapon.GetComponent<BoxCollider>();
			col.enabled = false;
			GameObject.Find(LabelName).GetComponent<UILabel>().text = string.Format("{0} x {1}", weapon.name, data.rewardItemcnt);
		} else if (data.rewardType == ItemTypeIdx.Spirite) {
			SpiriteInfo spirit = data.spirite_info;
			// The spirit's display name is looked up with the Wind type.
			string spiriteName = Extensions.GetSpiriteNameByType (SpiritType.Wind, spirit);

			LoadAB.Instance.LoadSpiriteGod (spirit.assetBundleName, spiriteName, Parent);
			GameObject.Find (LabelName).GetComponent<UILabel> ().text = string.Format ("{0} x {1}", spirit.name, data.rewardItemcnt);
		}
	}



	/// <summary>
	/// Status 100 closes the gift popup and resumes playback; 401 and 402 show error popups that
	/// resume through OnClickGetItemReqErrorPop.
	/// </summary>
	public void GetItemReq(string wwwText)
	{
		JSONNode jsonData = Extensions.GetJSJONData (wwwText);
		int rev_status = Extensions.GetRevStatus (jsonData);
		if (rev_status == 100) {
			DestroyObject (ScenarioPop);
			
			state = ScenarioState.TextPlay;
			CurrentCommand = ScenarioTerm.Next;
			
		} else if (rev_status == 401) {
			msg_pop = Extensions.AddChildToParentTypeNGUI ("Prefabs/Pops/MsgPopupWindow", PopUpSeq.seq_1, true);
			msg_pop.GetComponent<MsgPop> ().setMessageNotAutoDel (EtcTextManager.GetEtcText (InfoText.LABEL_SCENARIO_GIFT_INV_FULL_ERR_GO_MAIL), OnClickGetItemReqErrorPop, MSG_POP_TYPE.Warning); 
			
		} else if (rev_status == 402) {
			msg_pop = Extensions.AddChildToParentTypeNGUI ("Prefabs/Pops/MsgPopupWindow", PopUpSeq.seq_1, true);
			msg_pop.GetComponent<MsgPop> ().setMessageNotAutoDel (EtcTextManager.GetEtcText (InfoText.LABE__SCENARIO_GIFT_NOT_EXIST_ERR), OnClickGetItemReqErrorPop, MSG_POP_TYPE.Warning);
		}
	}
	
	/// <summary>
	/// Shared error exit: closes both popups and resumes playback at the next row.
	/// </summary>
	void OnClickGetItemReqErrorPop() {
		
		DestroyObject (ScenarioPop);
		DestroyObject (msg_pop);
		
		state = ScenarioState.TextPlay;
		CurrentCommand = ScenarioTerm.Next;
		
	}
	
	
	/// <summary>
	/// Release events are ignored. Also called directly with null when the reward count has no
	/// matching popup.
	/// </summary>
	public void OnClickMailBoxGetItem(GameObject go, bool isPress) {
		if (!isPress) return;
		
		state = ScenarioState.Connecting;
		
		SimpleJSON.JSONClass jsonComleteCheckObj = new SimpleJSON.JSONClass ();
		
		string nexidx = QueryDataManager.scanrioPlayData.PlaySceanrioIdx.ToString ();
		jsonComleteCheckObj.Add ("scenarioidx", nexidx);
		
		WWWForm form = MakeProtocol.MakeData (HttpProtocol.Scenario_Receive_Item_MailBox_Req, jsonComleteCheckObj);
		SimpleConnecter.Instance.ReqSeverMsgTryReConnect (HttpProtocol.Scenario_Receive_Item_MailBox_Req, LaterGetItemReq, form, true);
	}
	
	/// <summary>
	/// Status 100 closes the gift popup and resumes playback; 401 and 402 show the missing-gift
	/// popup.
	/// </summary>
	public void LaterGetItemReq(string wwwText) {
		JSONNode jsonData = Extensions.GetJSJONData (wwwText);
		int rev_status = Extensions.GetRevStatus (jsonData);
		
		
		if (rev_status == 100) {
			DestroyObject (ScenarioPop);

			state = ScenarioState.TextPlay;
			CurrentCommand = ScenarioTerm.Next;
			
		} else if(rev_status == 402 || rev_status == 401){
			
			msg_pop = Extensions.AddChildToParentTypeNGUI ("Prefabs/Pops/MsgPopupWindow", PopUpSeq.seq_1, true);
			msg_pop.GetComponent<MsgPop> ().setMessageNotAutoDel (EtcTextManager.GetEtcText (InfoText.LABE__SCENARIO_GIFT_NOT_EXIST_ERR), OnClickGetItemReqErrorPop, MSG_POP_TYPE.Warning);
		}
	}
	
	#endregion




	// ---------------------------------------------------------------------------------------

	// 한번에 한 그룹만 가지고 오기
	public void LoadScenario(string data, int GroupIdx) 
	{
		// Rebuilds DataList from '|' separated lines and keeps only rows whose first field equals
		// GroupIdx. RunCount is not reset here.
		if (DataList != null) {
			DataList.Clear ();
		}

		DataList = new List<ScenarioParts> ();
		
		string[] parseLine;
		if (data == null) {
			
			// A null data argument parses the asset chosen by LoadScenarioAsset.
			parseLine = ScenarioText.text.Split ('\n');
			
		} else {
			parseLine = data.Split ('\n');
		}

		
		// Starts at 1 and stops before the last element, so the first and last lines are never
		// parsed. For example, "head\nr1\nr2\n" splits into 4 parts and only r1 and r2 are read.
		for (int i = 1; i < parseLine.Length-1; i++) {
			
			string[] temp = parseLine [i].Split ('|');
			
			int idx = 0;
			
			// A blank first field, including a bare "\r" left by CRLF endings, ends the whole
			// parse, not only that line.
			if(temp[idx] == string.Empty || temp[idx] == "\r") break;
			
			// Convert.ToInt32 throws FormatException on a non-numeric field and accepts
			// surrounding whitespace, so a trailing '\r' on the last field still parses.
			int mainGroupIDX = Convert.ToInt32 (temp [idx]); 
			idx++;
			
			// Rows from other groups are skipped without checking how many fields they have.
			if(mainGroupIDX != GroupIdx) continue;
			
			ScenarioParts preScenarioData = new ScenarioParts ();
			preScenarioData.MainGroupIdx = mainGroupIDX;
			
			// Field 1 is skipped. The layout is: 0 group, 2 speaker, 3 text, 5 delete-faces flag,
			// 7 bundle, 8 face, 9 background, 10 sound, 11 term, 12 position, 13 effect. Fields 1,
			// 4 and 6 are never read, and a row with fewer than 14 fields throws
			// IndexOutOfRangeException.
			idx++;
			preScenarioData.Charter = temp [idx];          			     // 캐릭터 이름
			
			idx++;
			preScenarioData.Text = temp [idx];           // 대화 내용

			idx++; idx++;
			preScenarioData.DeleteAllFace = Convert.ToInt32(temp [idx]);          	 // 모든 얼굴 Delete

            idx++; idx++;
            preScenarioData.bundleName = temp[idx];          // face AB Name

            idx++;
            preScenarioData.face_name = temp[idx];          // face Name

			idx++;
			preScenarioData.BGPrefabs = temp [idx];          // 배경

            idx++;
            preScenarioData.SoundID = temp[idx];             // 보이스Id

            idx++;
            preScenarioData.FinshTerm = Convert.ToInt32(temp [idx]);             // 재생이 끝나고 이동하는 ID

            idx++;
            preScenarioData.CharPos = Convert.ToInt32(temp [idx]);               // 캐릭터 위치

            idx++;
            preScenarioData.effect = (ScenarioEffect)Convert.ToInt32(temp[idx]);               // 화면 이펙트

            // Turns the two characters backslash and n into a real line break.
            preScenarioData.Text = preScenarioData.Text.Replace ("\\n", "\n");   // 행줄바꿈 CSV 역슬래시 두개하면 \n으로 저장되니깐

			DataList.Add(preScenarioData);
		}
	}

	// 한 Scearanio 가 시작될때 초기화
	public void InitScenario(int GroupIdx)
	{
		// Passing null makes LoadScenario read the loaded asset rather than a supplied string.
		LoadScenario (null, GroupIdx);
	}



}//end class
