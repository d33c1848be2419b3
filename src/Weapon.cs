/// <summary>
/// One weapon of the weapon sheet (WeaponManager.SetWeaponManager). Attack and HP grow in a
/// straight line from BaseLevel to MaxLevel; the grade's row gives the limit breaks, the levels
/// each adds, the legendary bonus and the prices.
/// </summary>
public class Weapon
{
    public string name;
    public int uniq_idx;
    public WeaponGrade weaponGrade;
    public WeaponType weaponType;
    public int GrowthIdx;
    public int SpendCost;
    public int BaseLevel;
    public int MaxLevel;
    public int BaseAttack;
    public int MaxAttack;
    public int BaseHp;
    public int MaxHp;
    public string IconName;
    public string Wep3DName;
    public string Wep3DName_2;
    public string battleAnchor_1;
    public string battleAnchor_2;
    public string Explore_Anchor_1;
    public string Explore_Anchor_2;
    public int animationNum;
    public string attackEffect;
    public bool isLimit3DWepExist;
    public string Explain;
    public WepSpirit[] spirit = new WepSpirit[(int)SpiritType.Max];
    public WeaponManager.WeaponBase GradeInfo;

    // Set by the scenes that show a weapon, to carry its legendary state with it.
    public bool TempisLegendry;

    public int GetWepMaxLimitCount(bool legendry)
    {
        return legendry ? GradeInfo.LegendLimitCount : GradeInfo.LimitCount;
    }

    public int GetMaxLV(bool legendry, int limitCount)
    {
        return MaxLevel + limitCount * GradeInfo.LimitLevelUp + (legendry ? GradeInfo.LegendLevelUp : 0);
    }

    public int GetAttack(int lv, bool legendry)
    {
        return GetStat(BaseAttack, MaxAttack, lv, legendry);
    }

    public int GetHP(int lv, bool legendry)
    {
        return GetStat(BaseHp, MaxHp, lv, legendry);
    }

    public int GetEnchancePrice(int lv)
    {
        return GradeInfo.EnchancePrice * lv;
    }

    public int GetSellPrice(int lv)
    {
        return GradeInfo.SellPrice * lv;
    }

    int GetStat(int baseValue, int maxValue, int lv, bool legendry)
    {
        int value = baseValue;
        if (MaxLevel > BaseLevel)
            value += (maxValue - baseValue) * (lv - BaseLevel) / (MaxLevel - BaseLevel);
        if (legendry)
            value += value * GradeInfo.LegendStatRate / 100;
        return value;
    }
}
