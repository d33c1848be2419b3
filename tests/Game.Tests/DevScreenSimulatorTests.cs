/*
 * Drives the combo simulator screen, whose labels and checkboxes carry the element tag and whose
 * buttons carry bt_element. The test deletes both save files so the screen starts from its
 * defaults and fills three weapon slots and the battle settings. It presses Save and reads the
 * files back line by line, then presses update and checks the combo rows the grid gains.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The combo simulator screen (TestSimuator): its tagged labels and checkboxes hold three weapon
/// slots and the battle settings; Save reads them, writes the two save files and works out the
/// combos the slots unlock, which update lists in the combo grid.
/// </summary>
public class DevScreenSimulatorTests
{
	/// <summary>
	/// Sets a label's text by object name; the screen reads these labels when Save is pressed.
	/// </summary>
	static void SetText(string name, string text)
	{
		GameObject.Find(name).GetComponent<UILabel>().text = text;
	}

	[Fact]
	public void SaveKeepsTheSettingsAndUpdateListsTheUnlockedCombos()
	{
		GameHost.BeginWithTexts("DevScreenSimulator", SCENE_INFO.NONE);
		// Without these files the screen shows its defaults, such as 0 in the first weapon slot
		// and no combo rows.
		File.Delete(Path.Combine(Application.persistentDataPath, "EditorWepSlot.txt"));
		File.Delete(Path.Combine(Application.persistentDataPath, "etcTestSumuator.txt"));
		for (int i = 1; i <= 3; i++)
		{
			GameHost.Tagged<UILabel>("Wep_IDX_Data_" + i, "element");
			GameHost.Tagged<UILabel>("Wep_LV_Data_" + i, "element");
			GameHost.Tagged<UICheckbox>("Wep_Legendry_" + i, "element");
			GameHost.Tagged<UILabel>("Wep_Muti_Data_" + i, "element");
		}
		foreach (string name in new[] { "Char_Idx_Label", "Mon_IDX_LABEL", "Mon_LV_LABEL", "spirite_Idx_Label", "battlecnt_Label" })
			GameHost.Tagged<UILabel>(name, "element");
		GameHost.Tagged<UICheckbox>("Soul_item_use", "element");
		GameHost.Tagged<UICheckbox>("Potion_item_use", "element");
		GameHost.Add<UIGrid>("Combo_UIGrid").cellHeight = 40f;
		GameObject row = GameHost.Prefab("Prefabs/TestSimuator/TestComboList");
		GameHost.Add<UISprite>("ComboIconSprite", row);
		GameHost.Label("ComboNoticeLabel", row);
		GameHost.Label("ComboNameLabel", row);
		foreach (string name in new[] { "Save", "update" })
			GameHost.Obj(name).tag = "bt_element";
		GameHost.Add<TestSimuator>("TestSimuator");
		EngineHost.Step();
		Assert.Equal("0", GameHost.Text("Wep_IDX_Data_1"));
		Assert.Empty(GameObject.Find("Combo_UIGrid").transform.Cast<Transform>());

		string[] weapons = { "1001", "1002", "0" };
		for (int i = 1; i <= 3; i++)
		{
			SetText("Wep_IDX_Data_" + i, weapons[i - 1]);
			SetText("Wep_LV_Data_" + i, "5");
			SetText("Wep_Muti_Data_" + i, "1.5");
		}
		SetText("Char_Idx_Label", "20000");
		SetText("Mon_IDX_LABEL", "2001");
		SetText("Mon_LV_LABEL", "7");
		SetText("spirite_Idx_Label", "1");
		SetText("battlecnt_Label", "10");
		GameObject.Find("Soul_item_use").GetComponent<UICheckbox>().isChecked = true;
		GameObject.Find("Potion_item_use").GetComponent<UICheckbox>().isChecked = false;
		GameHost.Press("Save");
		Assert.Equal(new[] { "저장완료!" }, GameHost.PopupTexts());
		// The settings file keeps monster index, monster level, character, spirit, the two
		// checkboxes as True/False and the battle count, in that order rather than the order they
		// were set.
		Assert.Equal(new[] { "2001", "7", "20000", "1", "True", "False", "10" }, File.ReadAllLines(Path.Combine(Application.persistentDataPath, "etcTestSumuator.txt")));
		// The file has fifteen lines, five per slot, so skipping ten leaves the third slot: 2, its
		// legendary flag False, multiplier 1.5, weapon 0 and level 5.
		Assert.Equal(new[] { "2", "False", "1.5", "0", "5" }, File.ReadAllLines(Path.Combine(Application.persistentDataPath, "EditorWepSlot.txt")).Skip(10));

		GameHost.Press("update");
		Transform[] rows = GameObject.Find("Combo_UIGrid").transform.Cast<Transform>().ToArray();
		// Weapons 1001 and 1002 unlock exactly one combo, shown as a single grid row with its name
		// and the combo_01 icon.
		Assert.Equal(new[] { "Pair Attack" }, rows.Select(r => r.Search("ComboNameLabel").GetComponent<UILabel>().text));
		Assert.Equal("combo_01", rows[0].Search("ComboIconSprite").GetComponent<UISprite>().spriteName);
	}
}
