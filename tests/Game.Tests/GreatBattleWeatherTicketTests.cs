using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The weather and the attack tickets of the great battle (GreatBattleWeather, GreatBattleTicket,
/// GreatBattleChargePop), on the great battle scene in its attack phase.
/// </summary>
public class GreatBattleWeatherTicketTests
{
	static GreatBattleTicket OpenAttackPhase()
	{
		GreatBattleHost.OpenAttackPhase();
		EngineHost.Step();
		return GameObject.Find("GB_Ticket").GetComponent<GreatBattleTicket>();
	}

	static float[] Lit(GreatBattleTicket ticket)
	{
		return Enumerable.Range(0, 3).Select(i => GreatBattleHost.Part<UISprite>(ticket, "tickIcon" + i).alpha).ToArray();
	}

	/// <summary>The charge button, then yes on its popup, which shows how many charges are left.</summary>
	static void Charge(GreatBattleTicket ticket, string left)
	{
		GameHost.Press(GreatBattleHost.Part(ticket, "chargeButton"));
		Assert.Equal(left, GameHost.Text("remain_label_num"));
		GameHost.Press("BT_Yes");
	}

	[Fact]
	public void TheWeatherShowsItsKindAndCountsDownToItsChange()
	{
		OpenAttackPhase();
		GreatBattleWeather weather = GameObject.Find("GB_Weather").GetComponent<GreatBattleWeather>();
		Assert.True(GreatBattleHost.Part(weather, "windObj").activeSelf);
		Assert.False(GreatBattleHost.Part(weather, "fireObj").activeSelf);
		// Under 30 s to the change: the seconds count down and the change effect shows.
		Assert.True(GreatBattleHost.Part(weather, "changeObj").activeSelf);
		Assert.Equal("19", GreatBattleHost.Part<UILabel>(weather, "minLabel").text);

		// The refresh brings the next weather; the countdown ends after its 20 s.
		Assert.True(GameHost.Run(() => GreatBattleHost.Part(weather, "fireObj").activeSelf));
		Assert.False(GreatBattleHost.Part(weather, "windObj").activeSelf);
		EngineHost.RunSeconds(20f);
		Assert.False(GreatBattleHost.Part(weather, "changeObj").activeSelf);
		Assert.False(GreatBattleHost.Part(weather, "minLabel").activeSelf);
	}

	[Fact]
	public void AJoinTicketIsSpentFirstThenHunterCoinsChargeTheTickets()
	{
		GreatBattleTicket ticket = OpenAttackPhase();
		Assert.Equal(new[] { 1f, 0.3f, 0.3f }, Lit(ticket));
		Assert.True(GreatBattleHost.Part(ticket, "minLabel1").activeSelf);

		// One join ticket held: the charge spends it.
		Charge(ticket, "1");
		Assert.True(GameHost.Run(() => QueryDataManager.gbAtkBaseData.remainTicketCnt == 2));
		Assert.Equal(0, QueryDataManager.gbAtkBaseData.joinTicketCnt);
		Assert.Equal(new[] { 1f, 1f, 0.3f }, Lit(ticket));

		// None left: the charge costs hunter coins, one of the day's charges (2 left).
		Charge(ticket, "2");
		Assert.True(GameHost.Run(() => QueryDataManager.gbAtkBaseData.remainTicketCnt == 3));
		Assert.Equal(1, QueryDataManager.gbAtkBaseData.remainChargeCnt);
		Assert.Equal(new[] { 1f, 1f, 1f }, Lit(ticket));
		Assert.False(GreatBattleHost.Part(ticket, "minLabel2").activeSelf);
		Assert.NotNull(GameHost.Request(HttpProtocol.GreatBattle_TicketChargeJoin_Req));
		Assert.NotNull(GameHost.Request(HttpProtocol.GreatBattle_TicketChargeHunter_Req));
	}

	[Fact]
	public void ARefusedChargeSaysWhyAndKeepsTheTickets()
	{
		GreatBattleTicket ticket = OpenAttackPhase();
		GameHost.SwitchReplies("GreatBattleChargeRefused");
		Charge(ticket, "1");
		Assert.True(GameHost.Run(() => GameHost.PopupTexts().Count > 0));

		Assert.Equal("You cannot charge any more today.", GameHost.PopupTexts().Single());
		Assert.Equal(1, QueryDataManager.gbAtkBaseData.remainTicketCnt);
		Assert.Equal(1, QueryDataManager.gbAtkBaseData.joinTicketCnt);
	}
}
