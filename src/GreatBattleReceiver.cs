/*
 * Sends the great-battle requests to the server and copies each response into the static
 * QueryDataManager stores that the screens read. Every Req method builds a WWWForm through
 * MakeProtocol.MakeData, wraps a response handler in a SimpleConnecter.EventHandler, and queues
 * both on one of two GreatBattleSendManager instances. The handler runs later with the response
 * text, so the caller's delegate is the only signal that the stores have changed. Handlers write
 * data only when the returned status is 100, and a few show a warning popup for specific 400-range
 * codes. When DevSetting.serverType is CLIENT_ONNY, each handler fills the stores with fixed or
 * random local values and ignores the JSON body.
 */
using UnityEngine;
using System;
using SimpleJSON;


/// <summary>
/// Scene component that owns the two request queues and exposes one Req method per great-battle
/// protocol. Callers reach it through Instance rather than creating it themselves, so every request
/// goes through the same queue objects.
/// </summary>
public class GreatBattleReceiver : MonoBehaviour
{
	/// <summary>
	/// 싱클톤 Flag
	/// </summary>
	private static GreatBattleReceiver instance;

	/// <summary>
	/// 데이터 전송 스택 매니저
	/// </summary>
	private GreatBattleSendManager gbSendManager = new GreatBattleSendManager(true);


	// 대전 상황 용 매니저
	private GreatBattleSendManager gbConnectManager = new GreatBattleSendManager(false);

	// 초기화
	public GreatBattleReceiver()
	{
	}

	/// <summary>
	/// 싱글톤처럼 행동하게 하는 코드
	/// </summary>		
	public static GreatBattleReceiver Instance
	{
		// Resolves the instance lazily in three steps: the cached reference, then a component
		// already in the scene, then a new GameObject. Unity's overloaded null comparison treats a
		// destroyed component as null, so a destroyed instance is looked up or created again on
		// the next access.
		get
		{
			if (instance == null)
			{
				// Looks for an existing component first, so one placed in a scene is reused and a
				// second copy is not created alongside it.
				instance = GameObject.FindObjectOfType(typeof(GreatBattleReceiver)) as GreatBattleReceiver;
				if (instance == null)
				{
					// Nothing is found, so a GameObject named after the class is created and given
					// the component. Its field initialisers build both send managers at this
					// point.
					GameObject go = new GameObject ("GreatBattleReceiver");
					instance = go.AddComponent<GreatBattleReceiver> ();
				}
			}
			// Every later call returns this same reference until the object is destroyed.
			return instance;
		}
	}


	/// <summary>
	/// 메시지를 모두 지운다.
	/// </summary>
	public void MsgAllClear()
	{
		// Clears only gbSendManager. Requests queued on gbConnectManager (the refresh and rank
		// calls below) are not touched.
		this.gbSendManager.AllClear (	);
	}

	#region 영웅 토벌 대회 데이터 요청 함수

	/// <summary>
	/// 특정 맵에 접속하기 요청 ( 톱니를 타기 전에 신청서를 넣는 느낌 )
	/// </summary>
	/// <param name="mapIndex"> Map index that want to join. </param>
	/// <param name="dele"> Delegate. </param>
	public void ReqJoinMapIndex ( int mapIndex, BaseDelegate dele ) {

		// The request body carries the map index as a string under "mapindex", for example 1002
		// becomes "1002".
		JSONClass reqJson = new JSONClass();
		reqJson.Add( "mapindex", mapIndex.ToString() );

		SimpleConnecter.EventHandler func = delegate( string wwwText ) {
			JSONNode jsonData = wwwText.GetJSJONData();
			int retStatus = jsonData.GetRevStatus();

			// Only status 100 changes anything. For any other status the handler does nothing and
			// dele is not called.
			if( retStatus == 100 ) {
				// The index is stored before dele runs, so the callback already sees the joined
				// map.
				QueryDataManager.gbProcessData.joinMapIndex = mapIndex;

				if( dele != null ) {
					dele();
				}

				// The leaderboard and achievement call runs after the caller's delegate, and only
				// when the join was accepted.
				LeadBoardWithAchievements.Instance.GreateBattleJoin ( );
			}
		};

		WWWForm wwwForm = MakeProtocol.MakeData( HttpProtocol.GreatBattle_Join_Req, reqJson );
		// Join goes on gbSendManager, so MsgAllClear can drop it while it is still queued.
		gbSendManager.AddQueue ( HttpProtocol.GreatBattle_Join_Req, func, wwwForm, true );
	}
	

	/// <summary>
	/// 토벌 대회 상황 지정.
	/// </summary>
	/// <param name="dele"> Delegate. </param>
	public void ReqMapState( BaseDelegate dele ) {

		SimpleConnecter.EventHandler func = delegate( string wwwText ) {
			JSONNode jsonData = wwwText.GetJSJONData();
			int retStatus = jsonData.GetRevStatus();

			if( retStatus == 100 ) {
				// In CLIENT_ONNY mode the response body is ignored and fixed values are stored
				// instead.
				if ( DevSetting.serverType == ServerType.CLIENT_ONNY ) {
					QueryDataManager.gbBaseData.isAttackProcess = false;
					QueryDataManager.gbBaseData.rewardURL = "Test URL";
				}
				else {
					// The key "isattakprocess" is read exactly as spelled and must match the
					// server's field name.
					QueryDataManager.gbBaseData.isAttackProcess = jsonData["data"]["isattakprocess"].AsBool;
					QueryDataManager.gbBaseData.rewardURL = (string)jsonData["data"]["rewardurl"];
				}

				if( dele != null ) {
					dele();
				}
			}
		};

		// This request has no JSON body; only the protocol id is packed into the form.
		WWWForm wwwForm = MakeProtocol.MakeData( HttpProtocol.GreatBattle_Status_Req);
		gbSendManager.AddQueue ( HttpProtocol.GreatBattle_Status_Req, func, wwwForm, true );
	}

	/// <summary>
	/// 대전 정보 가져오기. ( 대기 화면 )
	/// </summary>
	/// <param name="dele"> Delegate. </param>
	/// <param name="failDele"> Fail Delegate. </param>
	public void ReqWaitMapState(BaseDelegate dele, BaseDelegate failDele) {

		SimpleConnecter.EventHandler func = delegate( string wwwText ) {

			JSONNode jsonData = wwwText.GetJSJONData();
			int retStatus = jsonData.GetRevStatus();

			// On status 100 the monster HP, egg protect and rank stores are reset before either
			// branch fills them, so stale entries from an earlier call do not remain. Any other
			// status goes to failDele.
			if( retStatus == 100 ) {
				QueryDataManager.gbProcessData.ResetMonsterHP();
				QueryDataManager.gbWaitData.ResetEggProtectInfo();
				QueryDataManager.gbMyRank.ResetRank();

				if ( DevSetting.serverType == ServerType.CLIENT_ONNY ) {
					// The CLIENT_ONNY branch sets fixed rank and wait values and does not copy
					// them into gbMyRank, unlike the server branch.
					QueryDataManager.gbWaitData.remainTime = 5;
					
					QueryDataManager.gbWaitData.joinMapIndex = 1002;

					QueryDataManager.gbWaitData.rankUserInfo.rank = 20;
					QueryDataManager.gbWaitData.rankUserInfo.name = "MyName";
					QueryDataManager.gbWaitData.rankUserInfo.charTypeIdx = 60000;
					QueryDataManager.gbWaitData.rankUserInfo.hitCnt = 40;
					QueryDataManager.gbWaitData.rankUserInfo.accDamage = 9344;
					QueryDataManager.gbWaitData.rankUserInfo.gbItemIndex = 60010;

					int[] chatTypeIndex = { 20000, 30000, 40000, 50000, 60000, 20000, 30000, 40000, 50000, 60000 };
					int[] rewardPrice = new int[8];

					// Every third egg gets the name "IamFirst" and the rest get null. For i = 0,
					// 3, 6 and 9 the name is set, and the egg index is i + 1001.
					for(int i = 0; i < GreatBattleManager.GREAT_EGG_CNT; i++) {
						if( i % 3 == 0 ) {
							QueryDataManager.gbWaitData.AddEggProtectInfo( i + 1001, rewardPrice[i], "IamFirst", chatTypeIndex[i], 21399 );
						}
						else {
							QueryDataManager.gbWaitData.AddEggProtectInfo( i + 1001, rewardPrice[i], null, chatTypeIndex[i], 21399 );
						}
					}

				}
				else {
					// The server branch reads each field from the "data" object. The casts and
					// AsInt read whatever value is present under each key.
					QueryDataManager.gbWaitData.remainTime = jsonData["data"]["remaintime"].AsInt;
					QueryDataManager.gbWaitData.joinMapIndex = jsonData["data"]["joinmapindex"].AsInt;

					QueryDataManager.gbWaitData.rankUserInfo.rank = jsonData["data"]["myrank"].AsInt;
					QueryDataManager.gbWaitData.rankUserInfo.name = (string)jsonData["data"]["name"];
					QueryDataManager.gbWaitData.rankUserInfo.charTypeIdx = jsonData["data"]["chartypeidx"].AsInt;
					QueryDataManager.gbWaitData.rankUserInfo.hitCnt = jsonData["data"]["hitcnt"].AsInt;
					QueryDataManager.gbWaitData.rankUserInfo.accDamage = jsonData["data"]["accdamage"].AsInt;
					QueryDataManager.gbWaitData.rankUserInfo.gbItemIndex = jsonData["data"]["gbitemindex"].AsInt;

					// Copies the player's row into gbMyRank so screens that read gbMyRank show the
					// same values without a separate ReqRankInfo call.
					QueryDataManager.gbMyRank.rank = QueryDataManager.gbWaitData.rankUserInfo.rank;
					QueryDataManager.gbMyRank.name = QueryDataManager.gbWaitData.rankUserInfo.name;
					QueryDataManager.gbMyRank.charTypeIdx = QueryDataManager.gbWaitData.rankUserInfo.charTypeIdx;
					QueryDataManager.gbMyRank.hitCnt = QueryDataManager.gbWaitData.rankUserInfo.hitCnt;
					QueryDataManager.gbMyRank.accDamage = QueryDataManager.gbWaitData.rankUserInfo.accDamage;
					QueryDataManager.gbMyRank.gbItemIndex = QueryDataManager.gbWaitData.rankUserInfo.gbItemIndex;

					// Reads exactly GREAT_EGG_CNT entries from "egginfolist" by position, so the
					// server list must hold at least that many eggs in the order the stores
					// expect.
					for(int i = 0; i < GreatBattleManager.GREAT_EGG_CNT; i++) {

						QueryDataManager.gbWaitData.AddEggProtectInfo( 
							jsonData["data"]["egginfolist"][i]["eggindex"].AsInt,
							jsonData["data"]["egginfolist"][i]["protectnum"].AsInt, 
							(string)jsonData["data"]["egginfolist"][i]["firstclassname"], 
							jsonData["data"]["egginfolist"][i]["firstclasstype"].AsInt, 
							jsonData["data"]["egginfolist"][i]["firstclassdamage"].AsInt );

					}
				}

				if( dele != null ) {
					dele();
				}
			}
			else {
				// Called for any status other than 100. In that case the stores are left
				// unchanged, apart from nothing having been reset.
				if( failDele != null ) {
					failDele();
				}
			}
		};

		WWWForm wwwForm = MakeProtocol.MakeData( HttpProtocol.GreatBattle_Wait_Req);
		gbSendManager.AddQueue ( HttpProtocol.GreatBattle_Wait_Req, func, wwwForm, true );
	}


	/// <summary>
	/// 토벌 대회의 정보를 가져온다. ( 전체 적인 정보 )
	/// </summary>
	/// <param name="dele"> Delegate. </param>
	/// <param name="failDele"> Fail Delegate. </param>
	public void ReqProcMapState ( BaseDelegate dele, BaseDelegate failDele) {
		SimpleConnecter.EventHandler func = delegate( string wwwText ) {

			JSONNode jsonData = wwwText.GetJSJONData();
			int retStatus = jsonData.GetRevStatus();

			// Five stores are cleared first, because both branches below rebuild the monster HP,
			// egg point, event and rank data from scratch.
			if( retStatus == 100 ) {
				QueryDataManager.gbProcessData.ResetMonsterHP();
				QueryDataManager.gbWaitData.ResetEggProtectInfo();
				QueryDataManager.gbBaseRefreshData.ResetEggPointInfo();
				QueryDataManager.gbBaseRefreshData.ResetEventInfo();
				QueryDataManager.gbMyRank.ResetRank();

				// The CLIENT_ONNY branch fills every field with fixed values. The egg remain HP
				// and enter rate use Random values, so each call differs.
				if ( DevSetting.serverType == ServerType.CLIENT_ONNY ) {
					QueryDataManager.gbProcessData.remainTime = 36000;
					QueryDataManager.gbProcessData.refreshTime = 5;
					QueryDataManager.gbProcessData.remainRankTime = 1000;					

					// A join index of -1 is stored here, while ReqAttackInfo's local branch sets
					// 1001.
					QueryDataManager.gbProcessData.joinMapIndex = -1;
					QueryDataManager.gbBaseRefreshData.weather = 2;

					QueryDataManager.gbAtkBaseData.maxChargeCnt = 3;
					QueryDataManager.gbAtkBaseData.remainChargeCnt = 2;
					QueryDataManager.gbAtkBaseData.joinTicketCnt = 0;

					QueryDataManager.gbAtkBaseData.remainTicketTime = 20;
					QueryDataManager.gbAtkBaseData.remainTicketCnt = 0;
					QueryDataManager.gbAtkBaseData.haveHunterCoin = 5;
					QueryDataManager.gbAtkBaseData.chargeTicketTime = 30;
					
					QueryDataManager.gbRewardInfo.getTicketCnt = 10;
					QueryDataManager.gbRewardInfo.maxTicketCnt = 10;

					QueryDataManager.gbBaseRefreshData.weatherTime = 20;

					// Adds three local events. For example, i = 2 gives the name "Test Event _ 2"
					// with both times set to 7.
					for(int i = 0; i < 3; i++) {
						QueryDataManager.gbBaseRefreshData.AddEventInfo( "Test Event _ " + i, 5 + i, 5 + i );
					}

					int[] chatTypeIndex = { 20000, 30000, 40000, 50000, 60000, 20000, 30000, 40000, 50000, 60000 };

					for(int i = 0; i < GreatBattleManager.GREAT_EGG_CNT; i++) {
						QueryDataManager.gbProcessData.AddMonsterHP( i + 1001, 100000 );

						// The first two eggs get protect numbers 1 and 2, and the rest get 0.
						// Random.Range(10, 40) on ints yields 10 through 39.
						if( i < 2 ) {
							QueryDataManager.gbBaseRefreshData.AddEggPointInfo( 1001 + i, 100000, UnityEngine.Random.Range(10, 40), "Test Mesage " + UnityEngine.Time.deltaTime, i + 1, null, chatTypeIndex[i], 100000 );
						}
						else {
							QueryDataManager.gbBaseRefreshData.AddEggPointInfo( 1001 + i, 100000, UnityEngine.Random.Range(10, 40), "Test Mesage " + UnityEngine.Time.deltaTime, 0, null, chatTypeIndex[i], 100000 );
						}
					}
				}
				else {
					// Server branch. Times, ticket counts, weather and reward counts are copied
					// field by field from "data" into four separate stores.
					QueryDataManager.gbProcessData.remainTime = jsonData["data"]["remaintime"].AsInt;
					QueryDataManager.gbProcessData.refreshTime = jsonData["data"]["refreshtime"].AsInt;
					QueryDataManager.gbAtkBaseData.remainTicketCnt = jsonData["data"]["remainticketcnt"].AsInt;
					QueryDataManager.gbAtkBaseData.remainTicketTime = jsonData["data"]["remaintickettime"].AsInt;
					QueryDataManager.gbAtkBaseData.chargeTicketTime = jsonData["data"]["chargetickettime"].AsInt;
					
					QueryDataManager.gbAtkBaseData.maxChargeCnt = jsonData["data"]["maxchargecnt"].AsInt;
					QueryDataManager.gbAtkBaseData.remainChargeCnt = jsonData["data"]["remainchargecnt"].AsInt;
					QueryDataManager.gbAtkBaseData.haveHunterCoin = jsonData["data"]["havehuntercoin"].AsInt;
					QueryDataManager.gbAtkBaseData.joinTicketCnt = jsonData["data"]["jointicketcnt"].AsInt;

					QueryDataManager.gbProcessData.joinMapIndex = jsonData["data"]["joinmapindex"].AsInt;
					QueryDataManager.gbProcessData.remainRankTime = jsonData["data"]["remainranktime"].AsInt;
					QueryDataManager.gbBaseRefreshData.weather = jsonData["data"]["weather"].AsInt;
					QueryDataManager.gbBaseRefreshData.weatherTime = jsonData["data"]["weathertime"].AsInt;
					
					QueryDataManager.gbRewardInfo.getTicketCnt = jsonData["data"]["getticketcnt"].AsInt;
					QueryDataManager.gbRewardInfo.maxTicketCnt = jsonData["data"]["maxticketcnt"].AsInt;

					// The event count comes from the list's own Count, so any number of events is
					// accepted, and an empty list adds none.
					for(int i = 0; i < jsonData["data"]["eventinfolist"].Count; i++) {
						QueryDataManager.gbBaseRefreshData.AddEventInfo( 
							(string)jsonData["data"]["eventinfolist"][i]["event"],
							jsonData["data"]["eventinfolist"][i]["eventtime"].AsInt,
							jsonData["data"]["eventinfolist"][i]["waittime"].AsInt);
					}

					// The egg list is read for a fixed GREAT_EGG_CNT entries under "eggoinfolist".
					// Note that this key differs from the "egginfolist" key read by
					// ReqWaitMapState.
					for(int i = 0; i < GreatBattleManager.GREAT_EGG_CNT; i++) {
						// The same eggindex feeds two stores: maxhp goes into gbProcessData and
						// remainhp into gbBaseRefreshData, so both stores list the eggs in the
						// same order.
						QueryDataManager.gbProcessData.AddMonsterHP( jsonData["data"]["eggoinfolist"][i]["eggindex"].AsInt, jsonData["data"]["eggoinfolist"][i]["maxhp"].AsInt );
						QueryDataManager.gbBaseRefreshData.AddEggPointInfo( 
							jsonData["data"]["eggoinfolist"][i]["eggindex"].AsInt,
							jsonData["data"]["eggoinfolist"][i]["remainhp"].AsInt, 
							jsonData["data"]["eggoinfolist"][i]["enterrate"].AsInt, 
							(string)jsonData["data"]["eggoinfolist"][i]["firstclassment"],
							jsonData["data"]["eggoinfolist"][i]["protectnum"].AsInt,
							(string)jsonData["data"]["eggoinfolist"][i]["firstclassname"],
							jsonData["data"]["eggoinfolist"][i]["firstclasstype"].AsInt,
							jsonData["data"]["eggoinfolist"][i]["firstclassdamage"].AsInt);
					}
				}
				
				// dele runs only after all stores are filled, and failDele handles every status
				// other than 100.
				if( dele != null ) {
					dele();
				}
			}
			else {
				if( failDele != null ) {
					failDele();
				}
			}
		};

		WWWForm wwwForm = MakeProtocol.MakeData( HttpProtocol.GreatBattle_Proc_Req);
		gbSendManager.AddQueue ( HttpProtocol.GreatBattle_Proc_Req, func, wwwForm, true );
	}

	/// <summary>
	/// 토벌 대회 중 데이터를 Refresh 한다.
	/// </summary>
	/// <param name="dele"> Delegate. </param>
	public void ReqProcRefreshData( BaseDelegate dele ) {

		SimpleConnecter.EventHandler func = delegate( string wwwText ) {
			JSONNode jsonData = wwwText.GetJSJONData();
			int retStatus = jsonData.GetRevStatus();

			// Only the egg point and event data are cleared. The max HP list built by
			// ReqProcMapState is kept, so that call must have run earlier in the battle.
			if( retStatus == 100 ) {
				QueryDataManager.gbBaseRefreshData.ResetEggPointInfo();
				QueryDataManager.gbBaseRefreshData.ResetEventInfo();

				if ( DevSetting.serverType == ServerType.CLIENT_ONNY ) {
					// An int Random.Range excludes its maximum, so the local weather is 1, 2 or 3.
					QueryDataManager.gbBaseRefreshData.weather = UnityEngine.Random.Range( 1, 4 );
				
					int[] chatTypeIndex = { 20000, 30000, 40000, 50000, 60000, 20000, 30000, 40000, 50000, 60000 };

					for(int i = 0; i < GreatBattleManager.GREAT_EGG_CNT; i++) {

						// Picks a random slot from 0 through 9 of the ten-element type array
						// below.
						int eggArrayIndex = UnityEngine.Random.Range( 0, 10 );

						// The local remaining HP falls with play time. At 30 seconds since startup
						// it is 100000 - 3000 = 97000.
						QueryDataManager.gbBaseRefreshData.AddEggPointInfo( 1001 + i, 100000 - (int)(Time.realtimeSinceStartup * 100), UnityEngine.Random.Range(10, 50), "Test Mesage " + UnityEngine.Time.deltaTime, 0, "first_" + i, chatTypeIndex[eggArrayIndex], 100000 );
					}
				}
				else {
					QueryDataManager.gbBaseRefreshData.weather = jsonData["data"]["weather"].AsInt;
					QueryDataManager.gbBaseRefreshData.weatherTime = jsonData["data"]["weathertime"].AsInt;
			
					for(int i = 0; i < jsonData["data"]["eventinfolist"].Count; i++) {
						QueryDataManager.gbBaseRefreshData.AddEventInfo( 
							(string)jsonData["data"]["eventinfolist"][i]["event"],
							jsonData["data"]["eventinfolist"][i]["eventtime"].AsInt,
							jsonData["data"]["eventinfolist"][i]["waittime"].AsInt);
					}

					for(int i = 0; i < GreatBattleManager.GREAT_EGG_CNT; i++) {

						QueryDataManager.gbBaseRefreshData.AddEggPointInfo( 
							jsonData["data"]["eggoinfolist"][i]["eggindex"].AsInt,
							jsonData["data"]["eggoinfolist"][i]["remainhp"].AsInt, 
							jsonData["data"]["eggoinfolist"][i]["enterrate"].AsInt, 
							(string)jsonData["data"]["eggoinfolist"][i]["firstclassment"],
							jsonData["data"]["eggoinfolist"][i]["protectnum"].AsInt,
							(string)jsonData["data"]["eggoinfolist"][i]["firstclassname"],
							jsonData["data"]["eggoinfolist"][i]["firstclasstype"].AsInt,
							jsonData["data"]["eggoinfolist"][i]["firstclassdamage"].AsInt);
					}
				}
			}

			// Unlike the other methods, dele is called whatever the status. On a status other than
			// 100 it therefore runs with the stores unchanged.
			if( dele != null ) {
				dele();
			}
		};

		WWWForm wwwForm = MakeProtocol.MakeData( HttpProtocol.GreatBattle_Proc_Refresh_Req);
		// The refresh is queued on gbConnectManager, so MsgAllClear does not remove it.
		gbConnectManager.AddQueue ( HttpProtocol.GreatBattle_Proc_Refresh_Req, func, wwwForm, true );
	}

	/// <summary>
	/// 랭킹 정보를 가져온다.
	/// </summary>
	/// <param name="dele"> Delegate. </param>
	public void ReqRankInfo(BaseDelegate dele) {

		// An empty JSON object is sent as the request body.
		JSONClass reqJson = new JSONClass();

		SimpleConnecter.EventHandler func = delegate( string wwwText ) {
			JSONNode jsonData = wwwText.GetJSJONData();
			int retStatus = jsonData.GetRevStatus();

			if( retStatus == 100 ) {
				// Both branches write only gbMyRank, including the login key that the wait request
				// does not set.
				if ( DevSetting.serverType == ServerType.CLIENT_ONNY ) {
					QueryDataManager.gbMyRank.rank = 3000;

					QueryDataManager.gbMyRank.userLoginKey = "TestLoginKey";
					QueryDataManager.gbMyRank.name = "TestUser";
					QueryDataManager.gbMyRank.charTypeIdx = 60000;
					QueryDataManager.gbMyRank.hitCnt = 123;
					QueryDataManager.gbMyRank.accDamage = 1230;
					QueryDataManager.gbMyRank.gbItemIndex = 60010;
				}
				else {
					QueryDataManager.gbMyRank.rank = jsonData["data"]["rank"].AsInt;

					QueryDataManager.gbMyRank.userLoginKey = (string)jsonData["data"]["userloginkey"];
					QueryDataManager.gbMyRank.name = (string)jsonData["data"]["name"];
					QueryDataManager.gbMyRank.charTypeIdx = jsonData["data"]["chartypeidx"].AsInt;
					QueryDataManager.gbMyRank.hitCnt = jsonData["data"]["hitcnt"].AsInt;
					QueryDataManager.gbMyRank.accDamage = jsonData["data"]["accdamage"].AsInt;
					QueryDataManager.gbMyRank.gbItemIndex = jsonData["data"]["gbitemindex"].AsInt;
				}
				
				if( dele != null ) {
					dele();
				}
			}
		};

		WWWForm wwwForm = MakeProtocol.MakeData( HttpProtocol.GreatBattle_Rank_Req, reqJson );
		// Rank requests also use gbConnectManager, alongside the periodic refresh calls.
		gbConnectManager.AddQueue ( HttpProtocol.GreatBattle_Rank_Req, func, wwwForm, true );
	}
	

	/// <summary>
	/// 게임을 시작하기 전에 필요한 정보를 가져온다.
	/// </summary>
	/// <param name="dele"> Delegate. </param>
	public void ReqAttackInfo( BaseDelegate dele ) {

		SimpleConnecter.EventHandler func = delegate( string wwwText ) {
			JSONNode jsonData = wwwText.GetJSJONData();
			int retStatus = jsonData.GetRevStatus();

			if( retStatus == 100 ) {				
				// The monster weapon type list is cleared before either branch, so repeated calls
				// do not stack entries.
				QueryDataManager.gbAtkData.monWepTypeList.Clear();

				if ( DevSetting.serverType == ServerType.CLIENT_ONNY ) {
					// Only the local branch resets monster HP and marks isAttackProcess true. The
					// server branch leaves both as they were.
					QueryDataManager.gbProcessData.ResetMonsterHP();

					QueryDataManager.gbBaseData.isAttackProcess = true;
					QueryDataManager.gbProcessData.joinMapIndex = 1001;

					QueryDataManager.gbAtkData.monWepTypeList.Add(710000);
					QueryDataManager.gbAtkData.monWepTypeList.Add(720000);
					QueryDataManager.gbAtkData.refreshTime = 5;
					QueryDataManager.gbAtkBaseData.remainTicketCnt = 2;
					QueryDataManager.gbAtkBaseData.remainTicketTime = 30;
					QueryDataManager.gbAtkData.addAttackTime = 5;
					QueryDataManager.gbWeaponData.greatItemType = 740000;
					QueryDataManager.gbWeaponData.greatItemNameIdx = 1001;
					QueryDataManager.gbWeaponData.greatItemStatus = 2;
					QueryDataManager.gbWeaponData.greatItemAtk = 22312;
					QueryDataManager.gbWeaponData.greatItemStatAtk = 1120;
					// The local remaining HP depends on time since startup. For example, 12.5
					// seconds gives 100000 - 1250 = 98750.
					QueryDataManager.gbAtkRefreshData.remainHP = 100000 - (int)(Time.realtimeSinceStartup * 100);
					QueryDataManager.gbBaseRefreshData.weather = 2;
					QueryDataManager.gbAtkRefreshData.firstClassMent = "Testsetserfdsf";

					for(int i = 0; i < GreatBattleManager.GREAT_EGG_CNT; i++) {
						QueryDataManager.gbProcessData.AddMonsterHP( i + 1001, 100000 );
					}

					for(int i = 0; i < 3; i++) {
						QueryDataManager.gbBaseRefreshData.AddEventInfo( "Test Event _ " + i, 10 + i, 5 );
					}
				}
				else {
					// Adds one weapon type per entry in "monstertypelist". An empty list leaves
					// the cleared list empty.
					for(int i = 0; i < jsonData["data"]["monstertypelist"].Count; i++) {
						QueryDataManager.gbAtkData.monWepTypeList.Add(jsonData["data"]["monstertypelist"][i]["monweptype"].AsInt);
					}

					QueryDataManager.gbAtkData.refreshTime = jsonData["data"]["refreshtime"].AsInt;
					QueryDataManager.gbAtkBaseData.remainTicketCnt = jsonData["data"]["remainticketcnt"].AsInt;
					QueryDataManager.gbAtkBaseData.remainTicketTime = jsonData["data"]["remaintickettime"].AsInt;
					QueryDataManager.gbAtkData.addAttackTime = jsonData["data"]["addattacktime"].AsInt;

					QueryDataManager.gbWeaponData.greatItemType = jsonData["data"]["greatitemtype"].AsInt;
					QueryDataManager.gbWeaponData.greatItemNameIdx = jsonData["data"]["greatitemidx"].AsInt;
					QueryDataManager.gbWeaponData.greatItemStatus = jsonData["data"]["greatitemstatus"].AsInt;
					QueryDataManager.gbWeaponData.greatItemAtk = jsonData["data"]["greatitematk"].AsInt;
					QueryDataManager.gbWeaponData.greatItemStatAtk = jsonData["data"]["greatitemstatatk"].AsInt;

					QueryDataManager.gbAtkRefreshData.remainHP = jsonData["data"]["remainhp"].AsInt;
					QueryDataManager.gbBaseRefreshData.weather = jsonData["data"]["weather"].AsInt;
					QueryDataManager.gbBaseRefreshData.weatherTime = jsonData["data"]["weathertime"].AsInt;
					QueryDataManager.gbAtkRefreshData.firstClassMent = (string)jsonData["data"]["firstclassment"];

					// Events are added here without a ResetEventInfo call in this method, so they
					// are added on top of whatever the store already holds.
					for(int i = 0; i < jsonData["data"]["eventinfolist"].Count; i++) {
						QueryDataManager.gbBaseRefreshData.AddEventInfo( 
							(string)jsonData["data"]["eventinfolist"][i]["event"],
							jsonData["data"]["eventinfolist"][i]["eventtime"].AsInt,
							jsonData["data"]["eventinfolist"][i]["waittime"].AsInt);
					}
				}

				if( dele != null ) {
					dele();
				}
			}
		};

		WWWForm wwwForm = MakeProtocol.MakeData( HttpProtocol.GreatBattle_AttackInfo_Req);
		// Queued on gbSendManager, unlike ReqAttackRefreshInfo, which uses gbConnectManager.
		gbSendManager.AddQueue ( HttpProtocol.GreatBattle_AttackInfo_Req, func, wwwForm, true );
	}

	/// <summary>
	/// 공격 화면에서 Refresh 데이터를 불러온다.
	/// </summary>
	/// <param name="dele"> Delegate. </param>
	public void ReqAttackRefreshInfo( BaseDelegate dele ) {

		SimpleConnecter.EventHandler func = delegate( string wwwText ) {
			JSONNode jsonData = wwwText.GetJSJONData();
			int retStatus = jsonData.GetRevStatus();

			if( retStatus == 100 ) {
				// Only the event list is cleared; remaining HP and weather are overwritten below.
				QueryDataManager.gbBaseRefreshData.ResetEventInfo();

				if ( DevSetting.serverType == ServerType.CLIENT_ONNY ) {
					// In local mode each refresh lowers the stored HP by 200 instead of reading a
					// value.
					QueryDataManager.gbAtkRefreshData.remainHP -= 200;

					QueryDataManager.gbBaseRefreshData.weather = UnityEngine.Random.Range( 1, 4 );
					QueryDataManager.gbAtkRefreshData.firstClassMent = "Testsetserfdsf";


					for(int i = 0; i < 3; i++) {
						QueryDataManager.gbBaseRefreshData.AddEventInfo( "Test Event _ " + i, 10 + i, 5 );
					}
				}
				else {
					// The server branch replaces the remaining HP outright, which undoes any local
					// subtraction made by ReqAttackStart.
					QueryDataManager.gbAtkRefreshData.remainHP = jsonData["data"]["remainhp"].AsInt;
					QueryDataManager.gbBaseRefreshData.weather = jsonData["data"]["weather"].AsInt;
					QueryDataManager.gbBaseRefreshData.weatherTime = jsonData["data"]["weathertime"].AsInt;
					QueryDataManager.gbAtkRefreshData.firstClassMent = (string)jsonData["data"]["firstclassment"];

					for(int i = 0; i < jsonData["data"]["eventinfolist"].Count; i++) {
						QueryDataManager.gbBaseRefreshData.AddEventInfo( 
							(string)jsonData["data"]["eventinfolist"][i]["event"],
							jsonData["data"]["eventinfolist"][i]["eventtime"].AsInt,
							jsonData["data"]["eventinfolist"][i]["waittime"].AsInt);
					}
				}

				if( dele != null ) {
					dele();
				}
			}
		};

		WWWForm wwwForm = MakeProtocol.MakeData( HttpProtocol.GreatBattle_AtkRefresh_Req);
		// Periodic refreshes on the attack screen share gbConnectManager with the rank and battle
		// refresh calls.
		gbConnectManager.AddQueue ( HttpProtocol.GreatBattle_AtkRefresh_Req, func, wwwForm, true );
	}

	/// <summary>
	/// 공격 화면에서 공격 할 시작 함
	/// </summary>
	/// <param name="attackCnt"> Attack cnt. </param>
	/// <param name="dele"> Delegate. </param>
	public void ReqAttackStart( int attackCnt, RewardDelegate dele) {

		JSONClass reqJson = new JSONClass();
		// The attack count is sent as a string under "attackcnt".
		reqJson.Add( "attackcnt", attackCnt.ToString() );

		SimpleConnecter.EventHandler func = delegate( string wwwText ) {
			JSONNode jsonData = wwwText.GetJSJONData();
			int retStatus = jsonData.GetRevStatus();

			if( retStatus == 100 ) {
				int damage = 0;

				if ( DevSetting.serverType == ServerType.CLIENT_ONNY ) {
					damage = 100;
					// In local mode every attack deals a fixed 100 damage, adds one hit and one
					// use of a ticket, and resets both ticket timers to 30.
					QueryDataManager.gbAtkRefreshData.remainHP -= damage;

					QueryDataManager.gbMyRank.hitCnt++;
					QueryDataManager.gbMyRank.accDamage += damage;

					QueryDataManager.gbAtkBaseData.remainTicketCnt--;
					QueryDataManager.gbAtkBaseData.remainTicketTime = 30;
					QueryDataManager.gbAtkBaseData.chargeTicketTime = 30;

					QueryDataManager.gbAtkResultData.eventeffect = 20;
					QueryDataManager.gbAtkResultData.weathereffect = 20;
					QueryDataManager.gbAtkResultData.resisteffect = 20;
					QueryDataManager.gbAtkResultData.addattackeffect = 25;
					QueryDataManager.gbAtkResultData.nextaddattack = 25;
				} else {
					// The server's damage is subtracted from the locally held HP rather than
					// replacing it, while the rank totals and ticket values are overwritten with
					// the server's figures.
					damage = jsonData["data"]["damage"].AsInt;
					QueryDataManager.gbAtkRefreshData.remainHP -= damage;

					QueryDataManager.gbAtkResultData.eventeffect = jsonData["data"]["eventeffect"].AsInt;
					QueryDataManager.gbAtkResultData.weathereffect = jsonData["data"]["weathereffect"].AsInt;
					QueryDataManager.gbAtkResultData.resisteffect = jsonData["data"]["resisteffect"].AsInt;
					QueryDataManager.gbAtkResultData.addattackeffect = jsonData["data"]["addattackeffect"].AsInt;
					QueryDataManager.gbAtkResultData.nextaddattack = jsonData["data"]["nextaddattack"].AsInt;

					QueryDataManager.gbMyRank.accDamage = jsonData["data"]["myaccdamage"].AsInt;
					QueryDataManager.gbMyRank.hitCnt = jsonData["data"]["myattackcnt"].AsInt;
					QueryDataManager.gbAtkBaseData.remainTicketCnt = jsonData["data"]["remainticketcnt"].AsInt;
					QueryDataManager.gbAtkBaseData.remainTicketTime = jsonData["data"]["remaintickettime"].AsInt;
				}

				// The HP is clamped so it never goes below zero. For example, 50 remaining minus
				// 100 damage gives -50, which is stored as 0.
				if( QueryDataManager.gbAtkRefreshData.remainHP < 0 ) {
					QueryDataManager.gbAtkRefreshData.remainHP = 0;
				}

				// This callback receives the whole parsed response rather than nothing, so the
				// caller can read the result fields directly.
				if( dele != null )
					dele( jsonData );

			}
			else if( retStatus == 400 ) {
				// Statuses 400 and 401 show the same monster message. Statuses outside 100 and 400
				// through 403 produce no popup and no callback.
				Extensions.SetPopToSetMessage( InfoText.LABEL_BATTLE_READY_MONSTER_DIE, MSG_POP_TYPE.Warning );
			}
			else if( retStatus == 401 ) {
				Extensions.SetPopToSetMessage( InfoText.LABEL_BATTLE_READY_MONSTER_DIE, MSG_POP_TYPE.Warning );
			}
			else if( retStatus == 402 ) {
				// 402 warns that a battle weapon is needed.
				Extensions.SetPopToSetMessage( InfoText.LABEL_NEED_BATTLE_WEAPON, MSG_POP_TYPE.Warning );
			}
			else if( retStatus == 403 ) {
				// 403 warns that there are not enough battle tickets.
				Extensions.SetPopToSetMessage( InfoText.LABEL_NOT_ENOUGH_BATTLE_TICKET, MSG_POP_TYPE.Warning );
			}
		};

		WWWForm wwwForm = MakeProtocol.MakeData( HttpProtocol.GreatBattle_Attack_Req, reqJson );
		gbSendManager.AddQueue ( HttpProtocol.GreatBattle_Attack_Req, func, wwwForm, true );
	}

	/// <summary>
	/// 날씨 남은 시간을 요청
	/// </summary>
	/// <param name="dele"> Delegate. </param>
	public void ReqWeatherTime(BaseDelegate1 dele ) {

		SimpleConnecter.EventHandler func = delegate( string wwwText ) {
			JSONNode jsonData = wwwText.GetJSJONData();
			int retStatus = jsonData.GetRevStatus();

			if( retStatus == 100 ) {
				// Defaults to zero, which is also the fixed value used in local mode.
				int remainTime = 0;

				if ( DevSetting.serverType == ServerType.CLIENT_ONNY ) {
					remainTime = 0;
				}
				else {
					remainTime = jsonData["data"]["remaintime"].AsInt;
				}

				if( dele != null ) {
					// The remaining time goes to the caller through dele and is not stored in any
					// QueryDataManager field.
					dele( remainTime );
				}
			}
		};

		WWWForm wwwForm = MakeProtocol.MakeData( HttpProtocol.GreatBattle_WeatherTime_Req );
		gbSendManager.AddQueue ( HttpProtocol.GreatBattle_WeatherTime_Req, func, wwwForm, true );
	}


	/// <summary>
	/// 헌터코인을 이용하여 티켓을 충전 할 경우
	/// </summary>
	/// <param name="dele"> Delegate. </param>
	public void ReqTicketChargeToHunter( BaseDelegate dele ) {

		SimpleConnecter.EventHandler func = delegate( string wwwText ) {
			JSONNode jsonData = wwwText.GetJSJONData();
			int retStatus = jsonData.GetRevStatus();

			if( retStatus == 100 ) {
				if ( DevSetting.serverType == ServerType.CLIENT_ONNY ) {
					// In local mode one charge adds a ticket and uses one charge count. The server
					// branch instead overwrites both counts and the ticket timer.
					QueryDataManager.gbAtkBaseData.remainTicketCnt++;
					QueryDataManager.gbAtkBaseData.remainChargeCnt--;
				}
				else {
					QueryDataManager.gbAtkBaseData.remainTicketCnt = jsonData["data"]["remainticketcnt"].AsInt;
					QueryDataManager.gbAtkBaseData.remainChargeCnt = jsonData["data"]["remainchargecnt"].AsInt;
					QueryDataManager.gbAtkBaseData.remainTicketTime = jsonData["data"]["remaintickettime"].AsInt;
				}

				if( dele != null ) {
					dele();
				}
			}
			else if( retStatus == 400 ) {
				// 400 reports too few hunter coins and 401 reports that the charge limit has been
				// exceeded. No callback runs in either case.
				Extensions.SetPopToSetMessage( InfoText.LABEL_NOT_ENOUGH_HUNTER_COIN, MSG_POP_TYPE.Warning );
			}
			else if( retStatus == 401 ) {
				Extensions.SetPopToSetMessage( InfoText.LABEL_EXCEED_CHARGE_CNT, MSG_POP_TYPE.Warning );
			}
		};

		WWWForm wwwForm = MakeProtocol.MakeData( HttpProtocol.GreatBattle_TicketChargeHunter_Req);
		gbSendManager.AddQueue ( HttpProtocol.GreatBattle_TicketChargeHunter_Req, func, wwwForm, true );
	}

	/// <summary>
	/// 입장권을 통하여 티켓을 충전 할 경우.
	/// </summary>
	/// <param name="dele"> Delegate. </param>
	public void ReqTicketChargeToJoinTicket( BaseDelegate dele ) {
		SimpleConnecter.EventHandler func = delegate( string wwwText ) {
			JSONNode jsonData = wwwText.GetJSJONData();
			int retStatus = jsonData.GetRevStatus();

			if( retStatus == 100 ) {
				if ( DevSetting.serverType == ServerType.CLIENT_ONNY ) {
					// In local mode one join ticket is spent for one battle ticket.
					QueryDataManager.gbAtkBaseData.remainTicketCnt++;
					QueryDataManager.gbAtkBaseData.joinTicketCnt--;
				}
				else {
					QueryDataManager.gbAtkBaseData.remainTicketCnt = jsonData["data"]["remainticketcnt"].AsInt;
					QueryDataManager.gbAtkBaseData.joinTicketCnt = jsonData["data"]["jointicketcnt"].AsInt;
					QueryDataManager.gbAtkBaseData.remainTicketTime = jsonData["data"]["remaintickettime"].AsInt;
				}

				if( dele != null ) {
					dele();
				}
			}
			else if( retStatus == 400 ) {
				// Here 400 shows the not-enough-battle-ticket label, not the hunter-coin label,
				// while 401 shares the charge-limit label with the hunter charge.
				Extensions.SetPopToSetMessage( InfoText.LABEL_NOT_ENOUGH_BATTLE_TICKET, MSG_POP_TYPE.Warning );
			}
			else if( retStatus == 401 ) {
				Extensions.SetPopToSetMessage( InfoText.LABEL_EXCEED_CHARGE_CNT, MSG_POP_TYPE.Warning );
			}
		};

		WWWForm wwwForm = MakeProtocol.MakeData( HttpProtocol.GreatBattle_TicketChargeJoin_Req);
		gbSendManager.AddQueue ( HttpProtocol.GreatBattle_TicketChargeJoin_Req, func, wwwForm, true );
	}
	#endregion
}
