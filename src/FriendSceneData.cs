/*
 * Models the data for the friend screens. FirendListData describes one player, and FriendSceneData
 * holds the screen's counters and the list of those entries. Each FirendListData constructor
 * copies the server fields it is given, resolves the weapon through WeaponManager and takes the
 * character sheet from DataManager. Fields that a constructor does not take keep their defaults.
 * SetGBwepInfo is a separate step that attaches legendary-weapon data after construction.
 * FriendSceneData.SetData also pushes the current friend count into GPlayer, so calling it changes
 * state outside this object.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One player's entry on the friend screens. Which fields are filled depends on the constructor
/// used: friendState and the spirit fields are set only by the friend-list constructor, offer_time
/// only by the request constructor, and isFriendAble only by the square constructor.
/// </summary>
public class FirendListData
{
    public Weapon WeaponInfo;
    public bool isWepLegendry;
    public int wepLv;

    public int char_idx;
    public string player_name;
    public int player_lv;
    public string Say;
    public int cur_friend_cnt;
    public int max_friend_cnt;
    public string lastPlay;
    public FriendShip friendRating;
    public string offer_time;
    public CharacterInfoSheet charinfo;
    public FriendState friendState;
    public bool isMyFriendMax;
    public int friend_uniqe_idx;
    public SpiriteInfo spiriteInfo;
    public SpiritType SpiriteActiveType;
    public bool isFriendAble;
    /// <summary>
    /// 전설무기 데미지 값.
    /// </summary>
    public int greatitematk;
    /// <summary>
    /// 전설무기 스탯 값
    /// </summary>
    public int greatitemstatatk;
    /// <summary>
    /// 전설무기 종류 번호
    /// </summary>
    public int greatitemidx;
    /// <summary>
    /// Stays null until SetGBwepInfo is called.
    /// </summary>
    public GreatBattleWepInfo GBwepInfo;

    /// <summary>
    /// 요쳥한 친구 정보 Get
    /// </summary>
    public FirendListData(int _friend_uniqe_idx,int _WeaponCardIdx, int _char_idx, string _player_name, int _player_lv, string _Say, int _cur_friend_cnt, int _max_friend_cnt, string _lastPlay, FriendShip _friendRating, string _offer_time, bool islegendry, int _wepLv)
    {
        char_idx = _char_idx;
        player_name = _player_name;
        player_lv = _player_lv;
        Say = _Say;
        cur_friend_cnt = _cur_friend_cnt;
        max_friend_cnt = _max_friend_cnt;
        lastPlay = _lastPlay;
        friendRating = _friendRating;
        offer_time = _offer_time;
        friend_uniqe_idx = _friend_uniqe_idx;
        isWepLegendry = islegendry;
        wepLv = _wepLv;
        WeaponInfo = WeaponManager.Instance.getWeaponInfo(_WeaponCardIdx);
        // Find returns null when no sheet matches, so charinfo may be null.
        charinfo = DataManager.charinfoBasicList.Find(obj => obj.index == _char_idx);
    }

    /// <summary>
    /// 친구 리스트 정보 Get
    /// </summary>
    public FirendListData(int _friend_uniqe_idx,int myFriendCnt,int myMaxFriendCnt, int _WeaponCardIdx, int _char_idx, string _player_name, int _player_lv, string _Say, int _cur_friend_cnt, int _max_friend_cnt, string _lastPlay, FriendShip _friendRating, FriendState _friendState, int friendSpirite_Idx, int _spiriteType, bool islegendry,int _wepLv)
    {
        char_idx = _char_idx;
        player_name = _player_name;
        player_lv = _player_lv;
        Say = _Say;
        cur_friend_cnt = _cur_friend_cnt;
        max_friend_cnt = _max_friend_cnt;
        lastPlay = _lastPlay;
        friendRating = _friendRating;
        friendState = _friendState;
        friend_uniqe_idx = _friend_uniqe_idx;
        isWepLegendry = islegendry;
        wepLv = _wepLv;
        WeaponInfo = WeaponManager.Instance.getWeaponInfo(_WeaponCardIdx);
        charinfo = DataManager.charinfoBasicList.Find(obj => obj.index == _char_idx);
        // Null when no spirit has this unique_idx. SpiriteActiveType is a plain enum cast of the
        // raw int, so a value with no named member is kept as is.
        spiriteInfo = DataManager.SpiriteInfoList.Find(obj => obj.unique_idx == friendSpirite_Idx);
        SpiriteActiveType = (SpiritType)_spiriteType;
        // True once the local player's count reaches or passes the cap. For example, 30 of 30
        // gives true and 29 of 30 gives false.
        isMyFriendMax = myFriendCnt >= myMaxFriendCnt ? true : false;
    }

    /// <summary>
    /// 광장에서 친구리스트 Get
    /// </summary>
    public FirendListData(int _friend_uniqe_idx, int _WeaponCardIdx, int _char_idx, string _player_name, int _player_lv, string _Say, int _cur_friend_cnt, int _max_friend_cnt, bool _isFriendAble, bool islegendry, int _wepLv)
    {
        char_idx = _char_idx;
        player_name = _player_name;
        player_lv = _player_lv;
        Say = _Say;
        cur_friend_cnt = _cur_friend_cnt;
        max_friend_cnt = _max_friend_cnt;
        friend_uniqe_idx = _friend_uniqe_idx;
        isFriendAble = _isFriendAble;
        isWepLegendry = islegendry;
        wepLv = _wepLv;
        WeaponInfo = WeaponManager.Instance.getWeaponInfo(_WeaponCardIdx);
        charinfo = DataManager.charinfoBasicList.Find(obj => obj.index == _char_idx);
    }

    /// <summary>
    /// Type and status select the GreatBattleWepInfo from DataManager. Attack, stat attack and kind
    /// number are stored on this entry as given.
    /// </summary>
    public void SetGBwepInfo(int _greatitemtype, int _greatitemstatus, int _greatitematk, int _greatitemstatatk, int _greatitemidx)
    {
        greatitematk = _greatitematk;
        greatitemstatatk = _greatitemstatatk;
        greatitemidx = _greatitemidx;
        GBwepInfo = DataManager.GetGBWepInfo(_greatitemtype, _greatitemstatus);
    }
}

/// <summary>
/// Screen-level state for the friend scene: friend totals, notice flags, the reward value and the
/// accumulated entries.
/// </summary>
public class FriendSceneData
{
    public int cur_firendcnt;
    public int max_firendcnt;
    public int rewardFightingPoint;

    public bool notice_friend_Cnt;
    public bool notice_offer_friend_cnt;
    public bool notice_waiting_frined_cnt;

    /// <summary>
    /// AddFirendListData only appends to this list and does not check for duplicates.
    /// </summary>
    public List<FirendListData> FirendData = new List<FirendListData>();

    /// <summary>
    /// Starts true for every new instance.
    /// </summary>
    public bool isShowAllFriendRequest = true;

    public void SetData(int _cur_firendcnt, int _max_firendcnt, bool _notice_friend_Cnt, bool _notice_offer_friend_cnt, bool _notice_waiting_frined_cnt,int _rewardFightingPoint)
    {
        cur_firendcnt = _cur_firendcnt;
        max_firendcnt = _max_firendcnt;
        notice_friend_Cnt = _notice_friend_Cnt;
        notice_offer_friend_cnt = _notice_offer_friend_cnt;
        notice_waiting_frined_cnt = _notice_waiting_frined_cnt;
        rewardFightingPoint = _rewardFightingPoint;
        // Also writes the count to the global GPlayer.CurrentFriendCnt, so other code reads the
        // same value.
        GPlayer.CurrentFriendCnt = cur_firendcnt;
    }

    public void AddFirendListData(FirendListData Data)
    {
        FirendData.Add(Data);
    }

}
