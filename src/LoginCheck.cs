/*
 * Runs the login scene's startup chain as a series of server requests, each callback starting the
 * next step: maintenance check, app version check, a terms agreement for Korean-language devices,
 * platform sign-in, server login by UUID (or new registration or account recovery), the game-step
 * fetch, and finally the patch-file check. Start fills the button and UI dictionaries before
 * InitUI reads them, then fires the first request. The results are written to static GPlayer
 * fields (login key, user number, game step). msg_pop, YesNoPop and ArgeeMentPop hold the popups
 * that later callbacks destroy.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using SimpleJSON;

public class LoginCheck : MonoBehaviour
{
    /// <summary>
    /// Patcher whose OnCheckFinsh event reports whether patch files must be downloaded; it is
    /// subscribed and started only in CheckDownLoadFile.
    /// </summary>
    public  AssetBundelPatcher abp;
    /// <summary>
    /// Also receives the tagged buttons and elements found in Start, and is told to show the title
    /// or start downloading once the patch check finishes.
    /// </summary>
    public  AssetBundelPatchManager abpManager;

    public  GameObject AnchorTitle ;
    public  GameObject Anchor_Weapon;

	/// <summary>
	/// Parsed from the first '|' field of the maintenance text and used only to choose the branch
	/// in OnServerMaintenanceFromCDN.
	/// </summary>
	private ServerMaintenanceOpenLevel	openLevel;
	/// <summary>
	/// Holds the most recent message popup; OnComfirmError destroys whatever is stored here, so
	/// each new popup replaces the reference to the previous one.
	/// </summary>
	private GameObject msg_pop;
	/// <summary>
	/// Set only when the version check answers 400, and read when the user confirms the update
	/// popup.
	/// </summary>
	private string storelink;

    //개인약관동의
    private readonly string ArgeeCheckKey   = "ArgeeCheck";
    /// <summary>
    /// Key for the login module type name saved after a successful sign-in; LoginAuto reads it back
    /// on Android to sign in without the buttons.
    /// </summary>
    private readonly string LoginTypeKey    = "LzLopzt";
    /// <summary>
    /// Keyed by GameObject name, so tagged objects need unique names because Dictionary.Add throws
    /// on a duplicate key; the fixed-name lookups elsewhere throw if a name is absent.
    /// </summary>
    private Dictionary<string, GameObject> BtnObj = new Dictionary<string, GameObject>();
    private Dictionary<string, GameObject> UIElementDic = new Dictionary<string, GameObject>();

    /// <summary>
    /// Filled by DataManager.MakeAgreeMentFile; MakeArgeeMentPage reads indexes 0 and 1, so it
    /// needs at least two entries.
    /// </summary>
    private List<AgreeMentFile> AgreeMentFileList = new List<AgreeMentFile>();
    private GameObject ArgeeMentPop;
    private GameObject CheckmarkA;
    private GameObject CheckmarkB;
    private GameObject YesNoPop;

    /// <summary>
    /// Set to true when the matching agree button is pressed and never reset, so both true means
    /// each button was pressed at least once.
    /// </summary>
    private bool isCheckA = false;
    private bool isCheckB = false;

    /// <summary>
    /// RegistBtn and GetUIElementList must run before InitUI, which indexes the dictionaries they
    /// fill; the tag searches only see active objects, so the buttons are hidden after they are
    /// found, not before.
    /// </summary>
    void Start()
    {
        this.SetScreenAndAudioController();
        RegistBtn();
        GetUIElementList();
        InitUI();

		CheckServerMaintenance ();

        AudioController.PlayEx(SoundNameExtern.chapter);

        //스폰서 배너 미리로딩
        FiveRocksPlaceMentManager.Instance.PreLoadAllPlaceMent();
    }

    #region Init
    private void RegistBtn()
    {
        // Unity's tag search returns only active objects, so any login button that is inactive
        // when the scene starts is never registered.
        GameObject[] BtObjArray = GameObject.FindGameObjectsWithTag("bt_element");
        abpManager.RegistBtn(BtObjArray);
        BtObjArray.ToList().ForEach(obj => {
            BtnObj.Add(obj.name, obj);
            // NGUI raises onPress on both press and release; BtnRunAction ignores the release.
            UIEventListener.Get(obj).onPress += BtnRunAction;
        });
    }
    private void GetUIElementList()
    {
        // Elements are stored by name; InitUI later looks up "Anchor_DownFin" here.
        GameObject[] UIArray = GameObject.FindGameObjectsWithTag("element");
        abpManager.GetUIElementList(UIArray);
        UIArray.ToList().ForEach(obj => {
            UIElementDic.Add(obj.name, obj);
        });
    }

    /// <summary>
    /// 서버 점검 여부 체크 
    /// </summary>
	private void CheckServerMaintenance()
	{
		//서버팀에서 cdn에 올려둠 
		SimpleConnecter.Instance.ReqSeverMsgTryReConnect (HttpProtocol.Server_Maintenance_Req, OnServerMaintenanceFromCDN, null, true);
	}

	/// <summary>
	/// 서버 점검 정보 
	/// </summary>
	/// <param name="wwwText">www text</param>
	private void OnServerMaintenanceFromCDN( string wwwText )
	{
		// Expects "level|text". For example, "2|Back soon\\nThanks" gives openLevel
		// (ServerMaintenanceOpenLevel)2 and a two-line message. A missing '|' throws
		// IndexOutOfRangeException, and a non-numeric level throws FormatException.
		string[] split = wwwText.Split ( '|' );

		//오픈레벨 체크 
		openLevel = (ServerMaintenanceOpenLevel)Convert.ToInt32(split[0]);
		GPlayer.ServerMaintenanceInfoText = split[1];
		// The text arrives with a literal backslash-n pair, and this turns each pair into a real
		// line break for the popup.
		GPlayer.ServerMaintenanceInfoText = GPlayer.ServerMaintenanceInfoText.Replace("\\n","\n");
		if ( DevSetting.isONDebug )
		{
			Debug.Log ( "openLevel : " + openLevel + " info_text :" + GPlayer.ServerMaintenanceInfoText );
		}

		//설정에 따른 처리 
		if (openLevel == ServerMaintenanceOpenLevel.All_Close)
		{	//모두에게 서버 점검으로 닫 
			ServerMaintenancePop ();
		}
		else if (openLevel == ServerMaintenanceOpenLevel.All_Open)
		{
			CheckAppReleaseVersion();
		}
		else if (openLevel == ServerMaintenanceOpenLevel.Dev_Only_Open)
		{	//개발자 아이피에 대해서만 오픈 상태이기 때문에 ip 체크 해보자 
			// The server decides from the request whether this client may enter; its answer goes
			// to OnServerMaintenanceIpEnter.
			WWWForm form = MakeProtocol.MakeData(HttpProtocol.Server_Maintenance_Ip_Enter_Req);
			SimpleConnecter.Instance.ReqSeverMsgTryReConnect (HttpProtocol.Server_Maintenance_Ip_Enter_Req, OnServerMaintenanceIpEnter, form, true );
		}
	}

	/// <summary>
	/// 서버 점검 상태에서 개발자 아이 체크 루틴 
	/// </summary>
	/// <param name="wwwText">www text.</param>
	private void OnServerMaintenanceIpEnter( string wwwText )
	{
		var rmJSON = this.GetJSJONData( wwwText );
		int status = this.GetRevStatus(rmJSON);

		// 100 is the success status used by every response handler in this class; any other value
		// is treated as closed for maintenance.
		if ( status == 100 ){
			CheckAppReleaseVersion();
		}
		else{
			ServerMaintenancePop ();
		}
	}

	/// <summary>
	/// 서버 점검 안내 팝업 
	/// </summary>
	private void ServerMaintenancePop()
	{
		// Its only button quits the app, so a maintenance state never continues into the login
		// chain.
		msg_pop 					= this.AddChildToParentTypeNGUI ( "Prefabs/Pops/ConfirmPop", PopUpSeq.seq_2 , true);

		ConfirmMsgPop _popCtrl 		= msg_pop.GetComponent<ConfirmMsgPop>();
		_popCtrl.SetMsgPop( GPlayer.ServerMaintenanceInfoText , EtcTextManager.GetEtcText(InfoText.LABE_BTN_NAME_EXIT), OnCloseServerMaintenancePop );
	}

	/// <summary>
	/// 확인 누르면 앱 종료 시킴 
	/// </summary>
	private void OnCloseServerMaintenancePop()
	{
		Application.Quit();
	}

    /// <summary>
    /// 앱버젼 체크  
    /// </summary>
    private void CheckAppReleaseVersion()
    {
        WWWForm form = MakeProtocol.MakeData(HttpProtocol.AppVerCheck_Req);
        SimpleConnecter.Instance.ReqSeverMsgTryReConnect(HttpProtocol.AppVerCheck_Req, OnCheckAppRelaseVer, form, true);
    }

    /// <summary>
    /// 앱버젼 체크  결과
    /// </summary>
    /// <param name="wwwText">www text.</param>
    private void OnCheckAppRelaseVer(string wwwText)
    {
        var rmJSON = this.GetJSJONData(wwwText);
        int status = this.GetRevStatus(rmJSON);
		// Success stores the review link and moves to the terms step.
		if (status == 100)
        {
			GPlayer.review_link = (string)rmJSON ["data"]["review_link"];
            ArgeeMentCheck();
        }
		else if (status == 400 /* AppVerErr_isDifVer */ )
        {
			// Kept in a field because the confirm callback takes no arguments.
			storelink = (string)rmJSON ["data"]["storelink"];
            //필수 업데이트
            string popTxt = EtcTextManager.GetEtcText(InfoText.LABEL_APP_UPDATE_NEED);
            msg_pop 		 = this.AddChildToParentTypeNGUI("Prefabs/Pops/ConfirmPop", PopUpSeq.seq_2, true);
			msg_pop.GetComponent<ConfirmMsgPop> ().SetMsgPop (popTxt, EtcTextManager.GetEtcText ( InfoText.LABE_BTN_NAME_CONFIRM), OnComfirmAppUpdate  );
        }
        else if (status == 401 /* AppVerErr_InvalidClient */ && DevSetting.isONDebug)
        {
            Debug.Log(status + ": 필요한 정보 누락");
        }
    }

	/// <summary>
	/// 앱 업데이트 확인시에 
	/// </summary>
	private void OnComfirmAppUpdate()
	{
		// Opens the store page; the login chain does not continue after this.
		Application.OpenURL ( storelink );
	}



    #endregion Init


    #region 약관 동의 체크
    /// <summary>
    /// 개인 정보 약관 
    /// </summary>
    private void ArgeeMentCheck()
    {
        //korea check
        string _language = DeviceUtil.GetLanguage();
        // Only the "ko" language goes through the terms agreement; every other language goes
        // straight to LoginAuto.
        if (_language.Equals("ko"))
        {   
            //동의 완료 했는지 체크
            string _getAgreeSave = this.LoadNormalData(ArgeeCheckKey);
            // Null means nothing was ever saved under the key, and any saved value counts as
            // agreement already given.
            if (_getAgreeSave == null)
            {   //약관 동의 화면 보여주기
                LoadArgeemenFileFromLocalData();
            }
           else
            {   //동의 완료 다음 스텝 진행 
                LoginAuto();
            }
        }
        else
        {   //korea 이외는 바로 처리 
            LoginAuto();
        }
    }

    /// <summary>
    /// 로그인 자동 진행  
    /// </summary>
    private void LoginAuto()
    {
        // Only Android auto-signs in from a saved type; other platforms always go through
        // ShowLoginBtn.
        if (Application.platform == RuntimePlatform.Android)
        {   //android는 저장된 로그인 타입으로 자동 로그인
            string _loginType = this.LoadNormalData(LoginTypeKey);
            if (_loginType == null)
            {   //처음으로 로그인 들어온 경우 선택 화면 보여줌
                ShowLoginBtn();
            }
            else
            {   //저장된 로그인 타입으로 자동 로그인 시도 
                // _loginType is the text saved from getLoginMoudleType().ToString(), and the
                // result comes back through the same callback as a button press.
                LoginMoudle.Instance.LoginMoudle_Init(OnBtnLoginInit, _loginType);
            }
        }
        else
        {
            ShowLoginBtn();
        }
    }
    #endregion 약관 동의 체크

    #region LoginProcess

    /// <summary>
    /// ShowLoginBtn
    /// </summary>
    private void ShowLoginBtn()
    {
        // Three outcomes: with the Facebook flag on, only the Facebook button is shown; on
        // Android, only the Google button; on any other platform, no button is shown and the
        // server login starts at once without a platform sign-in.
        if (DevSetting.isUseFaceBookLogin)
        {
            BtnObj["BT_GooglePlusLogin"].SetActive(false);
            BtnObj["BT_FaceBookLogin"].SetActive(true);
        }
        else
        {
            BtnObj["BT_FaceBookLogin"].SetActive(false);
            if (Application.platform == RuntimePlatform.Android)
            {   //android는 구글 플러스 로그인 버튼을 보여줌
                BtnObj["BT_GooglePlusLogin"].SetActive(true);
            }
            else
            {
                BtnObj["BT_GooglePlusLogin"].SetActive(false);
                HideLoginBtn();
                CheckLoginUserId();
            }     
        }
    }

    /// <summary>
    /// BtnLogin
    /// </summary>
    /// <param name="btnName">btnName</param>
    private void BtnLogin( string btnName )
    {
        // BT_GameCenterLogin is dispatched here, although ShowLoginBtn, HideLoginBtn and InitUI
        // never toggle it.
        if (btnName.Equals("BT_GooglePlusLogin"))
        {
            LoginMoudle.Instance.LoginMoudle_Init(OnBtnLoginInit, LoginModuleType.GOOGLE_PLUS);
        }
        else if (btnName.Equals("BT_GameCenterLogin"))
        {
            LoginMoudle.Instance.LoginMoudle_Init(OnBtnLoginInit, LoginModuleType.GAME_CENTER);
        }
        else if (btnName.Equals("BT_FaceBookLogin"))
        {
            LoginMoudle.Instance.LoginMoudle_Init( OnBtnLoginInit , LoginModuleType.FACE_BOOK );
        }
    }

    /// <summary>
    /// OnBtnLoginInit
    /// </summary>
    /// <param name="status">status</param>
    private void OnBtnLoginInit(LoginStatus status)
    {
        // After a successful init, a user who is already signed in skips the sign-in UI; otherwise
        // LoginMoulde_SignIn runs and reports to OnBtnLogin.
        if (status == LoginStatus.INIT_SUCCESS)
        {
            if (LoginMoudle.Instance.isSingIn())
            {   //이미 로그인하여 로그인 상태이다 .. 바로 ! id와 토큰값으로 서버 로그인 시도
                // Saving the type lets the next Android launch sign in automatically through
                // LoginAuto.
                this.SaveNormalData(LoginMoudle.Instance.getLoginMoudleType().ToString(), LoginTypeKey);
                HideLoginBtn();
               CheckLoginUserId();

               // Achievements are set up only on this already-signed-in path, and only when
               // Facebook login is off.
               if (!DevSetting.isUseFaceBookLogin)
               {   //페이스북 쓰지 않을 때만 
                   //업적 연동  
                   LeadBoardWithAchievements.Instance.InitAchievement();
                   LeadBoardWithAchievements.Instance.LoadAchievements();
               }

                if (DevSetting.isONDebug)
                {
                    Debug.Log("USER ID : " + LoginMoudle.Instance.getLoginModule_UserId());
                    Debug.Log("loginModuleType : " + LoginMoudle.Instance.getLoginMoudleType().ToString());
                }
            }
            else
            {
                LoginMoudle.Instance.LoginMoulde_SignIn(OnBtnLogin);
            }
        }
        else
        {
            if (DevSetting.isONDebug)
            {
                Debug.Log("초기화 실패로 인하여 ShowLoginBtn status : " + status);
            }
            // Any status other than INIT_SUCCESS returns the user to button selection.
            ShowLoginBtn();
        }
    }

    /// <summary>
    /// HideLoginBtn
    /// </summary>
    private void HideLoginBtn()
    {
        // Hides only the two platform buttons; BT_TouchScreen and BT_GameCenterLogin are left as
        // they are.
        BtnObj["BT_GooglePlusLogin"].SetActive(false);
        BtnObj["BT_FaceBookLogin"].SetActive(false);
    }


    /// <summary>
    /// OnBtnLogin
    /// </summary>
    /// <param name="status">status</param>
    private void OnBtnLogin(LoginStatus status)
    {
        // Same steps as the signed-in path in OnBtnLoginInit, plus LoginMoulde_Clear and without
        // the achievement setup.
        if (status == LoginStatus.SIGN_IN_SUCCESS)
        {
            this.SaveNormalData(LoginMoudle.Instance.getLoginMoudleType().ToString(), LoginTypeKey);
            HideLoginBtn();
            CheckLoginUserId();
            LoginMoudle.Instance.LoginMoulde_Clear();

            if (DevSetting.isONDebug)
            {
                Debug.Log("USER ID : " + LoginMoudle.Instance.getLoginModule_UserId());
                Debug.Log("loginModuleType : " + LoginMoudle.Instance.getLoginMoudleType().ToString());
            }
        }
        else if (status == LoginStatus.SIGN_IN_CANCLE)
        {
            // Cancel and both failure statuses all end in the same way, with the choice shown
            // again.
            ShowLoginBtn();
            if (DevSetting.isONDebug)
            {
                Debug.Log("LOGIN CANCEL");
            }
        }
        else if (status == LoginStatus.INIT_FAIL)
        {
            ShowLoginBtn();
            if (DevSetting.isONDebug)
            {
                Debug.Log("LOGIN FAIL");
            }
        }
        else if (status == LoginStatus.SIGN_IN_FAIL)
        {
            ShowLoginBtn();
            if (DevSetting.isONDebug)
            {
                Debug.Log("LOGIN SIGN_IN_FAIL");
            }
        }
    }
    #endregion LoginProcess

  #region Argeeme
    /// <summary>
    /// 로컬정보로 약관 페이지를 만듬 
    /// </summary>
    private void LoadArgeemenFileFromLocalData()
    {
      
        // Passed by ref so DataManager can fill or replace the list before the page reads it.
        DataManager.MakeAgreeMentFile(ref AgreeMentFileList);
        MakeArgeeMentPage();
    }

    /// <summary>
    /// 약관 동의 페이지 만들기
    /// </summary>
    private void MakeArgeeMentPage()
    {
        // The label, checkmark and button lookups below find objects by name anywhere in the
        // scene, so they depend on this popup's children being active and uniquely named.
        ArgeeMentPop = this.AddChildToParentTypeNGUI("Prefabs/Pops/AgreementPopup", PopUpSeq.seq_2);
        GameObject Agree_LabelA = GameObject.Find("Agree_LabelA");
        Agree_LabelA.GetComponent<UILabel>().text = AgreeMentFileList[0].termText;

        GameObject Agree_LabelB = GameObject.Find("Agree_LabelB");
        Agree_LabelB.GetComponent<UILabel>().text = AgreeMentFileList[1].termText;

        CheckmarkA = GameObject.Find("CheckmarkA");
        CheckmarkB = GameObject.Find("CheckmarkB");

        // Both checkmarks start hidden and each is shown only when its agree button is pressed.
        CheckmarkA.SetActive(false);
        CheckmarkB.SetActive(false);

        GameObject BT_AgreeA = GameObject.Find("BT_AgreeA");
        GameObject BT_AgreeB = GameObject.Find("BT_AgreeB");
        // Uses the same handler as the scene buttons, which tells them apart by GameObject name.
        UIEventListener.Get(BT_AgreeA).onPress += BtnRunAction;
        UIEventListener.Get(BT_AgreeB).onPress += BtnRunAction;
    }
    #endregion Argeeme

    /// <summary>
    /// LoginUserId 체크  
    /// </summary>
    private void CheckLoginUserId()
    {
        if (DevSetting.isONDebug)
        {
            Debug.Log("기존 LoginUserId 체크 ");
            Debug.Log("facebook id = " + LoginMoudle.Instance.getLoginModuleFaceBookId());
        }
        WWWForm form = MakeProtocol.MakeData(HttpProtocol.Login_UUID);
        // The reply decides between an existing user, account recovery and new registration in
        // OnCheckLoginUserId.
        SimpleConnecter.Instance.ReqSeverMsgTryReConnect(HttpProtocol.Login_UUID, OnCheckLoginUserId, form, true);
    }

    /// <summary>
    /// Login_UUID 기존 입력자 로그인 결과 
    /// </summary>
    /// <param name="wwwText">www text.</param>
    private void OnCheckLoginUserId(string wwwText)
    {
      
        var rmJSON = this.GetJSJONData(wwwText);
        int status = this.GetRevStatus(rmJSON);
        // 100 means the user exists, 401 means no user was found and recovery is offered, and any
        // other status falls through to new registration.
        if (status == 100)
        {
            if (DevSetting.isONDebug)
            {
                Debug.Log("기존 LoginUserId 잇음! ");
            }

            // With the CLIENT_ONNY server type, fixed values replace the response fields, so the
            // response data is not read.
            if (DevSetting.serverType == ServerType.CLIENT_ONNY)
            {
                GPlayer.LoginKey = "testloginkeykeykey";
                GPlayer.UserNo = 608;
            }
            else
            {
                GPlayer.LoginKey = (string)rmJSON["data"]["loginkey"];
                GPlayer.UserNo = rmJSON["data"]["userNo"].AsInt;
            }

            //성공이나 game Center 이면 게임 센터 로그인 호출 ...
            if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
				LoginMoudle.Instance.LoginGameCenter( this.OnLoginGameCenter );
            }
            else
            {   //game start step 체크 . 
				CheckStartStep ();
            }
        }
        else if (status == 401 /* FAIL_USER_NOT_FOUND */)
        {   //로그인 하려는데 유저 정보가 없어 
            QuestionRecoverAccount();
        }
        else
        {   //실패  .. 게임 센터는 신규 가입 요청 . 
            NewUserRegistReq();
        }
    }

    /// <summary>
    /// 신규 가입 요청 
    /// </summary>
    private void NewUserRegistReq()
    {
        if (DevSetting.isONDebug)
        {
            Debug.Log("신규 가입 요청. ");
        }
        //[2.입력받은 정보로 회원 신규가입 요청 json (ANDROID Folder 참조 )] 
        JSONClass loginInfo = new JSONClass();
        // recommid is sent as the literal four-letter string "null", not a JSON null.
        loginInfo.Add("id", GPlayer.getPlayerLoginID());
        loginInfo.Add("recommid", "null");

        WWWForm form = MakeProtocol.MakeData(HttpProtocol.Login_New_User_Regist_Req, loginInfo);
        SimpleConnecter.Instance.ReqSeverMsgTryReConnect(HttpProtocol.Login_New_User_Regist_Req, OnLoginNewUserRegist, form, true);
    }

    /// <summary>
    /// OnLoginNewUserRegist 결과
    /// </summary>
    /// <param name="wwwText">www text.</param>
    private void OnLoginNewUserRegist(string wwwText)
    {
        var rmJSON = this.GetJSJONData(wwwText);
        int status = this.GetRevStatus(rmJSON);
        if (status == 100)
        {
            if (DevSetting.serverType == ServerType.CLIENT_ONNY)
            {
                GPlayer.LoginKey = "testloginkeykeykey";
                GPlayer.UserNo = 608;
            }
            else
            {
                GPlayer.LoginKey = (string)rmJSON["data"]["loginkey"];  //각 종 요청시에 필요한 재료
                GPlayer.UserNo = rmJSON["data"]["userNo"].AsInt;
            }

            //새로로그인 한 상태 다시 로그이 
            WWWForm form = MakeProtocol.MakeData(HttpProtocol.Login_UUID);
            SimpleConnecter.Instance.ReqSeverMsgTryReConnect(HttpProtocol.Login_UUID, RevNewUserLogin, form, true);
        }
        else
        {
            msg_pop = this.AddChildToParentTypeNGUI("Prefabs/Pops/MsgPopupWindow", PopUpSeq.seq_2, true);
            // Statuses 400 to 404 map to their own messages; the OK button goes to OnComfirmError,
            // which destroys the popup stored in msg_pop.
            if (status ==  400 /* FAIL_DUPLICATE_ID */)
            {
                msg_pop.GetComponent<MsgPop>().setMessageNotAutoDel(EtcTextManager.GetEtcText(InfoText.LABEL_SAME_ID_EXIST), OnComfirmError, MSG_POP_TYPE.Warning);
            }
            else if (status == 401 /* FAIL_WRONG_PWD */)
            {
                msg_pop.GetComponent<MsgPop>().setMessageNotAutoDel(EtcTextManager.GetEtcText(InfoText.LABEL_NOT_CORRECT_PASSWORD), OnComfirmError, MSG_POP_TYPE.Warning);
            }
            else if (status == 402 /* FAIL_ID_MDN_INVALID_USED */)
            {
                msg_pop.GetComponent<MsgPop>().setMessageNotAutoDel(EtcTextManager.GetEtcText(InfoText.LABEL_ID_ERROR), OnComfirmError, MSG_POP_TYPE.Warning);
            }
            else if (status == 403 /* FAIL_RECOMM_INVALID_USER */)
            {
                msg_pop.GetComponent<MsgPop>().setMessageNotAutoDel(EtcTextManager.GetEtcText(InfoText.LABEL_RECOMM_ID_ERROR), OnComfirmError, MSG_POP_TYPE.Warning);
            }
            else if (status == 404 /* FAIL_UUID_NO_PARAM */)
            {
                msg_pop.GetComponent<MsgPop>().setMessageNotAutoDel("uuid error : " + status + " ", OnComfirmError, MSG_POP_TYPE.Warning);
            }
        }
    }
    /// <summary>
    /// 새로 가입자 로그인 응답 
    /// </summary>
    /// <param name="wwwText">www text.</param>
    private void RevNewUserLogin(string wwwText)
    {
        var rmJSON = this.GetJSJONData(wwwText);
        int status = this.GetRevStatus(rmJSON);
        // Same platform split as OnCheckLoginUserId: iPhone goes through Game Center first, and
        // other platforms go straight to the step check.
        if (status == 100)
        {
            //테스트를 위해 .... 
            if (DevSetting.serverType == ServerType.CLIENT_ONNY)
            {
                GPlayer.LoginKey = "testloginkeykeykey";
            }
            else
            {
                GPlayer.LoginKey = (string)rmJSON["data"]["loginkey"];
            }

            //게임 센터라면  게임센터 로그인 시도
            if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                LoginMoudle.Instance.LoginGameCenter( this.OnLoginGameCenter );
            }
            else
            {   //안드로이드만 StartStep체 
                this.CheckStartStep();
            }
        }
        else if (status == 400)
        {
            msg_pop = this.AddChildToParentTypeNGUI("Prefabs/Pops/MsgPopupWindow", PopUpSeq.seq_2, true);
            msg_pop.GetComponent<MsgPop>().setMessageNotAutoDel("uuid error 400" ,  OnComfirmError,  MSG_POP_TYPE.Warning );

        }
    }

    /// <summary>
    /// The status is ignored, so a failed Game Center login still continues to CheckStartStep.
    /// </summary>
    private void OnLoginGameCenter( LoginStatus status  )
    {
        CheckStartStep ();
    }

    #region 계정 복구  
    private void QuestionRecoverAccount()
    {
        // Yes asks the server to recover the account and No just closes the popup; the popup is
        // also registered with AppExitForAndroid for the back button.
        YesNoPop = this.AddChildToParentTypeNGUI("Prefabs/Pops/CommYesNoMsgPop", PopUpSeq.seq_2);
        YesNoPop.GetComponent<YesNoMsgPop>().SetMsgPop(EtcTextManager.GetEtcText(InfoText.LABEL_RECOVER_ACCOUNT), Question_Yes, Question_No, SoundNameExtern.click_equip, SoundNameExtern.click_clear);
        AppExitForAndroid.SetOnBackPopBtnGameObject(YesNoPop);
    }

    private void Question_Yes()
    {
        WWWForm form = MakeProtocol.MakeData(HttpProtocol.Recover_Account_Req);
        SimpleConnecter.Instance.ReqSeverMsg(HttpProtocol.Recover_Account_Req, OnRecoverAccount, form, true); //유저 정보 받기 
    }

    private void Question_No()
    {
        DestroyObject(YesNoPop);
    }

    private void OnCloseUnregister()
    {
        Application.Quit();
    }

    /// <summary>
    /// OnRecoverAccount 서버 응답 정보 계정 복구  
    /// </summary>
    /// <param name="wwwText">www text.</param>
    private void OnRecoverAccount(string wwwText)
    {
        var rmJSON = this.GetJSJONData(wwwText);
        int status = this.GetRevStatus(rmJSON);
        // On success the question closes and an auto-deleting notice moves to the CI scene; on 400
        // the error notice asks the question again, so this repeats until recovery succeeds or the
        // user answers No.
        if (status == 100)
        {
            DestroyObject(YesNoPop);

            //회수 완료 
            GameObject DestroyMsgPannel = this.AddChildToParentTypeNGUI("Prefabs/Pops/MsgPopupWindow", PopUpSeq.seq_2, true);
            DestroyMsgPannel.GetComponent<MsgPop>().setMessageAutoDel(EtcTextManager.GetEtcText(InfoText.LABEL_RECOVER_DONE), OnCloseRecoverAccount, MSG_POP_TYPE.info);
        }
        else if (status == 400 /* FAIL_NFOUND_USER */)
        {
            DestroyObject(YesNoPop);

            GameObject msg_pop_ = this.AddChildToParentTypeNGUI("Prefabs/Pops/MsgPopupWindow", PopUpSeq.seq_2, true);
            msg_pop_.GetComponent<MsgPop>().setMessageAutoDel(EtcTextManager.GetEtcText(InfoText.LABEL_RECOVER_ERROR), OnErrorCloseRecoverAccount, MSG_POP_TYPE.info);
        }
    }

    private void OnErrorCloseRecoverAccount()
    {
        QuestionRecoverAccount();   //실패시 다시 물어봄 
    }

    private void OnCloseRecoverAccount()
    {
       
        // Goes directly to the CI scene instead of continuing this login chain.
        MoveSceneCtrl.Instance.MoveDirectScene(SCENE_INFO.CI);
    }
    #endregion 계정 복구  

    #region 진행 단계 체크 
    /// <summary>
    /// 진행 단계 체크 
    /// </summary>
    private void CheckStartStep()
    {
      
        if (DevSetting.isONDebug)
        {
            Debug.Log("진행 상태 체크 ! ");
        }
        WWWForm form = MakeProtocol.MakeData(HttpProtocol.GameStepInfoGet_Req);
        SimpleConnecter.Instance.ReqSeverMsgTryReConnect(HttpProtocol.GameStepInfoGet_Req, OnGetGameStepInfo, form, true);
    }

    /// <summary>
    /// OnGetGameStepInfo
    /// </summary>
    /// <param name="wwwText">www text.</param>
    private void OnGetGameStepInfo(string wwwText)
    {
        var rmJSON = this.GetJSJONData(wwwText);
        int status = this.GetRevStatus(rmJSON);
        if (status == 100)
        {
            int gamestep;
            // CLIENT_ONNY forces step 0. The cast that follows has no range check, so a server
            // number with no named GameStartStep still becomes an enum value.
            if (DevSetting.serverType == ServerType.CLIENT_ONNY)
            {
                gamestep = 0;   //new 
            }
            else
            {
                gamestep = rmJSON["data"]["gamestep"].AsInt;
            }
            GameStartStep nowStep = (GameStartStep)gamestep;
            GPlayer.gameStarStep = nowStep; 
            if (DevSetting.isONDebug)
            {
                Debug.Log("OnGetGameStepInfo GPlayer.gameStarStep : " + GPlayer.gameStarStep);
            }
            CheckDownLoadFile();
        }
    }

    #endregion 진행 단계 체크 

    #region 파일 패치 체크 
    /// <summary>
    /// 받을게 있는지 체크 해서 받는지 말지 절정  
    /// </summary>
    private void CheckDownLoadFile()
    {
        if (DevSetting.isONDebug)
        {
            Debug.Log("다운 받을 파일 있는지 체크 .. ! ");
        }
        // The handler is subscribed before CheckOnlyPatchFileList runs so it is already attached
        // if the event is raised during that call.
        abp.OnCheckFinsh += OnCheckDownLoadFinsh;
        abp.CheckOnlyPatchFileList();
    }

    private void OnCheckDownLoadFinsh(PatchState _state)
    {
        // Only these two states lead anywhere: no patch shows the title, and patch needed starts
        // the download through abpManager.
        if (_state == PatchState.PatchFileNotNeed)
        {
            if (DevSetting.isONDebug)
            {
                Debug.Log("다운 받을 파일 없음.");
            }
            abpManager.ActiveTitle();
        }
        else if (_state == PatchState.PatchFileDownLoadNeed)
        {
            //받을게 있다 ... 
            if (DevSetting.isONDebug)
            {
                Debug.Log("파일 다운로드 하기.");
            }
            abpManager.StartDownLoad();
        }
    }
    #endregion 파일 패치 체크 

    #region BTN_EVENT
  

	/// <summary>
	/// Hides the login and touch buttons, the download-finished anchor and both anchors; every name
	/// used here must exist in the dictionaries filled in Start.
	/// </summary>
	private void InitUI()
    {
        BtnObj["BT_GooglePlusLogin"].SetActive(false);
        BtnObj["BT_FaceBookLogin"].SetActive(false);
        BtnObj["BT_TouchScreen"].SetActive(false);

        UIElementDic["Anchor_DownFin"].SetActive(false);

        AnchorTitle.SetActive(false);
        Anchor_Weapon.SetActive(false);
    }

    /// <summary>
    /// BtnRunAction
    /// </summary>
    /// <param name="go">go</param>
    /// <param name="isPress">isPress</param>
    private void BtnRunAction(GameObject go, bool isPress)
    {
        // Acting only on the press, not the release, gives one action per tap.
        if (!isPress) { return; }

        if (go.name.Equals("BT_GooglePlusLogin") || go.name.Equals("BT_GameCenterLogin") || go.name.Equals("BT_FaceBookLogin"))
        {
           BtnLogin(go.name);
        }
        else if (go.name.Equals("BT_AgreeA"))
        {   //눌러졌으니까 . 
            // Pressing only sets the flag, so a term cannot be un-agreed once checked.
            isCheckA = true;
            CheckmarkA.SetActive(true);
            MoveLoginState();
        }
        else if (go.name.Equals("BT_AgreeB"))
        {   //눌러졌으니까 . 
            isCheckB = true;
            CheckmarkB.SetActive(true);
            MoveLoginState();
        }
    }

    ///두개 다 눌러졌다면 .. 상태 저장 하고 로그인으로 .
    private void MoveLoginState()
    {
        // Both flags are required and their order does not matter; pressing A then B triggers on
        // B, and extra presses after that run this again.
        if (isCheckA && isCheckB)
        {   //약관동의 팝업 업에고 
            DestroyObject(ArgeeMentPop);
            // Arguments are value first, key second, the same as the login type save.
            this.SaveNormalData("ArgeeDone", ArgeeCheckKey);
            ShowLoginBtn();
        }
    }

    private void OnComfirmError()
    {
        // Closes the popup stored in msg_pop, which is the latest popup assigned to it.
        DestroyObject(msg_pop);
    }
    #endregion BTN_EVENT
}
