using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The great battle's attack scene (GreatBattleAttackManager): the attack info of the joined
/// area, its refresh, an attack and its result, and the chained next attack.
/// </summary>
public class GreatBattleAttackTests
{
	/// <summary>
	/// The attack scene as its level holds it, entered from the great battle scene after joining
	/// area 1003 (whose full hit points the battle scene read: 10000).
	/// </summary>
	static void AttackScene(string replies)
	{
		GameHost.BeginWithTexts(replies, SCENE_INFO.GREATBATTLE_ATTACK_SCENE);
		DataManager.MakeGreatBattleMonsterInfo();
		DataManager.MakeGreatBattleWepInfo();
		DataManager.MakeGreatBattleWepNameInfo();
		GPlayer.CharTypeIdx = 20000;
		QueryDataManager.gbBaseData.isAttackProcess = true;
		QueryDataManager.gbProcessData.AddMonsterHP(1003, 10000);
		QueryDataManager.gbProcessData.joinMapIndex = 1003;

		GameObject root = GameHost.Obj("GreatBattleAttack");
		root.SetActive(false);
		GreatBattleHost.Widgets(root);
		foreach (string name in new[] { "Anchor_Angel", "Angel_Weapon", "exist_Weapon", "none_Weapon", "attribute_fire", "attribute_lightning",
			"attribute_wind", "GBItem_Anchor", "Anchor_MonDMG" })
			GameHost.Tagged(name, "element", root);
		foreach (string name in new[] { "EggName", "attack", "label_attribute_num", "label_swordname", "Percent", "Hp_Label" })
			GameHost.Tagged<UILabel>(name, "element", root);
		GameHost.Tagged<UISlider>("MonsterHP_Slider", "element", root);
		GameHost.Tagged<Animation>("SkillHit", "element", root);
		GameHost.Tagged<Animation>("Angel_Base", "element", root);
		GameHost.Tagged<TweenPosition>("3D_Camera", "element", root).gameObject.AddComponent<TweenPosition>();
		foreach (string name in new[] { "BT_Fight", "BT_Weapon", "BT_BackToMain" })
			GameHost.Tagged(name, "bt_element", root);

		GameHost.Prefab("Prefabs/CommUI/GB_Weapon_Icon", typeof(UISprite));
		GameHost.Add<UISprite>("Chr_Sprite", GameHost.Prefab("Prefabs/GB_Action/GB_ATK_SCENE"));
		GameHost.Label("EffLabel", GameHost.Prefab("Prefabs/GB_Action/GB_Weather_Action"));
		GameHost.Label("DmgNumber", GameHost.Prefab("Prefabs/CommUI/AngelDmgAction"));
		GameHost.Label("Gold_Label", GameHost.Prefab("Prefabs/pops/GB_GainGold"));
		GameObject rebattle = GameHost.Prefab("Prefabs/Pops/GB_Rebattle");
		GameHost.Tagged("BT_Battle", "bt_element", rebattle);
		GameHost.Tagged<UILabel>("TextValue", "element", rebattle);

		GameHost.Add<GreatBattleAttackManager>("GreatBattleAttackManager", root);
		root.SetActive(true);
	}

	[Fact]
	public void TheAttackShowsItsDamageAndRewardThenOffersTheChainedNextAttack()
	{
		AttackScene("GreatBattleAttack");
		Assert.True(GameHost.Run(() => GameHost.Request(HttpProtocol.GreatBattle_Rank_Req) != null && GameHost.Text("Level") == "40"));

		Assert.Equal("Giant Golem", GameHost.Text("EggName"));
		Assert.Equal(new[] { "Weapon_Knife", "Weapon_Gun" }, GameObject.Find("Angel_Weapon").GetComponentsInChildren<UISprite>().Select(s => s.spriteName));
		Assert.True(GreatBattleHost.Active("exist_Weapon"));
		Assert.Equal("5000", GameHost.Text("attack"));
		Assert.Equal("300", GameHost.Text("label_attribute_num"));
		Assert.Equal("Giant Sword", GameHost.Text("label_swordname"));
		Assert.True(GreatBattleHost.Active("attribute_wind"));
		Assert.Equal("80%", GameHost.Text("Percent"));
		Assert.Equal("8,000 / 10,000", GameHost.Text("Hp_Label"));
		GreatBattleWeather weather = GameObject.Find("GB_Weather").GetComponent<GreatBattleWeather>();
		Assert.True(GreatBattleHost.Part(weather, "lightObj").activeSelf);

		// The refresh (every 30 s) brings the next weather and the area's top comment.
		Assert.True(GameHost.Run(() => GreatBattleHost.Part(weather, "fireObj").activeSelf, 1000));
		Assert.Equal("Yours now", QueryDataManager.gbAtkRefreshData.firstClassMent);

		GameHost.Press("BT_Fight");
		Assert.True(GameHost.Run(() => GameObject.Find("DmgNumber") != null));
		Assert.Equal("1", (string)GameHost.Request(HttpProtocol.GreatBattle_Attack_Req).Data["attackcnt"]);
		Assert.Equal("1500", GameHost.Text("DmgNumber"));
		Assert.Equal("65%", GameHost.Text("Percent"));
		Assert.Equal("6,500 / 10,000", GameHost.Text("Hp_Label"));
		Assert.Equal("4", GameHost.Text("Hit_Num"));
		Assert.Equal("2400", GameHost.Text("damage_num"));
		Assert.Equal(new[] { 1f, 0.3f, 0.3f }, Enumerable.Range(0, 3).Select(i => GreatBattleHost.Part<UISprite>(GameObject.Find("GB_Ticket").GetComponent<GreatBattleTicket>(), "tickIcon" + i).alpha));
		Assert.True(GameHost.Run(() => GameObject.Find("Gold_Label") != null));
		Assert.Equal("300", GameHost.Text("Gold_Label"));

		// A ticket is left and the area stands: the retry offers the next attack's bonus, and an
		// attack within the chain time counts as the second of the chain.
		Assert.True(GameHost.Run(() => GameObject.Find("TextValue") != null));
		Assert.Equal("Next attack bonus: 20", GameHost.Text("TextValue"));
		GameHost.Press("BT_Battle");
		Assert.True(GameHost.Run(() => GameHost.Requests.Count(r => r.Cmd == (int)HttpProtocol.GreatBattle_Attack_Req) == 2));
		Assert.Equal("2", (string)GameHost.Request(HttpProtocol.GreatBattle_Attack_Req).Data["attackcnt"]);
	}
}
