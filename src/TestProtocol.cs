/*
 * Provides a debug panel of buttons, each of which builds a JSON request for one server command,
 * encrypts it, posts it to a test endpoint and shows both the sent payload and the decoded reply.
 * OnGUI lays out six fixed-width columns of buttons, two scrolling text panes and a bottom toggle
 * bar. A pressed button fills the JSONClass that OnGUI creates for that call and passes it, with
 * its HttpProtocol value, to TestSendData. TestSendData wraps the data under a numeric cmd,
 * encrypts it into a form field and sends it through SimpleConnecter with ReqMoveScene as the
 * callback. ReqMoveScene writes the decoded reply into resultDataLog, which the next repaint
 * displays, and isLocalPC picks the target protocol for every later send.
 */
using System;
using System.IO;
using System.Text;

using SimpleJSON;

using UnityEngine;

/// <summary>
/// ExecuteInEditMode makes Unity call OnGUI in the editor as well as in play mode, so the panel
/// draws even when the game is not running.
/// </summary>
[ExecuteInEditMode]
public class TestProtocol : MonoBehaviour {

    /// <summary>
    /// Height and width of each button column's layout area; the bottom toggle bar is also placed
    /// from height, at y = height + 40.
    /// </summary>
    public int height = 1000;
	public int width = 200;
	/// <summary>
	/// When true, requests go out as HttpProtocol.Test_Req_Local_PC, otherwise as Test_Req_IDC; the
	/// bottom bar's button flips it at runtime.
	/// </summary>
	public bool isLocalPC;
	
	/// <summary>
	/// Styles assigned in the inspector: MyGuiStyle for the command buttons, MyGuiStyle_Bottom for
	/// the target toggle, ResultViewer for the two log boxes; MyGuiStyle_etcBtn is not referenced
	/// in this file.
	/// </summary>
	public GUIStyle MyGuiStyle			= null;
	public GUIStyle MyGuiStyle_Bottom	= null;
    public GUIStyle MyGuiStyle_etcBtn	= null;
    public GUIStyle ResultViewer		= null;
	
	/// <summary>
	/// Scroll offsets must be kept in fields because BeginScrollView returns the updated offset
	/// each frame; a local would snap the pane back to the top on every repaint.
	/// </summary>
	Vector2 scrollSendData   = Vector2.zero;
	Vector2 scrollResultData = Vector2.zero;
	
	/// <summary>
	/// Text shown in the two log panes; they keep their initial labels until the first send
	/// (sendDataLog) and the first reply (resultDataLog).
	/// </summary>
	string sendDataLog	  = "보낸데이타";
	string resultDataLog  = "결과데이타";
	
    /// <summary>
    /// Set to the last command passed to TestSendData, just before the request is issued.
    /// </summary>
    HttpProtocol curcmd;
    void Start()
    {
    }
	
    /// <summary>
    /// Unity may call OnGUI several times per frame (layout, repaint, input events), so everything
    /// here is rebuilt on each call; only a button whose GUILayout.Button returns true for the
    /// current event adds fields to jdata and triggers a send.
    /// </summary>
    void OnGUI()
    {
        // Starting x and y of the first column; mX is then advanced by width + 10 before each
        // later column.
        int mX   = 10;   // x 좌표.
        int mY   = 10;   // y 좌표.

        // 기본 데이터.
        JSONClass jdata = new JSONClass();
        // These device values are read on every OnGUI call, whether or not a button is pressed, so
        // each request reflects the device state at the moment of the click.
        string sAppVer       = DeviceUtil.getAppTermVer();
        string sAppPlatform  = string.Format("{0}", DeviceUtil.getAppPlatForm());
        string sPushKey      = DeviceUtil.GetPushKey();

        string sDeviceModel  = DeviceUtil.GetDeviceModel();

        string sOSver        = DeviceUtil.GetOsVer();
        // sTermVer (getAppVersion with GPlatformType.Auto) feeds only the version check's "appver"
        // field, while the login, registration and terms requests send sAppVer under "termver".
        string sTermVer      = DeviceUtil.getAppVersion(GPlatformType.Auto);
        string sCountryCode  = DeviceUtil.GetCountryCode();
        string sMarketType   = string.Format("{0}", DeviceUtil.GetMarkettype());
        string sPWlostID     = DeviceUtil.GetPasswordLostId();
        // 필드별 기본 데이터.
        string agreementkey         = "LOGIN_KEY_PLACEHOLDER";
        string sNewID               = "tester1";
        string sNewPW               = "1111";
		string sNewNickName			= "당황하지않고빡!!";
		string sCloudUUID			= "2106-5018-6483-7467-9";
		string sUUID				= "00000000-44b4-e9e9-ffff-ffffbffeefbe";
		// The character type index is formatted to the string "20000", as are all numeric fields
		// here, because every value in these payloads is added as a string.
		string sCharTypeidx		    = string.Format("{0}", 20000);

        // First column: its area is (10, 10, width, height); with the default width 200 the later
        // columns start at x = 220, 430, 640, 850 and 1060.
        GUILayout.BeginArea(new Rect(mX, mY, width, height));

        // Each button block follows the same pattern: on click, add that command's fields to the
        // shared jdata, then call TestSendData with the matching HttpProtocol value.
        if (GUILayout.Button("[ 300] 버전체크", MyGuiStyle)) {

			// The version check is the only request that sends the device model, OS version,
			// market, country and platform without a login key.
			jdata.Add("appver",		sTermVer);
			jdata.Add("devicemodel",sDeviceModel);
            jdata.Add("osver",      sOSver);
            jdata.Add("markettype", sMarketType);
            jdata.Add("countrycode",sCountryCode);
            jdata.Add("platform",   sAppPlatform);

            TestSendData(jdata, HttpProtocol.AppVerCheck_Req);
		}

        if (GUILayout.Button("[3001] 진행 사항 정보 요청.", MyGuiStyle))
        {
            jdata.Add("uuid", sUUID);

            // 프로토콜 전송.
            TestSendData(jdata, HttpProtocol.GameStepInfoGet_Req);
        }

        if (GUILayout.Button("[3010] 진행 사항 업데이트 요청.", MyGuiStyle))
        {            
			jdata.Add("loginkey",	agreementkey);
            jdata.Add("gamestep",   "4");

            // 프로토콜 전송.
            TestSendData(jdata, HttpProtocol.GameStepUpdate_Req);
        }
		
		if(GUILayout.Button("[ 608] uuid로 로그인 요청..", MyGuiStyle)){

            // The uuid login sends both the fixed sUUID and the sCloudUUID value as "loginuuid",
            // plus the device platform, version, market and push key.
            jdata.Add("uuid",		sUUID);
            jdata.Add("loginuuid",	sCloudUUID);
            jdata.Add("platform",   sAppPlatform);
            jdata.Add("termver",    sAppVer);            
            jdata.Add("markettype", sMarketType);
            jdata.Add("pushkey",    sPushKey);
			TestSendData(jdata, HttpProtocol.Login_UUID);
		}
		
		if(GUILayout.Button("[ 603] 신규 가입요청", MyGuiStyle)){
			jdata.Add("id",			sNewID);
			jdata.Add("password",	sNewPW);
			jdata.Add("devicemodel",sDeviceModel);
            jdata.Add("platform",   sAppPlatform);
            jdata.Add("pushkey",    sPushKey);
            jdata.Add("termver",    sAppVer);            
			jdata.Add("markettype", sMarketType);
            jdata.Add("countrycode",sCountryCode);
			jdata.Add("loginuuid",	sCloudUUID);
            jdata.Add("uuid",       sUUID);
			
			// recommid is still added when it has no value, so the key is always present in the
			// registration payload with an empty string.
			string recommID = string.Empty;
			jdata.Add("recommid", recommID);
			
			TestSendData(jdata, HttpProtocol.Login_New_User_Regist_Req);
		}
		
		if(GUILayout.Button("[ 602] 기존 로그인  ", MyGuiStyle)){
			// Continuing login sends exactly the same fields as new registration (603) except
			// recommid; only the command value differs.
			jdata.Add("id",			sNewID);
			jdata.Add("password",	sNewPW);
			jdata.Add("devicemodel",sDeviceModel);
            jdata.Add("platform",   sAppPlatform);
            jdata.Add("pushkey",    sPushKey);
            jdata.Add("termver",    sAppVer);            
			jdata.Add("markettype", sMarketType);
            jdata.Add("countrycode",sCountryCode);
			jdata.Add("loginuuid",	sCloudUUID);
            jdata.Add("uuid",       sUUID);
			
			TestSendData(jdata, HttpProtocol.Login_Continue_Game_Req);
		}
		
		if(GUILayout.Button("[ 604] 닉네임/캐릭터 생성요청", MyGuiStyle)){
			// Requests from here on authenticate with the same agreementkey value under "loginkey"
			// rather than with id and password.
			jdata.Add("loginkey", agreementkey);
			jdata.Add("nickname", sNewNickName);
			jdata.Add("selectcharidx", sCharTypeidx);

			TestSendData(jdata, HttpProtocol.Login_Nick_Char_Sel_Make_Req);
		}
		
		if(GUILayout.Button("[ 801] 메인로비 정보 요청 ", MyGuiStyle)){
            jdata.Add("loginkey", agreementkey);
			TestSendData(jdata, HttpProtocol.LobbyScene_Req);
		}
        
        if(GUILayout.Button("[ 802] 대표무기 및 세트 변경 ", MyGuiStyle)){
            // The representative weapon key is formatted to "199" and sent with active set number
            // "1".
            string edWC = string.Format("{0}", 199);
            jdata.Add("loginkey", agreementkey);
            jdata.Add("activesetnum", "1");
            jdata.Add("acewepkey", edWC);
			TestSendData(jdata, HttpProtocol.LobbyAceAndSetChange);
		}
		
		if(GUILayout.Button("[ 804] 소울 포션 사용 요청", MyGuiStyle)){
            jdata.Add("loginkey", agreementkey);
			TestSendData(jdata, HttpProtocol.Soul_Potion_Use_Req);
		}
		
		if(GUILayout.Button("[ 803] 스테미너 포션 사용 요청", MyGuiStyle)){
            jdata.Add("loginkey", agreementkey);
			TestSendData(jdata, HttpProtocol.Stamina_Potion_Use_Req);
		}
		
		
		//==================================================================================
		//==================================================================================
		if(GUILayout.Button("[1201] 뽑기 씬 정보 요청", MyGuiStyle)){
            jdata.Add("loginkey", agreementkey);
			TestSendData(jdata, HttpProtocol.Gacha_Scene_Req);
		}
		
		if(GUILayout.Button("[1202] 1회 뽑기 요청", MyGuiStyle)){
			// gachatype 0 is sent as the string "0"; the 11-pull and material-point requests carry
			// no type field.
			string gacha_type = string.Format("{0}",0);
			jdata.Add("loginkey",		agreementkey);
			jdata.Add("gachatype",		gacha_type);
			TestSendData(jdata, HttpProtocol.Gacha_One_Req);
		}
		
		if(GUILayout.Button("[1203] 11회 연속뽑기요청", MyGuiStyle)){
            jdata.Add("loginkey",		agreementkey);
			TestSendData(jdata, HttpProtocol.Gacha_11_Req);
		}
        
        if(GUILayout.Button("[1204] 재료포인트 뽑기요청", MyGuiStyle)){
            jdata.Add("loginkey",       agreementkey);
			TestSendData(jdata, HttpProtocol.Gacha_Stuff_Req);
		}
		
		//==================================================================================
		//==================================================================================
		if(GUILayout.Button("[1101] 강화합성/판매 씬정보 요청", MyGuiStyle)){
            jdata.Add("loginkey",		agreementkey);
			TestSendData(jdata, HttpProtocol.Upgrade_Scene_Req);
		}
        
        if(GUILayout.Button("[1102] 강화 합성 요청", MyGuiStyle)){
			// Max_Item_Num drives both the "stuffwepcnt" count and the loop below, so the count
			// field always matches the number of list entries built.
			const int Max_Item_Num = 2;
			string strBaseEquipWC     = string.Format("{0}", 1084);
			string strBaseEquipWCIdx = string.Format("{0}", 741003);
			string strMatCount		= string.Format("{0}", Max_Item_Num);
            jdata.Add("loginkey", agreementkey);
			jdata.Add("basewepkey", strBaseEquipWC);
			jdata.Add("basewepidx", strBaseEquipWCIdx);
			jdata.Add("stuffwepcnt",strMatCount);
			// Assigning through jdata["stuffweplist"][i][...] makes SimpleJSON create the nested
			// array and its objects on first use, producing stuffweplist as a list of {wepkey,
			// wepidx} objects.
			for (int i = 0; i < Max_Item_Num;++i){
                // (i+1) == 1 holds only for i = 0, so the first material is 1089/721006 and the
                // second is 1091/721007.
                jdata["stuffweplist"][i]["wepkey"] = (((i+1) == 1) ? "1089":"1091");
                jdata["stuffweplist"][i]["wepidx"] = (((i+1) == 1) ? "721006":"721007");
            }
			// 프로토콜 전송.
			TestSendData(jdata, HttpProtocol.Upgrade_Item_req);
		}
		
		if(GUILayout.Button("[1103] 판매 요청", MyGuiStyle)){
			// As with the upgrade request, one constant sets both "sellwepcnt" and the number of
			// entries in sellweplist.
			const int Max_Sell_Count = 2;
			string strSellCount = string.Format("{0}", Max_Sell_Count);
            jdata.Add("loginkey", agreementkey);
			jdata.Add("sellwepcnt", strSellCount);
			for (int i = 0; i < Max_Sell_Count;++i){
                // i = 0 sells weapon 1093 at index 711004 and i = 1 sells 1092 at index 752003.
                jdata["sellweplist"][i]["wepkey"] = (((i+1) == 1) ? "1093":"1092");
                jdata["sellweplist"][i]["wepidx"] = (((i+1) == 1) ? "711004":"752003");
            }
			// 프로토콜 전송.
			TestSendData(jdata, HttpProtocol.Item_Sell_Req);
		}
		
		//==================================================================================
		//==================================================================================
		if(GUILayout.Button("[1001] 장비편집씬정보요청", MyGuiStyle)){
            jdata.Add("loginkey", agreementkey);
			// 프로토콜 전송.
			TestSendData(jdata, HttpProtocol.InvenScene_Req);
		}
		
		if(GUILayout.Button("[1002] 세트정보업데이트요청", MyGuiStyle)){
			// Active set 3 and spirit index 150001 go out as strings alongside the nine-slot
			// layout below.
			string aSet = string.Format("{0}", 3);
			string eqSpr = string.Format("{0}", 150001);
			jdata.Add("loginkey", agreementkey);
			jdata.Add("activesetnum", aSet);
			jdata.Add("equipspiriteidx", eqSpr);

			string setWC = "1084";
			string setWCIdx = "741003";
			// Nine entries describe three sets of three slots; index i maps to set i/3 + 1 and
			// slot i%3 + 1, e.g. i = 0 is set 1 slot 1, i = 4 is set 2 slot 2 and i = 8 is set 3
			// slot 3.
			for (int i = 0; i < 9; ++i) {
				jdata["wepsetlist"][i]["setnum"] = string.Format("{0}", (i/3)+1);
				jdata["wepsetlist"][i]["slotnum"] = string.Format("{0}", (i%3)+1);
				// Only i = 1 (set 1, slot 2) is flagged as ace and given a real weapon key and
				// index; every other slot gets "false" and "0".
				jdata["wepsetlist"][i]["isace"] = ((i == 1) ? "true":"false");
				jdata["wepsetlist"][i]["wepidx"] = ((i == 1) ? setWCIdx:"0");
				jdata["wepsetlist"][i]["wepkey"] = ((i == 1) ? setWC:"0");
			}

			// 프로토콜 전송.
			TestSendData(jdata, HttpProtocol.Inven_Edit_Update_Req);
		}
		GUILayout.EndArea();
		// Closes the first column and shifts x by one column width plus a 10-pixel gap before
		// opening the next area.
		mX += width + 10;
		GUILayout.BeginArea(new Rect(mX, mY, width, height));
		//==================================================================================
		//==================================================================================
		if(GUILayout.Button("[2001] 내정보씬요청", MyGuiStyle)){
            jdata.Add("loginkey", agreementkey);
			// 프로토콜 전송.
			TestSendData(jdata, HttpProtocol.Player_Profile_Scene_Req);
		}
		
		if(GUILayout.Button("[2002] 인사말편집업데이트요청", MyGuiStyle)){
			string stHi = "안녕하세요!!전 슈퍼헌터랍니다.";
            jdata.Add("loginkey", agreementkey);
			jdata.Add("editsay", stHi);
			// 프로토콜 전송.
			TestSendData(jdata, HttpProtocol.Player_Profile_Msg_Edit_Update_Req);
		}
		
		if(GUILayout.Button("[2003] 응원기록요청", MyGuiStyle)){
            jdata.Add("loginkey", agreementkey);
			// 프로토콜 전송.
			TestSendData(jdata, HttpProtocol.Profile_CheerHistory_Req);
		}
		
		if(GUILayout.Button("[2010] 응원기록삭제요청", MyGuiStyle)){
			string strDataNum = string.Format("{0}", 5);
			jdata.Add("loginkey", agreementkey);
			jdata.Add("datacnt", strDataNum);

			// The loop runs once, so cheerhistorydeletelist holds a single entry with cheerdatakey
			// "5".
			for (int i = 0; i < 1; ++i) {
                jdata["cheerhistorydeletelist"][i]["cheerdatakey"] = "5";
			}
			// 프로토콜 전송.
			TestSendData(jdata, HttpProtocol.Profile_CheerHistory_Del_Req);
		}
		
		if(GUILayout.Button("[2004] 스테이트 정보요청", MyGuiStyle)){
            jdata.Add("loginkey", agreementkey);
			// 프로토콜 전송.
			TestSendData(jdata, HttpProtocol.Player_State_Div_infoData_Req);
		}
		
		if(GUILayout.Button("[5005] 스테이트 분배완료요청", MyGuiStyle)){
			// Stamina and soul maxima are both sent as "50" with zero remaining points.
			string strSt = string.Format("{0}", 50);
			string strSo = string.Format("{0}", 50);
			string remainPoint = string.Format("{0}", 0);
			jdata.Add("loginkey", agreementkey);
			jdata.Add("editmaxstminacnt", strSt);
			jdata.Add("editmaxsoulcnt", strSo);
			jdata.Add("remainstatepoint", remainPoint);
			// 프로토콜 전송.
			TestSendData(jdata, HttpProtocol.Player_State_Div_Update_Req);
		}
		
		if(GUILayout.Button("[2401] 캐릭터변경씬정보요청", MyGuiStyle)){
            jdata.Add("loginkey", agreementkey);
			// 프로토콜 전송.
			TestSendData(jdata, HttpProtocol.CharSelect_Scene_Req);
		}
		
		if(GUILayout.Button("[2402] 캐릭터장착요청", MyGuiStyle)){
			// The character purchase request (2403) below sends the same payload as this equip
			// request; only the command value differs.
			string selectCharidx = string.Format("{0}", 30000);
            jdata.Add("loginkey", agreementkey);
			jdata.Add("selectchartypeidx", selectCharidx);
			// 프로토콜 전송.
			TestSendData(jdata, HttpProtocol.CharSelect_Change_Req);
		}
		
		if(GUILayout.Button("[2403] 캐릭터구매요청", MyGuiStyle)){
			string selectCharidx = string.Format("{0}", 30000);
            jdata.Add("loginkey", agreementkey);
			jdata.Add("selectchartypeidx", selectCharidx);
			// 프로토콜 전송.
			TestSendData(jdata, HttpProtocol.CharSelect_BuyReq);
		}
		
		//==================================================================================
		//==================================================================================
		if(GUILayout.Button("[2501] 지난시나리오보기정보요청", MyGuiStyle)){
            jdata.Add("loginkey", agreementkey);
			// 프로토콜 전송.
			TestSendData(jdata, HttpProtocol.Scenario_ReView_Scene_Req);
		}
		
		if(GUILayout.Button("[2502] 시나리오아템수령요청", MyGuiStyle)){
			// The three scenario item requests (2502 to 2504) all send scenario index 1001 and
			// differ only in command.
			string strScenarioIdx = string.Format("{0}", 1001);
            jdata.Add("loginkey", agreementkey);
			jdata.Add("scenarioidx", strScenarioIdx);
			// 프로토콜 전송.
			TestSendData(jdata, HttpProtocol.Scenario_Receive_Item_now_Req);
		}
		
		if(GUILayout.Button("[2503] 시나리오아템나중수령요청", MyGuiStyle)){
			string strScenarioIdx = string.Format("{0}", 1001);
            jdata.Add("loginkey", agreementkey);
			jdata.Add("scenarioidx", strScenarioIdx);
			// 프로토콜 전송.
			TestSendData(jdata, HttpProtocol.Scenario_Receive_Item_MailBox_Req);
		}
		
		if(GUILayout.Button("[2504] 시나리오보상리스트요청", MyGuiStyle)){
			string strScenarioIdx = string.Format("{0}", 1001);
            jdata.Add("loginkey", agreementkey);
			jdata.Add("scenarioidx", strScenarioIdx);
			// 프로토콜 전송.
			TestSendData(jdata, HttpProtocol.Scenario_Clear_Reward_Item_Req);
		}
		
		//==================================================================================
		//==================================================================================
		if(GUILayout.Button("[1301] 선물함씬정보요청", MyGuiStyle)){
            jdata.Add("loginkey", agreementkey);
			// 프로토콜 전송.
			TestSendData(jdata, HttpProtocol.Mail_Box_SceneData_Req);
		}
		
		if(GUILayout.Button("[1302] 1개선물수령요청", MyGuiStyle)){
			// One mailbox item is claimed by its datakey, here 13; claiming all items needs only
			// the login key.
			string datakey = string.Format("{0}", 13);
			jdata.Add("loginkey", agreementkey);
			jdata.Add("datakey", datakey);
			
			TestSendData(jdata, HttpProtocol.Mail_Box_One_Item_Get_Req);
		}
		
		if(GUILayout.Button("[1303] 모든선물수령요청", MyGuiStyle)){
            jdata.Add("loginkey", agreementkey);
			TestSendData(jdata, HttpProtocol.Mail_Box_All_Item_Get_Req);
		}
		
		//==================================================================================
		//==================================================================================
		if(GUILayout.Button("[1401] 친구리스트씬정보요청", MyGuiStyle)){
            jdata.Add("loginkey", agreementkey);
			// 프로토콜 전송.
			TestSendData(jdata, HttpProtocol.FirendList_Req);
		}
		
		if(GUILayout.Button("[1405] 친구신청리스트씬정보요청", MyGuiStyle)){
            jdata.Add("loginkey", agreementkey);
			// 프로토콜 전송.
			TestSendData(jdata, HttpProtocol.Friend_Request_Scene_Req);
		}
		
		if(GUILayout.Button("[1504] 친구신청리스트편집완료요청", MyGuiStyle)){
			string dataCnt = string.Format("{0}", 5);
			jdata.Add("loginkey", agreementkey);
			jdata.Add("datacnt", dataCnt);

			for(int i = 0; i < 5; ++i) {
                // String concatenation yields friend keys "4565461" through "4565465" for i = 0 to
                // 4.
                jdata["requestdellist"][i]["friendkey"] = "456546" + (i+1);
            }
			// 프로토콜 전송.
			TestSendData(jdata, HttpProtocol.Friend_Request_Edit_Confirm_Req);
		}
		
		if(GUILayout.Button("[1406] 친구대기리스트씬정보요청", MyGuiStyle)){
            jdata.Add("loginkey", agreementkey);
			// 프로토콜 전송.
			TestSendData(jdata, HttpProtocol.Friend_Waiting_Scene_Req);
		}
		GUILayout.EndArea();
		mX += width + 10;
		GUILayout.BeginArea(new Rect(mX, mY, width, height));
		
		if(GUILayout.Button("[1506] 친구대기리스트편집완료요청", MyGuiStyle)){
			string dataCnt = string.Format("{0}", 1);
			jdata.Add("loginkey", agreementkey);
			jdata.Add("datacnt", dataCnt);

            // Writing index 0 directly creates a one-element requestdellist, matching the datacnt
            // of "1".
            jdata["requestdellist"][0]["friendkey"] = "80";
            
			// 프로토콜 전송.
			TestSendData(jdata, HttpProtocol.Friend_Waiting_Edit_Confirm_Req);
		}
		
		if(GUILayout.Button("[1503] 친구초대1:1", MyGuiStyle)){
			string friendKey = string.Format("{0}", 79);
			jdata.Add("loginkey", agreementkey);
			jdata.Add("friendkey", friendKey);
			// 프로토콜 전송.
			TestSendData(jdata, HttpProtocol.Firend_Req_Req);
		}
		
		if(GUILayout.Button("[1413] 특정친구검색", MyGuiStyle)){
			string stSearchName = "게임";
            jdata.Add("loginkey", agreementkey);
			jdata.Add("searchtext", stSearchName);
			// 프로토콜 전송.
			TestSendData(jdata, HttpProtocol.Find_Friend_ID_Req);
		}
		
		if(GUILayout.Button("[1404] 랜덤친구검색", MyGuiStyle)){
            jdata.Add("loginkey", agreementkey);
			// 프로토콜 전송.
			TestSendData(jdata, HttpProtocol.Find_Friend_Random_Req);
		}
		
		if(GUILayout.Button("[1412] 모두에게친구신청", MyGuiStyle)){
			string strDataCnt = string.Format("{0}", 5);
			jdata.Add("loginkey", agreementkey);
			jdata.Add("datacnt", strDataCnt);
			// Builds the same five friend keys as the 1504 request, here under "frirequestlist".
			for(int i = 0; i < 5; ++i) {
                jdata["frirequestlist"][i]["friendkey"] = "456546"+(i+1);
			}
			// 프로토콜 전송.
			TestSendData(jdata, HttpProtocol.Find_Friend_AllRequest_Req);
		}
		
		if(GUILayout.Button("[1403] 모두에게응원신청", MyGuiStyle)){
			string strDataCnt = string.Format("{0}", 5);
			string strSay = "모두에게응원을 신청해보았어~!";
			jdata.Add("loginkey", agreementkey);
			// The cheer message goes in "say" alongside the same five-key list used for the
			// friend-request-to-all button.
			jdata.Add("say", strSay);
			jdata.Add("datacnt", strDataCnt);
			for(int i = 0; i < 5; ++i) {
                jdata["frirequestlist"][i]["friendkey"] = "456546"+(i+1);
			}
			// 프로토콜 전송.
			TestSendData(jdata, HttpProtocol.All_Cheer_Msg_Send_Req);
		}
		
		if(GUILayout.Button("[1501] 동료및친구상세정보요청", MyGuiStyle)){
			// Friend detail, acceptance and rejection use key 80, while invite, cancel and
			// request-cancel use key 79.
			string friendKey = string.Format("{0}", 80);
			jdata.Add("loginkey", agreementkey);
			jdata.Add("datakey", friendKey);
			// 프로토콜 전송.
			TestSendData(jdata, HttpProtocol.Firend_ProFile_Req);
		}
		
		if(GUILayout.Button("[1522] 1인에게응원보내기", MyGuiStyle)){
			string strSay = "화이링~";
			string friendKey = string.Format("{0}", 79);
			jdata.Add("loginkey", agreementkey);
			jdata.Add("say", strSay);
			jdata.Add("friendkey", friendKey);
			// 프로토콜 전송.
			TestSendData(jdata, HttpProtocol.Like_Msg_Send_Req);
		}
		
		if(GUILayout.Button("[1502] 친구취소", MyGuiStyle)){
			string friendKey = string.Format("{0}", 79);
			jdata.Add("loginkey", agreementkey);
			jdata.Add("friendkey", friendKey);
			// 프로토콜 전송.
			TestSendData(jdata, HttpProtocol.Firend_Cancle_Req);
		}
		
		if(GUILayout.Button("[1505] 친구수락", MyGuiStyle)){
			string friendKey = string.Format("{0}", 80);
			jdata.Add("loginkey", agreementkey);
			jdata.Add("friendkey", friendKey);
			// 프로토콜 전송.
			TestSendData(jdata, HttpProtocol.Friend_Waiting_Acceptance_Req);
		}
		
		if(GUILayout.Button("[1526] 친구거절", MyGuiStyle)){
			string friendKey = string.Format("{0}", 80);
			jdata.Add("loginkey", agreementkey);
			jdata.Add("friendkey", friendKey);
			// 프로토콜 전송.
			TestSendData(jdata, HttpProtocol.Friend_Waiting_Reject_Req);
		}
		
		if(GUILayout.Button("[1524] 친구신청취소", MyGuiStyle)){
			string friendKey = string.Format("{0}", 79);
			jdata.Add("loginkey", agreementkey);
			jdata.Add("friendkey", friendKey);
			// 프로토콜 전송.
			TestSendData(jdata, HttpProtocol.Friend_Req_Cancle);
		}
		
		//==================================================================================
		//==================================================================================
		
		if(GUILayout.Button("[1601] 몬스터리스트정보요청", MyGuiStyle)){
            jdata.Add("loginkey", agreementkey);
			// 프로토콜 전송.
			TestSendData(jdata, HttpProtocol.Monster_Appear_Scene_Req);
		}
		
		if(GUILayout.Button("[1602] 모든보상받기", MyGuiStyle)){
            jdata.Add("loginkey", agreementkey);
			// 프로토콜 전송.
			TestSendData(jdata, HttpProtocol.Monster_Raid_Reward_Req);
		}
		
		if(GUILayout.Button("[2601] 탐험리스트요청", MyGuiStyle)){
			// The explore list version sent here is 45646546, whereas the explore start and
			// progress requests send 100 with area 1001.
			string explorelistver = string.Format("{0}", 45646546);
            jdata.Add("loginkey", agreementkey);
			jdata.Add("explorelistver", explorelistver);
			// 프로토콜 전송.
			TestSendData(jdata, HttpProtocol.ExploreList_Scene_Req);
		}
		
		if(GUILayout.Button("[2603] 도입시나리오플레이요청", MyGuiStyle)){
			string strScenarioIdx = string.Format("{0}", 45646546);
            jdata.Add("loginkey", agreementkey);
			jdata.Add("scenarioidx", strScenarioIdx);
			// 프로토콜 전송.
			TestSendData(jdata, HttpProtocol.Scenario_Play_Req);
		}
		
		if(GUILayout.Button("[2701] 탐험시작요청", MyGuiStyle)){
			string explorelistver  = string.Format("{0}", 100);
			string exploreareaidx  = string.Format("{0}", 1001);
            jdata.Add("loginkey", agreementkey);
			jdata.Add("explorelistver", explorelistver);
			jdata.Add("exploreareaidx", exploreareaidx);
			// 프로토콜 전송.
			TestSendData(jdata, HttpProtocol.Explore_Scene_Req);
		}
		
		if(GUILayout.Button("[2702] 탐험진행요청", MyGuiStyle)){
			string explorelistver  = string.Format("{0}", 100);
			string exploreareaidx  = string.Format("{0}", 1001);
            jdata.Add("loginkey", agreementkey);
			jdata.Add("explorelistver", explorelistver);
			jdata.Add("exploreareaidx", exploreareaidx);
			// 프로토콜 전송.
			TestSendData(jdata, HttpProtocol.Explore_Next_Req);
		}
		
		if(GUILayout.Button("[1701] 전투준비씬요청", MyGuiStyle)){
			string strFightKey = string.Format("{0}", 45646546);
            jdata.Add("loginkey", agreementkey);
			jdata.Add("warkey", strFightKey);
			// 프로토콜 전송.
			TestSendData(jdata, HttpProtocol.Mon_Battle_Ready_Req);
		}
		
		if(GUILayout.Button("[1801] 전투기록씬요청", MyGuiStyle)){
			string strFightKey = string.Format("{0}", 45646546);
            jdata.Add("loginkey", agreementkey);
			jdata.Add("warkey", strFightKey);
			// 프로토콜 전송.
			TestSendData(jdata, HttpProtocol.Mon_Battle_History_Req);
		}
		GUILayout.EndArea();
		mX += width + 10;
		// Fourth column; the battle, collection, ranking, shop, option and tutorial requests below
		// all share its area.
		GUILayout.BeginArea(new Rect(mX, mY, width, height));
		
		if(GUILayout.Button("[1702] 전투 요청", MyGuiStyle)){
			// The two battle flags are sent as the strings "true" and "false", not as JSON
			// booleans.
			string posion        = "true";
			string souolPowerStn = "false";
			string strFightKey = string.Format("{0}", 45646546);
            jdata.Add("loginkey", agreementkey);
			jdata.Add("isuseposioncapsule", posion);
			jdata.Add("isusesoulpowerstone",souolPowerStn);
			jdata.Add("warkey", strFightKey);
			// 프로토콜 전송.
			TestSendData(jdata, HttpProtocol.Mon_Battle_Play_Req);
		}
		
		if(GUILayout.Button("[1804] 리플레이요청", MyGuiStyle)){
			string strReplayKey = string.Format("{0}", 45646546);
            jdata.Add("loginkey", agreementkey);
			jdata.Add("replaykey", strReplayKey);
			// 프로토콜 전송.
			TestSendData(jdata, HttpProtocol.Mon_Battle_Replay_Req);
		}
		
		if(GUILayout.Button("[2201] 컬렉션리스트요청", MyGuiStyle)){
            jdata.Add("loginkey", agreementkey);
			// 프로토콜 전송.
			TestSendData(jdata, HttpProtocol.Collection_Scene_Req);
		}
		
		if(GUILayout.Button("[2202] 컬렉션상세요청", MyGuiStyle)){
			string strCollection = string.Format("{0}", 45646546);
            jdata.Add("loginkey", agreementkey);
			jdata.Add("collectkey", strCollection);
			// 프로토콜 전송.
			TestSendData(jdata, HttpProtocol.Collection_Detail_Scene_Req);
		}
		
		if(GUILayout.Button("[2203] 컬렉션보상수령요청", MyGuiStyle)){
			string strCollection = string.Format("{0}", 45646546);
            jdata.Add("loginkey", agreementkey);
			jdata.Add("collectkey", strCollection);
			// 프로토콜 전송.
			TestSendData(jdata, HttpProtocol.Collection_Reward_Item_Req);
		}
		
		//==================================================================================
		//==================================================================================
		if(GUILayout.Button("[1901] 순위씬정보요청", MyGuiStyle)){
            jdata.Add("loginkey", agreementkey);
			// 프로토콜 전송.
			TestSendData(jdata, HttpProtocol.Ranking_Scene_Req);
		}
		
		if(GUILayout.Button("[1902] 다른순위목록요청", MyGuiStyle)){
			string strRankKey = string.Format("{0}", 45646546);
            jdata.Add("loginkey", agreementkey);
			jdata.Add("activeranktitlekey", strRankKey);
			
			// 프로토콜 전송.
			TestSendData(jdata, HttpProtocol.Ranking_Selected_Data_Req);
		}
		
		if(GUILayout.Button("[1903] 1등순위목록요청", MyGuiStyle)){
			string strRankKey = string.Format("{0}", 45646546);
            jdata.Add("loginkey", agreementkey);
			jdata.Add("activeranktitlekey", strRankKey);
			
			// 프로토콜 전송.
			TestSendData(jdata, HttpProtocol.Ranking_Top_Data_Req);
		}
		
		if(GUILayout.Button("[1904] 상위순위요청", MyGuiStyle)){
			string strRankKey = string.Format("{0}", 45646546);
            jdata.Add("loginkey", agreementkey);
			jdata.Add("activeranktitlekey", strRankKey);
			
			// 프로토콜 전송.
			TestSendData(jdata, HttpProtocol.Ranking_UpperRanking_Data_Req);
		}
		
		if(GUILayout.Button("[1905] 하위순위요청", MyGuiStyle)){
			string strRankKey = string.Format("{0}", 45646546);
            jdata.Add("loginkey", agreementkey);
			jdata.Add("activeranktitlekey", strRankKey);
			
			// 프로토콜 전송.
			TestSendData(jdata, HttpProtocol.Ranking_LowRanking_Data_Req);
		}
		
		//==================================================================================
		//==================================================================================
		
		if(GUILayout.Button("[2301] 아이템상점요청", MyGuiStyle)){
            jdata.Add("loginkey", agreementkey);
			// 프로토콜 전송.
			TestSendData(jdata, HttpProtocol.ItemShop_Info_Req);
		}
		
		if(GUILayout.Button("[2302] 아이템구매요청", MyGuiStyle)){
			string strItemKey = string.Format("{0}", 45646546);
            jdata.Add("loginkey", agreementkey);
			jdata.Add("itemkey", strItemKey);
			
			// 프로토콜 전송.
			TestSendData(jdata, HttpProtocol.ItemShop_Buy_Req);
		}
		
		if(GUILayout.Button("[2303] 헌터코인샵요청", MyGuiStyle)){
			string strItemKey = string.Format("{0}", 45646546);
			jdata.Add("loginkey", agreementkey);
			jdata.Add("markettype", sMarketType);
			jdata.Add("countrycode", sCountryCode);
			jdata.Add("platform", sAppPlatform);
			
			// 프로토콜 전송.
			TestSendData(jdata, HttpProtocol.HunterCoinShop_info_Req);
		}
		
		if(GUILayout.Button("[2505] 헌터코인구매가능여부조회", MyGuiStyle)){
            jdata.Add("loginkey", agreementkey);
			
			// 프로토콜 전송.
			TestSendData(jdata, HttpProtocol.CoinShopItem_BuyAble_Req);
		}
		
		if(GUILayout.Button("[2304] 헌터코인영수증검증요청", MyGuiStyle)){
			// The receipt and product id are formatted from fixed numbers, so this request sends
			// "45646546" as receiptdata and "12345678" as coinpid.
			string receiptData = string.Format("{0}", 45646546);
			string coinpid = string.Format("{0}", 12345678);
			jdata.Add("loginkey", agreementkey);
			jdata.Add("receiptdata", receiptData);
			jdata.Add("coinpid", coinpid);
			
			// 프로토콜 전송.
			TestSendData(jdata, HttpProtocol.CoinShopItem_verify_Receipt);
		}
		
		//==================================================================================
		//==================================================================================
		if(GUILayout.Button("[2101] 옵션씬정보요청", MyGuiStyle)){
            jdata.Add("loginkey", agreementkey);
			// 프로토콜 전송.
			TestSendData(jdata, HttpProtocol.Option_Scene_Req);
		}
		
		if(GUILayout.Button("[2102] 옵션업데이트요청", MyGuiStyle)){
			string marketType = string.Format("{0}", 45646546);
			string fightErt = "true";
			string fightMsg = "false";
            jdata.Add("loginkey", agreementkey);
			// Alarm flags go out as "true" and "false" strings, together with the device platform
			// and push key so the option update carries push settings.
			jdata.Add("ismonappearalarm", fightErt);
			jdata.Add("isfightingmsgalarm", fightMsg);
			jdata.Add("platform", sAppPlatform);
            jdata.Add("pushkey", sPushKey);
			
			// 프로토콜 전송.
			TestSendData(jdata, HttpProtocol.Option_UpDate_Req);
		}
		
		//==================================================================================
		//==================================================================================
		if(GUILayout.Button("[2901] 튜토뽑기요청", MyGuiStyle)){
			// The tutorial gacha asks for a pick count of 2.
			string strPickCount = string.Format("{0}", 2);
            jdata.Add("loginkey", agreementkey);
			jdata.Add("pickcount", strPickCount);
			// 프로토콜 전송.
			TestSendData(jdata, HttpProtocol.Tutorial_Gacha_Req);
		}
		
		if(GUILayout.Button("[6001] 다른기기체크요청", MyGuiStyle)){
            jdata.Add("loginkey", agreementkey);
			jdata.Add("uuid", sUUID);
			// 프로토콜 전송.
			TestSendData(jdata, HttpProtocol.OtherDeviceLoginCheck_Req);
		}
		
		if(GUILayout.Button("[610] 약관 동의 요청.", MyGuiStyle)){
			jdata.Add("loginkey", agreementkey);
            jdata.Add("termver", sAppVer);
			TestSendData(jdata, HttpProtocol.ArgeeMentYes_Req);
		}
		
		GUILayout.EndArea();
		mX += width + 10;
		// Fifth column, holding the scenario-clear, daily quest and great-battle requests.
		GUILayout.BeginArea(new Rect(mX, mY, width, height));
		if (GUILayout.Button("[2505] 시나리오 완료 요청.", MyGuiStyle)){
			string sIndex = string.Format("{0}", 1001);
			jdata.Add("loginkey",		agreementkey);
			jdata.Add("scenarioidx", sIndex);

			TestSendData(jdata, HttpProtocol.Scenario_Clear_Req);
		}
        if (GUILayout.Button("[6100] 일퀘 정보 요청", MyGuiStyle))
        {
            jdata.Add("loginkey", agreementkey);

            TestSendData(jdata, HttpProtocol.Quest_Scene_Req);
        }
        if (GUILayout.Button("[6102] 일퀘 리셋 요청", MyGuiStyle))
        {
            jdata.Add("loginkey", agreementkey);

            TestSendData(jdata, HttpProtocol.Quest_Reset_Req);
        }
        if (GUILayout.Button("[6103] 일퀘 보상 요청", MyGuiStyle))
        {
            string sIndex = string.Format("{0}", 1001);
            jdata.Add("loginkey", agreementkey);

            TestSendData(jdata, HttpProtocol.Quest_Reward_Req);
        }

        if (GUILayout.Button("[2801] 대전투 상태 조회", MyGuiStyle))
        {
            jdata.Add("loginkey", agreementkey);
            TestSendData(jdata, HttpProtocol.GreatBattle_Status_Req);
        }

        if (GUILayout.Button("[2802] 대전투 보상중 정보", MyGuiStyle))
        {
            jdata.Add("loginkey", agreementkey);
            TestSendData(jdata, HttpProtocol.GreatBattle_Wait_Req);
        }

        if (GUILayout.Button("[2803] 대전투 진행중 정보", MyGuiStyle))
        {
            jdata.Add("loginkey", agreementkey);
            TestSendData(jdata, HttpProtocol.GreatBattle_Proc_Req);
        }

        if (GUILayout.Button("[2804] 대전투 랭킹 정보", MyGuiStyle))
        {
            string sIndex = string.Format("{0}", 1001);
            jdata.Add("loginkey", agreementkey);
            jdata.Add("mapindex", sIndex);

            TestSendData(jdata, HttpProtocol.GreatBattle_Rank_Req);
        }

        if (GUILayout.Button("[2805] 광장 리로드", MyGuiStyle))
        {
            jdata.Add("loginkey", agreementkey);
            TestSendData(jdata, HttpProtocol.GreatBattle_Proc_Refresh_Req);
        }

        if (GUILayout.Button("[2806] 공략 참여", MyGuiStyle))
        {
            string sIndex = string.Format("{0}", 1001);
            jdata.Add("loginkey", agreementkey);
            jdata.Add("mapindex", sIndex);

            TestSendData(jdata, HttpProtocol.GreatBattle_Join_Req);
        }

        if (GUILayout.Button("[2807] 대전투 공략 정보", MyGuiStyle))
        {
            jdata.Add("loginkey", agreementkey);
            TestSendData(jdata, HttpProtocol.GreatBattle_AttackInfo_Req);
        }

        if (GUILayout.Button("[2808] 대전투 공략 리로드", MyGuiStyle))
        {
            jdata.Add("loginkey", agreementkey);
            TestSendData(jdata, HttpProtocol.GreatBattle_AtkRefresh_Req);
        }

        if (GUILayout.Button("[2809] 대전투 시작", MyGuiStyle))
        {
            // With the constant at 0, attackcnt is sent as "0" and no attack list is built.
            const int Max_Item_Num = 0;
            string sCount = string.Format("{0}", Max_Item_Num);

            jdata.Add("loginkey", agreementkey);
            jdata.Add("attackcnt", sCount);

            TestSendData(jdata, HttpProtocol.GreatBattle_Attack_Req);
        }

        if (GUILayout.Button("[2810] 날씨 교체 시간 요청", MyGuiStyle))
        {
            jdata.Add("loginkey", agreementkey);
            TestSendData(jdata, HttpProtocol.GreatBattle_WeatherTime_Req);
        }

        if (GUILayout.Button("[2811] 멘트 교체 요청", MyGuiStyle))
        {
            // string.Format with no placeholders returns its text unchanged, so the comment field
            // is this literal.
            string sText = string.Format("내가 1위 먹엇다!! ㅋㅋ");

            jdata.Add("loginkey", agreementkey);
            jdata.Add("comment", sText);
            TestSendData(jdata, HttpProtocol.GreatBattle_MentChange_Req);
        }

        if (GUILayout.Button("[2812] 날씨 교체 시간 요청", MyGuiStyle))
        {
            // The weather-change request (2812) and both weapon-making requests (2813, 2814) all
            // send "weather" set to "1".
            string sIndex = string.Format("{0}", 1);
            jdata.Add("loginkey", agreementkey);
            jdata.Add("weather", sIndex);
            TestSendData(jdata, HttpProtocol.GreatBattle_WeatherChange_Req);
        }

        if (GUILayout.Button("[2813] 무기 제조 정보 요청", MyGuiStyle))
        {
            string sIndex = string.Format("{0}", 1);
            jdata.Add("loginkey", agreementkey);
            jdata.Add("weather", sIndex);
            TestSendData(jdata, HttpProtocol.GreatBattle_WepBakeInfo_Req);
        }

        if (GUILayout.Button("[2814] 무기제조 요청", MyGuiStyle))
        {
            string sIndex = string.Format("{0}", 1);
            jdata.Add("loginkey", agreementkey);
            jdata.Add("weather", sIndex);
            TestSendData(jdata, HttpProtocol.GreatBattle_WepBaking_Req);
        }

        if (GUILayout.Button("[2815] 코인->횟수충전", MyGuiStyle))
        {
            jdata.Add("loginkey", agreementkey);
            TestSendData(jdata, HttpProtocol.GreatBattle_TicketChargeHunter_Req);
        }
        
        if (GUILayout.Button("[2816] 참가권->횟수충전", MyGuiStyle))
        {
            jdata.Add("loginkey", agreementkey);
            TestSendData(jdata, HttpProtocol.GreatBattle_TicketChargeJoin_Req);
        }

		GUILayout.EndArea();
		mX += width + 10;
		//==================================================================================
		//==================================================================================
		GUILayout.BeginArea(new Rect(mX, mY, width, height));

        if (GUILayout.Button("[9446] 카톡 친구초대정보", MyGuiStyle))
        {
            jdata.Add("loginkey", agreementkey);
            // Builds invitefriendList with user ids "12341" to "12345" via string concatenation.
            for (int i = 0; i < 5; ++i)
            {
                jdata["invitefriendList"][i]["userid"] = "1234" + (i + 1);
            }

            TestSendData(jdata, HttpProtocol.GamePlatform_FriendListAndRegister_Req);
        }

        if (GUILayout.Button("[9447] 카톡 친구초대", MyGuiStyle))
        {
            // The format string has no {0} placeholder, so the argument 1 is ignored and snserid
            // is "12342".
            string snserid = string.Format("12342", 1);
            jdata.Add("loginkey", agreementkey);
            jdata.Add("userid", snserid);

            TestSendData(jdata, HttpProtocol.GamePlatform_Friend_Invite_Update_Req);
        }

        if (GUILayout.Button("[9448] 카톡 친구정보", MyGuiStyle))
        {
            jdata.Add("loginkey", agreementkey);
            for (int i = 0; i < 1; ++i)
            {
                // The loop bound of 1 yields a one-entry gamefriendList.
                jdata["gamefriendList"][i]["userid"] = "10000000000000001";
            }
            
            TestSendData(jdata, HttpProtocol.GamePlatform_AppFriendListAndRegister_Req);
        }

        if (GUILayout.Button("[9449] 선물보내기", MyGuiStyle))
        {
            jdata.Add("loginkey", agreementkey);

            string userKey = "270";
            string userID = "10000000000000001";
            jdata.Add("userkey", userKey);
            jdata.Add("userid", userID);
            TestSendData(jdata, HttpProtocol.GamePlatform_Friend_Gift_Req);
        }

        if (GUILayout.Button("[9444] 탈퇴요청", MyGuiStyle))
        {
            jdata.Add("loginkey", agreementkey);
            TestSendData(jdata, HttpProtocol.GamePlatform_Unregister_Req);
        }
        
        if (GUILayout.Button("[699] 탈퇴 복구 요청", MyGuiStyle))
        {
            // Account recovery sends the platform user id "tester4" together with the login key.
            string platformid = "tester4";
            jdata.Add("loginkey", agreementkey);
            jdata.Add("platformuserid", platformid);
            TestSendData(jdata, HttpProtocol.Recover_Account_Req);
		}
        if (GUILayout.Button("[7001] 쿠폰 이벤트 리스트 요청", MyGuiStyle))
        {
            jdata.Add("loginkey", agreementkey);
            TestSendData(jdata, HttpProtocol.Coupon_List_Req);
		}
        if (GUILayout.Button("[7002] 쿠폰 등록", MyGuiStyle))
        {
            // Coupon registration sends coupon index "1111" with coupon type "2".
            string coupon = "1111";
            string type = "2";
            jdata.Add("loginkey", agreementkey);
            jdata.Add("couponidx", coupon);
            jdata.Add("coupontype", type);
            TestSendData(jdata, HttpProtocol.Coupon_Regist_Req);
		}
		GUILayout.EndArea();
		
		// The sent-data pane is anchored 300 pixels from the right screen edge, so it follows the
		// window width rather than the column layout.
		mX = Screen.width-300;
		GUILayout.BeginArea(new Rect(mX , 10, 300, 800));
		// The scroll view is limited to 300 by 600 pixels; longer payload text scrolls inside it,
		// and the returned offset is stored for the next frame.
		scrollSendData = GUILayout.BeginScrollView(scrollSendData, false, false, GUILayout.Width(300),GUILayout.Height(600));
		GUILayout.Box(sendDataLog, ResultViewer);
		GUILayout.EndScrollView();
		GUILayout.EndArea();
		
		// The result pane sits immediately left of the sent-data pane, 600 pixels from the right
		// edge.
		mX = Screen.width-600;
		GUILayout.BeginArea(new Rect(mX , 10, 290, 800));
		scrollResultData = GUILayout.BeginScrollView(scrollResultData, false, false, GUILayout.Width(300),GUILayout.Height(600));
		GUILayout.Box(resultDataLog, ResultViewer);
		GUILayout.EndScrollView();
		GUILayout.EndArea();

		// The bottom bar spans the screen width less 10 pixels on each side and sits 40 pixels
		// below the column height.
		GUILayout.BeginArea(new Rect(10, height+40, Screen.width-20, 50));
		// Only one of the two buttons is drawn, and its label names the current target; clicking
		// it flips isLocalPC, which changes the target for the next send, not any request already
		// issued.
		if(isLocalPC) {
			if(GUILayout.Button("테스트 로컬 PC에서 연결중.. RUN : http://203.0.113.33:11010", MyGuiStyle_Bottom)) {
				isLocalPC = !isLocalPC;
			}
		}else{
			if(GUILayout.Button("리얼 서버로 연결중.. IDC RUN :http://203.0.113.142:80", MyGuiStyle_Bottom)) {
				isLocalPC = !isLocalPC;
			}
		}
		GUILayout.EndArea();
    }

    /// <summary>
    /// Wraps one command's data into {"cmd": number, "data": SendData}, encrypts it, records it in
    /// the sent-data pane and issues the request; the reply arrives later through ReqMoveScene.
    /// </summary>
    void TestSendData(JSONClass SendData, HttpProtocol cmd){

		// The enum's integer value is what goes into the payload as "cmd", converted to a string
		// with ToString.
		int tCMD = (int)cmd;
	
		WWWForm sendForm = new WWWForm();
		JSONClass root = new JSONClass();
		root.Add("cmd", tCMD.ToString());
        // SendData is nested as a node inside root, so the caller's fields appear under "data" in
        // the serialized JSON.
        root.Add("data", SendData);
		
		// The whole envelope is serialized once; this exact string is what gets encrypted and also
		// what the sent-data pane shows.
		string strJson = root.ToString();
		
		// The passphrase and salt come from SimpleConnecter's settings, so requests built here are
		// encrypted with the same parameters the connector is configured with.
		string passPhrase = SimpleConnecter.GetSetting("passphrase");
		string saltValue  = SimpleConnecter.GetSetting("salt");

		string cipherString = WWWCryptography.EncryptString( strJson, passPhrase, saltValue );
		// The ciphertext is decrypted straight back with the same parameters; the result is used
		// only in the debug log below, letting a developer compare it with the original JSON.
		string plainString = WWWCryptography.DecryptString( cipherString, passPhrase, saltValue );

        // Logging happens only when DevSetting.isONDebug is true, and prints the decrypted text,
        // the ciphertext and the plain JSON.
        if (DevSetting.isONDebug == true) {
            Debug.Log("decr = " + plainString);
            Debug.Log("encr : " + cipherString + "\n" + strJson);
        }

        // Only the ciphertext is sent, as the single form field "raidhunter"; the plain JSON never
        // goes into the form.
        sendForm.AddField("raidhunter", cipherString);

		if (strJson != null) {
			// The serialized JSON is parsed back into a node so it can be rendered with
			// ToString(string.Empty) for the pane, together with the command name and its number.
			JSONNode resultJson = JSONNode.Parse(strJson);
			sendDataLog = "CMD :" + cmd + "\nCMD id : " + tCMD + "\nSendData : " + resultJson.ToString(string.Empty);
		}

        // curcmd records the command just before the request is issued.
        curcmd = cmd;
		// The real command travels inside the encrypted payload; the protocol passed to
		// ReqSeverMsg is always one of the two test protocols, chosen by isLocalPC, with
		// ReqMoveScene registered as the reply handler.
		if(isLocalPC)
	        SimpleConnecter.Instance.ReqSeverMsg(HttpProtocol.Test_Req_Local_PC, new SimpleConnecter.EventHandler(ReqMoveScene), sendForm, true);
		else
			SimpleConnecter.Instance.ReqSeverMsg(HttpProtocol.Test_Req_IDC, new SimpleConnecter.EventHandler(ReqMoveScene), sendForm, true);
    }

    /// <summary>
    /// Reply handler for every request sent from this panel: logs the raw response text and shows
    /// its decoded JSON in the result pane.
    /// </summary>
    void ReqMoveScene(string wwwText)
    {

	// The log prefix names the target that isLocalPC selects when the reply arrives, which can
	// differ from the target used to send if the toggle was flipped in between.
	if(isLocalPC)
        Debug.Log("Local PC www = " + wwwText);
	else
		Debug.Log("IDC www = " + wwwText);
        // A null response leaves resultDataLog showing the previous reply.
        if (wwwText != null) {
            // The raw text goes through Extensions.GetJSJONData before display, so the pane shows
            // the decoded JSON rather than the text as received.
            JSONNode decodingData = Extensions.GetJSJONData(wwwText);
            resultDataLog = "받은데이타 \n" + decodingData.ToString(string.Empty);
		}
    }

    /// <summary>
    /// Writes saveData followed by a newline to strFilePath as UTF-8 text.
    /// </summary>
    void SaveSendData(string strFilePath, string saveData){
        // FileMode.Create creates the file or truncates an existing one, so each call replaces the
        // previous contents.
        FileStream fileStre = new FileStream(strFilePath, FileMode.Create, FileAccess.Write);
        StreamWriter write = new StreamWriter(fileStre, Encoding.UTF8);
        write.WriteLine(saveData);
        // Closing the writer flushes its buffered text to the stream before the stream itself is
        // closed.
        write.Close();
        fileStre.Close();
    }
}
