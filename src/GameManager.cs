/*
 * Declares the game client's shared vocabulary: enums for network request codes, scene, UI and
 * animation states, item, quest and monster categories, and message and label identifiers, plus
 * callback delegates and two small interfaces. Nothing here runs, so the values matter only where
 * they are stored, sent or compared, and a member's number cannot change without changing what it
 * matches. Most members have explicit values, which keeps their numbers fixed when lines move. A
 * member added without a value takes the previous member's value plus one, even if another member
 * already uses that number. Every enum uses the default int underlying type.
 */
using UnityEngine;
using System;
using System.Collections.Generic;


using SimpleJSON;

using Facebook;


/// <summary>
/// Callback type that takes one SimpleJSON JSONNode and returns nothing. The type does not stop a
/// caller from passing a null node, so a handler cannot count on data being present.
/// </summary>
public delegate void RewardDelegate(JSONNode recvData);

/// <summary>
/// Five contiguous values from 0 to 4, so casting any int in that range gives a named member, and
/// Sell is what an unset field holds.
/// </summary>
public enum GridScene
{
	Sell					= 0,
	base_select				= 1,
	stuff_select			= 2, // 무기 강화시 삭제될 무기 선택
	inventoryEdit     		= 3,  // 인벤토리 편집
	GrateBattle				= 4,
}

/// <summary>
/// None is 0, so a field of this type that was never assigned reads as None rather than as inven.
/// </summary>
public enum ItemType
{
	None 					= 0,
	inven 					= 1,
	upgrade_finsh   		= 2,  // 강화 완료시 강화 판
}

/// <summary>
/// Request codes are grouped by feature under the marker comments, not sorted. The leading digits
/// mostly follow the block: inventory is 1001 and 1002, upgrade runs 1101 to 1103 and gacha runs
/// 1201 to 1204. Some codes break the pattern, such as Player_State_Div_Update_Req at 5005 inside
/// the 2000-range profile block. The friend codes also mix the 1401 to 1413 range with the 1501 to
/// 1526 range.
/// </summary>
public enum HttpProtocol
{
	  /// <summary>
	  /// None = 0 is also default(HttpProtocol). Every later member sets its value explicitly. A
	  /// member inserted with no value after Gacha_One_Req (1202) would get 1203, the same number
	  /// as Gacha_11_Req, and C# accepts that silently. The largest code is push_test_req at 99999,
	  /// well within int.
	  /// </summary>
	  None										= 0
///{배너점프START} ********************************************* 
	  , AppVerCheck_Req							= 300
///{배너점프END} ********************************************* 	
///{GameStep관련START} ********************************************* 
	, GameStepInfoGet_Req							= 3001
	, GameStepUpdate_Req							= 3010
///{GameStep관련END} ********************************************* 	
/// 로그인 START--------- ********************************************* 
	, Login_UUID								= 608
	, ArgeeMentYes_Req							= 610
	, Recover_Account_Req						= 699
	, Login_New_User_Regist_Req					= 603 // 새로운 계정 생성...
	, Login_Continue_Game_Req					= 602 // 계속하기...
	, Login_Nick_Char_Sel_Make_Req    			= 604 // 닉네임 내용과 함꼐 만들겠다는 ok데이타를 보냄.
/// 로그인 END--------- ********************************************* 
/// 로비 START--------- ********************************************* 
	, LobbyScene_Req							= 801 // 로비 Scene 들어감
	, LobbyAceAndSetChange						= 802
	, Soul_Potion_Use_Req						= 804

	, Stamina_Potion_Use_Req					= 803
/// 로비 END--------- ********************************************* 
/// 뽑기
	, Gacha_Scene_Req							= 1201 // 뽑기 Scene 들어감
	, Gacha_One_Req								= 1202
	, Gacha_11_Req								= 1203
	, Gacha_Stuff_Req							= 1204
/// 강화 
	, Upgrade_Scene_Req							= 1101  // 강화 Scene 들어감
	, Upgrade_Item_req							= 1102 // 강화시도합니다.
	, Item_Sell_Req								= 1103 // 무기 판매
/// 인벤 
	, InvenScene_Req							= 1001  // 인벤 Scene 들어감
	, Inven_Edit_Update_Req						= 1002  // 인벤세트편집 서버반영
/// 프로파일
	, Player_Profile_Scene_Req					= 2001 // 프로파일 Secne 들어감
	, Player_Profile_Msg_Edit_Update_Req		= 2002
	, Profile_CheerHistory_Req					= 2003	
	, Profile_CheerHistory_Del_Req				= 2010
	, Player_State_Div_infoData_Req				= 2004
	, Player_State_Div_Update_Req				= 5005

/// 캐릭터 
	, CharSelect_Scene_Req						= 2401 // 캐릭터 Secne 들어감 
	, CharSelect_Change_Req						= 2402 // 캐릭터 Change
	, CharSelect_BuyReq							= 2403
/// 시나리오 
	, Scenario_ReView_Scene_Req					= 2501
	, Scenario_Receive_Item_now_Req				= 2502
	, Scenario_Receive_Item_MailBox_Req			= 2503	
	, Scenario_Clear_Reward_Item_Req			= 2504
	, Scenario_Clear_Req						= 2505
/// 우편함
	, Mail_Box_SceneData_Req					= 1301 // 우편
	, Mail_Box_One_Item_Get_Req					= 1302 // 우편 단일 아이템받기
	, Mail_Box_All_Item_Get_Req					= 1303 // 우편 모든 아이템받기
	, Box_Item_Pop_Req          				= 1304 // 박스 아이템 팝업
	, BOx_Item_Open_Req							= 1305
/// 친구리스트 ********************************************* 
	, FirendList_Req							= 1401
/// 친구요청 Scene
	, Friend_Request_Scene_Req                  = 1405
	, Friend_Request_Edit_Confirm_Req			= 1504	
/// 대기친구
	, Friend_Waiting_Scene_Req                  = 1406
	, Friend_Waiting_Edit_Confirm_Req			= 1506
/// 친구요청걷기 (요청)
	, Firend_Req_Req							= 1503
	, Find_Friend_ID_Req						= 1413
	, Find_Friend_Random_Req					= 1404
	, Find_Friend_AllRequest_Req				= 1412 // 친구 모두 요청 
	, All_Cheer_Msg_Send_Req					= 1403
/// 친구 프로파일 보기
	, Firend_ProFile_Req						= 1501 // 친구 프로파일 --- defaultFriend로 자동교체도 해줌	********************************************* 
	, Like_Msg_Send_Req							= 1522
/// 친구요청 취소 (이미 친구, 그냥 요청중..)
	, Firend_Cancle_Req							= 1502
	, Friend_Waiting_Acceptance_Req				= 1505
	, Friend_Waiting_Reject_Req					= 1526
	, Friend_Req_Cancle							= 1524
/// 몬스터 토벌 *********************************************
	, Monster_Appear_Scene_Req					= 1601
	, Monster_Raid_Reward_Req					= 1602
/// 시나리오 진행 탐색메뉴진입/미답지/몬목록 ********************************************* 
	, ExploreList_Scene_Req						= 2601 // 시나리오 진행 Gate 탐색바로들어가기
	, Scenario_Play_Req						= 2603 // 시나리오 진행 (탐색)
/// 탐색몬떠서 몬tap입장 - 길목화살표클릭 - 탐색Scene 첫입장
	, Explore_Scene_Req							= 2701 // 탐색 몬떠서 몬tap입장 - 길목화살표클릭 - 탐색Scene 첫입장
/// 길목얍  
	, Explore_Next_Req							= 2702
	, Explore_Next_Dungeon_Info_Req				= 2703 // 다음 위치 혹은 아이템 받기 클릭시  주변 까잖의 몹정보  *********************************************
/// 전투시작 
	, Mon_Battle_Ready_Req						= 1701 //  전투시작 - 승패결정후 
	, Mon_Battle_History_Req					= 1801
	, Mon_Battle_Play_Req						= 1702 //  전투시작 - 승패결정후  - 승패버튼누르면	.	
	, Mon_Battle_Replay_Req						= 1804 //  전투시작 - 승패결정후  - 리플레이
	
/// 컬렉션  ********************************************* 
	, Collection_Scene_Req						= 2201
	, Collection_Detail_Scene_Req				= 2202
	, Collection_Reward_Item_Req				= 2203
/// 랭킹  ********************************************* 
	, Ranking_Scene_Req							= 1901
	, Ranking_Selected_Data_Req					= 1902	
	, Ranking_Top_Data_Req						= 1903
	, Ranking_UpperRanking_Data_Req				= 1904
	, Ranking_LowRanking_Data_Req				= 1905 
/// 아이템샵  ********************************************* 
	, ItemShop_Info_Req							= 2301
	, ItemShop_Buy_Req							= 2302
	, HunterCoinShop_info_Req					= 2303 // 코인샵 인포
	, CoinShopItem_BuyAble_Req					= 2305 // 구매할수 있는거
	, CoinShopItem_verify_Receipt				= 2304
	, InvenItem_verify_Receipt					= 2306
	
/// 대결전  
	, GreatBattle_Status_Req					= 2801 // 대결전 상태 보기..
	, GreatBattle_Wait_Req						= 2802 // 대결전 } 참가자 대기...
	, GreatBattle_Proc_Req						= 2803 // 대결전 추적.
	, GreatBattle_Rank_Req						= 2804 // 대결전 랭킹...
	, GreatBattle_Proc_Refresh_Req				= 2805 // 리프레쉬용 추적..
	, GreatBattle_Join_Req						= 2806 // 참가신청...
	, GreatBattle_AttackInfo_Req				= 2807 // 초기 공격진입 scene
	, GreatBattle_AtkRefresh_Req				= 2808 // 공격진입 리프레시용
	, GreatBattle_Attack_Req					= 2809 // 공격실행.. 

	, GreatBattle_WeatherTime_Req  				= 2810 // 날씨벼경시간체크
	, GreatBattle_MentChange_Req  				= 2811 // 멘트 변경
	, GreatBattle_WeatherChange_Req  			= 2812 // 날씨 변경
	, GreatBattle_WepBakeInfo_Req 				= 2813 // 꿉기정보
	, GreatBattle_WepBaking_Req 				= 2814 // 꿉기하기
	
	, GreatBattle_TicketChargeHunter_Req		= 2815
	, GreatBattle_TicketChargeJoin_Req			= 2816
	
	/// 옵션 
	, Option_Scene_Req  						= 2101
	, Option_UpDate_Req							= 2102
	
///  무료가챠뽑기 
	, Tutorial_Gacha_Req  						= 2901
///  퀘스트 
	, Quest_Scene_Req  							= 6100
	, Quest_Reset_Req  							= 6102
	, Quest_Reward_Req  						= 6103
	, Quest_Confirm_Req  						= 6104	

///  ID 인증확인 
	, OtherDeviceLoginCheck_Req					= 6001  // ID 인증확인
	, Scenario_BossBattle_Req					= 6002	
////  테스트용 
	, Test_Req_IDC					    		= 6003
	, Test_Req_Local_PC					    	= 6004
	
	
	/// 패치 
	, PatchFileInfo_Download_Req 				= 501 //    패치 파일들에 대한 다운로드 정보
	, PatchFileInfo_ArgreementFileReq			= 502 //   약관들에 대한 텍스트 파일들을 받아오기 위한 정보들
	
	, PointShopList_Req							= 4001
	, PointShopList_Item_Buy_Req				= 4002
	
	
	/// 소셜 플랫폼  
	
	, GamePlatform_Unregister_Req				= 9444
	
	
	, GamePlatform_FriendListAndRegister_Req 	= 9446
	, GamePlatform_Friend_Invite_Update_Req 	= 9447
	, GamePlatform_AppFriendListAndRegister_Req	= 9448
	, GamePlatform_Friend_Gift_Req 				= 9449
	
	,GamePlatform_UseSoulStminaPoint_Req		= 9443
	
	, Coupon_List_Req 							= 7001
	, Coupon_Regist_Req 						= 7002
	
	, Tutorial_Reward_Req						= 7105
	
	/// server , notice 
	
	, Server_Maintenance_Req					= 9902
	, Server_Maintenance_Ip_Enter_Req			= 9901
	
	, Notice_Info_Req							= 9910
	
	, Game_logOut_Req							= 9918
	
	, Face_Book_Connect_Req						= 690
	, Face_Book_Connect_Off_Req					= 691

	, fiveRocks_DirectItemBuy_Req				= 29912
	,fiveRocks_rewardItem_Req					= 29913
	, push_test_req								= 99999
}


										
	/// <summary>
	/// Values run from 0 to 10 with no gaps. PatchError is 10, above PatchDone (8) and
	/// MoveNextScene (9), so an ordered check such as state &gt;= PatchDone also matches the error
	/// state.
	/// </summary>
	public enum PatchState
	{
		  None								= 0
		, PatchListReq						= 1 // 패치 리스트를 받아온다.
		, PatchFileDownLoadNeed				= 2 // 패치 필요 파일들...
		, PatchFileDownLoading				= 3
		, PatchFileNotNeed					= 4
		, PatchFileDownLoadNext				= 5 // 패치파일에 대한 다른 파일 다운로드 필요..
		, Patch_Wait_Decompress				= 6
		, Patch_ReStart_DownLoading			= 7
		, PatchDone							= 8 // 패치 끝...
		, MoveNextScene						= 9 // 다음 씬으로의 이동...
		
		, PatchError						= 10
		
	     
	}

	/// <summary>
	/// None is 0, so a zero-initialised field means no board rather than the personal ranking at 1.
	/// </summary>
	public enum LeadBoardType
	{
		 None			= 0
		, personal 		= 1 // 개인 랭킹
		, Cooperation   = 2 // 합동 랭킹
		
		
	}
	
	/// <summary>
	/// STMINA is 0, so an unset field of this type reads as STMINA, not as EVENT_NONE. EVENT_NONE
	/// is the highest value at 8, after the other eight kinds at 0 to 7.
	/// </summary>
	public enum ExploreGetType
	{
		 STMINA 					= 0
		, SOUL  					= 1
		, EVENT_ITEM				= 2
		, GAME_ITEM					= 3
		, WEP_ITEM					= 4
		, FRIEND					= 5
		, MONSTER					= 6
		, EXP_WITH_GOLD				= 7
		
		, EVENT_NONE				= 8
	}
	/// <summary>
	/// Numbering starts at 1, so default(ExploreRunTextType) is 0, which has no name. A switch over
	/// the three members sends 0 to its default branch.
	/// </summary>
	public enum ExploreRunTextType
	{
		  Item_Get						= 1
		, SoulRecover					= 2
		, StminaRecover					= 3
		
	}
	
	/// <summary>
	/// Normal dungeon positions use 1 to 3 and event positions use 100 to 102, so value &gt;= 100
	/// separates the two groups. No member is 0, so the default value has no name.
	/// </summary>
	public enum ExploreAresType
	{
		 NORMAL_DG_STARTER				= 1
		, NORMAL_DG						= 2
		, NORMAL_DG_ENDER				= 3
		
		, EVENT_STARTER					= 100
		, EVENT_MIDDLE					= 101
		, EVENT_ENDER					= 102
		
	}
	
	/// <summary>
	/// Six contiguous values from 0 to 5. The request and waiting lists each have a view member
	/// followed by an edit member one higher, for example FriendWaitingList_View 3 and
	/// FriendWaitingList_Edit 4.
	/// </summary>
	public enum FriendListState
	{
		  FirendList						= 0
		, FriendRequestList_View 			= 1
		, FriendRequestList_Edit			= 2
		, FriendWaitingList_View			= 3
		, FriendWaitingList_Edit			= 4
		, FriendPlatformList_View			= 5
	}
	
	/// <summary>
	/// Names count from one while values count from zero. seq_1 is 0 and seq_3 is 2, so the value
	/// is one less than the number in the name. Notice follows at 3.
	/// </summary>
	public enum PopUpSeq
	{
		seq_1 = 0,
		seq_2 = 1,
		seq_3 = 2,
		Notice = 3
	}
	
// 이미지 타입들....	
	public enum MonsterType
	{
		 /// <summary>
		 /// Members come in pairs: the human form is odd and the beast form is the next even
		 /// number, giving 17/18, 33/34 and 65/66. Each pair is 16, 32 or 64 plus 1 or 2, and
		 /// ScenarioMob stands alone at 128. No member is 0, so an unset field matches none of
		 /// them.
		 /// </summary>
		 Normal_Human		=   17 // 인간형
		, Normal_Beast		=   18 // 보스트 일반 
		
		, Arousal_Human		=   33 // 인간형 각성
		, ArousalBeast		=   34 // 보스트 일반
		
		, Transcendence_Human	=   65 // 인간형 초월
		, Transcendence_Beast	=   66 // 보스트 초월
		
		, ScenarioMob	=   128 // 시나리오 전용
		
	}
	
	/// <summary>
	/// Values rise from 0 to 4 in the order listed, so enum comparisons such as level &gt;=
	/// FriendShip.HIGH follow that order, with VERY_LOW lowest.
	/// </summary>
	public enum FriendShip
	{
		  VERY_LOW	= 0
		, LOW		= 1
		, NORMAL	= 2
		, HIGH		= 3
		, VERY_HIGH	= 4
	}

	/// <summary>
	/// NONE is 0, so an unset field means no login module. The three platforms follow at 1 to 3.
	/// </summary>
	public enum LoginModuleType
	{
		 NONE					= 0
		, FACE_BOOK				= 1
		, GOOGLE_PLUS			= 2
		, GAME_CENTER			= 3
	}

	/// <summary>
	/// Each phase has its success and failure values side by side: initialisation at 1 and 2,
	/// sign-in at 3 and 4. Cancellation has its own value, 5, so it can be told apart from
	/// SIGN_IN_FAIL.
	/// </summary>
	public enum LoginStatus
	{
		 NONE					= 0
		, INIT_SUCCESS			= 1
		, INIT_FAIL				= 2
		
		, SIGN_IN_SUCCESS		= 3
		, SIGN_IN_FAIL 			= 4
		
		, SIGN_IN_CANCLE		= 5
	}
	
	
		
	/// <summary>
	/// Values run from 0 to 4 in the order listed. The two cleared states are 3 and 4, so state
	/// &gt;= ClearAndExistReward covers both whether or not the reward has been taken.
	/// </summary>
	public enum QuestState
	{
		  	DisActive		= 0
		, 	Need_Confirm	= 1
		, 	Active			= 2
		
		,	ClearAndExistReward  = 3
		,	ClearAndRewarded     = 4
	}	
	
	/// <summary>
	/// Keys are spaced at least 1000 apart from 500000 to 550000, and the star-weapon members step
	/// by 10000: Star3 520000, Star4 530000, Star5 540000. No member is 0, so the default value
	/// matches nothing. An int with no member, such as 503000, still casts without error.
	/// </summary>
	public enum QuestType {
		
		  Key_Mon_Find		    = 500000	// 특정 몹 발견
		, Key_Explore_Clear	    = 501000	// 특정 던전 클리어
		, Key_Wep_Get		    = 502000	// 특정 무기 획득
		, Every_Explore_Clear	= 505000	// 탐색 클리어
		, Mon_Attack		    = 506000	// 몹 공격
		, Send_Like_Msg		    = 507000	// 친구에게 칭찬 메시지 보내기
		, Wep_Upgrade		    = 508000	// 기어를 강화 시키기
		, Stuff_Wep_Get		    = 510000	// 소재가 되는 기어 획득
		, Friend_Mon_Attack		= 512000	// 친구의 몹 공격
		, Wep_Sell			    = 514000	// 기어를 판매하기
		, PosionCapsule_Use     = 515000	// 포이즌 캡슐 사용하기
		, SoulStone_Use         = 516000	// 소울 스톤 사용하기
		, SoulItem_Use          = 517000	// 소울 회복 아이템 사용하기
		, StminaItem_Use        = 518000	// 스테미너 회복 아이템 사용하기
		, BattlePointGet	    = 519000	// 공헌도 획득
		, Star3_WepGet          = 520000    // 별3짜리 장비 얻기
		, Star4_WepGet          = 530000    // 별4짜리 장비 얻기
		, Star5_WepGet          = 540000    // 별5짜리 장비 얻기
		
		, DemageTotal		    = 550000	// 준대미지 총액
		}
	
	
	/// <summary>
	/// Two values, with Stmina at 0 as the value an unset field holds.
	/// </summary>
	public enum PosionPopType
	{
		   Stmina		= 0
		 , Soul			= 1
	}
	
	/// <summary>
	/// Four states from 0 to 3, with Hide at 0 as the default.
	/// </summary>
	public enum PosionState
	{
		   Hide			= 0
		 , Charging		= 1
		 , used			= 2
		 , fill			= 3
	}
	
	/// <summary>
	/// Warning is 0, so a popup type left unset defaults to a warning rather than info.
	/// </summary>
	public enum MSG_POP_TYPE
	{
		   Warning		= 0
		 , info			= 1
		 , error		= 2
	}
	
	/// <summary>
	/// Only 0 and 1 are named, with NO_Reward as the zero default.
	/// </summary>
	public enum MailItemRewardState
	{
		NO_Reward 			= 0
		, YES_Reward		= 1
	}
	
	/// <summary>
	/// Eight states from 0 to 7 with no gaps. The two idle variants sit at 4 and 5, next to
	/// Battle_Start at 6, and Die is highest at 7.
	/// </summary>
	public enum MonAniState
	{
		  Appear			= 0
		, Attack			= 1
		, Hit				= 2
		, SKill_Hit			= 3
		
		, Idle_normal		= 4
		, Idle_battle		= 5
		, Battle_Start		= 6
		
		, Die				= 7
	}
	
	
	/// <summary>
	/// None, Playing and Finsh take 0, 1 and 2. FileDownState and FileDecompressState below use the
	/// same three-step numbering, but they are separate types and need an explicit cast to compare
	/// with one another.
	/// </summary>
	public enum NumAniState
	{
		  None					= 0
		, Playing				= 1
		, Finsh					= 2
	}
	
	
	/// <summary>
	/// The download states use 0 to 2, with DownLoadDone highest.
	/// </summary>
	public enum FileDownState
	{
		  None					  = 0
		, DownLoading		   	  = 1
		, DownLoadDone			  = 2
	
	}
	
	/// <summary>
	/// The decompression states use 0 to 2, with Done highest.
	/// </summary>
	public enum FileDecompressState
	{
		  None					  = 0
		, Decompressing			  = 1
		, Done					  = 2
	}
	
	
	/// <summary>
	/// Message and label identifiers numbered from 0 upward, each set explicitly, so reordering
	/// lines renumbers nothing. Values 306 and 307 have no member: they fall between
	/// LABEL_FACE_BOOK_OFF_SYNC (305) and LABEL_FACE_BOOK_OFF_SYNC_SUCCESS (308). Casting either
	/// one still gives a valid value whose ToString is just the digits.
	/// </summary>
	public enum InfoText
	{
		CONNECT_ERROR							= 0,
		
		SET_FULL								= 1,
		SAME_WEAPON_EQUIP						= 2,
		OTHER_SET_EQUIP							= 3,
		
		COST_OVER								= 4,
		
		NOT_ENOUGH_GOLD							= 5,
		UNLESS_WEAPON_STUFF						= 6,
		NO_MORE_WEAPON_ENCHANTMENT				= 7,		
		NOT_ENOUGH_STUFF_POINT					= 8,		
		
		MAX_WEAPON_HAVE_COUNT					= 9,		
		
		FRIEND_CANCLE_COMFIRM					= 10,
		
		QUESTION_FRIEND_CANCLE					= 11,
		
		WARNING_FRIEND_CANCLE_CNT_OVER			= 12,

		SEND_FRIEND_REQ							= 13,
		
		WARNING_FRIEND_IS_MAX					= 14,
		
		WARNING_MY_FRIEND_IS_MAX				= 15,
		
		QUESTION_FRIEND_REQ_CANCLE				= 16,
		
		WE_ARE_FRIEND_CONFIRM					= 17,
		
		WE_CAN_NOT_FRIEND_CONFIRM				= 18,
		
		FIREND_REQ_CANCLE_CONFORM				= 19,
		
		QUESTION_FIREND_WAIT_REJECT				= 20,
		
		CONFIRM_FIREND_WAIT_REJECT				= 21,
		
		LIKE_MSG_SEND_OK_AND_RECEIVE_POINT		= 22,
		
		LIKE_MSG_SEND_OK						= 23,
		
		LIKE_MSG_SEND_FAIL						= 24,
		
		ALL_FIND_FRINED_REQUEST_CONFIRM			= 25,
		
		NO_MORE_FRIEND_ADD_CONFIRM				= 26,
		
		NO_EXIST_REWARD_WEAPON					= 27,
		
		NOT_ENOUGH_INVEN_REWARD_WEAPON			= 28,
		
		EMPTY_EDIT_TEXT							= 29,
		
		MAIL_ITEM_INVEN_OVER_INFO				= 30,
		
		ITEMSHOP_INVEN_OVER_INFO				= 31,
		
		ITEMSHOP_BUY_FAIL						= 32,
		
		QUESTION_STAMINA_POTION_USE				= 33,
		
		QUESTION_SOUL_POTION_USE				= 34,
		
		NOT_ENOUGH_STAMINA_POTION				= 35,
		
		NOT_ENOUGH_SOUL_POTION					= 36,
		
		LABEL_NOT_ENOUGH_COLLECT_ITEM			= 37,
		
		LABEL_RECEIVE_REWARD					= 38,
		
		LABE_FINSH_REWARD						= 39,
		
		LABEL_FINSH_ITEM						= 40,
		
		EXPLORE_PERIOD_OVER						= 41,
		
		LABEL_COUNT_TYPE_1						= 42,
		
		LABEL_REFILL							= 43,
		
		LABEL_PEOPLE							= 44,
		
		LABEL_WEAPON_CRAFTING_FINSH				= 45,
		
		LABEL_COUNT_TYPE_2						= 46,
		
		LABEL_MONTH								= 47,
		
		LABEL_WIN								= 48,
		
		LABEL_LOSE								= 49,
		
		LABEL_BATTLE_START						= 50,
		
		LABEL_MON_FIND							= 51,
		
		LABEL_GREETINGS							= 52,
		
		LABEL_EDIT_GREETINGS					= 53,
		
		LABEL_FIGHTING_MSG						= 54,
		
		LABEL_EDIT_FIGHTING_MSG					= 55,
		
		LABEL_RANKING_COUNT						= 56,
		
		LABEL_SCANRION_PLAY_PERIOD_OVER			= 57,
		
		LABEL_CANNOT_USED_DUPLICATE				= 58,
		
		LABEL_APP_EXIT							= 59,
		
		LABEL_POSIONED							= 60,
		
		LABEL_ALREADY_SUBJUGATION				= 61,
		
		LABEL_CONNECT_TIME_OVER					= 62,
		
		LABEL_SKILL_WINDOW_NO_HAVE_SKILL_TITLE			= 63,
		LABEL_SKILL_WINDOW_NO_HAVE_SKILL_EXPLAIN		= 64,
		LABEL_STAMINA_EXPLAIN							= 65,
		LABEL_SOUL_EXPLAIN								= 66,
		
		LABEL_PUSH_MSG_FIX_CHEERUP						= 67,
		LABEL_PUSH_MSG_FIX_FIND_MON						= 68,
		
		LABEL_NEW_PLAYER_1								= 69,
		LABEL_NEW_PLAYER_2								= 70,
		LABEL_NEW_PLAYER_3								= 71,
		LABEL_NEW_PLAYER_4								= 72,
		
		LABEL_ID_AND_PASSWORD_INPUT						= 73,
		LABEL_ID_AND_PASSWORD_MAKE						= 74,
		
		LABEL_CAUTION_ONLY_ONCE_MAKE_ID					= 75,
		
		LABEL_EXIST_RECOMM_ID							= 76,
		
		LABEL_NON_RECOMM_ID								= 77,
		
		LABEL_AGREE_YES									= 78,
		
		LABEL_CONTINUE_GAME								= 79,
		LABEL_NEW_GAME									= 80,
		
		LABEL_SELECT_CHAR								= 81,
		
		LABEL_HUNTER_NAME_INPUT							= 82,
		
		LABEL_NEW_DATA_EXIST                   			= 83,
		LABEL_DOWNLOADING_NEW_DATA             			= 84,
		LABEL_CONTINUE                         			= 85,
		LABEL_LOADING_DATA                     			= 86,
		LABEL_GAME_DATA_DOWNLOADING            			= 87,
		LABEL_DOWNLOAD_FIN                     			= 88,
		
		LABEL_TUTORIAL_1                       			= 89,
		LABEL_TUTORIAL_2                       			= 90,
		LABEL_TUTORIAL_3                       			= 91,
		LABEL_TUTORIAL_4                       			= 92,
		LABEL_TUTORIAL_5                       			= 93,
		LABEL_TUTORIAL_6                       			= 94,
		LABEL_TUTORIAL_7                       			= 95,
		LABEL_TUTORIAL_8                       			= 96,
		LABEL_TUTORIAL_9                       			= 97,
		LABEL_TUTORIAL_10                      			= 98,
		LABEL_SAME_ID_EXIST												= 99,
		LABEL_NOT_CORRECT_ID                   			= 100,
		LABEL_NOT_EXIST_ID                     			= 101,
		LABEL_TEXT_LEN_NOT_CORRECT             			= 102,
		LABEL_NOT_CORRECT_PASSWORD             			= 103,
		LABEL_NOT_INPUT_ID_PASSWORD            			= 104,
		LABEL_SAME_NICK_EXIST                  			= 105,
		LABEL_NOT_CORRECT_NICK                 			= 106,
		LABEL_NOT_NICK_LEN_NOT_CORRECT         			= 107,
		LABE_EMPTY_NICK_INPUT                  			= 108,
		LABEL_APP_UPDATE_NEED                  			= 109,
		LABEL_SERVER_MAINTENANCE               			= 110,
		LABE_BTN_NAME_SERVER_MAINTENANCE       			= 111,

		LABE_BTN_NAME_CONFIRM                  			= 112,
		LABEL_BLOCK_USER                       			= 113,
		
		LABEL_NOT_ENTER                        			= 114,
		LABEL_ID_ERROR                         			= 115,
		LABEL_RECOMM_ID_ERROR                  			= 116,
		LABEL_NICK_ERROR                       			= 117,
		LABEL_TUTORIAL_GACHA_ERROR             			= 118,
		LABEL_EMPTY_INPUT_ERROR                			= 119,
		LABEL_NOT_ENOUGH_TICKET                			= 120,
		LABEL_UPGRADE_ERR_NOT_EXIST_WEP        			= 121,
		LABEL_UPGRADE_NOT_ENOUGH_GOLD          			= 122,
		LABEL_UPGRADE_NOT_MORE_UP              			= 123,
		LABEL_UPGRADE_CANT_WEP                 			= 124,
		LABEL_SELL_ERR_SELLED                  			= 125,
		LABEL_SELL_ERR_SET_EXIST_WEP           			= 126,
		LABEL_SELL_ERR_NOT_EXIST_WEP           			= 127,
		LABEL_SELL_FINSH                       			= 128,		
		LABEL_ERR_HELLOW_SAY                   			= 129,
		LABEL_STATE_DIV_ERR                    			= 130,
		LABE_CHAR_EQUIP_ERR                    			= 131,
		LABEL_CHAR_BUY_ERR_NOT_ENOUGH_HUNTER_COIN			= 132,
		LABEL_CHAR_BUY_ERR_BUYED							= 133,
		LABEL_CHAR_BUY_ERR_NOT_SAIL_CHAR					= 134,
		LABEL_CHAR_BUY_ERR_DEFAULT							= 135,

		LABEL_BATTLE_MON_PERIOD_OVER						= 136,
		LABEL_SCENARIO_GIFT_INV_FULL_ERR_GO_MAIL			= 137,
		LABE__SCENARIO_GIFT_NOT_EXIST_ERR					= 138,

		LABEL_MAIL_ERR_PERIOD_OVER							= 139,
		LABEL_MAIL_ERR_MAX_OVER								= 140,
		LABEL_MAIL_ERR_NOT_EXIST							= 141,
		
		LABEL_NET_ERROR_CODE_400							= 142,
		
		LABEL_FRIEND_INVITE_ERR_NOT_EXIST_FRIEND			= 143,
		LABEL_FRIEND_FIND_ERR_NOT_EXIST_FRIEND				= 144,

		LABEL_LIKE_MSG_EMPTY								= 145,
		
		LABEL_DELETED_FRIEND								= 146,
		
		LABEL_BATTLE_PLAY_ERR_POSION_CAP_TIME_OUT			= 147,
		LABEL_BATTLE_PLAY_ERR_SOUL_POWER_NOT_ENOUGH			= 148,
		LABEL_BATTLE_PLAY_ERR_NO_EXIST_MON					= 149,
		
		LABEL_COLLECT_ERR_NO_EXIST_REWARD					= 150,

		LABEL_COLLECT_ERR_REWARDED							= 151,
		
		LABEL_RANK_ERR_NO_EXIST_RANKTITLE					= 152,
		LABEL_RANK_ERR_RANK_READYING						= 152,
		LABEL_RANK_ERR_NO_MORE_RANK							= 153,
		
		LABEL_ITEM_SHOP_ERR_HTCOID_NOT_ENOUGH				= 154,
		
		LABEL_COIN_BUY_ERR_BLOCK_MAKRET						= 155,
		LABEL_COIN_BUY_ERR_BLOCK_COUNTRY					= 156,
		LABEL_COIN_BUY_ERR_BLOCK_PLATFORM					= 157,
		LABEL_COIN_BUY_ERR_BLOCK_ALL						= 158,
		LABEL_COIN_BUY_ERR_BLOCK_PLAYER						= 159,

		LABEL_UPGRADE_ERR_ACTIVE_SET_WEP_NO_STUFF			= 160,
		LABEL_UPGRADE_ERR_ACTIVE_SET_WEP_NO_SELL			= 161,
		
		LABEL_BATTLE_READY_OTHER_USER_BATTING				= 162,
		LABEL_BATTLE_READY_MONSTER_DIE						= 163,
		
		LABEL_ITEM_BUY_SUCESS								= 164,
		
		LABEL_RECOMMAND_QUESTION							= 165,
		
		LABEL_RECOMMAND_WEP_NO_EXIST						= 166,
		
		LABEL_GACHA_RE_PICK_INFO							= 167,
		
		LABEL_EXPLORELIST_MOVE								= 168,
		
		LABEL_QUEST_NO_EXIST_REWARD							= 169,
		
		LABEL_QUEST_REWARD_TIME_OVER						= 170,
		LABEL_QUEST_INVEN_FULL								= 171,
		LABEL_QUEST_RESET_NOT_ENOUGH_HUNTER_COIN			= 172,
		
		LABEL_QUEST_EXIT									= 173,
		LABEL_QUEST_RESET_USE_HUNTER_COIN					= 174,
		LABEL_COLLECT_ERR_HAVE_ITEM_OVER					= 175,
		
		LABEL_PLAYED_SCENARIO								= 176,
		
		LABEL_SCENARIO_CLOSED								= 177,
		
		NOT_FIND_NEXT_DUNGEON								= 178,
		
		LABEL_DAILY_FREE_RESET								= 179,
		LABEL_DAILY_PAID_RESET								= 180,
		LABEL_CHAR_BUY										= 181,
		
		LABEL_GACHA_CONTINUE								= 182,
		
		LABEL_FRIEND_NO_SEARCH								= 183,
		LABEL_ITEM_BUY										= 184,
		
		LABEL_POINTSHOP_NOT_ENOUGH							= 185,
		LABEL_POINTSHOP_ITEM_BUY							= 186,
		
		LABEL_ETC_ERROR										= 187,
		
		LABEL_NO_EXIST_BOXITEM								= 188,
		LABEL_ISOPEN_BOXITEM								= 189,
		
		LABEL_WEATHER_CHANGE_FAIL_1							= 190,
		LABEL_WEATHER_CHANGE_FAIL_2							= 191,
		
		LABEL_NOT_ENOUGH_BATTLE_TICKET						= 192,
		
		LABEL_NEED_BATTLE_WEAPON							= 193,
		LABEL_NOT_ENOUGH_HUNTER_COIN						= 194,
		
		LABEL_EXCEED_CHARGE_CNT								= 195,
		
		LABEL_NOT_SET_WEAPONE								= 196,
		
		LABEL_NOT_ENOUGH_MADE_TICKET						= 197,
		LABEL_NOT_ENOUGH_GAS								= 198,
		
		LABEL_GAME_PLATFORM_UNREGISTER_INFO					= 199,
		LABEL_ERROR_GAME_PLATFORM_UNREGISTER				= 200,
		LABEL_ERROR_LOGOUT									= 201,
		
		LABEL_RECOVER_ACCOUNT								= 202,
		LABEL_RECOVER_DONE									= 203,
		LABEL_RECOVER_ERROR									= 204,
		
		LABEL_GAME_EXIT										= 205,
		
		//카카오 4.x
		LABEL_KAKAKO_INVITE_MSG 							= 206, 	// 카카오 초대
		LABEL_KAKAO_INVITE_MAX								= 207,	// 카카오 초대 한계 도달
		LABEL_KAKAO_INVITED_USER							= 208,	// 카카오 초대에 의한 신규 유저
		
		LABEL_KAKAO_GIFT_MSG_TEMPLET						= 209, 	// 카카오 선물 확인 템플릿
		LABEL_KAKAO_FRIEND_REQUEST							= 210,	// 친구 요청
		
		LABEL_KAKAO_GIFT_POINT_NOT_ENOUGHT					= 211, 	// 선물 포인트 부족
		LABEL_KAKAO_GIFT_IS_FULL							= 212, 	// 선물함 부족 상태
		
		LABEL_BATTLE_ERROR_NO_HAVE_SET_WEP					= 213,  // 메인 착용 무기 없음
		
		LABEL_USE_SOULPOINT									= 214,  // 소울 충전 하시겠습니까?
		LABEL_USE_STMINAPOINT								= 215,  // 스테미너 충전 하시겠습니까?
		
		LABEL_NOT_ENOUGHT_SOULPOINT							= 216,  // 소울 포인트 부족
		LABEL_NOT_ENOUGHT_STMINAPOINT						= 217,  // 스테미너 포인트 부족
		
		LABEL_USE_SOULPOINT_DONE							= 218,  // 소울 충전 완료
		LABEL_USE_STMINAPOINT_DONE							= 219,  // 스테미너 충전 완료
		
		LABEL_COUPON_EVENT_NO_EXIST							= 220,  // 잘못된 시리얼 코드
		LABEL_COUPON_OVER_PERIOD							= 221,  // 만료된 시리얼 코드
		LABEL_COUPON_WRONG_NUM								= 222,  // 시리얼 코드 입력 회수 초과
		LABEL_COUPON_USED									= 223,  // 이미 사용한 시리얼 코드
		
		LABEL_KAKAO_USERID_COPY_DONE						= 224,  // 계정코드 복사
		
		LABEL_AUTOEXPLORE_DISABLE							= 225,  // 시나리오 진행 중 탐색 불가 (KR 예외처리)
		
		LABEL_KAKAO_LOGOUT									= 226,  // 카카오 로그아웃
		
		LABEL_BATTLE_HELP_FRIEND							= 227,  // 지원 요청 (친구몹)
		LABEL_BATTLE_HELP_FRIEND_NOT_ENOUGHT				= 228,  // 지원 요청에 필요한 HP 부족
		
		LABEL_GACHA_TICKET_USE								= 229,
		
		LABEL_KAKAK_GIFT_TODAY_OVER_FOR_FRIEND				= 230, // 선물 일일보낸 회수 초과

		LABE_KAKAO_GIFT_INFO								= 231	, // 선물 정보 문구 			
		
		LABEL_DAILY_QUEST_STAR_CNT							= 232, // 퀘스트 나무 갯수..
		
		LABEL_MAX_CHARGE_POINT								= 233,
		
		LABEL_KAKAO_NOT_SUPPORTED_DEVICE					= 234, // 카카오 지원하지 않는 기기..
		
		REQUIRED_GOOGLE_LOGIN								= 235,  // 구글 게임즈 연결 했는지..

		LABEL_MON_REWARD_NOT_ENOUGHT_INVEN					= 236,  // 몬첟리프에 대해..리워드 진행중인 인벤 이상
		
		
		AREADY_GREATBATTLE_END								= 237,  // 대결전 종료
		
		LABEL_BUDDYLIST_FIGHTING_POINT						= 238,  // 친구 지원 의미
										
		LABEL_SAME_LOGIN_ERROR								= 239,  // 중복 로그인
		
		LABEL_HUNTER_COIN_BUYED								= 240,  // 유료 헌터코인 완료
		
		LABEL_SOULSTONE_BUY									= 241,  // 소울 스톤 충전 완료
		
		LABEL_CHAR_EQUIP_BUY_LEVEL							= 242,	// 캐릭터 해금 안됨 문구추가
		
		QUEST_FREE_REST										= 243,  // 퀘스트 무료 재설정
		
		NO_HAVE_SEND_MSG_FRIEND								= 244,  // 내가 보낸 메세지가 아님.
		
		/// <summary>
		/// LABEL_245 through LABEL_290 are named only by their own values, so each name equals its
		/// number and says nothing else about the entry.
		/// </summary>
		LABEL_245											= 245,
		LABEL_246											= 246,
		LABEL_247											= 247,
		LABEL_248											= 248,
		LABEL_249											= 249,
		LABEL_250											= 250,
		LABEL_251											= 251,
		LABEL_252											= 252,
		LABEL_253											= 253,
		LABEL_254											= 254,
		LABEL_255											= 255,
		LABEL_256											= 256,
		LABEL_257											= 257,
		LABEL_258											= 258,
		LABEL_259											= 259,
		LABEL_260											= 260,
		LABEL_261											= 261,
		LABEL_262											= 262,
		LABEL_263											= 263,
		LABEL_264											= 264,
		LABEL_265											= 265,
		LABEL_266											= 266,
		LABEL_267											= 267,
		LABEL_268											= 268,
		LABEL_269											= 269,
		LABEL_270											= 270,
		LABEL_271											= 271,
		LABEL_272											= 272,
		LABEL_273											= 273,
		LABEL_274											= 274,
		LABEL_275											= 275,
		LABEL_276											= 276,
		LABEL_277											= 277,
		LABEL_278											= 278,
		LABEL_279											= 279,
		LABEL_280											= 280,
		LABEL_281											= 281,
		LABEL_282											= 282,
		LABEL_283											= 283,
		LABEL_284											= 284,
		LABEL_285											= 285,
		LABEL_286											= 286,
		LABEL_287											= 287,
		LABEL_288											= 288,
		LABEL_289											= 289,
		LABEL_290											= 290,
// 최근길드채팅		
		LABE_BTN_NAME_EXIT									= 291,
		/// <summary>
		/// The six chat notice entries take 292 to 297 in sequence.
		/// </summary>
		LABEL_CHAT_NOTICE_1									= 292,
		LABEL_CHAT_NOTICE_2									= 293,
		LABEL_CHAT_NOTICE_3									= 294,
		LABEL_CHAT_NOTICE_4									= 295,
		LABEL_CHAT_NOTICE_5									= 296,
		LABEL_CHAT_NOTICE_6									= 297,


		LABEL_CLEAR_COUNT									= 298,

		LABEL_GREATE_BATTLE_INFO							= 299,
		
		LABEL_GB_CHARGE_INFO								= 300, 
		// 페이스북 계정 연동
		LABEL_FACE_BOOK_CONNECT_FOR_IOS						= 301,
		LABEL_FACE_BOOK_CONNECT_FOR_ANDROID					= 302,
		LABEL_FACE_BOOK_SUCCESS_SYNC						= 303,
		LABEL_FACE_BOOK_SYNC_ACCOUNT_LOGIN					= 304,
		LABEL_FACE_BOOK_OFF_SYNC							= 305,
		LABEL_FACE_BOOK_OFF_SYNC_SUCCESS					= 308,

		/// <summary>
		/// The last three members run from 309 to 311, making LABEL_REWARD_FINSH the highest
		/// InfoText value.
		/// </summary>
		LABEL_HUNTER_COIN_NAME								= 309
		, LABEL_RATING_GAME														= 310
		, LABEL_REWARD_FINSH									= 311
  

	}
	
	/// <summary>
	/// Only Login has an explicit value, so each later member is one more than the member above it.
	/// Max ends at 13, the number of tags before it. Inserting a tag anywhere shifts every later
	/// value, and Max with it.
	/// </summary>
	public enum FiveRockPlaceMentTag
	{
		  Login = 0  
		, LevelUp
		, EnterShop
		, ExitShop
		, BattleLose
		, NeedSoulPotion
		, NeedStminaPotion
		, FinshExplore
		, FirstRebonMonster
		, FirstInAppDone
		, NeedCraftGold
		, EnterGreateBattle
		, FinshFirstAreaExplore
		, Max
	}
	
	/// <summary>
	/// Direct is 0 and Reward_View is 1 by implicit numbering.
	/// </summary>
	public enum GaChaRewardState
	{
		Direct = 0,
		Reward_View
	}
	
	/// <summary>
	/// Callback taking an int and a bool and returning nothing. Any method with that parameter list
	/// can be assigned.
	/// </summary>
	public delegate void EggPushFunc(int nIndex, bool bEnter);

	/// <summary>
	/// Implicit values 0 to 4 follow the listed order, so steps compare by position; for example,
	/// Prologue_Done (2) &gt; MakeNickAndSelectChar_Done (1). Inserting a step in the middle
	/// renumbers every step after it.
	/// </summary>
	public enum GameStartStep
	{
		NONE = 0,
		MakeNickAndSelectChar_Done,
		Prologue_Done,
		Tutorial_Step_Done_1,
		Tutorial_Step_Done_2
	}
	
	/// <summary>
	/// battle_help is 0 and battle_mon_clear is 1 by implicit numbering.
	/// </summary>
	public enum MonClearRewardType
	{
		  battle_help				= 0
		, battle_mon_clear				
	}
	
	/// <summary>
	/// Two fixed ids 100 apart, 9600 and 9700. No member is 0.
	/// </summary>
	public enum GameItemIdx
	{
		stuff_point  	=  9600,
		gold         	=  9700
	}
	
	/// <summary>
	/// Categories step by 100 from 1000 to 1500, with Empty at 0. Weapon_Legendry is 1201, one
	/// above Weapon, so dividing by 100 puts both in bucket 12. An equality test against Weapon
	/// (1200) does not match 1201.
	/// </summary>
	public enum ItemTypeIdx
	{
		Empty 		=  0,
		Character 	=  1000,
		GameItem	=  1100,
		Weapon 		=  1200,
		Weapon_Legendry =  1201,
		EventItem	=  1300,
		Spirite		=  1400, // 소울 파워 ㅋ.ㅋㅋㅋㅋㅋ(피어..)--- 혼...
		BoxItem 	=  1500,
	}
	
	/// <summary>
	/// Four contiguous values from 0 to 3, with Profile_box as the zero default.
	/// </summary>
	public enum EditBoxType
	{
		Profile_box 		= 0,
		Like_box			= 1,
		GB_Comment			= 2,
		ScreenShotMessage	= 3,
	}

	/// <summary>
	/// The values line up with the gacha request codes: 1201 plus the member gives the matching
	/// HttpProtocol value. For example, Gacha_11 (2) + 1201 = 1203 = Gacha_11_Req, and none (0)
	/// lands on Gacha_Scene_Req.
	/// </summary>
	public enum GachaType
	{
		none       = 0,
		Gacha_One  = 1,
		Gacha_11   = 2,
		Gacha_Stuff = 3, // 소재용
	}

	/// <summary>
	/// Numbering starts at 1, so the default value 0 is not a platform. Auto takes the highest
	/// value, 5.
	/// </summary>
	public enum GPlatformType
	{
		 Android			= 1
		 , iOS				= 2
		 , WINDOW			= 3
		 , MAC				= 4
		 , Auto				= 5 // SYSTEM AUTO
	}

	/// <summary>
	/// Values 10 and 20 leave the default value 0 and everything between unnamed.
	/// </summary>
	public enum MarketType
	{
		  appstore			= 10
		, google			= 20
	}





/// <summary>
/// DirectPurchaseFinish and PurchaseFinish have identical eight-string parameter lists, but they
/// are separate delegate types. An instance of one cannot be assigned to a variable of the other
/// without wrapping, even though any single method fits both.
/// </summary>
public delegate void DirectPurchaseFinish(string sku, string orderID, string packageName, string productID, string purcahseTime, string purchaseState, string purchaseToken, string jsonData);
public delegate void PurchaseFinish(string sku, string orderID, string packageName, string productID, string purcahseTime, string purchaseState, string purchaseToken, string jsonData);
/// <summary>
/// These two delegate types likewise share one signature, a list of InventoryPurchase, yet cannot
/// be converted into each other directly.
/// </summary>
public delegate void DirectInvenVerifyReceipt(List<InventoryPurchase> invenList);
public delegate void InvenVerifyReceipt(List<InventoryPurchase> invenList);


/// <summary>
/// Named values are 0, 2, 3 and 10. Casting 1 or any of 4 to 9 gives an unnamed value, and
/// WE_ARE_FRIEND compares greater than both pending states.
/// </summary>
public enum FriendState
{
      IDLE_FRIEND		= 0
    , OFFER_FRIEND 		= 2		// 요청
    , WAITING_FRIEND	= 3		// 대기
    
   
    , WE_ARE_FRIEND		= 10	// 친구
}


/// <summary>
/// Exposes a single read-only bool. The interface is internal, so only this assembly can implement
/// or refer to it.
/// </summary>
internal interface ISingletonMonoBehaviour
{
    bool isSingletonObject { get; }
}


/// <summary>
/// Two modes, View at 0 and Edit at 1, visible only inside this assembly.
/// </summary>
internal enum FindFriendViewState 
{
	View,
	Edit
}

/// <summary>
/// Public contract with one method returning a System.Type. The signature places no limit on which
/// type is returned.
/// </summary>
public interface IRegisteredComponent
{
	System.Type GetRegisteredComponentBaseClassType();
}
