/// <summary>
/// The outcome of a monster battle. None (0) is a battle with no outcome, which shows neither.
/// </summary>
public enum BattleResult
{
	None = 0,
	Win = 1,
	Lose = 2,
}
