/// <summary>
/// Six run modes numbered 0 to 5, from gameplay through replay and prologues.
/// </summary>
public enum ScenearioRunType
{
	GamePlay = 0,
	RePlay = 1,
	Prologue = 2,
	First_Prologue = 3,
	GamePlayDungeonStart = 4,
	CcollectionScenario = 5,
}
