/// <summary>
/// Ten web view pages numbered 0 to 9, from the lobby banner to the gacha pages.
/// </summary>
public enum WebViewType
{
	MainLobby_ActionBanner = 0,
	LoginReward_Info = 1,
	Vip_Info = 2,
	BattlePoint_Info = 3,
	GreatBattle_Reward_Info = 4,
	Yet_Story = 5,
	CoinShop_Info = 6,
	Gacha_1 = 7,
	Gacha_11 = 8,
	Gacha_stuff = 9,
}
