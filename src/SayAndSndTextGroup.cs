/// <summary>
/// Group codes are spaced in hundreds; NONE sits at 700, not at zero.
/// </summary>
public enum SayAndSndTextGroup
{
	FRIEND_INVITE = 100,
	LEVEL_UP = 200,
	GIFT = 300,
	MONSTER_APPEAR = 400,
	COLLECTED = 500,
	BATTLE_NORMAL = 1000,
	BATTLE_SKILL = 1100,
	BATTLE_LAST = 1200,
	CHAR_SEL_SAY = 1500,
	NONE = 700,
}
