/*
 * Holds static, process-wide state that scenes read and write: one data object per scene or
 * feature, plus lists of weapon cards received from inventory loads, upgrades, gacha and battle
 * rewards. Each Add method creates a WeaponCard as a component on one shared GameObject, which is
 * made on first use and kept across scene loads. The card is then appended to ReciveWeaponCardList
 * or, for slot cards, to wepSlotData.SlotItems. Both lists refer to components of that one object,
 * so each of the two methods that destroy it empties both lists in the same call. Most other
 * Destory and Clear methods reset a scene object's lists and counters in place, while the gacha
 * scene data is dropped to null and rebuilt by SetGachaSceneData.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public static class QueryDataManager
{
    // Data Reward
    public static GachaType gachaType;

    public static FirendListData friendProfileData;
    /// <summary>
    /// Entries live only as long as WeaponCardBox; DestoryData and DestoryWeponSlotData both clear
    /// this list in the same call that destroys the box.
    /// </summary>
    public static List<WeaponCard> ReciveWeaponCardList = new List<WeaponCard>();
    /// <summary>
    /// Only DestoryData writes this field in this class, setting it back to 0.
    /// </summary>
    public static int GachaScenePlayCount = 0;
    // Scene Data
    public static FriendSceneData friendScendData = new FriendSceneData();
    public static List<CheerHistoryData> CheerHistoryList = new List<CheerHistoryData>();
    public static MonsterListSceneData MonListData = new MonsterListSceneData();
    public static List<MonsterClearReward> MonClearRewardList = new List<MonsterClearReward>();
    public static bool isRewardInvenOver = false;

    public static LobbySceneData lobbyData = new LobbySceneData();
    public static WeaponSlotData wepSlotData = new WeaponSlotData();
    public static PlayerProfileSceneData playerProfileData = new PlayerProfileSceneData();
    public static StateDivInfoData stateDivInfoData = new StateDivInfoData();
    public static RankingSceneData rankSceneData = new RankingSceneData();
    public static MailSceneData mailSceneData = new MailSceneData();
    public static ItemShopSceneData itemShopSceneData = new ItemShopSceneData();
    public static CollectFrontSceneData collectSceneData = new CollectFrontSceneData();
    public static CollectDetailSceneData collectDetailScendData = new CollectDetailSceneData();
    public static OptionSceneData optionScendData = new OptionSceneData();
    public static CharSelectSceneData charSelectScendData = new CharSelectSceneData();
    public static ExploreListScene exploreListSceneData = new ExploreListScene();
    public static ExploreRunData exploreRunData = new ExploreRunData();
    public static MenuNotice menuNoticeData = new MenuNotice();
    public static ExploreScene exploreRunSceneData = new ExploreScene();
    public static ScanarioView scanrioViewData = new ScanarioView();
    public static ScanarioPlaySceneData scanrioPlayData = new ScanarioPlaySceneData();

    // battle
    public static MonBattleReadySceneData monBattleReady = new MonBattleReadySceneData();
	public static MonBattleHistorySceneData monBattleHistory = new MonBattleHistorySceneData();
    public static MonBattleSceneData monBattleSceneData = new MonBattleSceneData();
    /// <summary>
    /// Unlike most fields here, this one and dayQuestData start as null, so readers must check
    /// before use.
    /// </summary>
    public static ExporeMainData SaveAreaData = null;
    public static DayQuestData dayQuestData = null;

    // GreatBattle
    public static GreatBattleBaseData gbBaseData = new GreatBattleBaseData();
    public static GreatBattleWaitData gbWaitData = new GreatBattleWaitData();
    public static GreatBattleProcessData gbProcessData = new GreatBattleProcessData();
    public static GreatBattleRankUserInfo gbMyRank = new GreatBattleRankUserInfo();
    public static GreatBattleBaseRefreshData gbBaseRefreshData = new GreatBattleBaseRefreshData();

    //AttackScene
    public static GreatBattleAttackData gbAtkData = new GreatBattleAttackData();
    public static GreatBattleAttackRefreshData gbAtkRefreshData = new GreatBattleAttackRefreshData();
    public static GreatBattleWeaponData gbWeaponData = new GreatBattleWeaponData();
    public static GreatBattleWepBakeInfo gbWepBakingInfo = new GreatBattleWepBakeInfo();
    public static GreatBattleAttackBaseData gbAtkBaseData = new GreatBattleAttackBaseData();

    public static GreatBattleAttackResult gbAtkResultData = new GreatBattleAttackResult();
    public static GreatBattleRewardInfo gbRewardInfo = new GreatBattleRewardInfo();

    //platform friend
    public static PlatforFriendScene platformFriend = new PlatforFriendScene();
    public static List<CouponData> couponList = new List<CouponData>();
  

    //GaChaScene
   public static GaChaSceneData gachasceneData = null;

    /// <summary>
    /// Single container for every WeaponCard component created here. Whichever Add method runs
    /// first while it is null picks its name, such as "Inven_Items" or "WeaponSlotData", and later
    /// adds from any method reuse it, so the name does not tell which cards it holds.
    /// </summary>
    static GameObject WeaponCardBox = null;

    
    /// <summary>
    /// Clears the received card list, destroys the shared card container and resets the gacha play
    /// count. Destroying the container also destroys the cards held in wepSlotData.SlotItems,
    /// because they are components on the same object, so that list is cleared too. The next Add
    /// call creates a new container.
    /// </summary>
    public static void DestoryData()
    {
        ReciveWeaponCardList.Clear();
        wepSlotData.SlotItems.Clear();
        // DestroyImmediate removes the object at once rather than at the end of the frame, so
        // Unity's null comparison on WeaponCardBox is true straight away and the next Add builds a
        // new box.
        GameObject.DestroyImmediate(WeaponCardBox);
        GachaScenePlayCount = 0;
    }

	/// <summary>
	/// Builds an inventory card from the WeaponManager record found by _uniq_idx plus the server
	/// values passed in. Cost, base level and spirit come from that record, while MaxLV, Atk and HP
	/// are computed from it for the given level, legendary flag and limit count. wepKey keeps
	/// _server_uniq_idx.
	/// </summary>
	public static void AddInvenWeaponCard(int _uniq_idx, int _server_uniq_idx, int _LV, bool _legendry, int _limtCnt, int gettime, int exprate)
    {
        if ( WeaponCardBox == null )
        {
            WeaponCardBox = new GameObject("Inven_Items");
            // DontDestroyOnLoad keeps the box and all its card components alive across scene
            // changes, so cards added in one scene are still there in the next.
            GameObject.DontDestroyOnLoad(WeaponCardBox);
        }


        WeaponCard _weaponCard = WeaponCardBox.AddComponent<WeaponCard>();
        Weapon _WepInfo = WeaponManager.Instance.getWeaponInfo(_uniq_idx);
        _weaponCard.WeaponBasicInfo = _WepInfo;
        _weaponCard.Cost = _WepInfo.SpendCost;
        _weaponCard.baseLv = _WepInfo.BaseLevel;
        _weaponCard.LV = _LV;
        _weaponCard.limitCount = _limtCnt;
        _weaponCard.legendry = _legendry;
		_weaponCard.curExpRate = exprate;
        _weaponCard.making_ord_idx = gettime;//새 무기(획득순서)로 표시하기 위해서 임시로 넣음


        // uniq_idx is copied from the weapon record returned by the lookup rather than from the
        // _uniq_idx argument.
        _weaponCard.uniq_idx = _WepInfo.uniq_idx;
		_weaponCard.spirit	   = _WepInfo.spirit;
        _weaponCard.type = ItemType.inven;
        _weaponCard.wepKey = _server_uniq_idx;
        
        _weaponCard.MaxLV = _WepInfo.GetMaxLV(_legendry, _limtCnt);
        _weaponCard.Atk = _WepInfo.GetAttack(_LV, _legendry);
        _weaponCard.HP = _WepInfo.GetHP(_LV, _legendry);

        _weaponCard.spirit = _WepInfo.spirit;

        ReciveWeaponCardList.Add(_weaponCard);
    }

    /// <summary>
    /// Stores old and current level and max level, current attack and HP, and the upgrade deltas
    /// exactly as passed, without recomputing any of them; only WeaponBasicInfo, Cost and spirit
    /// are read from WeaponManager. limitCount takes upgrade_remain_cnt unchanged.
    /// </summary>
    public static void AddReciveDataForUpgradeFinshItem(int _uniq_idx, int _server_uniq_idx, int _old_lv, int _old_Maxlv, int _cur_lv, int _cur_Maxlv, int _cur_atk, int _cur_hp, 
        int _upgrand_rate, int _upgrade_atk, int _upgrade_hp, int upgrade_remain_cnt, ItemType type, bool isLimitUpgrade, CardUpgradeState upgradestate, int curExp, int MaxExp, bool _isNew, bool islegend, 
        bool _ismaxlevelover, int _AddupRate, List<string> AddEffectList)
    {
        if (WeaponCardBox == null)
        {
            WeaponCardBox = new GameObject("upgradeItems");
            GameObject.DontDestroyOnLoad(WeaponCardBox);
        }
        WeaponCard _myCard= WeaponCardBox.AddComponent<WeaponCard>();
        _myCard.uniq_idx = _uniq_idx;
        _myCard.wepKey = _server_uniq_idx;
        _myCard.OldLevel = _old_lv;
        _myCard.OldMaxLevel = _old_Maxlv;
        _myCard.isNew = _isNew;

        _myCard.LV = _cur_lv;
        _myCard.MaxLV = _cur_Maxlv;
        _myCard.legendry = islegend;
        _myCard.Atk = _cur_atk;
        _myCard.HP = _cur_hp;

        _myCard.upgrade_atk = _upgrade_atk;
        _myCard.upgrade_hp = _upgrade_hp;
        _myCard.type = type;

        _myCard.limitCount = upgrade_remain_cnt;
        _myCard.isLimitUpgrade = isLimitUpgrade;

        _myCard.upgrade_state = upgradestate;

        _myCard.curExp = curExp;
        _myCard.MaxExp = MaxExp;

        _myCard.Addupgrade_rate = _AddupRate;
        _myCard.Normalupgrade_rate = _upgrand_rate;

        // The total rate is the sum of its two parts, which stay in Normalupgrade_rate and
        // Addupgrade_rate; for example, 30 and 15 give 45.
        _myCard.Totalupgrade_rate = _upgrand_rate + _AddupRate;

        _myCard.WeaponBasicInfo = WeaponManager.Instance.getWeaponInfo(_uniq_idx);        
		_myCard.Cost = _myCard.WeaponBasicInfo.SpendCost;

        _myCard.ShowCount = 1;

        _myCard.ismaxlevelover = _ismaxlevelover;

        _myCard.spirit = _myCard.WeaponBasicInfo.spirit;

        // AddUpEffect is cleared first so the card holds exactly the strings in AddEffectList.
        // ToList copies the argument before iterating, and a null AddEffectList throws
        // ArgumentNullException there, after the component has already been added to the box.
        _myCard.AddUpEffect.Clear();
        AddEffectList.ToList().ForEach(obj =>
        {
            _myCard.AddUpEffect.Add(obj);
        });

        ReciveWeaponCardList.Add(_myCard);
    }
	
	/// <summary>
	/// Creates the icon under parent through the card's WeaponBasicInfo, using its level and
	/// legendary flag. It names the icon "icon_" plus uniq_idx (1203 gives "icon_1203") and records
	/// that name in CardHierarchyName. Each Add method here sets WeaponBasicInfo, which this call
	/// needs.
	/// </summary>
	public static void MakeNormalCardIcon(GameObject parent, WeaponCard card, bool isMakeState)
	{
		card.CardIcon = card.WeaponBasicInfo.SetWepIcon(parent, false, false, true, true, false, card.LV, card.legendry);
		card.CardIcon.name = "icon_" + card.uniq_idx;
		card.CardHierarchyName = card.CardIcon.name;
		
		// When isMakeState is false, SetCardIconState is not called, so the icon keeps whatever
		// state SetWepIcon gave it.
		if (isMakeState)
		{
            card.CardIcon.SetCardIconState(card.Atk, card.HP, card.LV);
        }
	}
	
	/// <summary>
	/// Each call builds a new GaChaSceneData, so any of its fields not set below start at their
	/// defaults instead of carrying over from the previous call.
	/// </summary>
	public static void SetGachaSceneData(int cur_weapon_cnt, int max_weapon_cnt, int Ticket_cnt, int Gacha_point, int curhunterCoin, int stuff_point, string gachaOneName,
			string gacha11Name, int Gacha1Price, int Gacha11Price, string _stuffName, int maxStuff)
	{
		if( gachasceneData != null )
			gachasceneData = null;
		
		gachasceneData = new GaChaSceneData();
		gachasceneData.cur_weapon_cnt = cur_weapon_cnt;
		gachasceneData.max_weapon_cnt = max_weapon_cnt;
		gachasceneData.Ticket_cnt = Ticket_cnt;
		gachasceneData.Gacha_point = Gacha_point;
		gachasceneData.curhunterCoin = curhunterCoin;
		gachasceneData.stuff_point = stuff_point;
		gachasceneData.gachaOneName = gachaOneName;
		gachasceneData.gacha11Name = gacha11Name ;
		gachasceneData.gachaOnePrice = Gacha1Price;
		gachasceneData.gacha11Price = Gacha11Price;
		gachasceneData.stuffName = _stuffName;
		gachasceneData.MaxStuff = maxStuff;
			
		return;
	}

	public static void DestoryGachaSceneData()
	{
		gachasceneData = null;
	}

    /// <summary>
    /// Fills only the index, level, new and legendary flags, a Normal upgrade state, cost and
    /// spirit; wepKey, MaxLV, Atk and HP keep the WeaponCard defaults.
    /// </summary>
    public static void AddReciveDataForGacha(int _uniq_idx, int _cur_lv, bool isNewp, bool isLegendry)
    {
        if (WeaponCardBox == null)
        {
            WeaponCardBox = new GameObject("GaChaRewardItems");
            GameObject.DontDestroyOnLoad(WeaponCardBox);
        }
        
        
        WeaponCard card = WeaponCardBox.AddComponent<WeaponCard>();
        card.uniq_idx = _uniq_idx;
        card.LV = _cur_lv;
        card.isNew = isNewp;
        card.legendry = isLegendry;
        card.upgrade_state = CardUpgradeState.Normal;
        card.WeaponBasicInfo = WeaponManager.Instance.getWeaponInfo(_uniq_idx);
        card.Cost = card.WeaponBasicInfo.SpendCost;
        card.ShowCount = 1;
		card.spirit = card.WeaponBasicInfo.spirit;
        ReciveWeaponCardList.Add(card);

    }

	/// <summary>
	/// Copies server-reported levels and stats as given. Unlike the upgrade-finish method, the
	/// single rate goes straight into Totalupgrade_rate.
	/// </summary>
	public static void AddReciveDataForGacha(int _uniq_idx, int _server_uniq_idx, int _old_lv, int _old_Maxlv, int _cur_lv, int _cur_Maxlv, int _cur_atk, int _cur_hp,
		int _upgrand_rate, int _upgrade_atk, int _upgrade_hp, int upgrade_remain_cnt, bool isNew, bool isLimitUpgrade, CardUpgradeState upgradestate, int curExp, int MaxExp, bool _islegend)
	{
		if (WeaponCardBox == null)
		{
			WeaponCardBox = new GameObject("GaChaRewardItems");
			GameObject.DontDestroyOnLoad(WeaponCardBox);
		}

		WeaponCard _myCard= WeaponCardBox.AddComponent<WeaponCard>();
		_myCard.uniq_idx = _uniq_idx;
		_myCard.wepKey = _server_uniq_idx;
		_myCard.OldLevel = _old_lv;
		_myCard.OldMaxLevel = _old_Maxlv;
		_myCard.LV = _cur_lv;
		_myCard.MaxLV = _cur_Maxlv;
		_myCard.Atk = _cur_atk;
		_myCard.HP = _cur_hp;
		_myCard.Totalupgrade_rate = _upgrand_rate;
		_myCard.upgrade_atk = _upgrade_atk;
		_myCard.upgrade_hp = _upgrade_hp;
		_myCard.isNew = isNew;
		_myCard.legendry = _islegend;
		_myCard.isLimitUpgrade = isLimitUpgrade;
		_myCard.upgrade_state = upgradestate;
		_myCard.curExp = curExp;
		_myCard.MaxExp = MaxExp;

		_myCard.WeaponBasicInfo = WeaponManager.Instance.getWeaponInfo(_uniq_idx);
		// Stores the weapon's maximum limit count for its legendary state minus the remaining
		// count; for example, a maximum of 5 with 2 remaining gives 3.
		_myCard.limitCount = _myCard.WeaponBasicInfo.GetWepMaxLimitCount(_islegend) - upgrade_remain_cnt;
		_myCard.Cost = _myCard.WeaponBasicInfo.SpendCost;
		
		_myCard.ShowCount = 1;
		_myCard.spirit = _myCard.WeaponBasicInfo.spirit;

		ReciveWeaponCardList.Add(_myCard);
	}

    /// <summary>
    /// A battle reward card is fixed at level 1. Attack and HP are computed for level 1 with the
    /// legendary flag false, and legendry is then set from isLegendry without recomputing them.
    /// </summary>
    public static void AddReciveDataForBattleReward(int _uniq_idx, bool isLegendry)
    {
        if (WeaponCardBox == null)
        {
            WeaponCardBox = new GameObject("BattleRewardItem");
            GameObject.DontDestroyOnLoad(WeaponCardBox);
        }

        WeaponCard card = WeaponCardBox.AddComponent<WeaponCard>();
        card.WeaponBasicInfo = WeaponManager.Instance.getWeaponInfo(_uniq_idx);
        card.uniq_idx = _uniq_idx;
        card.LV = 1;
        
		card.Atk = card.WeaponBasicInfo.GetAttack(1,false);
		card.HP = card.WeaponBasicInfo.GetHP(1,false);
        card.isNew = false;
        card.Cost = card.WeaponBasicInfo.SpendCost;

        card.ShowCount = 1;
		card.spirit = card.WeaponBasicInfo.spirit;
        card.legendry = isLegendry;
        
        ReciveWeaponCardList.Add(card);
    }

    /// <summary>
    /// Empties the friend list and the three notice flags, but sets isShowAllFriendRequest back to
    /// true rather than false.
    /// </summary>
    public static void DestoryFriendData()
    {
        friendScendData.FirendData.Clear();
		friendScendData.notice_friend_Cnt = false;
		friendScendData.notice_offer_friend_cnt = false;
		friendScendData.notice_waiting_frined_cnt = false;
        friendScendData.isShowAllFriendRequest = true;
    }

    public static void AddCheerHistoryListData(CheerHistoryData Adddata)
    {
        CheerHistoryList.Add(Adddata);
    }

    public static void ClearCheerHistoryListData()
    {
        CheerHistoryList.Clear();
    }

    /// <summary>
    /// Counter and battle point are reset with the list so listCount does not report entries that
    /// are gone.
    /// </summary>
    public static void ClearMonListData()
    {
        MonListData.listData.Clear();
        MonListData.listCount = 0;
        MonListData.BattlePoint = 0;
    }

    public static void ClearMonClearReward()
    {
        MonClearRewardList.Clear();
    }

    /// <summary>
    /// A non-positive _uniq_idx returns before the box is created or any card is added, so only
    /// real weapons reach SlotItems. Each card is marked as held in a slot, filled and equipped,
    /// and carries its set index, slot index, Ace property and server key; stats are computed as in
    /// AddInvenWeaponCard.
    /// </summary>
    public static void AddWeaponSlotData(int _uniq_idx, int _wepKey, int _LV, int _limtCnt, bool _legendry, int _set_idx, int _slot_idx, CardProperty cardtype)
    {
        if (_uniq_idx <= 0)
        {
            return;
        }

        if (WeaponCardBox == null)
        {
            WeaponCardBox = new GameObject("WeaponSlotData");
            GameObject.DontDestroyOnLoad(WeaponCardBox);
        }

        
        WeaponCard _weaponCard = WeaponCardBox.AddComponent<WeaponCard>();
        _weaponCard.whereCardIn = CardProperty.SLOT_IN_CARD;
        _weaponCard.FillOrEmpty = CardProperty.FILL_CARD;
        Weapon _WepInfo = WeaponManager.Instance.getWeaponInfo(_uniq_idx);
        _weaponCard.WeaponBasicInfo = _WepInfo;
        _weaponCard.Cost = _WepInfo.SpendCost;
        _weaponCard.baseLv = _WepInfo.BaseLevel;
        _weaponCard.LV = _LV;
        _weaponCard.limitCount = _limtCnt;
        _weaponCard.legendry = _legendry;

        _weaponCard.uniq_idx = _WepInfo.uniq_idx;
        _weaponCard.spirit = _WepInfo.spirit;

		//현재 슬롯장착 위치
        _weaponCard.Slot_In_idx = _slot_idx;
        _weaponCard.Ace = cardtype;
        _weaponCard.wepKey = _wepKey;

        //slot setting
        _weaponCard.set_idx = _set_idx;
        _weaponCard.isEquiped = CardProperty.EQUIPED;

        _weaponCard.MaxLV = _WepInfo.GetMaxLV(_legendry, _limtCnt);
        _weaponCard.Atk = _WepInfo.GetAttack(_LV, _legendry);
        _weaponCard.HP = _WepInfo.GetHP(_LV, _legendry);

        // Slot cards go to SlotItems rather than ReciveWeaponCardList, but they share
        // WeaponCardBox with the received cards.
        wepSlotData.SlotItems.Add(_weaponCard);
    }

    /// <summary>
    /// Clears the slot list and destroys the shared container. The container also holds the
    /// received cards, so ReciveWeaponCardList is cleared too.
    /// </summary>
    public static void DestoryWeponSlotData()
    {
        wepSlotData.SlotItems.Clear();
        ReciveWeaponCardList.Clear();
        GameObject.DestroyImmediate(WeaponCardBox);
    }

    /// <summary>
    /// Active_keyValue returns to 0, and RankPopManager reads it as the key selected when the popup
    /// opens.
    /// </summary>
    public static void DestoryRankSceneData()
    {
        rankSceneData.rankDataList.Clear();
        rankSceneData.RankTitleList.Clear();
        rankSceneData.Active_keyValue = 0;
    }

    public static void DestoryMailSceneData()
    {
        mailSceneData.Cur_WepCount = 0;
        mailSceneData.Max_WepCount = 0;
        mailSceneData.Cur_StuffCount = 0;
        mailSceneData.Max_StuffCount = 0;
        mailSceneData.TotalMailCount = 0;
        mailSceneData.MailDataList.Clear();
    }

    public static void DestoryItemShopSceneData()
    {
        itemShopSceneData.CoinShopDataCnt = 0;
        itemShopSceneData.ItemShopDataCnt = 0;
        itemShopSceneData.HaveHunterCoinCount = 0;
        itemShopSceneData.hunterCoinShopList.Clear();
        itemShopSceneData.itemShopList.Clear();
    }

    /// <summary>
    /// The page and selected unit go back to 0 together with the list and counts.
    /// </summary>
    public static void DestoryCollectSceneData()
    {
        collectSceneData.CollectFrontList.Clear();
        collectSceneData.cur_collect_cnt = 0;
        collectSceneData.max_collect_cnt = 0;
        collectSceneData.Active_Page = 0;
        collectSceneData.sel_collectUnit = 0;
    }

    public static void DestoryCollectDetailSceneData()
    {
        collectDetailScendData.collectInfo = null;
        collectDetailScendData.RewardState = CollectRewardState.NONE;
    }

    public static void DestortExploreListSceneData()
    {
        exploreListSceneData.ExploreList.Clear();
    }

    public static void DestoryMonBattleHistorySceneData()
    {
        monBattleHistory.HistoryData.Clear();
        // The history fields are reset through SetData with zeros and false after the list is
        // emptied.
        monBattleHistory.SetData(0, 0, 0, 0, 0, false, 0);
    }
}
