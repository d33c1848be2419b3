/// <summary>
/// Whose action a battle log entry is.
/// </summary>
public enum BattleAttacker
{
	player = 0,
	monster = 1,
}
