using System;
using UnityEngine;
using Xunit;

/// <summary>
/// The tutorial (TutorialManager, from turotial_&lt;lang&gt;): a new user's first lobby after the
/// prologue, through the set edit, the tutorial draw and explore. The tutorial, its text box and
/// popup layers are kept across the scenes, as the boot scene holds them.
/// </summary>
public class TutorialTests
{
	[Fact]
	public void ANewUserIsTakenThroughTheSetEditTheTutorialDrawAndExplore()
	{
		GameHost.BeginWithTexts("LobbyTutorial", SCENE_INFO.OPTION);
		EngineHost.Language = SystemLanguage.Japanese;
		GPlayer.gameStarStep = GameStartStep.Prologue_Done;
		KeptTutorial();
		InventoryEditManager editor = null;
		EngineHost.SceneLoader = name =>
		{
			switch (name)
			{
			case "MAIN_LOBBY": LobbyTests.BuildLobby(); return true;
			case "INVENTROYEDIT": editor = SetEdit(); return true;
			case "GACHA": WeaponGachaTests.BuildGacha(); return true;
			case "CRAFTING__TUTORIAL_ONE": WeaponGachaTests.BuildCrafting(); return true;
			case "EXPLORE_LIST": ExploreTests.BuildExploreList(); return true;
			case "EXPLORE": ExploreTests.BuildExplore(); return true;
			}
			return false;
		};
		MoveSceneCtrl.Instance.ReqSceneMove(SCENE_INFO.MAIN_LOBBY);

		// Step 1: the mission, then the set edit: pick, place and equip a weapon, look at another,
		// take one off by dragging it out of its slot, and save the set.
		CloseMission("tuto_mission_step_1(Clone)");
		Assert.True(GameHost.Run(() => GameObject.Find("Tu_PopUp_2").GetComponentInChildren<UILabel>().text.StartsWith("Welcome, hunter.")));
		TapPointer();
		Assert.True(GameHost.Run(() => editor != null && SceneManager.GetCurrentSceneInfo() == SCENE_INFO.INVENTROYEDIT));
		TapPointer();
		Assert.Equal(12, editor.WepSelecterCard.wepKey);
		TapPointer();
		Assert.Equal(1, editor.WepSelecterSlot);
		TapPointer();
		Assert.Equal(12, editor.myWeaponSlot.SlotSetList[0][1].wepKey);
		Assert.True(TapTextUntil(() => GameObject.Find("tuto_left_point(Clone)") != null));
		RideGridManager grid = (RideGridManager)UnityEngine.Object.FindObjectOfType(typeof(RideGridManager));
		WeaponHost.Tap(grid, editor.InvenItem[1].GetComponent<WeaponCard>());
		Assert.True(TapTextUntil(() => GameObject.Find("tuto_rightbottom_point(Clone)") != null));
		// A drop onto a slot is refused, and a drag from empty space after it moves nothing.
		GameHost.Add<BoxCollider>("SetSlot_1", GameHost.Obj("Slots")).transform.position = new Vector3(300, -900, 0);
		DragTo(editor.myWeaponSlot.SlotSetList[0][0].CardIcon, new Vector2(300, -900));
		DragTo(null, new Vector2(0, -900));
		Assert.NotEqual(0, editor.myWeaponSlot.SlotSetList[0][0].wepKey);
		DragTo(editor.myWeaponSlot.SlotSetList[0][0].CardIcon, new Vector2(0, -900));
		Assert.Equal(0, editor.myWeaponSlot.SlotSetList[0][0].wepKey);
		TapPointer();
		Assert.True(GameHost.Run(() => SceneManager.GetCurrentSceneInfo() == SCENE_INFO.MAIN_LOBBY));
		var sets = GameHost.Request(HttpProtocol.Inven_Edit_Update_Req).Data["wepsetlist"];
		Assert.Equal(new[] { "0", "12", "0" }, new[] { (string)sets[0]["wepkey"], (string)sets[1]["wepkey"], (string)sets[2]["wepkey"] });

		// The gacha and the tutorial draw: the weapon of the reply, shown after skip.
		TapPointer();
		Assert.True(GameHost.Run(() => SceneManager.GetCurrentSceneInfo() == SCENE_INFO.GACHA));
		TapPointer();
		Assert.True(GameHost.Run(() => GameObject.Find("GaChaRewardManager") != null));
		Assert.Equal("1", (string)GameHost.Request(HttpProtocol.Tutorial_Gacha_Req).Data["pickcount"]);
		Assert.Equal(1004, QueryDataManager.ReciveWeaponCardList[0].uniq_idx);
		Assert.DoesNotContain(QueryDataManager.wepSlotData.SlotItems, c => !c);
		EngineHost.RunFrames(3);
		GameHost.Press("BT_Skip");
		Assert.Equal("Case_Gun", GameObject.Find("Wep_Icon_Sprite").GetComponent<UISprite>().spriteName);

		// Back in the lobby: the step's reward and game step, then step 2 follows.
		TapPointer();
		Assert.True(GameHost.Run(() => GameObject.Find("RewardPopUpB(Clone)") != null));
		Assert.Equal("1", (string)GameHost.Request(HttpProtocol.Tutorial_Reward_Req).Data["rewardtype"]);
		Assert.DoesNotContain(QueryDataManager.ReciveWeaponCardList, c => !c);
		CloseMission("RewardPopUpB(Clone)");
		Assert.True(GameHost.Run(() => GPlayer.gameStarStep == GameStartStep.Tutorial_Step_Done_1));
		Assert.Equal("3", (string)GameHost.Request(HttpProtocol.GameStepUpdate_Req).Data["gamestep"]);

		// Step 2: the mission, the start popup, the explore list and explore, a stamina refill, the
		// reward and the last game step; the player then explores, and the stamina hint is saved.
		CloseMission("tuto_mission_step_2(Clone)");
		TapPointer();
		Assert.NotNull(GameObject.Find("StartPopWindow(Clone)"));
		TapPointer();
		Assert.True(GameHost.Run(() => SceneManager.GetCurrentSceneInfo() == SCENE_INFO.EXPLORE_LIST));
		TapPointer();
		Assert.True(GameHost.Run(() => SceneManager.GetCurrentSceneInfo() == SCENE_INFO.EXPLORE));
		Assert.True(TapTextUntil(() => GameObject.Find("RewardPopUpB(Clone)") != null));
		Assert.Equal("2", (string)GameHost.Request(HttpProtocol.Tutorial_Reward_Req).Data["rewardtype"]);
		Assert.Contains(GameHost.Requests, r => r.Cmd == (int)HttpProtocol.Tutorial_Reward_Req && (string)r.Data["rewardtype"] == "3");
		CloseMission("RewardPopUpB(Clone)");
		Assert.True(GameHost.Run(() => GPlayer.gameStarStep == GameStartStep.Tutorial_Step_Done_2));
		Assert.Equal("4", (string)GameHost.Request(HttpProtocol.GameStepUpdate_Req).Data["gamestep"]);
		TapPointer();
		Assert.True(GameHost.Run(() => GameHost.Request(HttpProtocol.Explore_Next_Req) != null));
		Assert.True(TapTextUntil(() => "r0".LoadUserData() != null), ExploreHost.Logs());
		Assert.StartsWith("0|9030|0|", "r0".LoadUserData());
		GameHost.NoExceptions();
	}

	/// <summary>
	/// The tutorial's objects of the boot scene, kept across scene loads: its popup layers and
	/// blocker anchor, the manager, and the prefabs it shows (the text box, the missions, the
	/// reward popup and the lobby's start popup).
	/// </summary>
	static void KeptTutorial()
	{
		GameObject kept = GameHost.Obj("Tutorial");
		foreach (string name in new[] { "Tu_PopUp_1", "Tu_PopUp_2", "Tu_PopUp_3", "TutorialBlockerAnchor" })
			GameHost.Obj(name, kept);
		GameHost.Add<TutorialManager>("TutorialManager", kept);
		UnityEngine.Object.DontDestroyOnLoad(kept);

		GameObject box = GameHost.Prefab("Prefabs/Tutorial/tuto_textbox", typeof(TypewriterEffectExtend));
		TypewriterEffectExtend typer = box.GetComponent<TypewriterEffectExtend>();
		typer.mLabel = GameHost.Label("Text", box);
		typer.mLabel.font = GameHost.Add<UIFont>("Font", box);
		typer.mLabel.lineWidth = 400;
		typer.mLabel.maxLineCount = 3;
		typer.NextHand = GameHost.Obj("NextHand", box);
		typer.Sp_Char_Left = GameHost.Obj("Sp_Char_Left", box);
		GameHost.Obj("Btn_TextBoxNext", box);
		foreach (string mission in new[] { "tuto_mission_step_1", "tuto_mission_step_2" })
		{
			GameObject pop = GameHost.Prefab("Prefabs/Tutorial/" + mission);
			GameHost.Label("Mission", pop);
			GameHost.Obj("tuto_mission_step_Anchor_Item", pop);
		}
		GameHost.Label("Center_label", GameHost.Prefab("Prefabs/Pops/RewardPopUpB", typeof(MsgPop)));
		GameObject start = GameHost.Prefab("Prefabs/Pops/StartPopWindow", typeof(Animation));
		start.GetComponent<Animation>().clip = new AnimationClip { name = "StartPop" };
		GameHost.Obj("BT_Explore", start);
		GameHost.Obj("BT_War", start);
		GameHost.Obj("BT_StartPop_MenuOut", start);
	}

	/// <summary>
	/// The set edit with what its drags use: the slot drag, the panel its ghost card goes to, the
	/// UI camera, and the slots placed apart from the grid.
	/// </summary>
	static InventoryEditManager SetEdit()
	{
		InventoryEditManager editor = WeaponInventoryTests.BuildInventoryEdit();
		GameHost.Add<WeaponSlotDrag>("WeaponSlotDrag").InvenEditerObj = editor.gameObject;
		GameHost.Add<UIPanel>("CopyCardPanel");
		UICamera.currentCamera = GameHost.Add<Camera>("UICamera");
		UICamera.currentCamera.transform.position = new Vector3(0, 0, -50);
		for (int i = 1; i <= 3; i++)
			GameObject.Find("Icon_Anchor_Slot_0" + i).transform.localPosition = new Vector3(-300 + 300 * i, 600, 0);
		return editor;
	}

	/// <summary>NGUI's press on icon (or, with none, at to), a drag to to, then the release.</summary>
	static void DragTo(GameObject icon, Vector2 to)
	{
		GameObject drag = GameObject.Find("WeaponSlotDrag");
		if (icon != null)
			WeaponHost.TouchAt(icon);
		else
			UICamera.lastTouchPosition = to;
		drag.SendMessage("OnPress", true);
		UICamera.lastTouchPosition = to;
		drag.SendMessage("OnDrag", Vector2.zero);
		drag.SendMessage("OnDrag", Vector2.zero);
		drag.SendMessage("OnPress", false);
		EngineHost.Step();
	}

	/// <summary>
	/// Taps the text box's next button each frame (the player reading on) until done.
	/// </summary>
	static bool TapTextUntil(Func<bool> done)
	{
		return GameHost.Run(() =>
		{
			GameObject next = GameObject.Find("Btn_TextBoxNext");
			if (next != null && UIEventListener.Get(next).onPress != null)
				UIEventListener.Get(next).onPress(next, true);
			return done();
		});
	}

	/// <summary>Reads on to the tutorial's next pointer and taps it.</summary>
	static void TapPointer()
	{
		Assert.True(TapTextUntil(() => GameObject.Find("Btn_Set_Point") != null), ExploreHost.Logs());
		GameHost.Press("Btn_Set_Point");
	}

	/// <summary>Waits for the popup named pop, then taps the screen once it takes taps.</summary>
	static void CloseMission(string pop)
	{
		Assert.True(GameHost.Run(() => GameObject.Find(pop) != null), ExploreHost.Logs());
		EngineHost.RunSeconds(1.1f);
		EngineHost.PressKey(KeyCode.Mouse0);
		EngineHost.RunFrames(2);
		Assert.Null(GameObject.Find(pop));
	}
}
