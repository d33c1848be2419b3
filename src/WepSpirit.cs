/// <summary>
/// A weapon's strength (Value) and skill for one spirit element (Type). Skill is null when the
/// weapon has no skill for that element.
/// </summary>
public class WepSpirit
{
    public SpiritType Type;
    public float Value;
    public SkillInfo Skill;

    /// <summary>
    /// One row of the weapon skill sheet: the effect and the texts shown in battle and slots.
    /// </summary>
    public class SkillInfo
    {
        public string name;
        public int uniq_idx;
        public SkillEffType effType;
        public string explain;
    }
}
