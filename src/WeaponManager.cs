using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Holds the weapon sheet (WeaponList), the weapon grade sheet (WeaponBaseList) and the weapon
/// skill sheet. SetWeaponManager reads them once (LoadAB.SheetRows); scenes call it before their
/// first lookup.
/// </summary>
public class WeaponManager
{
    static WeaponManager instance;

    public static WeaponManager Instance
    {
        get
        {
            if (instance == null)
                instance = new WeaponManager();
            return instance;
        }
    }

    /// <summary>
    /// One row of the weapon grade sheet: rank score, limit breaks (plain and legendary), the
    /// levels a limit break and the legendary state add, the legendary stat bonus in percent, and
    /// the gold per level to enchance with or sell a weapon of this grade.
    /// </summary>
    public class WeaponBase
    {
        public WeaponGrade weaponGrade;
        public int BaseGradeScore;
        public int LimitCount;
        public int LegendLimitCount;
        public int LimitLevelUp;
        public int LegendLevelUp;
        public int LegendStatRate;
        public int EnchancePrice;
        public int SellPrice;
    }

    public List<Weapon> WeaponList = new List<Weapon>();
    public List<WeaponBase> WeaponBaseList = new List<WeaponBase>();
    List<WepSpirit.SkillInfo> WeaponSkillList = new List<WepSpirit.SkillInfo>();

    public void SetWeaponManager()
    {
        if (WeaponList.Count > 0)
            return;

        foreach (string[] row in ReadSheet("WeaponGradeSheet"))
        {
            int index = 0;
            WeaponBase grade = new WeaponBase();
            grade.weaponGrade = (WeaponGrade)System.Convert.ToInt32(row[index++]);
            grade.BaseGradeScore = System.Convert.ToInt32(row[index++]);
            grade.LimitCount = System.Convert.ToInt32(row[index++]);
            grade.LegendLimitCount = System.Convert.ToInt32(row[index++]);
            grade.LimitLevelUp = System.Convert.ToInt32(row[index++]);
            grade.LegendLevelUp = System.Convert.ToInt32(row[index++]);
            grade.LegendStatRate = System.Convert.ToInt32(row[index++]);
            grade.EnchancePrice = System.Convert.ToInt32(row[index++]);
            grade.SellPrice = System.Convert.ToInt32(row[index++]);
            WeaponBaseList.Add(grade);
        }

        foreach (string[] row in ReadSheet("WeaponSkillSheet"))
        {
            int index = 0;
            WepSpirit.SkillInfo skill = new WepSpirit.SkillInfo();
            skill.name = row[index++];
            skill.uniq_idx = System.Convert.ToInt32(row[index++]);
            skill.effType = (SkillEffType)System.Convert.ToInt32(row[index++]);
            skill.explain = row[index++].Replace("\\n", "\n");
            WeaponSkillList.Add(skill);
        }

        foreach (string[] row in ReadSheet("WeaponSheet"))
        {
            int index = 0;
            Weapon wep = new Weapon();
            wep.name = row[index++];
            wep.uniq_idx = System.Convert.ToInt32(row[index++]);
            wep.weaponGrade = (WeaponGrade)System.Convert.ToInt32(row[index++]);
            wep.weaponType = (WeaponType)System.Convert.ToInt32(row[index++]);
            wep.GrowthIdx = System.Convert.ToInt32(row[index++]);
            wep.SpendCost = System.Convert.ToInt32(row[index++]);
            wep.BaseLevel = System.Convert.ToInt32(row[index++]);
            wep.MaxLevel = System.Convert.ToInt32(row[index++]);
            wep.BaseAttack = System.Convert.ToInt32(row[index++]);
            wep.MaxAttack = System.Convert.ToInt32(row[index++]);
            wep.BaseHp = System.Convert.ToInt32(row[index++]);
            wep.MaxHp = System.Convert.ToInt32(row[index++]);
            wep.IconName = row[index++];
            wep.Wep3DName = row[index++];
            wep.Wep3DName_2 = row[index++];
            wep.battleAnchor_1 = row[index++];
            wep.battleAnchor_2 = row[index++];
            wep.Explore_Anchor_1 = row[index++];
            wep.Explore_Anchor_2 = row[index++];
            wep.animationNum = System.Convert.ToInt32(row[index++]);
            wep.attackEffect = row[index++];
            wep.isLimit3DWepExist = System.Convert.ToInt32(row[index++]) > 0;
            // Per element in SpiritType order (Fire, Wind, Sunder): its value and its skill idx
            // (0 = no skill). The None element has neither.
            for (int i = 0; i < wep.spirit.Length; i++)
            {
                wep.spirit[i] = new WepSpirit();
                wep.spirit[i].Type = (SpiritType)i;
                if (i == (int)SpiritType.None)
                    continue;
                wep.spirit[i].Value = System.Convert.ToSingle(row[index++]);
                int skill_idx = System.Convert.ToInt32(row[index++]);
                wep.spirit[i].Skill = WeaponSkillList.Find(obj => obj.uniq_idx == skill_idx);
            }
            wep.Explain = row[index++].Replace("\\n", "\n");
            wep.GradeInfo = WeaponBaseList.Find(obj => obj.weaponGrade == wep.weaponGrade);
            WeaponList.Add(wep);
        }
    }

    /// <summary>
    /// Null when no weapon has this idx.
    /// </summary>
    public Weapon getWeaponInfo(int uniq_idx)
    {
        return WeaponList.Find(obj => obj.uniq_idx == uniq_idx);
    }

    public Weapon getWeaponInfoRandom()
    {
        return WeaponList[Random.Range(0, WeaponList.Count)];
    }

    /// <summary>
    /// The uniq_idx of cnt weapons picked at random (a weapon may come more than once).
    /// </summary>
    public int[] getWeaponInfoArray(int cnt)
    {
        int[] result = new int[cnt];
        for (int i = 0; i < cnt; i++)
            result[i] = getWeaponInfoRandom().uniq_idx;
        return result;
    }

    static List<string[]> ReadSheet(string sheetName)
    {
        return LoadAB.SheetRows(LoadAB.Instance.GetBundleAssetTextAsset(sheetName));
    }
}
