using SimpleJSON;

/// <summary>
/// One action of a monster battle as the server logged it: who acted, with which weapon and
/// skill, the damage, heal, drain and shield numbers, and the HP before and after. WarDirectState
/// and isPlaySayText are the playback's own progress on the entry.
/// </summary>
public class MonBattleLog
{
    public BattleAttacker Attacker;
    public WarDirectState WarDirectState;
    public Weapon WeaponInfo;
    public int weplv;
    public bool islegend;
    public WepSpirit.SkillInfo Skill;   // 발동한 스킬, 없으면 null

    public int useratk;                 // 유저 공격
    public int monatk;                  // 몬스터 공격
    public int addhitskillatk;          // 스킬 추가 타격
    public int dotatk;                  // 독 데미지
    public int drain;                   // 흡수
    public int skillheal;               // 스킬 회복
    public int useshield;               // 방어막
    public bool isevade;                // 회피

    public int startuserhp;
    public int enduserhp;
    public int endmonhp;

    public bool isLastHit;              // 마지막 액션
    public bool isPlaySayText;          // 대사 출력 여부

    /// <summary>
    /// Reads one "loglist" entry: attacker (0 player, 1 monster), wepidx, weplv, islegend, skillidx
    /// (0 for none) and the numbers under their own names. The skill is the one on the weapon's
    /// spirits with that index. An entry with a skill starts at the eye flash; any other starts at
    /// the weak-point check.
    /// </summary>
    public MonBattleLog(JSONNode log)
    {
        Attacker = (BattleAttacker)log["attacker"].AsInt;
        WeaponInfo = WeaponManager.Instance.getWeaponInfo(log["wepidx"].AsInt);
        weplv = log["weplv"].AsInt;
        islegend = log["islegend"].AsBool;

        int skillidx = log["skillidx"].AsInt;
        if (skillidx > 0)
        {
            foreach (WepSpirit spirit in WeaponInfo.spirit)
            {
                if (spirit != null && spirit.Skill != null && spirit.Skill.uniq_idx == skillidx)
                {
                    Skill = spirit.Skill;
                }
            }
        }
        WarDirectState = Skill != null ? WarDirectState.ActEyeFlash_Play : WarDirectState.ActCheckBnouseWeapon;

        useratk = log["useratk"].AsInt;
        monatk = log["monatk"].AsInt;
        addhitskillatk = log["addhitskillatk"].AsInt;
        dotatk = log["dotatk"].AsInt;
        drain = log["drain"].AsInt;
        skillheal = log["skillheal"].AsInt;
        useshield = log["useshield"].AsInt;
        isevade = log["isevade"].AsBool;

        startuserhp = log["startuserhp"].AsInt;
        enduserhp = log["enduserhp"].AsInt;
        endmonhp = log["endmonhp"].AsInt;
    }
}
