using System.Collections.Generic;

/// <summary>
/// One row of the monster sheet (DataManager.MakeMonsterInfo): the monster's art and the weapon
/// types it is weak to or defends against.
/// </summary>
public class MonsterData
{
    public string name;
    public MonsterType monType;
    public int unique_idx;
    public int Run_Out_RemainTime;
    public string base_prefabs;
    public string battleReady_prefabs;
    public int WeaknessCnt;
    public List<WeaponType> WeaknessWeaponTypeList = new List<WeaponType>();
    public int DefendCnt;
    public List<WeaponType> DefendWeaponTypeList = new List<WeaponType>();
}
