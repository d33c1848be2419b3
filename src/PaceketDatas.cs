/*
 * Holds the plain data objects that the game screens are filled with: profile, hunt list, battle
 * rewards, lobby, ranking, mail, shop, collection, login rewards, options, character select,
 * exploration, scenarios and battle readiness. Callers pass raw indices and values, and most
 * setters and constructors turn an index into a full record. They do this by searching static
 * lists on DataManager or ExploreDataManager, or by calling WeaponManager.Instance.getWeaponInfo,
 * so those tables must be loaded first. The list fields start empty and are appended to by callers
 * or helper methods, and the count fields beside them are set separately without being checked
 * against the lists. A few setters also write global values on GPlayer, and CollectDetailSceneData
 * changes flags on shared DataManager records.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

#region 캐릭터 메인
/// <summary>
/// Profile screen data built in pieces: SetData, SetVip, SetSpiriteData, SetWeaponData and
/// SetGBwepInfo each fill their own group of fields, so a group whose setter is not called keeps
/// its default values.
/// </summary>
public class PlayerProfileSceneData
{
    public Weapon WeaponInfo;           //캐릭터 정보중 해당 무기의 정보

    public int char_idx;                // 해당 무기를 장착한 유저의 캐릭터 정보
    public string player_name;          // 해당 무기를 장착한 유저의 이름
    public int player_lv;               // 해당 무기를 장착한 유저의 레벨
    public string Say;                  // 해당 무기를 장착한 유저의 인사말
    public int cur_friend_cnt;          // 현재 친구 보유 수
    public int max_friend_cnt;          // 친구 최대 수량
    public CharacterInfoSheet charinfo;   // 캐릭터 기본 스킬 정보
    public int NextLevelRemainExp;
    public int NewStateCount;

    public int Wep_wepKey;              // 장착한 무기의 고유 인덱스
    public int Wep_curLv;               // 장착한 무기의 레벨
    public int Wep_LimitCount;          // 장착한 무기의 상한 돌파 횟수
    public bool Wep_legendry;           // 장착한 무기의 전설 속성
    public SpiriteInfo spiriteInfo;     // 영석 정보 
    public SpiritType SpiriteActiveType;// 영석 활성 상태
    public int curvip;                  // 현재 Vip
    public int nextvipneedhuntercoin;   // 다음 Vip로 가기 위해 필요한 유료코인 양
    public int nextvip;                 // 다음 Vip 레벨
    public int viptime;                 // 남은 VIP 시간
    public int greatitematk; // 대전투 무기의 타입별 공격력
    public int greatitemstatatk; // 대전투 무기의 뱅크별 공격력
    public int greatitemidx; // 대전투 무기의 현재 사용중인 무기
    public GreatBattleWepInfo GBwepInfo; //어떤 속성을 가진 대전투 무기인지 구별하기 위함

    /// <summary>
    /// Only the two attack values and the current item index are stored; type and status are not
    /// kept themselves but are combined by DataManager.GetGBWepInfo into the GBwepInfo record.
    /// </summary>
    public void SetGBwepInfo(int _greatitemtype, int _greatitemstatus, int _greatitematk, int _greatitemstatatk, int _greatitemidx)
    {
        greatitematk = _greatitematk;
        greatitemstatatk = _greatitemstatatk;
        greatitemidx = _greatitemidx;
        GBwepInfo = DataManager.GetGBWepInfo(_greatitemtype, _greatitemstatus);
    }
    /// <summary>
    /// The VIP info URL is not kept on this object; it is written to the global
    /// GPlayer.VipInfo_Url, so each call replaces the value that every other screen reads.
    /// </summary>
    public void SetVip(int _curvip, string _vipinfourl, int _nextvipneedhuntercoin, int _nextvip, int _viptime) 
    {
        curvip = _curvip;
        GPlayer.VipInfo_Url = _vipinfourl;
        nextvipneedhuntercoin = _nextvipneedhuntercoin;
        nextvip = _nextvip;
        viptime = _viptime;
    }

    /// <summary>
    /// Besides filling the profile fields, this resolves charinfo from the character table and
    /// copies the friend count into the global GPlayer.CurrentFriendCnt.
    /// </summary>
    public void SetData(int _char_idx, string _player_name, int _player_lv, string _Say, int _cur_friend_cnt, int _max_friend_cnt,int _NextLevelRemainExp,int _NewStateCount)
    {
        char_idx = _char_idx;
        player_name = _player_name;
        player_lv = _player_lv;
        Say = _Say;
        cur_friend_cnt = _cur_friend_cnt;
        max_friend_cnt = _max_friend_cnt;
        NewStateCount = _NewStateCount;
        NextLevelRemainExp = _NextLevelRemainExp;

        // List.Find returns the first entry whose index matches, or the type's default when none
        // does, so an unknown character index leaves charinfo without a record.
        charinfo = DataManager.charinfoBasicList.Find(obj => obj.index == _char_idx);

        GPlayer.CurrentFriendCnt = _cur_friend_cnt;


    }

    /// <summary>
    /// Looks up the spirit stone record by unique_idx; the active type is stored as given, whether
    /// or not the lookup found an entry.
    /// </summary>
    public void SetSpiriteData(int _spiriteIdx, SpiritType type)
    {
        spiriteInfo = DataManager.SpiriteInfoList.Find(obj => obj.unique_idx == _spiriteIdx);
        SpiriteActiveType = type;
    }

    public void SetWeaponData(int _WeaponCardIdx, int _wepKey, int _wepLv, int _LimitCount, bool _legendry)
    {
        // The card index resolves to the shared weapon definition, while the key, level,
        // limit-break count and legendary flag of this particular copy are kept in the Wep_
        // fields.
        WeaponInfo = WeaponManager.Instance.getWeaponInfo(_WeaponCardIdx);

        Wep_wepKey = _wepKey;
        Wep_curLv = _wepLv;
        Wep_LimitCount = _LimitCount;
        Wep_legendry = _legendry;
    }


}





#endregion

#region 몬스터 리스트 

/// <summary>
/// One row of the hunt list: the monster, the weapon that will hit it, and the player who owns that
/// weapon.
/// </summary>
public class MonsterListData
{
    public string mon_name;             // 현재 사냥 대상이 되고 있는 몬스터의 이름
    public int mon_lv;                  // 현재 사냥 대상이 되고 있는 몬스터의 레벨
    public Weapon WeaponInfo;           //히트 시킬 무기의 정보
    public int weplv;                   // 히트할 무기의 레벨
    public bool isLegendry;             // 전설무기 속성

    public string player_name;          // 해당 무기를 장착한 유저의 이름
    public int player_lv;               // 해당 무기를 장착한 유저의 레벨
    public FriendShip friendRating;     // 해당 무기를 장착한 유저와의 현재 친밀도

    public string mon_appear_time;      // 몬스터가 출몰한 시각
    public int mon_appear_time_order;   // 몬스터가 출몰한 시각 순서
    public CharacterInfoSheet charinfo;   // 히트 시킬 무기에 대한 캐릭터의 기본 스킸정보

    public int monsterKey;              // 현재 사냥 중인 몬스터의 고유 키값
    public int WarKey;                  // 해당 전투의 고유 키값
    public BattleState battle_state;    // 현재 사냥 중인 몬스터의 상태
    public int hit_count;               // 현재 아이템을 사용중인지 체크하기 위해 
    public bool isReward;               // 전투보상으로 받은 무기인지 체크

    public MonsterData MonData;
    public bool isuseposioncapsule;     // 포졸 캡슐을 사용했는지

    /// <summary>
    /// The monster index itself is not kept; it resolves to MonData, and mon_name is read from that
    /// record, so the index is expected to exist in MonsterBasicList before its name is read.
    /// </summary>
    public MonsterListData(int _mon_idx, int _mon_lv, int _wep_idx, int _char_idx,
        string _player_name, int _player_lv, FriendShip _friendRating, string _mon_appear_time,
        int _monsterKey, BattleState _battle_state, int _hit_count, int _warKey, bool _isReward, int _weplv, bool _isLegendry, bool _isuseposioncapsule , int _mon_appear_time_order)
    {

        WeaponInfo = WeaponManager.Instance.getWeaponInfo(_wep_idx);
        charinfo = DataManager.charinfoBasicList.Find(obj => obj.index == _char_idx);
        MonData = DataManager.MonsterBasicList.Find(obj => obj.unique_idx == _mon_idx);
        mon_name = MonData.name;
        mon_lv = _mon_lv;
        player_name = _player_name;
        player_lv = _player_lv;
        friendRating = _friendRating;
        mon_appear_time = _mon_appear_time;
        monsterKey = _monsterKey;
        battle_state = _battle_state;
        hit_count = _hit_count;
        isReward = _isReward;
        WarKey = _warKey;
        weplv = _weplv;
        isLegendry = _isLegendry;
        isuseposioncapsule = _isuseposioncapsule;
        mon_appear_time_order = _mon_appear_time_order;
    }
}

/// <summary>
/// Hunt list screen data; SetData fills the header values and AddMosterListData appends rows one at
/// a time.
/// </summary>
public class MonsterListSceneData
{
    public int BattlePoint;             // 현재 유저가 보유한 TP
    public string BattlePointReward_url;// TP 보상 확인 URL
    public int link_num;                // 유저가 클릭시 intent 해야할 배틀포인트 링크
    /// <summary>
    /// Comes from the caller and is not derived from listData, so it can differ from
    /// listData.Count.
    /// </summary>
    public int listCount;           // 몬스터 출몰 리스트 수
    public List<MonsterListData> listData = new List<MonsterListData>(); // 몬스터 리스트

    public void SetData(int _BattlePoint, string _BattlePointReward_url, int _listCount, int _link_num) 
    {
        BattlePoint = _BattlePoint;
        BattlePointReward_url = _BattlePointReward_url;
        listCount = _listCount;
        link_num = _link_num;
    }

    /// <summary>
    /// Appends in call order with no duplicate check, so rows keep the order in which they were
    /// added.
    /// </summary>
    public void AddMosterListData(MonsterListData Data) 
    {
        listData.Add(Data);
    }
}

#endregion

#region 몬스터 보상 팝업

/// <summary>
/// Reward popup after a monster battle; setWeapon decides which weapon slots to fill from the
/// reward type.
/// </summary>
public class MonsterClearReward
{
    public Weapon WeaponInfo_1;         // 보상 무기 1 정보
    public Weapon WeaponInfo_2;         // 보상 무기 2 ** 일반 무기 2개인 경우

    public MonClearRewardType RewardType;

    public bool isLegendryWep_1;
    public bool isLegendryWep_2;
    /// <summary>
    /// Weapon indices go through WeaponManager.Instance.getWeaponInfo, and _wep_idx_2 is read only
    /// for battle_mon_clear.
    /// </summary>
    public void setWeapon(MonClearRewardType _rewardType, int _wep_idx_1,
        int _wep_idx_2, bool _isLegendryWep_1, bool _isLegendryWep_2)
    {

        RewardType = _rewardType;

        // battle_help fills only the first weapon and battle_mon_clear fills both; for any other type
        // both stay as before, while the legendary flags are always overwritten.
        if (RewardType == MonClearRewardType.battle_help)
        {
            WeaponInfo_1 = WeaponManager.Instance.getWeaponInfo(_wep_idx_1);

        }
        else if (RewardType == MonClearRewardType.battle_mon_clear)
        {
            WeaponInfo_1 = WeaponManager.Instance.getWeaponInfo(_wep_idx_1);
            WeaponInfo_2 = WeaponManager.Instance.getWeaponInfo(_wep_idx_2);
        }

        isLegendryWep_1 = _isLegendryWep_1;
        isLegendryWep_2 = _isLegendryWep_2;
    }

}



#endregion

#region 슬롯 무기 리스트 

/// <summary>
/// Weapon slot list; SlotItems starts empty and activeSlotNum is a plain field with no setter here.
/// </summary>
public class WeaponSlotData
{
    public int activeSlotNum;
    public List<WeaponCard> SlotItems = new List<WeaponCard>();
}

#endregion

#region 로비

/// <summary>
/// Lobby screen data; loginRewardData starts as an empty LoginRewardData instance rather than null,
/// and SetLobbySceneData does not touch it.
/// </summary>
public class LobbySceneData
{
    public bool isShowLoginReward;  // 일일 로그인 보상 팝업 출력 하는가
    public string bannerurl;
    public string serverTime;
    public string timeZoneType;
    public bool OnFaceBookPost;
    public LoginRewardData loginRewardData = new LoginRewardData();

    public void SetLobbySceneData(bool _isShowLoginReward, string _bannerurl, string _serverTime, string _timeZoneType,bool _isOnFaceBookPost) 
    {
        isShowLoginReward = _isShowLoginReward;
        bannerurl = _bannerurl;
        serverTime = _serverTime;
        timeZoneType = _timeZoneType;
        OnFaceBookPost = _isOnFaceBookPost;
    }
}

#endregion
/// <summary>
/// Maximum stamina, maximum soul and remaining status points, set together by SetData.
/// </summary>
public class StateDivInfoData
{

    public int Max_Stamina;
    public int Max_Soul;
    public int state_Point;

    public void SetData(int _Max_Stamina, int _Max_Soul, int _state_Point) 
    {
        Max_Stamina = _Max_Stamina;
        Max_Soul = _Max_Soul;
        state_Point = _state_Point;
    }

}

#region 랭킹
/// <summary>
/// The constructor resolves the weapon card and character indices to shared records and stores the
/// other values as given.
/// </summary>
public class RankingData
{
    public Weapon WeaponInfo;
    public string player_name;
    public string Say;
    public int player_Lv;
    public int player_unique_idx;
    public int RankingNumber;
    public string RankingItem;
    public CharacterInfoSheet charinfo;
    public int weplv;
    public bool isLegendry;
    public RankingData(int _WeaponCardIdx, int _char_idx, string _player_name, string _Say,int _player_Lv, int _RankingNumber, string _RankingItem,int _player_unique_idx
        ,int _wepLv, bool _isLegendry)
    {
        player_name = _player_name;
        Say = _Say;
        player_Lv = _player_Lv;
        RankingNumber = _RankingNumber;
        RankingItem = _RankingItem;
        weplv = _wepLv;
        isLegendry = _isLegendry;
        WeaponInfo = WeaponManager.Instance.getWeaponInfo(_WeaponCardIdx);
        charinfo = DataManager.charinfoBasicList.Find(obj => obj.index == _char_idx);
        player_unique_idx = _player_unique_idx;
    }
}

/// <summary>
/// A ranking category: the key that identifies it and its display name.
/// </summary>
public class RankingTitle
{
    public int keyValue;
    public string TitleName;

    public RankingTitle(int _keyValue, string _TitleName) 
    {
        keyValue = _keyValue;
        TitleName = _TitleName;
    }
}

/// <summary>
/// Ranking screen data; both lists start empty and are filled by callers, and nothing here ties
/// Active_keyValue to an entry of RankTitleList.
/// </summary>
public class RankingSceneData
{    
    public int Active_keyValue;     // 랭킹 카테고리
    public int myActiveRankingNumber;  // 나의 해당 카테고리 랭킹

    public List<RankingTitle> RankTitleList = new List<RankingTitle>();
    public List<RankingData> rankDataList = new List<RankingData>();

}

#endregion

#region 우편물 
/// <summary>
/// One mail entry, whose attachment is kept as a CommmonItem built from the item type, index and
/// count.
/// </summary>
public class MailData
{
    public int datakey;
    public bool islegendry;
    public int weplv;
    public string title;
    public string explain;
    public MailItemRewardState rewardState;
    public CommmonItem DataItem = new CommmonItem();

    public MailData(int _datakey, int _itemCount, string _title, string _explain, ItemTypeIdx _itemType, int _itemIdx, MailItemRewardState _rewardState, int _wepLv, bool _isLegendry)
    {
        title = _title;
        explain = _explain;
        rewardState = _rewardState;
        datakey = _datakey;
        islegendry = _isLegendry;
        weplv = _wepLv;
        // Title and explain are first stored raw and then replaced by their getParseLangData
        // result, so the fields end up holding the parsed text rather than the server string.
        title     = title.getParseLangData();
        explain = explain.getParseLangData();
        // DataItem already exists from its initializer, so this fills it in place; the weapon
        // level and legendary flag are stored apart in weplv and islegendry.
        DataItem.SetCommmonItem(_itemType, _itemIdx, _itemCount);
    }
}

/// <summary>
/// Mailbox screen data; the counters come from SetData and SetBoxItemCount, and MailDataList is
/// appended separately.
/// </summary>
public class MailSceneData
{
    public int Cur_WepCount;
    public int Max_WepCount;
    public int Cur_StuffCount;
    public int Max_StuffCount;
    public int TotalMailCount;
    public int TotalBoxItemCount;

    public List<MailData> MailDataList = new List<MailData>();

    public void SetData(int _Cur_WepCount, int _Max_WepCount, int _Cur_StuffCount, int _Max_StuffCount, int _TotalMailCount) 
    {
        Cur_WepCount = _Cur_WepCount;
        Max_WepCount = _Max_WepCount;
        Cur_StuffCount = _Cur_StuffCount;
        Max_StuffCount = _Max_StuffCount;
        TotalMailCount = _TotalMailCount;

    }

    /// <summary>
    /// The box item total is set on its own, so it can be updated without resetting the other
    /// counters.
    /// </summary>
    public void SetBoxItemCount(int _TotalBoxItemCount) 
    {
        TotalBoxItemCount = _TotalBoxItemCount;
    }

}

/// <summary>
/// Data for the box-open popup; the item record is resolved from the index at construction.
/// </summary>
public class BoxItemPopData 
{
    
    public int idx;             // 아이템의 고유 인덱스
    public int haveCnt;         // 아이템의 개수
    public int openPrice;       // 팝업 버튼의 가격
    public ItemSheet itemInfo;  // 고유 인덱스로 검색된 아이템의 정보
    public BoxItemPopData(int _idx, int _haveCnt, int _openPrice) 
    {
        idx = _idx;
        haveCnt = _haveCnt;
        openPrice = _openPrice;
        itemInfo = DataManager.ItemSheetList.Find(obj => obj.Idx == _idx);
    }
}

#endregion

#region 상점
/// <summary>
/// A paid-coin shop entry; the name is localized by substring replacement and the explanation
/// through getParseLangData.
/// </summary>
public class HunterCoinShopData
{
    public string Price;
    public string Name;
    public string ItemPid;
    public int CoinCount;
    public string Explain;

    public HunterCoinShopData(string _Name, string _Price, string _ItemPid, int _CoinCount, string _Explain) 
    {
        string BeReplaced = "HunterCoin";

        Price = _Price;

        // Replace swaps every occurrence of the literal "HunterCoin" for the localized coin label,
        // so a name of "100 HunterCoin" becomes "100 " followed by that label; a name without the
        // word is kept as it is.
        if(_Name.Contains(BeReplaced))
            _Name = _Name.Replace(BeReplaced, EtcTextManager.GetEtcText(InfoText.LABEL_HUNTER_COIN_NAME));
		
        Name = _Name ;

        ItemPid = _ItemPid;
        CoinCount = _CoinCount;
        Explain = _Explain.getParseLangData();
    }
}

/// <summary>
/// An item shop entry; the item record is looked up by index, while the name and explanation are
/// stored as given without parsing.
/// </summary>
public class ItemShopData
{
    public ItemSheet itemInfo;
    public int HunterCoinPrice;
    public int HaveCount;
    public int datakey;
    public string itemName;
    public string itemExplain;

    public ItemShopData(int _datakey, int _itemidx, int _HunterCointPrice, int _HaveCount, string _itemname, string _itemexplain) 
    {
        itemInfo = DataManager.ItemSheetList.Find(obj => obj.Idx == _itemidx);
        HunterCoinPrice = _HunterCointPrice;
        HaveCount = _HaveCount;
        datakey = _datakey;
        itemName = _itemname;
        itemExplain = _itemexplain;
    }
}

/// <summary>
/// Shop screen data holding both the coin list and the item list plus VIP status; SetData and
/// HunterCoinShopVipData fill separate groups of fields.
/// </summary>
public class ItemShopSceneData
{
    public int CoinShopDataCnt;
    public int ItemShopDataCnt;
    public int HaveHunterCoinCount;

    public ShopViewType shopViewType;           // 노말샵 or VIP 샵
    public int curvip;                          // 현재 자신의 VIP 레벨
    public int nextvipneedhuntercoin;           // 다음 Vip 레벨 까지 남은 유료 헌터코인
    public string nextvip;                      // 다음 Vip 레벨
    public int viptime;
    public string banner_url;
    public int link_num;

    public List<HunterCoinShopData> hunterCoinShopList = new List<HunterCoinShopData>();
    public List<ItemShopData> itemShopList = new List<ItemShopData>();

    /// <summary>
    /// The item shop count is the first parameter and the coin shop count the second, the opposite
    /// of the field order. Both banner_url and link_num pass through getParseLangData.
    /// </summary>
    public void SetData(int _ItemShopDataCnt, int _CoinShopDataCnt, int _HaveHunterCoinCount, ShopViewType _shopViewType, string _banner_url, string _link_num) 
    {
        CoinShopDataCnt = _CoinShopDataCnt;
        ItemShopDataCnt = _ItemShopDataCnt;
        HaveHunterCoinCount = _HaveHunterCoinCount;
        shopViewType = _shopViewType;
        banner_url = _banner_url;
        banner_url = banner_url.getParseLangData();

        string _link_num_data = _link_num.getParseLangData();
        // Convert.ToInt32 throws FormatException when the parsed text is not an integer, so the
        // link number has to arrive as digits.
        link_num = Convert.ToInt32(_link_num_data); 
    }

    /// <summary>
    /// As in PlayerProfileSceneData.SetVip, the URL goes to the global GPlayer.VipInfo_Url; here
    /// nextvip is kept as a string.
    /// </summary>
    public void HunterCoinShopVipData(int _curvip, string _vipinfourl, int _nextvipneedhuntercoin, string _nextvip, int _viptime) 
    {
			
        GPlayer.VipInfo_Url = _vipinfourl;
        curvip = _curvip;
        nextvipneedhuntercoin = _nextvipneedhuntercoin;
        nextvip = _nextvip;
        viptime = _viptime;
    }
}

#endregion

#region 도감 앞면
/// <summary>
/// One slot on the collection front page; collectInfo is resolved from unique_idx at construction.
/// </summary>
public class CollectFrontData
{
    public int unique_idx;
    public bool isCollected;
    public bool isExistReward;
    public bool isOneMoreCollected;
    public CollectionSheetData collectInfo;

    public CollectFrontData(int _unique_idx, bool _isCollected, bool _isExistReward, bool _isOneMoreCollected) 
    {
        unique_idx = _unique_idx;
        isCollected = _isCollected;
        isExistReward = _isExistReward;
        isOneMoreCollected = _isOneMoreCollected;
        collectInfo = DataManager.CollectSheetDataList.Find(obj => obj.unique_idx == _unique_idx);
    }
}

/// <summary>
/// Collection front screen data; SetCurPage records the shown page and the selected unit, and the
/// counts and list are plain fields.
/// </summary>
public class CollectFrontSceneData
{
    public int max_collect_cnt;
    public int cur_collect_cnt;
    public int Active_Page;
    public int sel_collectUnit;
    public List<CollectFrontData> CollectFrontList = new List<CollectFrontData>();
    public void SetCurPage(int cur_page,int sel_Unit)
    {
        Active_Page = cur_page;
        sel_collectUnit = sel_Unit;
    }

}
#endregion

#region 도감 상세 
    /// <summary>
    /// One collected weapon as reported to the detail screen: the weapon index, its legendary flag
    /// and whether it is at maximum level.
    /// </summary>
    public class collectWepListData
    {
        public int wepidx;
        public bool islegend;
        public bool isMaxLv;
    }

    /// <summary>
    /// Collection detail screen data; SetData resolves the collection record and works out whether
    /// all of its weapons are collected.
    /// </summary>
    public class CollectDetailSceneData
{
    public CollectRewardState RewardState;
    public bool isCollected;
    public string playerName;
    public int unique_idx;
    public CollectionSheetData collectInfo;   // 수집처 정보 
    
    public void SetData(int _unique_idx, CollectRewardState _RewardState, List<collectWepListData> _collectWepList, string _playerName) 
    {
        RewardState = _RewardState;
        playerName = _playerName;
        unique_idx = _unique_idx;
        
        // collectInfo is the shared entry from DataManager.CollectSheetDataList, so the
        // isCollected flags set below stay on that entry and are seen by any other code reading
        // the list.
        collectInfo = DataManager.CollectSheetDataList.Find(obj => obj.unique_idx == _unique_idx);

        // Marks each weapon entry of the shared lookup record as collected; the flags live on
        // DataManager's entry, so each call first clears them and then sets them again from the
        // given list.
        collectInfo.WepList.ForEach(
            ( obj ) =>
            {
                obj.isCollected = false ;
                for(int i =0; i < _collectWepList.Count; i++)
				{
					// A reported weapon matches an entry only when both the weapon index and the
					// legendary flag agree.
					if ( obj.wepInfo.uniq_idx == _collectWepList[i].wepidx && obj.isTermKira == _collectWepList[i].islegend )
                    {
						// For an entry that requires maximum level, a match counts only if the
						// reported weapon is at maximum level; otherwise the loop goes on to later
						// reported weapons, so another copy at maximum level can still satisfy it.
						// For other entries, the first match counts.
						if ( obj.isTermMaxLevel )
						{
							if ( _collectWepList[i].isMaxLv )
                            {
								obj.isCollected = true ;
								break ;
                            }
						}
						else
						{
							obj.isCollected = true ;
							break ;
                        }
                    }
                }
            }
        );

        // Example: if WepList has four entries and three matched, pageCount is 3, which differs
        // from 4, so isCollected is false; with an empty WepList, 0 equals 0 and isCollected is
        // true.
        int pageCount = collectInfo.WepList.Count(obj => obj.isCollected);

        if (pageCount == collectInfo.WepList.Count)
        {
            isCollected = true;
        }
        else {
            isCollected = false;

        }
    }

}
#endregion

#region 일일 로그인 보상 팝업 데이터 
    /// <summary>
    /// One daily login reward slot; NoReward marks a slot with nothing to give and islegend is the
    /// legendary flag of its item.
    /// </summary>
    public class LoginRewardItem 
    {
        public bool NoReward;   // 합리적인 보상이 없는 슬롯인가
        public CommmonItem Item;
        public bool islegend;
    }

    /// <summary>
    /// Login reward popup data; SetData fills the header values, while DataList starts empty and is
    /// appended by callers.
    /// </summary>
    public class LoginRewardData 
    {
        public int LoginCount;       // 1주일 보상 받기중에 유저 로그인 하여 보상 받은 카운트
        public int Month;           // 월 
        public int DayCount;        // 점검시간, 여름 기간등으로 일주일이 아닌 7일 이상 보상이 있을 수 있다.
        public string WebViewUrl;   // 거리표시 달성 팝업창

        public List<LoginRewardItem> DataList = new List<LoginRewardItem>();

        public void SetData(int _LoginCount, int _Month, int _DayCount, string _WebViewUrl) 
        {
            LoginCount = _LoginCount;
            Month = _Month;
            DayCount = _DayCount;
            WebViewUrl = _WebViewUrl;
        }
    }

#endregion

/// <summary>
/// Option screen data, all set at once by SetData.
/// </summary>
public class OptionSceneData
{
    public bool isMonsterAlram;         //몬스터 출몰 알림을 받을 것인가
    public bool isFightingAlram;        //전투 결과 알림을 받을 것인가
    public string Player_Account;       //플레이어 아이디
    public bool onCouponBtn;
    public void SetData(bool _isMonsterAlram, bool _isFightingAlram, string _Player_Account, bool _OnCouponBtn) 
    {
        isMonsterAlram = _isMonsterAlram;
        isFightingAlram = _isFightingAlram;
        Player_Account = _Player_Account;
        onCouponBtn = _OnCouponBtn;
    }

}

#region 캐릭터 선택
/// <summary>
/// One character choice; the character record is resolved from the index, and the purchase type and
/// selectability are stored as given.
/// </summary>
public class CharData
{
    public CharacterInfoSheet charinfo;
    public bool isSelect;       // 보유 하고 있는 캐릭터 또는 구매할 수 있는 상태인 캐릭터 인가
    public BuyType buy_type;    // 구매 조건이 어떤 타입인가

    public CharData(int _char_idx, BuyType _buyType, bool _isSelect) 
    {
        buy_type = _buyType;
        isSelect = _isSelect;
        charinfo = DataManager.charinfoBasicList.Find(obj => obj.index == _char_idx);
    }
}

/// <summary>
/// CharDataCount is a separate value and is not computed from CharDataList.
/// </summary>
public class CharSelectSceneData
{
    public int CharDataCount;   // 캐릭터 정보를 가진 배열의 수량
    public List<CharData> CharDataList = new List<CharData>();  //캐릭터 정보

}
#endregion

#region 지역 리스트
/// <summary>
/// One row of the explore area list, combining the area record with progress values from the
/// caller.
/// </summary>
public class ExplorAreasData
{
    public bool isOn;                   // 해당 지역 개방되어 있는가
    public int ClearCnt;                // 지역 클리어 레벨
    public int ExploreRate;             // 지역 진행률
    public bool isscenarioplay;
    public int scenarioidx;
    public ExporeMainData AreaData;     // 지역 정보
    public string areaname;
    public string areaexplain;
    public int areaSpendCost;


	public ExplorAreasData(int _unique_idx, int _ClearCnt, int _ExploreRate, bool _isOn, bool _isscenarioplay, int _scenarioidx, string _areaname, string _areaexplain, int _areaSpendCost) 
    {
        // The area record is looked up by unique_idx, and its dungen_name becomes areaname, so the
        // index is expected to exist in ExploreDataManager.ExploreList before the name is read.
        AreaData = ExploreDataManager.ExploreList.Find(obj => obj.unique_idx == _unique_idx);

        isOn = _isOn;
        ClearCnt = _ClearCnt;
        ExploreRate = _ExploreRate;
        isscenarioplay = _isscenarioplay;
        scenarioidx = _scenarioidx;
        areaname = AreaData.dungen_name;
        areaexplain = _areaexplain;
        areaSpendCost = _areaSpendCost;
    }

}

/// <summary>
/// Explore area list screen data; as elsewhere, ExploreDataCount is set apart from ExploreList.
/// </summary>
public class ExploreListScene
{
    public int ExploreDataCount;        // 지역 리스트 수량
    public List<ExplorAreasData> ExploreList = new List<ExplorAreasData>();   // 지역 리스트

}

#endregion

#region 버틀

/// <summary>
/// Exploration screen data; SetData fills the area, character and progress values, and SetWeapon
/// fills the equipped weapon.
/// </summary>
public class ExploreScene
{
    public int PlayerExp;
    public int ExploreRate;
    public int ClearCnt;
    public int exploresoul;
    public int EventItemTotalCount;
    public string BnousEffect;      // 현재 사용 중인 캐릭터에 대한 탐색 보너스
    public string AreaName;
    public string eventeff;
    public ExporeMainData AreaData;
    public CharacterInfoSheet charinfo;
    public bool isEventAreas;
    public Weapon wepInfo;
    public int wep_lv;
    public int autoExploreLevel;
    public bool wep_legendy;
    public List<string> EffectList = new List<string>();
    
    /// <summary>
    /// eventeff and EffectList are not touched here, and AreaName comes from the parameter rather
    /// than from AreaData.
    /// </summary>
    public void SetData(int _ExploreArea_idx, int _Player_Char_idx, int _ExploreRate, int _PlayerExp, int _EventItemTotalCount, int _ClearCnt, bool _isEventAreas,string _AreaName,int _exploresoul,int _autoExploreLevel) 
    {
        AreaData = ExploreDataManager.ExploreList.Find(obj => obj.unique_idx == _ExploreArea_idx);
		charinfo = DataManager.charinfoBasicList.Find(obj => obj.index == _Player_Char_idx);
        PlayerExp = _PlayerExp;
        ExploreRate = _ExploreRate;
        // The bonus text is read from the character record, so the character index is expected to
        // exist in charinfoBasicList before this read.
        BnousEffect = charinfo.avantage_name;
        EventItemTotalCount = _EventItemTotalCount;
        ClearCnt = _ClearCnt;
        isEventAreas = _isEventAreas;
        AreaName = _AreaName;
        exploresoul = _exploresoul;
        autoExploreLevel = _autoExploreLevel;
    }

    public void SetWeapon(int _wep_idx, int _wep_lv, bool _wep_legendy)
    {
        wepInfo = WeaponManager.Instance.getWeaponInfo(_wep_idx);
        wep_lv = _wep_lv;
        wep_legendy = _wep_legendy;
    }
}
#endregion


/// <summary>
/// A friend met during exploration, with the weapon they carry; the weapon index resolves to a
/// shared definition.
/// </summary>
public class ExploreFrinedItem
{
    public int lv;
    public int friendKey;
    public int friend_char_index;
	public string name;
    public string Say;
    public bool isFriendAble;
    public bool isLegendry;
    public Weapon wep;
    public int weplv;

    public ExploreFrinedItem(int _friendKey, int _wepIdx, int _lv, string _name, string _Say, bool _isFriendAble, int _weplv, bool _isLegendry, int _friend_char_index) 
    {
        friendKey = _friendKey;
        lv = _lv;
        name = _name;
        Say = _Say;
        isFriendAble = _isFriendAble;
        wep = WeaponManager.Instance.getWeaponInfo(_wepIdx);
        weplv = _weplv;
        friend_char_index = _friend_char_index;
        isLegendry = _isLegendry;
    }
}
//탐색 수행 시 출력에 사용하는 데이터 입니다.
public class ExploreRunData
{
    /// <summary>
    /// Selects which other field carries the result: RevItem for the item types, StminaFillCount or
    /// SoulFillCount for refills, mon for MONSTER and friend for FRIEND.
    /// </summary>
    public ExploreGetType getType;                                  //무엇을 얻었는가
    public bool isClearAreas;                                       // 해당 지역 클리어 횟수 갱신 여부
    public int ExploreRate; //변경된 탐색률
    public int PlayerRemainExp;                                     // 획득 후 남은 경험치
    public int playerTotalExp;
    public int ExpGainCount;
    public int GoldGainCount;
    public int SoulFillCount;
    public int StminaFillCount;
    public int warkey;
    public MonsterData mon;         //몬스터
    public ExploreFrinedItem friend;        // 획득한 친구 데이터
    public CommmonItem RevItem = new CommmonItem();             // 획득한 아이템
    public bool isLevelUP;                                          // 레벨 상승 체크
    public bool isScenarioView;                                     // 앞전 지역에서 스토리가 있었다면 해당 부분 체크
    public int wepLv;                                               // 획득한 무기의 경우 획득시 레벨
    /// <summary>
    /// Records the gold and experience gained and sets RevItem to a GameItem with the fixed index
    /// 9700 and the gold amount as its count; getType is left unchanged.
    /// </summary>
    public void SetExploreGoldWithExp(int GainGold,int GainExp) 
    {
        ExpGainCount = GainExp;
        GoldGainCount = GainGold;
        RevItem.SetCommmonItem(ItemTypeIdx.GameItem, 9700, GoldGainCount);
    }

    /// <summary>
    /// Friend result: sets getType to FRIEND and builds a new friend entry, while mon, RevItem,
    /// PlayerRemainExp and the fill counts keep whatever they held before.
    /// </summary>
    public void SetExploreRunData(int FriendKey, int wep_unique_idx, int _lv, string _name, string _Say,
      bool _isFriendAble, bool _isScenarioView, int _ExploreRate, bool _isClearAreas, bool _isLevelUP, int _wepLv, bool isLegendry, int frined_char_idx) 
    {
        getType = ExploreGetType.FRIEND;
        isScenarioView = _isScenarioView;
        ExploreRate = _ExploreRate;
        isClearAreas = _isClearAreas;
        isLevelUP = _isLevelUP;
        friend = new ExploreFrinedItem(FriendKey, wep_unique_idx, _lv, _name, _Say, _isFriendAble, _wepLv, isLegendry , frined_char_idx);
    
    }

    /// <summary>
    /// General result: clears the fill counts, mon and friend first, then sets only the field that
    /// matches getType. RevItem is not cleared, so it is rewritten only for EXP_WITH_GOLD,
    /// EVENT_ITEM, GAME_ITEM and WEP_ITEM; WEP_ITEM alone uses ItemTypeIdx.Weapon and passes an
    /// extra false.
    /// </summary>
    public void SetExploreRunData(ExploreGetType _getType,int _gainItemIdx, int _RemainPlayerExp, int _ExploreRate, int _ItemCount, 
        bool _isLevelUP, bool _isScenarioView, bool _isClearAreas,int _playerTotalExp, int _warkey) 
    {
        getType = _getType;
        ExploreRate = _ExploreRate;
        PlayerRemainExp = _RemainPlayerExp;
        isClearAreas = _isClearAreas;
        isLevelUP = _isLevelUP;
        isScenarioView = _isScenarioView;
        playerTotalExp = _playerTotalExp;

        StminaFillCount = 0;                // 스테미나 충전
        SoulFillCount = 0;                  // 영력 회복
        warkey = _warkey;
        mon = null;                         // 몬스터
        friend = null;                      // 획득한 친구 데이터

        if (getType == ExploreGetType.EXP_WITH_GOLD)
        {
            RevItem.SetCommmonItem(ItemTypeIdx.GameItem, _gainItemIdx, _ItemCount);          // 획득한 아이템
        }
        else if (getType == ExploreGetType.STMINA)
        {
            // For STMINA the count is the stamina refilled, not an item count.
            StminaFillCount = _ItemCount;
        }
        else if (getType == ExploreGetType.SOUL)
        {
            SoulFillCount = _ItemCount;
        }
        else if (getType == ExploreGetType.MONSTER)
        {
            // For MONSTER, _gainItemIdx is a monster index, not an item index.
            mon = DataManager.MonsterBasicList.Find(obj => obj.unique_idx == _gainItemIdx);
        }
        else if (getType == ExploreGetType.EVENT_ITEM)
        {

            RevItem.SetCommmonItem(ItemTypeIdx.GameItem, _gainItemIdx, _ItemCount);          // 획득한 아이템 

        }
        else if (getType == ExploreGetType.GAME_ITEM)
        {
            // 게임 아이템 - 고마워쿠키,Thank you 쿠키 (조각)
            RevItem.SetCommmonItem(ItemTypeIdx.GameItem, _gainItemIdx, _ItemCount);          // 획득한 아이템 
        }
        else if (getType == ExploreGetType.WEP_ITEM)
        {
            // 무기 
            RevItem.SetCommmonItem(ItemTypeIdx.Weapon, _gainItemIdx, _ItemCount,false);          // 획득한 아이템 
        }
        else if (getType == ExploreGetType.EVENT_NONE)
        {
        }
    }

    
}


/// <summary>
/// Notice flags for the menu; SetMenuNotice sets each popup flag and derives the main button flag
/// from some of them.
/// </summary>
public class MenuNotice 
{
    public bool isMenuNotice;           //  활성화 시킬 메뉴 마크 존재 여부 
    public bool isCollect;              // 도감 NEW 마크
    public bool isMonster;              // 몬스터 NEW 마크
    public bool isfriendwaiting;           // 친구 창 주의, 대기 상태
    public bool isMaileBoxNotice;          // 우편함 NEW
    public bool isremainstatuspoint;       // 스테이터스 레벨업 가능 상태
    public bool isnewfightingmsg;          // 전투 결과 NEW 상태
    public bool isDayQuest = false;
    
    public void SetMenuNotice(bool _isCollect, bool _isMonster, bool _isfriendwaiting, bool _isMaileBoxNotice,bool _isremainstatuspoint,bool _isnewfightingmsg, bool _isDayQuest) 
    {
        // 메뉴 팝업창 안에 NEW 표시 
        isCollect = _isCollect;
        isMonster = _isMonster;
        isfriendwaiting = _isfriendwaiting;
        isMaileBoxNotice = _isMaileBoxNotice;
        isremainstatuspoint = _isremainstatuspoint;
        isnewfightingmsg = _isnewfightingmsg;
        isDayQuest = _isDayQuest;

        // 메인의 메뉴 버튼에 NEW 표시
        if (isCollect || isremainstatuspoint || isnewfightingmsg)
        {
            // Only the collection, remaining status point and new battle result flags light the
            // main menu button. For example, new mail with those three false leaves isMenuNotice
            // false, while a collection notice on its own sets it to true.
            isMenuNotice = true;
        }
        else 
        {
            isMenuNotice = false;
        }
    }

}

/// <summary>
/// One scenario entry, with its open flag and sort key.
/// </summary>
public class ScenarioViewList 
{
    public int dataKey;
    public bool isopen;
    public int sortNum;
    public ScenarioMain scenariomain;
}
/// <summary>
/// Scenario list screen data; SetViewScenaioData fills the header, AddViewScenaioData appends
/// entries, and SortData orders them.
/// </summary>
public class ScanarioView
{
    
    public int scenariocnt;     // 열람 가능 시나리오 수 
    public string scenariourl;  // 시나리오 열람 Url

    public CharacterInfoSheet charinfo;
    public List<ScenarioViewList> scenarioList = new List<ScenarioViewList>();

    public void SetViewScenaioData(int _scenariocnt,string _scenariourl, int _char_idx) 
    {
        scenariocnt = _scenariocnt;
        scenariourl = _scenariourl;
        charinfo = DataManager.charinfoBasicList.Find(obj => obj.index == _char_idx);
    }

    public void AddViewScenaioData(int _scenarioidx, int _dataKey, bool _isopen, int _sortNum) 
    {
        ScenarioViewList NewDataList = new ScenarioViewList();
        // The scenario index resolves to a ScenarioMain record, and sortNum decides the entry's
        // place after SortData.
        NewDataList.scenariomain = DataManager.ScenarioMainList.Find(obj => obj.unique_idx == _scenarioidx);
        NewDataList.dataKey = _dataKey;
        NewDataList.isopen = _isopen;
        NewDataList.sortNum = _sortNum;

        scenarioList.Add(NewDataList);
    }

    public void SortData()
    {
        // Sorts in place by ascending sortNum, so keys 3, 1, 2 come out as 1, 2, 3; List.Sort is
        // not stable, so entries with equal sortNum can end up in any order.
        scenarioList.Sort((x, y) => x.sortNum.CompareTo(y.sortNum));
    }
}
/// <summary>
/// Scenario playback data; the played index serves both as the stored round and as the key for the
/// ScenarioMain lookup.
/// </summary>
public class ScanarioPlaySceneData
{
    public bool isFirstPlay;        // 첫 실행 부분인지 체크
    public int PlaySceanrioIdx;     // 재생 시나리오 회차 
    public ScenarioMain curScenarioMain;    // 시나리오 정보
    public CharacterInfoSheet charinfo;     // 시나리오의 캐릭터에 대한 정보 
    public int TotalGiftKindCount;          // 시나리오 클리어 리워드 TotalGiftKindCount 부분

    public void SetScanarioPlaySceneData(int _PlaySceanrioIdx, int _char_idx,bool _isFirstPlay) 
    {
        isFirstPlay = _isFirstPlay;
        PlaySceanrioIdx = _PlaySceanrioIdx;
        curScenarioMain = DataManager.ScenarioMainList.Find(obj => obj.unique_idx == _PlaySceanrioIdx);
		charinfo = DataManager.charinfoBasicList.Find(obj => obj.index == _char_idx);
    }
}

/// <summary>
/// Data for the screen shown before a monster battle.
/// </summary>
public class MonBattleReadySceneData
{
    public int MonWaitingTime;
    public int warkey;      // 몬스터의 고유 키 값
    public int MonCurHp;
    public int MonMaxHp;
    public int MonLv;
    public MonsterData MonData;
    public bool isMyMonster;
    public bool isMonPoison;
    public ExporeMainData AreaData;
    /// <summary>
    /// Resolves the area and monster records from their indices and stores HP, level, waiting time,
    /// ownership, poison state and war key as given; no check relates current HP to maximum HP.
    /// </summary>
    public void SetMonReadySceneData(int _MonWaitingTime, int _MonCurHp, int _MonMaxHp, int _MonLv, int _unique_idx,
        bool _isMyMonster, bool _isMonPoison,int FindAreasIdx, int _warkey) 
    {
        AreaData = ExploreDataManager.ExploreList.Find(obj => obj.unique_idx == FindAreasIdx);
        MonWaitingTime = _MonWaitingTime;
        MonCurHp = _MonCurHp;
        MonMaxHp = _MonMaxHp;
        MonLv = _MonLv;
        MonData = DataManager.MonsterBasicList.Find(obj => obj.unique_idx == _unique_idx);
        isMyMonster = _isMyMonster;
        isMonPoison = _isMonPoison;
        warkey = _warkey;

    }
}
