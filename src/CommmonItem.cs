/// <summary>
/// One reward of any kind (character, game item, weapon, spirit, event or box item) with its
/// count. SetCommmonItem looks the index up in the table of its kind; the other lookups stay null.
/// </summary>
public class CommmonItem
{
    public ItemTypeIdx rewardType;
    public int rewardItemIdx;
    public int rewardItemcnt;
    public bool isLegendry;

    public CharacterInfoSheet charinfo;     // Character
    public ItemSheet itemInfo;              // GameItem, EventItem, BoxItem
    public Weapon WeaponInfo;               // Weapon, Weapon_Legendry
    public SpiriteInfo spirite_info;        // Spirite

    /// <summary>
    /// The int form takes the type as its number (the server's and sheets' itemtype).
    /// </summary>
    public void SetCommmonItem(int _rewardType, int _rewardItemIdx, int _rewardItemcnt)
    {
        SetCommmonItem((ItemTypeIdx)_rewardType, _rewardItemIdx, _rewardItemcnt);
    }

    /// <summary>
    /// Weapon_Legendry counts as a legendary weapon.
    /// </summary>
    public void SetCommmonItem(ItemTypeIdx _rewardType, int _rewardItemIdx, int _rewardItemcnt)
    {
        SetCommmonItem(_rewardType, _rewardItemIdx, _rewardItemcnt, _rewardType == ItemTypeIdx.Weapon_Legendry);
    }

    public void SetCommmonItem(ItemTypeIdx _rewardType, int _rewardItemIdx, int _rewardItemcnt, bool _isLegendry)
    {
        rewardType = _rewardType;
        rewardItemIdx = _rewardItemIdx;
        rewardItemcnt = _rewardItemcnt;
        isLegendry = _isLegendry;

        charinfo = null;
        itemInfo = null;
        WeaponInfo = null;
        spirite_info = null;

        if (rewardType == ItemTypeIdx.Character)
        {
            charinfo = DataManager.charinfoBasicList.Find(obj => obj.index == _rewardItemIdx);
        }
        else if (rewardType == ItemTypeIdx.GameItem || rewardType == ItemTypeIdx.EventItem || rewardType == ItemTypeIdx.BoxItem)
        {
            itemInfo = DataManager.ItemSheetList.Find(obj => obj.Idx == _rewardItemIdx);
        }
        else if (rewardType == ItemTypeIdx.Weapon || rewardType == ItemTypeIdx.Weapon_Legendry)
        {
            WeaponInfo = WeaponManager.Instance.getWeaponInfo(_rewardItemIdx);
        }
        else if (rewardType == ItemTypeIdx.Spirite)
        {
            spirite_info = DataManager.SpiriteInfoList.Find(obj => obj.unique_idx == _rewardItemIdx);
        }
    }
}
