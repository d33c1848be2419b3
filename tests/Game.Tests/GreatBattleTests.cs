using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// The host's part the great battle scenes share: tagged objects, the components' serialized
/// references, presses, and reply folders with one reply changed.
/// </summary>
static class GreatBattleHost
{
	/// <summary>An object named name under parent, tagged tag.</summary>
	public static GameObject El(string name, GameObject parent, string tag = "element")
	{
		GameObject go = GameHost.Obj(name, parent);
		go.tag = tag;
		return go;
	}

	public static T El<T>(string name, GameObject parent, string tag = "element") where T : Component
	{
		return El(name, parent, tag).AddComponent<T>();
	}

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

	/// <summary>NGUI's press on go (its onPress delegates), then a frame.</summary>
	public static void Press(GameObject go)
	{
		UIEventListener.Get(go).onPress(go, true);
		EngineHost.Step();
	}

	public static void Press(string name)
	{
		Press(GameObject.Find(name));
	}

	/// <summary>
	/// A copy of the job's replies with the reply to cmd replaced (GameHost.Begin takes the
	/// returned full path as the job).
	/// </summary>
	public static string WithReply(string job, HttpProtocol cmd, string json)
	{
		string dir = Path.Combine(Path.GetTempPath(), "gb-replies-" + Environment.ProcessId, job + "-" + (int)cmd);
		Directory.CreateDirectory(dir);
		foreach (string file in Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "Replies", job)))
			File.Copy(file, Path.Combine(dir, Path.GetFileName(file)), true);
		File.WriteAllText(Path.Combine(dir, (int)cmd + ".json"), json);
		return dir;
	}

	/// <summary>The texts the data sheets name, as the patch scene loaded them.</summary>
	public static void LoadTexts()
	{
		DataManager.MakeGlobalText(DeviceUtil.GetLanguage());
	}

	/// <summary>The ticket, weather and alarm widgets both battle scenes carry.</summary>
	public static void Widgets(GameObject root)
	{
		Wire(El<GreatBattleTicket>("GB_Ticket", root));
		Wire(El<GreatBattleWeather>("GB_Weather", root));
		GameObject alarm = El("GB_Alam", root);
		El("Exclamationmark", alarm);
		El("Ellipse", alarm);
		El("BT_Effect", alarm, "bt_element");
		alarm.AddComponent<GreatBattleAlarm>();
		Wire(GameHost.Prefab("Prefabs/Pops/GB_Accident", typeof(GreatBattleAccidentPop)).GetComponent<GreatBattleAccidentPop>());
		foreach (string name in new[] { "GB_RANK", "rank_now", "rank_final", "GB_Red", "Anchor_Clouds", "Anchor_Face_Icon", "Anchor_WeaponIcon" })
			El(name, root);
		foreach (string name in new[] { "Level", "RankName", "Hit_Num", "damage_num" })
			El<UILabel>(name, root);
	}

	/// <summary>
	/// The great battle scene as its level holds it (built inactive, then woken as a level load
	/// wakes it): the seven areas, the widgets, the buttons, and the prefabs the scene copies.
	/// </summary>
	public static void BattleScene()
	{
		LoadTexts();
		GameObject root = GameHost.Obj("GreatBattle");
		root.SetActive(false);
		for (int i = 0; i < GreatBattleManager.GREAT_EGG_CNT; i++)
		{
			El(i + "Egg", root).transform.localPosition = new Vector3(-300 + 100 * i, 0, 0);
			El(i + "_Fail", root);
		}
		El<UIDraggableCamera>("bgCamera", root);
		Widgets(root);
		foreach (string name in new[] { "FightTitle", "WaitTitle", "Renew_set", "Referesh_set", "GetTicket", "Enter_text2", "Anchor_BG", "PointSelect", "Reward_text" })
			El(name, root);
		foreach (string name in new[] { "RemainTime", "GetTicketLabel" })
			El<UILabel>(name, root);
		El<UISlider>("GetTicketIcon_Slider", root);
		El<TweenAlpha>("Egg_Select_Effect", root);
		El<Animation>("Enter_text1", root);
		GameObject join = El("BT_Join", root, "bt_element");
		GameHost.Add<UISprite>("Join_Sprite", join);
		GameHost.Label("Join_Label", join);
		El("BT_BackToMain", root, "bt_element");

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

	/// <summary>A charge popup prefab: yes and no, the count left and the countdown.</summary>
	public static void ChargePrefab(string path)
	{
		GameObject charge = GameHost.Prefab(path);
		El("BT_Yes", charge, "bt_element");
		El("BT_No", charge, "bt_element");
		foreach (string name in new[] { "remain_label_num", "charge_min", "charge_sec" })
			El<UILabel>(name, charge);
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

	public static string Text(string name)
	{
		return GameObject.Find(name).GetComponent<UILabel>().text;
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
		GameHost.Begin("GreatBattleWait", SCENE_INFO.GREATBATTLE_SCENE);
		GreatBattleHost.BattleScene();
		Assert.True(GameHost.Run(() => GameHost.Request(HttpProtocol.GreatBattle_Wait_Req) != null && GreatBattleHost.Active("GB_RANK")));

		Assert.False(QueryDataManager.gbBaseData.isAttackProcess);
		Assert.Equal(1002, QueryDataManager.gbWaitData.joinMapIndex);
		Assert.True(GreatBattleHost.Active("WaitTitle"));
		Assert.False(GreatBattleHost.Active("BT_Join"));
		Assert.True(GreatBattleHost.Active("rank_final"));
		Assert.Equal("7", GreatBattleHost.Text("Level"));
		Assert.Equal("Hunter", GreatBattleHost.Text("RankName"));
		Assert.Equal("12", GreatBattleHost.Text("Hit_Num"));
		Assert.Equal("3456", GreatBattleHost.Text("damage_num"));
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
		GameHost.Begin("GreatBattle", SCENE_INFO.GREATBATTLE_SCENE);
		GreatBattleHost.BattleScene();
		Assert.True(GameHost.Run(() => GameHost.Request(HttpProtocol.GreatBattle_Rank_Req) != null));
		EngineHost.RunFrames(3);

		GreatBattleEgg first = GreatBattleHost.Egg(0);
		Assert.True(QueryDataManager.gbBaseData.isAttackProcess);
		Assert.True(GreatBattleHost.Active("FightTitle"));
		Assert.Equal("100%", GreatBattleHost.Part<UILabel>(first, "hpLabel").text);
		Assert.Equal("First!", GreatBattleHost.Part<UILabel>(first, "commentLabel").text);
		Assert.Equal(40, QueryDataManager.gbMyRank.rank);
		Assert.True(GreatBattleHost.Part(first, "stateIcon1").activeSelf);
		Assert.False(GreatBattleHost.Part(first, "stateIcon2").activeSelf);
		Assert.Equal("50%", GreatBattleHost.Text("GetTicketLabel"));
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
		GreatBattleHost.Press("BT_Effect");
		GreatBattleAccidentPop accident = UnityEngine.Object.FindObjectOfType(typeof(GreatBattleAccidentPop)) as GreatBattleAccidentPop;
		Assert.Equal("Fever", GreatBattleHost.Part<UILabel>(accident, "msgLabel0").text);
		Assert.True(GreatBattleHost.Part(accident, "feverObj").activeSelf);
		Assert.False(GreatBattleHost.Part(accident, "msgLabel1").activeSelf);
		GreatBattleHost.Press(GreatBattleHost.Part(accident, "closeObj"));

		GreatBattleHost.Press(GreatBattleHost.Part(GreatBattleHost.Egg(2), "Egg_BT"));
		Assert.Equal("Join", GreatBattleHost.Text("Join_Label"));
		Assert.True(GreatBattleHost.Part(GreatBattleHost.Egg(2), "cursorPanel").activeSelf);
		GreatBattleHost.Press("BT_Join");
		GreatBattleHost.Press("BT_Yes");
		Assert.True(GameHost.Run(() => EngineHost.LoadedScenes.Count > 0));

		Assert.Equal("1003", (string)GameHost.Request(HttpProtocol.GreatBattle_Join_Req).Data["mapindex"]);
		Assert.Equal(1003, QueryDataManager.gbProcessData.joinMapIndex);
		Assert.Equal("GREATBATTLE_ATTACK_SCENE", EngineHost.LoadedScenes.Single());
	}

	[Fact]
	public void ARefusedJoinLeavesThePlayerOutsideAndOnTheMap()
	{
		GameHost.Begin(GreatBattleHost.WithReply("GreatBattle", HttpProtocol.GreatBattle_Join_Req, "{\"status\":400}"), SCENE_INFO.GREATBATTLE_SCENE);
		GreatBattleHost.BattleScene();
		Assert.True(GameHost.Run(() => GameHost.Request(HttpProtocol.GreatBattle_Rank_Req) != null));

		GreatBattleHost.Press(GreatBattleHost.Part(GreatBattleHost.Egg(2), "Egg_BT"));
		GreatBattleHost.Press("BT_Join");
		GreatBattleHost.Press("BT_Yes");
		Assert.True(GameHost.Run(() => GameHost.Request(HttpProtocol.GreatBattle_Join_Req) != null));
		EngineHost.RunFrames(10);

		Assert.Equal(-1, QueryDataManager.gbProcessData.joinMapIndex);
		Assert.Empty(EngineHost.LoadedScenes);
	}
}
