/// <summary>
/// Nine event kinds numbered 0 to 8: connection, naming, tutorial, levels, stage clears, purchases.
/// </summary>
public enum SendAdbrixType
{
	KaKaoTalkConnectSuccess = 0,
	MakeNick = 1,
	TutorialComplete = 2,
	heroLv5 = 3,
	heroLv10 = 4,
	Stage1Clear = 5,
	Stage2Clear = 6,
	startApp = 7,
	cashBuy = 8,
}
