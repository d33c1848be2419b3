/// <summary>
/// The outcome of a monster battle. A battle with no outcome (0) shows neither.
/// </summary>
public enum BattleResult
{
	Win = 1,
	Lose = 2,
}
