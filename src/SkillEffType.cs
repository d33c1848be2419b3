/// <summary>
/// Skill effect kinds run 1 to 11 after empty; Max, at 12, is one past GOLD.
/// </summary>
public enum SkillEffType
{
	empty = 0,
	ATK = 1,
	HIT = 2,
	DRAIN = 3,
	DOT = 4,
	HEAL = 5,
	PREVENT = 6,
	DODGE = 7,
	EXP = 8,
	BC = 9,
	AP = 10,
	GOLD = 11,
	Max = 12,
}
