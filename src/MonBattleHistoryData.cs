/// <summary>
/// One attack on a monster in its battle history: who attacked (friend key 0 is the player), with
/// which character and weapon, the damage, the time and the key of its replay.
/// </summary>
public class MonBattleHistoryData
{
    public int friend_uniqe_idx;
    public string name;
    public CharacterInfoSheet charinfo;
    public Weapon WeaponInfo;
    public int weplv;
    public bool islegend;
    public int demage;
    public string hittime;
    public int replay_idx;

    public MonBattleHistoryData(int _friend_uniqe_idx, string _name, int _char_idx, int _wep_idx, int _weplv, bool _islegend,
        int _demage, string _hittime, int _replay_idx)
    {
        friend_uniqe_idx = _friend_uniqe_idx;
        name = _name;
        charinfo = DataManager.charinfoBasicList.Find(obj => obj.index == _char_idx);
        WeaponInfo = WeaponManager.Instance.getWeaponInfo(_wep_idx);
        weplv = _weplv;
        islegend = _islegend;
        demage = _demage;
        hittime = _hittime;
        replay_idx = _replay_idx;
    }
}
