/*
 * Holds one cheer-history entry. The sender, the message and the time are stored as given. The
 * weapon and the character sheet are looked up from the passed indices when the entry is built.
 */
using UnityEngine;

public class CheerHistoryData
{

    public Weapon WeaponInfo;
    public string player_name;
    public string Say;
    public string WriteTime;
    public int friend_uniqe_idx;
    public int msg_uniqe_idx;
    public int wepLv;
    public bool isLegendry;
    public CharacterInfoSheet charinfo;

    public CheerHistoryData(int _friend_uniqe_idx, int _msg_uniqe_idx, int _WeaponCardIdx, int _char_idx, string _player_name, string _Say, string _WriteTime,int _wepLv,bool _isLegendry)
    {
        player_name = _player_name;
        Say = _Say;
        WriteTime = _WriteTime;
        friend_uniqe_idx = _friend_uniqe_idx;
        msg_uniqe_idx = _msg_uniqe_idx;
        WeaponInfo = WeaponManager.Instance.getWeaponInfo(_WeaponCardIdx);
        // List.Find returns null when no sheet has this index, so charinfo can be null.
        charinfo = DataManager.charinfoBasicList.Find(obj => obj.index == _char_idx);
        wepLv = _wepLv;
        isLegendry = _isLegendry;
    }
}
