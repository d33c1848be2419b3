/// <summary>
/// A listed monster's battle state: None (0) is not fought yet, then won or lost.
/// </summary>
public enum BattleState
{
	None = 0,
	Battle_win = 1,
	Battle_lose = 2,
}
