using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// The host's part the great battle scenes share: the components' serialized references, the
/// battle scene (up to its attack phase) and its widgets, and the charge popup.
/// </summary>
static class GreatBattleHost
{
	/// <summary>
	/// Fills c's serialized references as the editor would: each gets a child named after the
	/// field (arrays: three, numbered) carrying the field's component.
	/// </summary>
	public static T Wire<T>(T c) where T : Component
	{
		foreach (FieldInfo f in typeof(T).GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public))
		{
			Type t = f.FieldType.IsArray ? f.FieldType.GetElementType() : f.FieldType;
			if (f.GetCustomAttribute<SerializeField>() == null || !(t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t)))
				continue;
			Func<string, object> make = name =>
			{
				GameObject go = GameHost.Obj(name, c.gameObject);
				return t == typeof(GameObject) ? (object)go : go.AddComponent(t);
			};
			if (f.FieldType.IsArray)
			{
				Array a = Array.CreateInstance(t, 3);
				for (int i = 0; i < 3; i++)
					a.SetValue(make(f.Name + i), i);
				f.SetValue(c, a);
			}
			else
				f.SetValue(c, make(f.Name));
		}
		return c;
	}

	/// <summary>The child of c named after its serialized field.</summary>
	public static T Part<T>(Component c, string field) where T : Component
	{
		return c.transform.Search(field).GetComponent<T>();
	}

	public static GameObject Part(Component c, string field)
	{
		return c.transform.Search(field).gameObject;
	}

	/// <summary>The ticket, weather and alarm widgets both battle scenes carry.</summary>
	public static void Widgets(GameObject root)
	{
		Wire(GameHost.Tagged<GreatBattleTicket>("GB_Ticket", "element", root));
		Wire(GameHost.Tagged<GreatBattleWeather>("GB_Weather", "element", root));
		GameObject alarm = GameHost.Tagged("GB_Alam", "element", root);
		GameHost.Tagged("Exclamationmark", "element", alarm);
		GameHost.Tagged("Ellipse", "element", alarm);
		GameHost.Tagged("BT_Effect", "bt_element", alarm);
		alarm.AddComponent<GreatBattleAlarm>();
		Wire(GameHost.Prefab("Prefabs/Pops/GB_Accident", typeof(GreatBattleAccidentPop)).GetComponent<GreatBattleAccidentPop>());
		foreach (string name in new[] { "GB_RANK", "rank_now", "rank_final", "GB_Red", "Anchor_Clouds", "Anchor_Face_Icon", "Anchor_WeaponIcon" })
			GameHost.Tagged(name, "element", root);
		foreach (string name in new[] { "Level", "RankName", "Hit_Num", "damage_num" })
			GameHost.Tagged<UILabel>(name, "element", root);
	}

	/// <summary>
	/// The great battle scene as its level holds it (built inactive, then woken as a level load
	/// wakes it): the seven areas, the widgets, the buttons, and the prefabs the scene copies.
	/// The texts are loaded first (GameHost.BeginWithTexts).
	/// </summary>
	public static void BattleScene()
	{
		GameObject root = GameHost.Obj("GreatBattle");
		root.SetActive(false);
		for (int i = 0; i < GreatBattleManager.GREAT_EGG_CNT; i++)
		{
			GameHost.Tagged(i + "Egg", "element", root).transform.localPosition = new Vector3(-300 + 100 * i, 0, 0);
			GameHost.Tagged(i + "_Fail", "element", root);
		}
		GameHost.Tagged<UIDraggableCamera>("bgCamera", "element", root);
		Widgets(root);
		foreach (string name in new[] { "FightTitle", "WaitTitle", "Renew_set", "Referesh_set", "GetTicket", "Enter_text2", "Anchor_BG", "PointSelect", "Reward_text" })
			GameHost.Tagged(name, "element", root);
		foreach (string name in new[] { "RemainTime", "GetTicketLabel" })
			GameHost.Tagged<UILabel>(name, "element", root);
		GameHost.Tagged<UISlider>("GetTicketIcon_Slider", "element", root);
		GameHost.Tagged<TweenAlpha>("Egg_Select_Effect", "element", root);
		GameHost.Tagged<Animation>("Enter_text1", "element", root);
		GameObject join = GameHost.Tagged("BT_Join", "bt_element", root);
		GameHost.Add<UISprite>("Join_Sprite", join);
		GameHost.Label("Join_Label", join);
		GameHost.Tagged("BT_BackToMain", "bt_element", root);

		GreatBattleEgg egg = Wire(GameHost.Prefab("Prefabs/CommUI/GB_Egg", typeof(GreatBattleEgg)).GetComponent<GreatBattleEgg>());
		Part(egg, "eggButon").name = "Egg_BT";
		GameObject point = GameHost.Prefab("Prefabs/Pops/GB_Point", typeof(GreatBattleYesNoPop));
		GameHost.Obj("BT_Yes", point);
		GameHost.Obj("BT_No", point);
		ChargePrefab("Prefabs/Pops/GB_Join");
		ChargePrefab("Prefabs/Pops/GB_Join2");

		GameHost.Add<GreatBattleManager>("GreatBattleManager", root);
		root.SetActive(true);
	}

	/// <summary>The battle scene on the GreatBattle replies, up to its attack phase's rank request.</summary>
	public static void OpenAttackPhase()
	{
		GameHost.BeginWithTexts("GreatBattle", SCENE_INFO.GREATBATTLE_SCENE);
		BattleScene();
		Assert.True(GameHost.Run(() => GameHost.Request(HttpProtocol.GreatBattle_Rank_Req) != null));
	}

	/// <summary>A charge popup prefab: yes and no, the count left and the countdown.</summary>
	public static void ChargePrefab(string path)
	{
		GameObject charge = GameHost.Prefab(path);
		GameHost.Tagged("BT_Yes", "bt_element", charge);
		GameHost.Tagged("BT_No", "bt_element", charge);
		foreach (string name in new[] { "remain_label_num", "charge_min", "charge_sec" })
			GameHost.Tagged<UILabel>(name, "element", charge);
		charge.AddComponent<GreatBattleChargePop>();
	}

	/// <summary>The area copy placed in slot i.</summary>
	public static GreatBattleEgg Egg(int i)
	{
		return GameObject.Find(i + "Egg").GetComponentInChildren<GreatBattleEgg>();
	}

	public static bool Active(string name)
	{
		GameObject go = GameObject.Find(name);
		return go != null && go.activeInHierarchy;
	}
}

/// <summary>
/// The great battle scene (GreatBattleManager and its areas): the battle's status, then the wait
/// phase's results or the attack phase's areas, their refresh, the rank, and joining an area.
/// </summary>
public class GreatBattleTests
{
	[Fact]
	public void TheWaitPhaseShowsEachAreasResultAndThePlayersFinalRank()
	{
		GameHost.BeginWithTexts("GreatBattleWait", SCENE_INFO.GREATBATTLE_SCENE);
		GreatBattleHost.BattleScene();
		Assert.True(GameHost.Run(() => GameHost.Request(HttpProtocol.GreatBattle_Wait_Req) != null && GreatBattleHost.Active("GB_RANK")));

		Assert.False(QueryDataManager.gbBaseData.isAttackProcess);
		Assert.Equal(1002, QueryDataManager.gbWaitData.joinMapIndex);
		Assert.True(GreatBattleHost.Active("WaitTitle"));
		Assert.False(GreatBattleHost.Active("BT_Join"));
		Assert.True(GreatBattleHost.Active("rank_final"));
		Assert.Equal("7", GameHost.Text("Level"));
		Assert.Equal("Hunter", GameHost.Text("RankName"));
		Assert.Equal("12", GameHost.Text("Hit_Num"));
		Assert.Equal("3456", GameHost.Text("damage_num"));
		Assert.True(GreatBattleHost.Active("Enter_text2"));

		// Area 1001 held first place, area 1002 (the player's) fell; the player's area is marked.
		GreatBattleEgg held = GreatBattleHost.Egg(0), fell = GreatBattleHost.Egg(1);
		Assert.True(GreatBattleHost.Part(held, "firstObj").activeSelf);
		Assert.Equal("Giant Golem", GreatBattleHost.Part<UILabel>(held, "eggNameLabel").text);
		Assert.Equal("Aria", GreatBattleHost.Part<UILabel>(held, "firstNameLabel").text);
		Assert.Equal("9000", GreatBattleHost.Part<UILabel>(held, "firstDmgLabel").text);
		Assert.True(GreatBattleHost.Part(fell, "loseObj").activeSelf);
		Assert.True(GreatBattleHost.Part(fell, "eggEff").activeSelf);
		Assert.False(GreatBattleHost.Part(held, "eggEff").activeSelf);
	}

	[Fact]
	public void TheAttackPhaseShowsTheAreasRefreshesThemAndJoinsTheChosenArea()
	{
		GreatBattleHost.OpenAttackPhase();
		EngineHost.RunFrames(3);

		GreatBattleEgg first = GreatBattleHost.Egg(0);
		Assert.True(QueryDataManager.gbBaseData.isAttackProcess);
		Assert.True(GreatBattleHost.Active("FightTitle"));
		Assert.Equal("100%", GreatBattleHost.Part<UILabel>(first, "hpLabel").text);
		Assert.Equal("First!", GreatBattleHost.Part<UILabel>(first, "commentLabel").text);
		Assert.Equal(40, QueryDataManager.gbMyRank.rank);
		Assert.True(GreatBattleHost.Part(first, "stateIcon1").activeSelf);
		Assert.False(GreatBattleHost.Part(first, "stateIcon2").activeSelf);
		Assert.Equal("50%", GameHost.Text("GetTicketLabel"));
		Assert.Equal(0.5f, GameObject.Find("GetTicketIcon_Slider").GetComponent<UISlider>().sliderValue);
		Assert.False(GreatBattleHost.Active("GB_RANK"));

		// Every refreshtime (2 s) the areas are asked for again: hit points, crowding, comment.
		Assert.True(GameHost.Run(() => GameHost.Request(HttpProtocol.GreatBattle_Proc_Refresh_Req) != null && GreatBattleHost.Part<UILabel>(first, "hpLabel").text == "25%"));
		Assert.Equal(0.25f, GreatBattleHost.Part<UISlider>(first, "hpSlider").sliderValue);
		Assert.Equal("Catch me", GreatBattleHost.Part<UILabel>(first, "commentLabel").text);
		Assert.True(GreatBattleHost.Part(first, "stateIcon2").activeSelf);
		// The top player's comment comes up over its area within a few seconds.
		Assert.True(GameHost.Run(() => GreatBattleHost.Part<UILabel>(first, "commentLabel").alpha == 1f, 300));
		// The refresh's running event (no wait) is listed by the alarm from the next frame on.
		EngineHost.Step();
		Assert.True(GreatBattleHost.Active("Exclamationmark"));
		GameHost.Press("BT_Effect");
		GreatBattleAccidentPop accident = UnityEngine.Object.FindObjectOfType(typeof(GreatBattleAccidentPop)) as GreatBattleAccidentPop;
		Assert.Equal("Fever", GreatBattleHost.Part<UILabel>(accident, "msgLabel0").text);
		Assert.True(GreatBattleHost.Part(accident, "feverObj").activeSelf);
		Assert.False(GreatBattleHost.Part(accident, "msgLabel1").activeSelf);
		GameHost.Press(GreatBattleHost.Part(accident, "closeObj"));

		GameHost.Press(GreatBattleHost.Part(GreatBattleHost.Egg(2), "Egg_BT"));
		Assert.Equal("Join", GameHost.Text("Join_Label"));
		Assert.True(GreatBattleHost.Part(GreatBattleHost.Egg(2), "cursorPanel").activeSelf);
		GameHost.Press("BT_Join");
		GameHost.Press("BT_Yes");
		Assert.True(GameHost.Run(() => EngineHost.LoadedScenes.Count > 0));

		Assert.Equal("1003", (string)GameHost.Request(HttpProtocol.GreatBattle_Join_Req).Data["mapindex"]);
		Assert.Equal(1003, QueryDataManager.gbProcessData.joinMapIndex);
		Assert.Equal("GREATBATTLE_ATTACK_SCENE", EngineHost.LoadedScenes.Single());
	}

	[Fact]
	public void ARefusedJoinLeavesThePlayerOutsideAndOnTheMap()
	{
		GreatBattleHost.OpenAttackPhase();
		GameHost.SwitchReplies("GreatBattleJoinRefused");

		GameHost.Press(GreatBattleHost.Part(GreatBattleHost.Egg(2), "Egg_BT"));
		GameHost.Press("BT_Join");
		GameHost.Press("BT_Yes");
		Assert.True(GameHost.Run(() => GameHost.Request(HttpProtocol.GreatBattle_Join_Req) != null));
		EngineHost.RunFrames(10);

		Assert.Equal(-1, QueryDataManager.gbProcessData.joinMapIndex);
		Assert.Empty(EngineHost.LoadedScenes);
	}
}
