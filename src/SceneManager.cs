using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

using SimpleJSON;

/// <summary>
/// Which scene the game is in, where "back" leads, and the move itself. Each scene set as current
/// joins a history; coming back to a scene of the history drops the scenes after it, so the back
/// scene is always the one the player came from. A scene's level name is its SCENE_INFO name.
/// </summary>
public static class SceneManager
{
	public delegate void MoveDoneEventHandler();

	/// <summary>
	/// Raised once a move has loaded the new scene; a handler waits for one move, so the handlers
	/// are dropped as they are called.
	/// </summary>
	public static event MoveDoneEventHandler onMoveDoneEvent;

	public static SCENE_INFO old_scene_info = SCENE_INFO.NONE;

	private static SCENE_INFO cur_scene_info = SCENE_INFO.NONE;
	private static List<SCENE_INFO> sceneHistory = new List<SCENE_INFO>();

	public static SCENE_INFO GetCurrentSceneInfo()
	{
		return cur_scene_info;
	}

	public static void SetCurrentScene(SCENE_INFO info, string data = null)
	{
		old_scene_info = cur_scene_info;
		cur_scene_info = info;

		int idx = sceneHistory.IndexOf(info);
		if (idx >= 0)
			sceneHistory.RemoveRange(idx + 1, sceneHistory.Count - idx - 1);
		else
			sceneHistory.Add(info);
	}

	/// <summary>
	/// The scene before the current one, or NONE. With isMainLobbyAndExplore, the last main lobby
	/// or explore scene on the way here instead.
	/// </summary>
	public static SCENE_INFO GetBackScene(bool isMainLobbyAndExplore = false)
	{
		for (int i = sceneHistory.Count - 2; i >= 0; i--)
		{
			if (!isMainLobbyAndExplore || sceneHistory[i] == SCENE_INFO.MAIN_LOBBY || sceneHistory[i] == SCENE_INFO.EXPLORE)
				return sceneHistory[i];
		}
		return SCENE_INFO.NONE;
	}

	/// <summary>
	/// The scene a sheet names, by its SCENE_INFO name (or number).
	/// </summary>
	public static SCENE_INFO GetSceneName(string sceneName)
	{
		return (SCENE_INFO)Enum.Parse(typeof(SCENE_INFO), sceneName.Trim());
	}

	/// <summary>
	/// Reads the reply to the move into info into QueryDataManager for the scene. No scene reads
	/// the caller's extra data (here or in SetCurrentScene), so it is not kept.
	/// </summary>
	public static void SetData(SCENE_INFO info, string wwwText, string data = null)
	{
		if (wwwText == null)
			return;

		JSONNode json = wwwText.GetJSJONData()["data"];
		switch (info)
		{
		// ---- title, login, character select ----
		case SCENE_INFO.CHAR_SELECT: ReadCharSelect(json); break;
		// ---- lobby, menus, options, tutorial ----
		case SCENE_INFO.MAIN_LOBBY: ReadMainLobby(json); break;
		case SCENE_INFO.OPTION: ReadOption(json); break;
		// ---- weapons: inventory, upgrade, gacha, boxes ----
		case SCENE_INFO.INVENTROYEDIT: ReadInventoryEdit(json); break;
		case SCENE_INFO.UPGRADE: ReadUpgrade(json); break;
		case SCENE_INFO.GACHA: ReadGacha(json); break;
		case SCENE_INFO.CRAFTING_ONE: ReadGachaResult(json, GachaType.Gacha_One); break;
		case SCENE_INFO.CRAFTING_11: ReadGachaResult(json, GachaType.Gacha_11); break;
		case SCENE_INFO.CRAFTING_STUFF: ReadGachaResult(json, GachaType.Gacha_Stuff); break;
		case SCENE_INFO.CRAFTING__TUTORIAL_ONE: ReadGachaResult(json, GachaType.Gacha_One); break;
		// ---- shops ----
		case SCENE_INFO.ITEM_SHOP: ReadItemShop(json); break;
		case SCENE_INFO.COIN_SHOP: ReadCoinShop(json); break;
		// ---- friends, profiles, ranking, mail ----
		case SCENE_INFO.BUDDYLIST: ReadBuddyList(json); break;
		case SCENE_INFO.FINDBUDDY: ReadFindBuddy(json); break;
		case SCENE_INFO.BUDDYPROFILE: ReadBuddyProfile(json); break;
		case SCENE_INFO.USER_PROFILE: ReadUserProfile(json); break;
		case SCENE_INFO.CHEERHISTORY: ReadCheerHistory(json); break;
		case SCENE_INFO.RANKING: ReadRanking(json); break;
		case SCENE_INFO.MAIL_SCENE: ReadMail(json); break;
		// ---- explore, monsters, battle, scenario, collection, quest ----
		case SCENE_INFO.EXPLORE_LIST: ReadExploreList(json); break;
		case SCENE_INFO.EXPLORE: ReadExplore(json); break;
		case SCENE_INFO.SELECTMONSTER: ReadMonsterList(json); break;
		case SCENE_INFO.MON_BATTLE_READY_MOVE_SCENE: ReadMonBattleReady(json); break;
		case SCENE_INFO.MON_BATTLE_PLAY: ReadMonBattle(wwwText.GetJSJONData(), false); break;
		case SCENE_INFO.MON_BATTLE_REPLAY: ReadMonBattle(wwwText.GetJSJONData(), true); break;
		case SCENE_INFO.MON_BATTLE_HISTORY: ReadMonBattleHistory(wwwText.GetJSJONData()); break;
		case SCENE_INFO.SCENARIO_PLAY_SCENE: ReadScenarioPlay(json); break;
		case SCENE_INFO.PLAYED_STORY_VIEW: ReadStoryView(json); break;
		case SCENE_INFO.COLLECTION: ReadCollection(json); break;
		case SCENE_INFO.COLLECTION_DETAIL: ReadCollectionDetail(json); break;
		case SCENE_INFO.DAILYQUEST_SCENE: ReadDayQuest(wwwText.GetJSJONData()); break;
		// ---- great battle ----
		case SCENE_INFO.GREATBATTLE_WEP_SCENE: ReadGreatBattleWepBake(json); break;
		}
	}

	/// <summary>
	/// The request a move into info sends when its caller passes none (None: the scene asks for
	/// its own data, or needs none).
	/// </summary>
	public static HttpProtocol GetSceneReq(SCENE_INFO info)
	{
		switch (info)
		{
		// ---- title, login, character select ----
		case SCENE_INFO.CHAR_SELECT: return HttpProtocol.CharSelect_Scene_Req;
		// ---- lobby, menus, options, tutorial ----
		case SCENE_INFO.MAIN_LOBBY: return HttpProtocol.LobbyScene_Req;
		case SCENE_INFO.OPTION: return HttpProtocol.Option_Scene_Req;
		// ---- weapons: inventory, upgrade, gacha, boxes ----
		case SCENE_INFO.INVENTROYEDIT: return HttpProtocol.InvenScene_Req;
		case SCENE_INFO.UPGRADE: return HttpProtocol.Upgrade_Scene_Req;
		case SCENE_INFO.GACHA: return HttpProtocol.Gacha_Scene_Req;
		case SCENE_INFO.CRAFTING_ONE: return HttpProtocol.Gacha_One_Req;
		case SCENE_INFO.CRAFTING_11: return HttpProtocol.Gacha_11_Req;
		case SCENE_INFO.CRAFTING_STUFF: return HttpProtocol.Gacha_Stuff_Req;
		case SCENE_INFO.CRAFTING__TUTORIAL_ONE: return HttpProtocol.Tutorial_Gacha_Req;
		// ---- shops ----
		case SCENE_INFO.ITEM_SHOP: return HttpProtocol.ItemShop_Info_Req;
		case SCENE_INFO.COIN_SHOP: return HttpProtocol.HunterCoinShop_info_Req;
		// ---- friends, profiles, ranking, mail ----
		case SCENE_INFO.BUDDYLIST: return HttpProtocol.FirendList_Req;
		case SCENE_INFO.FINDBUDDY: return HttpProtocol.Find_Friend_Random_Req;
		case SCENE_INFO.USER_PROFILE: return HttpProtocol.Player_Profile_Scene_Req;
		case SCENE_INFO.CHEERHISTORY: return HttpProtocol.Profile_CheerHistory_Req;
		case SCENE_INFO.RANKING: return HttpProtocol.Ranking_Scene_Req;
		case SCENE_INFO.MAIL_SCENE: return HttpProtocol.Mail_Box_SceneData_Req;
		// ---- explore, monsters, battle, scenario, collection, quest ----
		case SCENE_INFO.EXPLORE_LIST: return HttpProtocol.ExploreList_Scene_Req;
		case SCENE_INFO.SELECTMONSTER: return HttpProtocol.Monster_Appear_Scene_Req;
		case SCENE_INFO.PLAYED_STORY_VIEW: return HttpProtocol.Scenario_ReView_Scene_Req;
		case SCENE_INFO.COLLECTION: return HttpProtocol.Collection_Scene_Req;
		case SCENE_INFO.DAILYQUEST_SCENE: return HttpProtocol.Quest_Scene_Req;
		// ---- great battle ----
		case SCENE_INFO.GREATBATTLE_WEP_SCENE: return HttpProtocol.GreatBattle_WepBakeInfo_Req;
		default:
			return HttpProtocol.None;
		}
	}

	/// <summary>
	/// Makes info the current scene and loads its level; the level is in place one frame later,
	/// when onMoveDoneEvent is raised.
	/// </summary>
	public static IEnumerator MoveSceneFromName(SCENE_INFO info, string data = null)
	{
		SetCurrentScene(info);
		Application.LoadLevel(info.ToString());
		yield return null;

		MoveDoneEventHandler moveDone = onMoveDoneEvent;
		onMoveDoneEvent = null;
		if (moveDone != null)
			moveDone();
	}

	// ---- readers of the scenes' replies, by group ----

	// ---- title, login, character select ----

	/// <summary>
	/// The character select reply: "chardatalist", one entry a character (chartypeidx, buytype,
	/// isselect).
	/// </summary>
	private static void ReadCharSelect(JSONNode json)
	{
		DataManager.MakeCharInfo();
		CharSelectSceneData charSelect = QueryDataManager.charSelectScendData;
		charSelect.CharDataList.Clear();
		for (int i = 0; i < json["chardatalist"].Count; i++)
		{
			JSONNode item = json["chardatalist"][i];
			charSelect.CharDataList.Add(new CharData(item["chartypeidx"].AsInt, (BuyType)item["buytype"].AsInt, item["isselect"].AsBool));
		}
		charSelect.CharDataCount = charSelect.CharDataList.Count;
	}

	// ---- lobby, menus, options, tutorial ----

	/// <summary>
	/// The lobby reply: the player's counters, the menu badges, the lobby's own data with the login
	/// reward, and the weapon sets (sets and slots numbered from 1 by the server).
	/// </summary>
	private static void ReadMainLobby(JSONNode json)
	{
		GPlayer.SetPlayerData18(json["chartypeidx"].AsInt, json["level"].AsInt, json["cursoul"].AsInt, json["curmaxsoul"].AsInt,
			json["curstmina"].AsInt, json["curmaxstmina"].AsInt, json["curfriendcnt"].AsInt, json["curmaxfriendcnt"].AsInt,
			json["remainstminatime"].AsInt, json["remainsoultime"].AsInt, json["soulitemcnt"].AsInt, json["stminaitemcnt"].AsInt,
			json["gachapointcnt"].AsInt, json["curhuntercoincnt"].AsInt, json["ismonster"].AsBool, json["freeticketcnt"].AsInt,
			json["curwepcnt"].AsInt, json["curgold"].AsInt);
		GPlayer.SetPlayerData(json["nickname"].Value, json["curexp"].AsInt, json["maxexp"].AsInt, json["curgold"].AsInt, json["curhuntercoincnt"].AsInt);
		GPlayer.SetPlayerSpirite(json["spiriteidx"].AsInt);

		QueryDataManager.menuNoticeData.SetMenuNotice(json["iscollect"].AsBool, json["ismonster"].AsBool, json["isfriendwaiting"].AsBool,
			json["ismailboxnotice"].AsBool, json["isremainstatuspoint"].AsBool, json["isnewfightingmsg"].AsBool, json["isdayquest"].AsBool);
		QueryDataManager.lobbyData.SetLobbySceneData(json["isshowloginreward"].AsBool, json["bannerurl"].Value, json["servertime"].Value,
			json["timezonetype"].Value, json["isonfacebookpost"].AsBool);

		LoginRewardData reward = QueryDataManager.lobbyData.loginRewardData;
		JSONNode rewardJson = json["loginreward"];
		reward.SetData(rewardJson["logincount"].AsInt, rewardJson["month"].AsInt, rewardJson["daycount"].AsInt, rewardJson["webviewurl"].Value);
		reward.DataList.Clear();
		for (int i = 0; i < rewardJson["rewardlist"].Count; i++)
		{
			JSONNode day = rewardJson["rewardlist"][i];
			LoginRewardItem item = new LoginRewardItem();
			item.NoReward = day["noreward"].AsBool;
			item.islegend = day["islegend"].AsBool;
			item.Item = new CommmonItem();
			item.Item.SetCommmonItem(day["rewardtype"].AsInt, day["rewarditemidx"].AsInt, day["rewarditemcnt"].AsInt);
			reward.DataList.Add(item);
		}

		WeaponManager.Instance.SetWeaponManager();
		QueryDataManager.DestoryWeponSlotData();
		ReadWeaponSets(json);
	}

	/// <summary>
	/// The options reply: the two alarm switches (the keys the update sends), the account and the
	/// coupon button.
	/// </summary>
	private static void ReadOption(JSONNode json)
	{
		QueryDataManager.optionScendData.SetData(json["ismonappearalarm"].AsBool, json["isfightingmsgalarm"].AsBool,
			json["playeraccount"].Value, json["oncouponbtn"].AsBool);
	}

	// ---- shops ----

	/// <summary>
	/// The item shop reply: the coins the player has, the banner and its link, and the items on
	/// sale (each row's item from the item sheet).
	/// </summary>
	private static void ReadItemShop(JSONNode json)
	{
		QueryDataManager.DestoryItemShopSceneData();
		DataManager.MakeItemSheetInfo();
		JSONNode list = json["itemshoplist"];
		for (int i = 0; i < list.Count; i++)
			QueryDataManager.itemShopSceneData.itemShopList.Add(new ItemShopData(list[i]["datakey"].AsInt, list[i]["itemidx"].AsInt, list[i]["huntercoinprice"].AsInt, list[i]["havecount"].AsInt, list[i]["itemname"], list[i]["itemexplain"]));
		QueryDataManager.itemShopSceneData.SetData(list.Count, 0, json["curhuntercoincnt"].AsInt, ShopViewType.Item_shop, json["bannerurl"], json["linknum"]);
	}

	/// <summary>
	/// The coin shop reply, in the keys ItemShopManager reads when it switches to its coin view: the
	/// coin packs on sale, the coins the player has and the player's VIP standing.
	/// </summary>
	private static void ReadCoinShop(JSONNode json)
	{
		QueryDataManager.DestoryItemShopSceneData();
		int count = json["sellhuntercoinlistcnt"].AsInt;
		for (int i = 0; i < count; i++)
		{
			JSONNode coin = json["sellhuntercoinlist"][i];
			QueryDataManager.itemShopSceneData.hunterCoinShopList.Add(new HunterCoinShopData(coin["coinname"], coin["coinprice"], coin["coinpid"], coin["coincnt"].AsInt, coin["coinexplain"]));
		}
		QueryDataManager.itemShopSceneData.SetData(0, count, json["curhuntercoincnt"].AsInt, ShopViewType.hunter_coin_shop, json["bannerurl"], json["linknum"]);
		QueryDataManager.itemShopSceneData.HunterCoinShopVipData(json["curvip"].AsInt, json["vipinfourl"], json["nextvipneedhuntercoin"].AsInt, json["nextvip"], json["viptime"].AsInt);
	}

	// ---- weapons: inventory, upgrade, gacha, boxes ----

	/// <summary>
	/// The set edit: the player's weapons and sets, the spirit in use and the spirits owned.
	/// </summary>
	private static void ReadInventoryEdit(JSONNode json)
	{
		ReadWeaponInventory(json);
		GPlayer.SetPlayerSpirite(json["spiriteidx"].AsInt);
		List<HaveSpirite> spirites = new List<HaveSpirite>();
		for (int i = 0; i < json["havespiritelist"].Count; i++)
		{
			HaveSpirite spirite = new HaveSpirite();
			spirite.unique_idx = json["havespiritelist"][i]["spiriteidx"].AsInt;
			spirite.getOrder = json["havespiritelist"][i]["getorder"].AsInt;
			spirites.Add(spirite);
		}
		GPlayer.SetHaveSpiriteList(spirites);
	}

	/// <summary>
	/// Upgrade and sell: the player's weapons and sets, and the gold the prices are paid from.
	/// </summary>
	private static void ReadUpgrade(JSONNode json)
	{
		ReadWeaponInventory(json);
		GPlayer.SetPlayerData(json["curgold"].AsInt, json["curwepcnt"].AsInt);
	}

	/// <summary>
	/// The weapons the player holds and the weapon sets, read as the sell reply reads them (they
	/// replace what was held; sets and slots numbered from 1 by the server).
	/// </summary>
	private static void ReadWeaponInventory(JSONNode json)
	{
		WeaponManager.Instance.SetWeaponManager();
		QueryDataManager.DestoryData();
		QueryDataManager.DestoryWeponSlotData();
		GPlayer.CurInvenWepCount = json["curwepcnt"].AsInt;
		for (int i = 0; i < json["invenweplist"].Count; i++)
		{
			JSONNode wep = json["invenweplist"][i];
			QueryDataManager.AddInvenWeaponCard(wep["wepidx"].AsInt, wep["wepkey"].AsInt, wep["weplv"].AsInt, wep["islegend"].AsBool,
				wep["weplimitcount"].AsInt, wep["gettime"].AsInt, wep["exprate"].AsInt);
		}
		ReadWeaponSets(json);
	}

	/// <summary>
	/// The weapon sets (the lobby's and the weapon scenes' replies): the active set and each filled
	/// slot, sets and slots numbered from 1 by the server.
	/// </summary>
	private static void ReadWeaponSets(JSONNode json)
	{
		QueryDataManager.wepSlotData.activeSlotNum = json["activesetnum"].AsInt - 1;
		for (int i = 0; i < json["wepsetlist"].Count; i++)
		{
			JSONNode slot = json["wepsetlist"][i];
			QueryDataManager.AddWeaponSlotData(slot["wepidx"].AsInt, slot["wepkey"].AsInt, slot["weplv"].AsInt, slot["weplimitcount"].AsInt,
				slot["islegend"].AsBool, slot["setnum"].AsInt - 1, slot["slotnum"].AsInt - 1, slot["isace"].AsBool ? CardProperty.Ace : CardProperty.Normal);
		}
	}

	/// <summary>
	/// The gacha scene: weapon counts, free tickets, gacha points, coins and stuff points, the
	/// names and prices of the three draws, and the banners.
	/// </summary>
	private static void ReadGacha(JSONNode json)
	{
		QueryDataManager.SetGachaSceneData(json["curwepcnt"].AsInt, json["maxwepcnt"].AsInt, json["ticketcnt"].AsInt, json["gachapoint"].AsInt,
			json["curhuntercoincnt"].AsInt, json["stuffpoint"].AsInt, json["gachaonename"].Value, json["gacha11name"].Value,
			json["gacha1price"].AsInt, json["gacha11price"].AsInt, json["stuffname"].Value, json["maxstuff"].AsInt);
		for (int i = 0; i < json["bannerlist"].Count; i++)
		{
			JSONNode banner = json["bannerlist"][i];
			QueryDataManager.gachasceneData.BannerList.Add(new BannerData(banner["pagenum"].Value, banner["type"].AsInt, banner["imgurl"].Value));
		}
	}

	/// <summary>
	/// A draw: the weapons it gave (they replace the cards held, shown from the first), and how
	/// many of them were used up to upgrade weapons the player has, and the free tickets left.
	/// </summary>
	private static void ReadGachaResult(JSONNode json, GachaType type)
	{
		WeaponManager.Instance.SetWeaponManager();
		QueryDataManager.DestoryData();
		QueryDataManager.gachaType = type;
		for (int i = 0; i < json["gachaweplist"].Count; i++)
		{
			JSONNode wep = json["gachaweplist"][i];
			QueryDataManager.AddReciveDataForGacha(wep["wepidx"].AsInt, wep["wepkey"].AsInt, wep["oldlv"].AsInt, wep["oldmaxlv"].AsInt,
				wep["curlv"].AsInt, wep["curmaxlv"].AsInt, wep["curatk"].AsInt, wep["curhp"].AsInt, wep["normaluprate"].AsInt, wep["upatk"].AsInt,
				wep["uphp"].AsInt, wep["upremaincnt"].AsInt, wep["isnewwep"].AsBool, wep["islimitup"].AsBool, CardUpgradeState.Normal,
				wep["curexp"].AsInt, wep["maxexp"].AsInt, wep["islegend"].AsBool);
		}
		QueryDataManager.gachasceneData.Ticket_cnt = json["ticketcnt"].AsInt;
		QueryDataManager.gachasceneData.autoupgradecnt = json["autoupgradecnt"].AsInt;
	}

	// ---- friends, profiles, ranking, mail ----

	/// <summary>
	/// The friend list: the player's friend counts and badges, then one entry a friend (the list
	/// replaces what was held).
	/// </summary>
	private static void ReadBuddyList(JSONNode json)
	{
		QueryDataManager.DestoryFriendData();
		QueryDataManager.friendScendData.SetData(json["curfriendcnt"].AsInt, json["curmaxfriendcnt"].AsInt, json["isnewfriendadd"].AsBool,
			json["isfriendrequest"].AsBool, json["isfriendwaiting"].AsBool, json["rewardfightingpoint"].AsInt);
		for (int i = 0; i < json["friendlist"].Count; i++)
		{
			JSONNode f = json["friendlist"][i];
			QueryDataManager.friendScendData.AddFirendListData(new FirendListData(f["friendkey"].AsInt, f["wepidx"].AsInt, f["chartypeidx"].AsInt,
				f["name"].Value, f["lv"].AsInt, f["say"].Value, f["curfriendcnt"].AsInt, f["curmaxfriendcnt"].AsInt, f["lastplaydate"].Value,
				(FriendShip)f["friendshiprate"].AsInt, null, f["islegend"].AsBool, f["weplv"].AsInt));
		}
	}

	/// <summary>
	/// The players the random search found, all of them open to a request.
	/// </summary>
	private static void ReadFindBuddy(JSONNode json)
	{
		QueryDataManager.DestoryFriendData();
		for (int i = 0; i < json["datacnt"].AsInt; i++)
		{
			JSONNode f = json["searchresultlist"][i];
			QueryDataManager.friendScendData.AddFirendListData(new FirendListData(f["friendkey"].AsInt, f["wepidx"].AsInt, f["chartypeidx"].AsInt,
				f["name"].Value, f["lv"].AsInt, f["say"].Value, f["curfriendcnt"].AsInt, f["curmaxfriendcnt"].AsInt, true, f["islegend"].AsBool, f["weplv"].AsInt));
		}
	}

	/// <summary>
	/// Another player's profile with the player's own friend counts, how the two stand, and the
	/// great battle weapon (none when its type matches no sheet row).
	/// </summary>
	private static void ReadBuddyProfile(JSONNode json)
	{
		QueryDataManager.friendProfileData = new FirendListData(json["friendkey"].AsInt, json["myfriendcnt"].AsInt, json["mymaxfriendcnt"].AsInt,
			json["wepidx"].AsInt, json["chartypeidx"].AsInt, json["name"].Value, json["lv"].AsInt, json["say"].Value, json["curfriendcnt"].AsInt,
			json["curmaxfriendcnt"].AsInt, json["lastplaydate"].Value, (FriendShip)json["friendshiprate"].AsInt, (FriendState)json["friendstate"].AsInt,
			json["spiriteidx"].AsInt, json["spiritetype"].AsInt, json["islegend"].AsBool, json["weplv"].AsInt);
		QueryDataManager.friendProfileData.SetGBwepInfo(json["greatitemtype"].AsInt, json["greatitemstatus"].AsInt, json["greatitematk"].AsInt,
			json["greatitemstatatk"].AsInt, json["greatitemidx"].AsInt);
	}

	/// <summary>
	/// The player's own profile: character, counts, spirit, ace weapon, VIP and great battle weapon.
	/// </summary>
	private static void ReadUserProfile(JSONNode json)
	{
		PlayerProfileSceneData profile = QueryDataManager.playerProfileData;
		profile.SetData(json["chartypeidx"].AsInt, json["name"].Value, json["lv"].AsInt, json["say"].Value, json["curfriendcnt"].AsInt,
			json["curmaxfriendcnt"].AsInt, json["nextlevelremainexp"].AsInt, json["newstatecount"].AsInt);
		profile.SetSpiriteData(json["spiriteidx"].AsInt, (SpiritType)json["spiritetype"].AsInt);
		profile.SetWeaponData(json["wepidx"].AsInt, json["wepkey"].AsInt, json["weplv"].AsInt, json["weplimitcount"].AsInt, json["islegend"].AsBool);
		profile.SetVip(json["curvip"].AsInt, json["vipinfourl"].Value, json["nextvipneedhuntercoin"].AsInt, json["nextvip"].AsInt, json["viptime"].AsInt);
		profile.SetGBwepInfo(json["greatitemtype"].AsInt, json["greatitemstatus"].AsInt, json["greatitematk"].AsInt, json["greatitemstatatk"].AsInt,
			json["greatitemidx"].AsInt);
	}

	/// <summary>
	/// The cheer messages friends left, each with its key for deleting it.
	/// </summary>
	private static void ReadCheerHistory(JSONNode json)
	{
		QueryDataManager.ClearCheerHistoryListData();
		for (int i = 0; i < json["cheerhistorylist"].Count; i++)
		{
			JSONNode c = json["cheerhistorylist"][i];
			QueryDataManager.AddCheerHistoryListData(new CheerHistoryData(c["friendkey"].AsInt, c["cheerdatakey"].AsInt, c["wepidx"].AsInt,
				c["chartypeidx"].AsInt, c["name"].Value, c["say"].Value, c["writetime"].Value, c["weplv"].AsInt, c["islegend"].AsBool));
		}
	}

	/// <summary>
	/// The ranking categories, the active one with the player's rank in it, and its page of ranks.
	/// </summary>
	private static void ReadRanking(JSONNode json)
	{
		RankingSceneData rank = QueryDataManager.rankSceneData;
		QueryDataManager.DestoryRankSceneData();
		for (int i = 0; i < json["ranktitlelist"].Count; i++)
			rank.RankTitleList.Add(new RankingTitle(json["ranktitlelist"][i]["keyvalue"].AsInt, json["ranktitlelist"][i]["titlename"].Value));
		rank.Active_keyValue = json["activeranktitlekey"].AsInt;
		rank.myActiveRankingNumber = json["activerankmyrank"].AsInt;
		for (int i = 0; i < json["activeranklistcnt"].AsInt; i++)
		{
			JSONNode r = json["ranklist"][i];
			rank.rankDataList.Add(new RankingData(r["wepidx"].AsInt, r["chartypeidx"].AsInt, r["name"].Value, r["say"].Value, r["lv"].AsInt,
				r["rank"].AsInt, r["ranktext"].Value, r["userkey"].AsInt, r["weplv"].AsInt, r["islegend"].AsBool));
		}
	}

	/// <summary>
	/// The mail box: weapon and stuff counts (the limits are the player's), the box items held, and
	/// the mails with their rewards.
	/// </summary>
	private static void ReadMail(JSONNode json)
	{
		MailSceneData mail = QueryDataManager.mailSceneData;
		QueryDataManager.DestoryMailSceneData();
		GPlayer.LoadPlayerBasicInfoValue();
		for (int i = 0; i < json["maillist"].Count; i++)
		{
			JSONNode m = json["maillist"][i];
			mail.MailDataList.Add(new MailData(m["datakey"].AsInt, m["itemcount"].AsInt, m["title"].Value, m["explain"].Value,
				(ItemTypeIdx)m["itemtype"].AsInt, m["itemidx"].AsInt, (MailItemRewardState)m["rewardstate"].AsInt, m["weplv"].AsInt, m["islegend"].AsBool));
		}
		mail.SetData(json["curwepcnt"].AsInt, GPlayer.playerBasicInfoValue.MaxInvenWepCount, json["curstuffcnt"].AsInt,
			GPlayer.playerBasicInfoValue.MaxStuffCount, mail.MailDataList.Count);
		mail.SetBoxItemCount(json["totalboxitemcnt"].AsInt);
	}
	// ---- explore, monsters, battle, scenario, collection, quest ----
	private static void ReadExploreList(JSONNode json)
	{
		ExploreDataManager.MakeExploreList();
		DataManager.MakeItemSheetInfo();
		QueryDataManager.DestortExploreListSceneData();
		for (int i = 0; i < json["explorelist"].Count; i++)
		{
			JSONNode area = json["explorelist"][i];
			QueryDataManager.exploreListSceneData.ExploreList.Add(new ExplorAreasData(area["exploreareaidx"].AsInt, area["clearcnt"].AsInt,
				area["explorerate"].AsInt, area["ison"].AsBool, area["isscenarioplay"].AsBool, area["scenarioidx"].AsInt,
				area["areaname"], area["areaexplain"], area["areaspendcost"].AsInt));
		}
		QueryDataManager.exploreListSceneData.ExploreDataCount = QueryDataManager.exploreListSceneData.ExploreList.Count;
	}

	private static void ReadExplore(JSONNode json)
	{
		ExploreDataManager.MakeExploreList();
		DataManager.MakeCharInfo();
		WeaponManager.Instance.SetWeaponManager();
		ExploreScene scene = QueryDataManager.exploreRunSceneData;
		scene.SetData(json["exploreareaidx"].AsInt, json["chartypeidx"].AsInt, json["explorerate"].AsInt, json["playerexp"].AsInt,
			json["eventitemtotalcount"].AsInt, json["clearcnt"].AsInt, json["iseventareas"].AsBool, json["areaname"],
			json["exploresoul"].AsInt, json["autoexplorelevel"].AsInt);
		scene.SetWeapon(json["wepidx"].AsInt, json["weplv"].AsInt, json["islegend"].AsBool);
		scene.EffectList.Clear();
		for (int i = 0; i < json["effectlist"].Count; i++)
			scene.EffectList.Add(json["effectlist"][i]);
	}

	private static void ReadMonsterList(JSONNode json)
	{
		DataManager.MakeMonsterInfo();
		DataManager.MakeCharInfo();
		WeaponManager.Instance.SetWeaponManager();
		QueryDataManager.ClearMonListData();
		QueryDataManager.MonListData.SetData(json["battlepoint"].AsInt, json["rewardurl"], json["monsterlist"].Count, json["linknum"].AsInt);
		for (int i = 0; i < json["monsterlist"].Count; i++)
		{
			JSONNode mon = json["monsterlist"][i];
			QueryDataManager.MonListData.AddMosterListData(new MonsterListData(mon["monidx"].AsInt, mon["monlv"].AsInt, mon["wepidx"].AsInt,
				mon["chartypeidx"].AsInt, mon["name"], mon["lv"].AsInt, (FriendShip)mon["friendshiprate"].AsInt, mon["monappeartime"],
				mon["monsterkey"].AsInt, (BattleState)mon["battlestate"].AsInt, mon["hitcnt"].AsInt, mon["warkey"].AsInt, mon["isreward"].AsBool,
				mon["weplv"].AsInt, mon["islegend"].AsBool, mon["isuseposioncapsule"].AsBool, mon["monappeartimeorder"].AsInt));
		}
	}

	private static void ReadMonBattleReady(JSONNode json)
	{
		ExploreDataManager.MakeExploreList();
		DataManager.MakeMonsterInfo();
		QueryDataManager.monBattleReady.SetMonReadySceneData(json["monwaitingtime"].AsInt, json["moncurhp"].AsInt, json["monmaxhp"].AsInt,
			json["monlv"].AsInt, json["monidx"].AsInt, json["ismymonster"].AsBool, json["ismonpoison"].AsBool, json["exploreareaidx"].AsInt,
			json["warkey"].AsInt);
		GPlayer.SetPlayerData(json["cursoul"].AsInt, json["curmaxsoul"].AsInt, json["curstmina"].AsInt, json["curmaxstmina"].AsInt,
			json["remainstminatime"].AsInt, json["remainsoultime"].AsInt, json["soulitemcnt"].AsInt, json["stminaitemcnt"].AsInt,
			json["remainposioncapsuletime"].AsInt, json["soulpowerupitemcount"].AsInt, json["maxsoulpowerupitemcount"].AsInt);
	}

	/// <summary>
	/// A battle or replay reply (the whole reply); a battle's reward weapons ("rewardlist") become
	/// the received cards the reward scene shows.
	/// </summary>
	private static void ReadMonBattle(JSONNode reply, bool isReplay)
	{
		DataManager.MakeCharInfo();
		DataManager.MakeMonsterInfo();
		DataManager.MakeSpiriteInfo();
		DataManager.MakeComboSkillInfo();
		DataManager.MakeItemSheetInfo();
		WeaponManager.Instance.SetWeaponManager();
		QueryDataManager.monBattleSceneData.SetData(reply, isReplay);
		if (isReplay)
			return;
		QueryDataManager.ReciveWeaponCardList.Clear();
		for (int i = 0; i < reply["data"]["rewardlist"].Count; i++)
			QueryDataManager.AddReciveDataForBattleReward(reply["data"]["rewardlist"][i]["wepidx"].AsInt, reply["data"]["rewardlist"][i]["islegend"].AsBool);
	}

	private static void ReadMonBattleHistory(JSONNode reply)
	{
		DataManager.MakeCharInfo();
		DataManager.MakeMonsterInfo();
		WeaponManager.Instance.SetWeaponManager();
		QueryDataManager.monBattleHistory.SetData(reply);
	}

	private static void ReadScenarioPlay(JSONNode json)
	{
		if (DataManager.ScenarioMainList.Count == 0)
			DataManager.MakeMainScenarioList();
		DataManager.MakeCharInfo();
		QueryDataManager.scanrioPlayData.SetScanarioPlaySceneData(json["scenarioidx"].AsInt, json["chartypeidx"].AsInt, json["isfirstplay"].AsBool);
	}

	private static void ReadStoryView(JSONNode json)
	{
		if (DataManager.ScenarioMainList.Count == 0)
			DataManager.MakeMainScenarioList();
		DataManager.MakeCharInfo();
		ScanarioView view = QueryDataManager.scanrioViewData;
		view.SetViewScenaioData(json["scenariolist"].Count, json["scenariourl"], json["chartypeidx"].AsInt);
		view.scenarioList.Clear();
		for (int i = 0; i < json["scenariolist"].Count; i++)
		{
			JSONNode item = json["scenariolist"][i];
			view.AddViewScenaioData(item["scenarioidx"].AsInt, item["datakey"].AsInt, item["isopen"].AsBool, item["sortnum"].AsInt);
		}
		view.SortData();
	}

	/// <summary>
	/// The collection sheet, made after the sheets its weapons and rewards are looked up in.
	/// </summary>
	private static void MakeCollectSheet()
	{
		WeaponManager.Instance.SetWeaponManager();
		DataManager.MakeItemSheetInfo();
		DataManager.MakeCharInfo();
		DataManager.MakeCollectSheetInfo();
	}

	private static void ReadCollection(JSONNode json)
	{
		MakeCollectSheet();
		QueryDataManager.DestoryCollectSceneData();
		QueryDataManager.collectSceneData.cur_collect_cnt = json["curcollectcnt"].AsInt;
		QueryDataManager.collectSceneData.max_collect_cnt = json["maxcollectcnt"].AsInt;
		for (int i = 0; i < json["collectlist"].Count; i++)
		{
			JSONNode item = json["collectlist"][i];
			QueryDataManager.collectSceneData.CollectFrontList.Add(new CollectFrontData(item["idx"].AsInt, item["iscollected"].AsBool,
				item["isexistreward"].AsBool, item["isonemorecollected"].AsBool));
		}
	}

	private static void ReadCollectionDetail(JSONNode json)
	{
		MakeCollectSheet();
		List<collectWepListData> weps = new List<collectWepListData>();
		for (int i = 0; i < json["collectweplist"].Count; i++)
		{
			collectWepListData wep = new collectWepListData();
			wep.wepidx = json["collectweplist"][i]["wepidx"].AsInt;
			wep.islegend = json["collectweplist"][i]["islegend"].AsBool;
			wep.isMaxLv = json["collectweplist"][i]["ismaxlv"].AsBool;
			weps.Add(wep);
		}
		QueryDataManager.collectDetailScendData.SetData(json["idx"].AsInt, (CollectRewardState)json["rewardstate"].AsInt, weps, json["name"]);
	}

	private static void ReadDayQuest(JSONNode reply)
	{
		DataManager.MakeItemSheetInfo();
		DataManager.MakeMonsterInfo();
		WeaponManager.Instance.SetWeaponManager();
		ExploreDataManager.MakeExploreList();
		QueryDataManager.dayQuestData = new DayQuestData();
		QueryDataManager.dayQuestData.SetData(reply);
	}

	// ---- great battle ----

	/// <summary>
	/// The great battle weapon bake: the player's weapons, the cost the baked set may have, the gas
	/// (its count and the time until the next), the hunter coin charges, and the baking items the
	/// player has (cookies and drinks: item idx and count).
	/// </summary>
	private static void ReadGreatBattleWepBake(JSONNode json)
	{
		ReadWeaponInventory(json);
		DataManager.MakeItemSheetInfo();
		GreatBattleWepBakeInfo bake = QueryDataManager.gbWepBakingInfo;
		bake.ResetAllData();
		bake.maxcost = json["maxcost"].AsInt;
		bake.butanegastime = json["butanegastime"].AsInt;
		bake.butanegascnt = json["butanegascnt"].AsInt;
		bake.hunterCoinResetCnt = json["huntercoinresetcnt"].AsInt;
		bake.remainChargeCnt = json["remainchargecnt"].AsInt;
		for (int i = 0; i < json["cookyinfolist"].Count; i++)
			bake.AddCookyInfo(json["cookyinfolist"][i]["itemidx"].AsInt, json["cookyinfolist"][i]["itemcnt"].AsInt);
		for (int i = 0; i < json["drinkinfolist"].Count; i++)
			bake.AddDrinkInfo(json["drinkinfolist"][i]["itemidx"].AsInt, json["drinkinfolist"][i]["itemcnt"].AsInt);
	}
}
