/*
 * Runs the options screen. Start loads saved options, indexes tagged buttons and UI elements by
 * object name, paints the toggles and sliders, and shows one of the two Facebook link buttons.
 * Every button click goes through one handler keyed by object name. Toggles only change local
 * fields and label colors until the back button sends them to the server; only a status 100 reply
 * stores volumes and the block flag and leaves the scene. Link, unlink and logout open yes/no
 * popups whose callbacks send server requests and then change scene or quit.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SimpleJSON;
using UnityEngine;

public class OptionManager : MonoBehaviour 
{
	/// <summary>
	/// Alarm and block flags kept for the life of the screen; UISET_OnOff is their only writer, and
	/// UpDateOptionAndMoveBackFlow and ReqUpDateOption read them when leaving.
	/// </summary>
	private bool isMonAlram;
	private bool isFightingAlram;
	private bool isKakaoMsgBlocked;
	/// <summary>
	/// Found once in Start and used only when sound is switched back on while no music is playing.
	/// </summary>
	private BGSoundController BGController;

	/// <summary>
	/// Each holds the most recently opened popup; opening another overwrites the reference, so a
	/// yes/no callback destroys whichever popup was opened last.
	/// </summary>
	private GameObject msg_pop;
	private GameObject YesNoPop;

	/// <summary>
	/// Keyed by GameObject name, so two tagged buttons with the same name make Dictionary.Add throw
	/// in RegistBtn.
	/// </summary>
	private Dictionary<string , GameObject> BtnObj = new Dictionary<string, GameObject>();

	/// <summary>
	/// Stored key that OnGameServerLogOut deletes before quitting.
	/// </summary>
	private readonly string LoginTypeKey = "LzLopzt";

	private Dictionary<string , GameObject> UIElementDic = new Dictionary<string, GameObject>();

	/// <summary>
	/// The selected side of a toggle gets ON_Active_Color or OFF_Active_Color, and the other side
	/// gets Basic_Color.
	/// </summary>
	public Color ON_Active_Color = new Color(0f , 1f , 0.98823529f , 1f);
	public Color OFF_Active_Color = new Color(1f , 0.32941177f , 0f , 1f);
	public Color Basic_Color = new Color(1f , 1f , 1f , 1f);

	/// <summary>
	/// The disabled slider tint is public and can be set in the inspector; the enabled tint is
	/// fixed in code.
	/// </summary>
	public Color SliderBtnDisAbleColor = new Color(1f, 1f, 1f, 1f);
	private Color SliderBtnAbleColor = new Color(0f, 1f, 1f, 1f);

	private void Start()
	{
		Extensions.SetScreenAndAudioController();

		// When the scene starts with no scene info, it registers itself as the option scene with
		// placeholder data.
		if( SceneManager.GetCurrentSceneInfo() == SCENE_INFO.NONE )
		{
			SceneManager.SetCurrentScene(SCENE_INFO.OPTION, null);
			SceneManager.SetData(SCENE_INFO.OPTION, "testData"); 
		}

		// Must run before SetUI, which reads GPlayer.optSnd.
		GPlayer.LoadOptionData();

		BGController = FindObjectOfType(typeof(BGSoundController)) as BGSoundController;

		// Order matters: RegistBtn and GetUIElementList fill the dictionaries that SetUI and
		// SetSliderEvent index, and a missing key throws KeyNotFoundException.
		RegistBtn();
		GetUIElementList();
		SetUI();
		SetSliderEvent();

		string FaceBookLinkData = Extensions.LoadUserData( "vpdltmqnrtjdrhd" ); // fbid 연동에 대한 정보 가져옴

		// The unlink button stays visible only when a stored link record exists and the login
		// module reports a Facebook session; otherwise the link button stays.
		if( FaceBookLinkData != null &&  LoginMoudle.Instance.isLoginFaceBook() )
		{
			BtnObj["BT_FaceBookSyncOn"].SetActive(false);
		}else{
			BtnObj["BT_FaceBookSyncOFF"].SetActive(false);
		}
	}

	private void RegistBtn()
	{
		GameObject[] btns = GameObject.FindGameObjectsWithTag("bt_element");
		btns.ToList().ForEach( (obj) => 
		{ 
			BtnObj.Add(obj.name, obj);
			UIEventListener.Get(obj).onClick += BtnRunActionOnClick;
		});

		// The hardware back button leaves directly through MoveBackScene, skipping the server
		// update that BT_BackToMain performs.
		AppExitForAndroid.SetOnMainBackBtn( MoveBackScene );

	}

	private void BtnRunActionOnClick(GameObject go)
	{
		string btnKey = go.name;

		// These three buttons skip the press animation; every other button replays its TweenScale
		// from the start, so each of them needs a TweenScale component.
		if(!(
			btnKey.Equals("BT_CSLink") ||
			btnKey.Equals("BT_Coupon") ||
			btnKey.Equals("BT_CopyUserID")
			))
		{
			TweenScale tweenScale = go.GetComponent<TweenScale>();
			tweenScale.Reset();
			tweenScale.enabled = true;
		}

		// Each toggle case passes the current values of the other flags so UISET_OnOff changes one
		// setting; nothing is sent to the server here.
		switch( btnKey )
		{
			case "BT_CheerOFF":
			{
				UISET_OnOff( GPlayer.optSnd.isPlayMusic, isMonAlram, false, isKakaoMsgBlocked );
			}
			break;

			case "BT_CheerON":
			{
				UISET_OnOff( GPlayer.optSnd.isPlayMusic, isMonAlram, true, isKakaoMsgBlocked );
			}
			break;

			case "BT_MonOFF":
			{
				UISET_OnOff( GPlayer.optSnd.isPlayMusic, false, isFightingAlram, isKakaoMsgBlocked );
			}
			break;

			case "BT_MonON":
			{
				UISET_OnOff( GPlayer.optSnd.isPlayMusic, true, isFightingAlram, isKakaoMsgBlocked );
			}
			break;

			case "BT_SoundOFF":
			{
				// Stops everything playing and disables music before repainting the labels as off.
				AudioController.StopAll();
				AudioController.EnableMusic(false);

				UISET_OnOff( false, isMonAlram, isFightingAlram, isKakaoMsgBlocked );
			}
			break;

			case "BT_SoundON":
			{
				// Background music restarts only when no current track is playing, so a track that
				// is already playing is left alone.
				bool isPlaying = false;
				AudioController.EnableMusic(true);
				AudioObject currentAudio = AudioController.GetCurrentMusic();
				if(currentAudio != null)
				{
					isPlaying = AudioController.IsPlaying(currentAudio.audioID);
				}

				if( isPlaying == false )
				{
					BGController.Play();
				}

				UISET_OnOff( true, isMonAlram, isFightingAlram, isKakaoMsgBlocked );
			}
			break;

			case "BT_BackToMain":
			{
				// The scene changes only after the server accepts the update.
				UpDateOptionAndMoveBackFlow();	
			}
			break;

			case "BT_CSLink":
			{
				MoveCSCenter();
			}
			break;
			

			case "BT_LoginOut":
			{
				MoveLgoinOut();
			}
			break;

			case "BT_Coupon":
			{
				PopCouponList();
			}
			break;

			case "BT_FaceBookSyncOn":
			{
				LoginFaceBookQuest();
			}
			break;

			case "BT_FaceBookSyncOFF":
			{
				OffFaceBookQuest();
			}
			break;
		}

	}

	private void OffFaceBookQuest()
	{
		YesNoPop = Extensions.AddChildToParentTypeNGUI("Prefabs/Pops/CommYesNoMsgPop", PopUpSeq.seq_2);

		string msg = null;

		msg = EtcTextManager.GetEtcText(InfoText.LABEL_FACE_BOOK_OFF_SYNC);
		
		YesNoPop.GetComponent<YesNoMsgPop>().SetMsgPop( msg, FaceBookLoginSyncOff_Yes , FaceBookLoginSyncOff_No, SoundNameExtern.click_equip, SoundNameExtern.click_clear);
		
		AppExitForAndroid.SetOnBackPopBtnGameObject( YesNoPop );		
	}

	private void FaceBookLoginSyncOff_Yes()
	{
		WWWForm form = MakeProtocol.MakeData( HttpProtocol.Face_Book_Connect_Off_Req );
		SimpleConnecter.Instance.ReqSeverMsg( HttpProtocol.Face_Book_Connect_Off_Req, OnFaceBookSyncOff, form, true );
	}

	private void OnFaceBookSyncOff(string wwwText)
	{
		JSONNode jsonData = Extensions.GetJSJONData( wwwText );
		int rev_status = Extensions.GetRevStatus( jsonData );

		// Only status 100 acts; any other reply leaves the yes/no popup open.
		if( rev_status == 100 ) // 성공
		{
			DestroyObject( YesNoPop );

			LoginMoudle.Instance.LogoutFaceBook();

			// Deleting the stored record makes Start show the link button next time.
			Extensions.DeleteData( "vpdltmqnrtjdrhd" );

			string msg = EtcTextManager.GetEtcText(InfoText.LABEL_FACE_BOOK_OFF_SYNC_SUCCESS);

			msg_pop = Extensions.AddChildToParentTypeNGUI("Prefabs/Pops/ConfirmPop", PopUpSeq.seq_2, true);
			msg_pop.GetComponent<ConfirmMsgPop>().SetMsgPop( msg, EtcTextManager.GetEtcText( InfoText.LABE_BTN_NAME_CONFIRM ), onFaceBookSyncOffDone );
		}
	}

	private void onFaceBookSyncOffDone()
	{
		DestroyObject( msg_pop );
		// After the user confirms, moves straight to the CI scene.
		MoveSceneCtrl.Instance.MoveDirectScene(SCENE_INFO.CI);
	}

	private void FaceBookLoginSyncOff_No()
	{
		DestroyObject( YesNoPop );
	}

	private void LoginFaceBookQuest()
	{
		YesNoPop = Extensions.AddChildToParentTypeNGUI("Prefabs/Pops/CommYesNoMsgPop", PopUpSeq.seq_2);

		string msg = null;

		if(Application.platform == RuntimePlatform.Android)
		{
			msg = EtcTextManager.GetEtcText(InfoText.LABEL_FACE_BOOK_CONNECT_FOR_IOS);
		}else{
			msg = EtcTextManager.GetEtcText(InfoText.LABEL_FACE_BOOK_CONNECT_FOR_ANDROID);
		}

		YesNoPop.GetComponent<YesNoMsgPop>().SetMsgPop( msg, FaceBookLogin_Yes, FaceBookLogin_No, SoundNameExtern.click_equip, SoundNameExtern.click_clear);
		AppExitForAndroid.SetOnBackPopBtnGameObject( YesNoPop );		
	}

	private void FaceBookLogin_Yes()
	{
		DestroyObject( YesNoPop );
		LoginMoudle.Instance.LoginFaceBook( OnFaceBookLogin );
	}

	private void FaceBookLogin_No()
	{
		DestroyObject( YesNoPop );
	}

	private void OnFaceBookLogin(LoginStatus status)
	{
		if(status == LoginStatus.SIGN_IN_SUCCESS)
		{
			JSONClass jsonData = new JSONClass();
			string fbToken = LoginMoudle.Instance.getLoginModuleFaceBookId();
			// Without an id no request is sent.
			if( fbToken == null ){ return; }

			jsonData.Add( "fbid", fbToken );

			WWWForm form = MakeProtocol.MakeData( HttpProtocol.Face_Book_Connect_Req, jsonData );
			// The reply goes to the string overload of OnFaceBookLogin.
			SimpleConnecter.Instance.ReqSeverMsg( HttpProtocol.Face_Book_Connect_Req, OnFaceBookLogin, form, true );
		}
	}

	private void OnFaceBookLogin(string wwwText)
	{
		JSONNode jsonData = Extensions.GetJSJONData( wwwText );
		int rev_status = Extensions.GetRevStatus( jsonData );

		if( rev_status == 100 ) // 성공
		{
			// Status 100 stores the link record and swaps the two buttons in place without leaving
			// the scene.
			Extensions.SetPopToSetMessage( InfoText.LABEL_FACE_BOOK_SUCCESS_SYNC , MSG_POP_TYPE.info );
			Extensions.SaveUserData(Extensions.fbidSyncSuccess, "vpdltmqnrtjdrhd");
			BtnObj["BT_FaceBookSyncOn"].SetActive(false);
			BtnObj["BT_FaceBookSyncOFF"].SetActive(true);
			
		}else if( rev_status == 101 ) // 기존 계정으로 접속할 때
		{
			// Status 101 carries a nickname that string.Format puts into the localized text;
			// confirming the popup moves to the CI scene.
			string fbName = (string)jsonData["nickname"];

			string nickName_aldreadyExit = string.Format( EtcTextManager.GetEtcText(InfoText.LABEL_FACE_BOOK_SYNC_ACCOUNT_LOGIN), fbName);

			msg_pop = Extensions.AddChildToParentTypeNGUI("Prefabs/Pops/ConfirmPop", PopUpSeq.seq_2, true);
			msg_pop.GetComponent<ConfirmMsgPop>().SetMsgPop( nickName_aldreadyExit, EtcTextManager.GetEtcText( InfoText.LABE_BTN_NAME_CONFIRM ), onFaceBookLoginDone );
			Extensions.SaveUserData(Extensions.fbidSyncSuccess, "vpdltmqnrtjdrhd");
				
		}else if(rev_status == 400) {
			// Status 400 shows a warning, and any other status is ignored.
			Extensions.SetPopToSetMessage(InfoText.CONNECT_ERROR, MSG_POP_TYPE.Warning);
		}
	}

	private void onFaceBookLoginDone()
	{
		DestroyObject( msg_pop );
		MoveSceneCtrl.Instance.MoveDirectScene(SCENE_INFO.CI);
	}

	private void PopCouponList()
	{
		CouponPopManager.Instance.CouponEventListReq();
	}

	private void MoveCSCenter()
	{
		PlugInManager.Instance.CallTypePage(YD_SDK_PageType.ManToManQA, null);
	}

	private void MoveLgoinOut()
	{
		YesNoPop = Extensions.AddChildToParentTypeNGUI("Prefabs/Pops/CommYesNoMsgPop", PopUpSeq.seq_2);
		YesNoPop.GetComponent<YesNoMsgPop>().SetMsgPop( EtcTextManager.GetEtcText(InfoText.LABEL_KAKAO_LOGOUT),  Logout_Yes , Logout_No, SoundNameExtern.click_equip, SoundNameExtern.click_clear);
		AppExitForAndroid.SetOnBackPopBtnGameObject( YesNoPop );
	}

	private void Logout_Yes()
	{
		// Logs out of the login module first; the popup is destroyed right after the request is
		// sent, without waiting for the reply.
		LoginMoudle.Instance.LogOut();

		WWWForm logOutForm = MakeProtocol.MakeData( HttpProtocol.Game_logOut_Req );
		SimpleConnecter.Instance.ReqSeverMsg(HttpProtocol.Game_logOut_Req, OnGameServerLogOut , logOutForm, true);

		DestroyObject( YesNoPop );
	}

	private void Logout_No()
	{
		DestroyObject( YesNoPop );
	}


	private void OnGameServerLogOut( string wwwText )
	{
		// Whatever the reply says, the stored login-type key is deleted and the app quits.
		Extensions.DeleteData( LoginTypeKey );
		Application.Quit();
	}


	private void MoveKakaoUnregister()
	{
		// Uses the large popup variant; both answers only close it.
		YesNoPop = Extensions.AddChildToParentTypeNGUI("Prefabs/Pops/CommYesNoMsgPop_Large", PopUpSeq.seq_2);
		YesNoPop.GetComponent<YesNoMsgPop>().SetMsgPop( EtcTextManager.GetEtcText(InfoText.LABEL_GAME_PLATFORM_UNREGISTER_INFO),  Question_Yes , Question_No, SoundNameExtern.click_equip, SoundNameExtern.click_clear);
		AppExitForAndroid.SetOnBackPopBtnGameObject( YesNoPop );
	}

	private void Question_Yes()
	{
		DestroyObject( YesNoPop );
	}

	private void Question_No()
	{
		DestroyObject( YesNoPop );
	}

	private void RevKakaoUnregister(string wwwText)
	{
		JSONNode jsonData = Extensions.GetJSJONData( wwwText );
		int rev_status = Extensions.GetRevStatus( jsonData );

		// 100 quits the app, 401 shows a logout error, and any other status does nothing.
		if( rev_status == 100 ) // 성공
		{
			Application.Quit();
		}else if(rev_status == 401){
			Extensions.SetPopToSetMessage( EtcTextManager.GetEtcText(InfoText.LABEL_ERROR_LOGOUT) , MSG_POP_TYPE.error );
		}

	}

	private void GetUIElementList()
	{
		// Keyed by object name like BtnObj; duplicate names throw.
		GameObject[] elements = GameObject.FindGameObjectsWithTag("element");

		elements.ToList().ForEach( (obj) => 
		{ 
			UIElementDic.Add( obj.name, obj ); 
		});

	}

	private void SetUI()
	{
		

		// Initial alarm values come from QueryDataManager.optionScendData, and music and block
		// state from GPlayer.
		UISET_OnOff( GPlayer.optSnd.isPlayMusic, QueryDataManager.optionScendData.isMonsterAlram, QueryDataManager.optionScendData.isFightingAlram, GPlayer.messageBlocked );
		UIElementDic["BGM_Slider"].GetComponent<UISlider>().sliderValue = GPlayer.optSnd.BGM_Volume;
		UIElementDic["SE_Slider"].GetComponent<UISlider>().sliderValue = GPlayer.optSnd.SE_Volume;


		UIElementDic["Ver_Info"].GetComponent<UILabel>().text 
		= string.Format( "Ver {0}", DeviceUtil.getAppVersion(GPlatformType.Auto) );

		// 쿠폰 버튼.
		if(!QueryDataManager.optionScendData.onCouponBtn)
		{
			BtnObj["BT_Coupon"].SetActive(false);
		}
	}

	/// <summary>
	/// Stores all four flags, then repaints each label pair; for example _isMonAlram false gives
	/// MonON_Label Basic_Color and MonOFF_Label OFF_Active_Color. The music flag goes into GPlayer
	/// at once, while the others stay local until a successful update.
	/// </summary>
	private void UISET_OnOff( bool _isPlayMusic, bool _isMonAlram, bool _isFightingAlram, bool _isKakaoMsgBlock )
	{
		GPlayer.optSnd.isPlayMusic = _isPlayMusic;
		isMonAlram = _isMonAlram;
		isFightingAlram = _isFightingAlram;
		isKakaoMsgBlocked = _isKakaoMsgBlock;

		if(isMonAlram)
		{
			UIElementDic["MonON_Label"].GetComponent<UILabel>().color = ON_Active_Color;
			UIElementDic["MonOFF_Label"].GetComponent<UILabel>().color = Basic_Color;
		}else{
			UIElementDic["MonON_Label"].GetComponent<UILabel>().color = Basic_Color;
			UIElementDic["MonOFF_Label"].GetComponent<UILabel>().color = OFF_Active_Color;
		}

		if(isFightingAlram)
		{
			UIElementDic["CheerON_Label"].GetComponent<UILabel>().color = ON_Active_Color;
			UIElementDic["CheerOFF_Label"].GetComponent<UILabel>().color = Basic_Color;
		}else{
			UIElementDic["CheerON_Label"].GetComponent<UILabel>().color = Basic_Color;
			UIElementDic["CheerOFF_Label"].GetComponent<UILabel>().color = OFF_Active_Color;
		}

		if(_isPlayMusic)
		{
			UIElementDic["SoundON_Label"].GetComponent<UILabel>().color = ON_Active_Color;
			UIElementDic["SoundOFF_Label"].GetComponent<UILabel>().color = Basic_Color;
			// The sliders accept input only while music is on.
			SetSliderActive( true, "SE_Slider", "SE_Slider_Controller", "SE_Slider_Foreground");
			SetSliderActive( true, "BGM_Slider", "BGM_Slider_Controller", "BGM_Slider_Foreground" );

		}else{
			UIElementDic["SoundON_Label"].GetComponent<UILabel>().color = Basic_Color;
			UIElementDic["SoundOFF_Label"].GetComponent<UILabel>().color = OFF_Active_Color;
			SetSliderActive( false, "SE_Slider", "SE_Slider_Controller", "SE_Slider_Foreground" );
			SetSliderActive( false, "BGM_Slider", "BGM_Slider_Controller", "BGM_Slider_Foreground" );
		}
	}

	private void SetSliderEvent()
	{
		// Assignment replaces any handler already on the slider.
		UIElementDic["BGM_Slider"].GetComponent<UISlider>().onValueChange = BGMSliderValueChange;
		UIElementDic["SE_Slider"].GetComponent<UISlider>().onValueChange = SESliderValueChange;
	}

	private void BGMSliderValueChange(float val)
	{		
		float tempVolume = AudioController.GetCategory("BG").Volume;
		// Changes the live volume at once; the stored volume is written only in ReqUpDateOption,
		// read from the slider.
		AudioController.GetCategory("BG").Volume = val;
	}

	private void SESliderValueChange(float val)
	{
		AudioController.GetCategory("SFX").Volume = val;
	}

	private void VoiceSliderValueChange(float val)
	{

	}

	/// <summary>
	/// Slider 만 단순 On Off 되지 않아 별도의 기능을 따로 만들었음.
	/// </summary>
	/// <param name="isActive"></param>
	/// <param name="SliderKey"></param>
	/// <param name="ControllerKey"></param>
	private void SetSliderActive( bool isActive, string SliderKey , string ControllerKey , string forGround)
	{		
		// Turning off both colliders blocks input on the track and the thumb, and the foreground
		// tint shows the state.
		UIElementDic[SliderKey].collider.enabled = isActive;
		UIElementDic[ControllerKey].collider.enabled = isActive;

		if(isActive)
		{
			UIElementDic[forGround].GetComponent<UISprite>().color = SliderBtnAbleColor;	
		}else{
			UIElementDic[forGround].GetComponent<UISprite>().color = SliderBtnDisAbleColor;	
		}

	}

	private void UpDateOptionAndMoveBackFlow()
	{
		JSONClass jsonData = new JSONClass();

		// Flags are sent as the strings "true" and "false", not as JSON booleans.
		string cheerUIActive = isMonAlram ? "true" : "false";
		string playBattleMsg  = isFightingAlram ? "true" : "false";
		string platform = DeviceUtil.getAppPlatForm().ToString();
		string pushKey = DeviceUtil.GetPushKey();

		jsonData.Add( "ismonappearalarm", cheerUIActive );
		jsonData.Add( "isfightingmsgalarm", playBattleMsg );
		jsonData.Add( "platform", platform );
		jsonData.Add( "pushkey", pushKey );

		WWWForm form = MakeProtocol.MakeData(HttpProtocol.Option_UpDate_Req , jsonData );

		SimpleConnecter.Instance.ReqSeverMsg(HttpProtocol.Option_UpDate_Req, ReqUpDateOption , form , false);
	}

	private void ReqUpDateOption(string wwwText)
	{
		JSONNode jsonData = Extensions.GetJSJONData( wwwText );
		int rev_status = Extensions.GetRevStatus( jsonData );

		if( rev_status == 100 )
		{
			// Volumes are read from the sliders here, so slider moves are stored only when the
			// server accepts the update.
			GPlayer.optSnd.BGM_Volume = UIElementDic["BGM_Slider"].GetComponent<UISlider>().sliderValue;
			GPlayer.optSnd.SE_Volume = UIElementDic["SE_Slider"].GetComponent<UISlider>().sliderValue;

			GPlayer.messageBlocked = isKakaoMsgBlocked;

			// Saves, then reloads so GPlayer matches the stored data before leaving.
			Extensions.SaveOptionData();
			GPlayer.LoadOptionData();

			MoveBackScene();

		}else if(rev_status == 400){
			// Status 400 clears the connecting state and shows a warning; the screen stays open so
			// the user can retry.
			SimpleConnecter.Instance.DestoryConnecting();
			Extensions.SetPopToSetMessage(InfoText.LABEL_NET_ERROR_CODE_400, MSG_POP_TYPE.Warning );
		}
	}

	private void MoveBackScene()
	{		
		// Looks up the scene loader on each call; the cast null selects the List<GameObject>
		// overload.
		BtnSecenLoadManager btnSecenLoadManager = FindObjectOfType(typeof(BtnSecenLoadManager)) as BtnSecenLoadManager;
		btnSecenLoadManager.MoveBackScene((List<GameObject>)null);
	}

}
