/*
 * Builds a one-time static list of explore/dungeon records by parsing a pipe-separated text sheet
 * loaded from an asset bundle. Each row's columns are read in a fixed order and linked to scenario
 * groups, weapons, item sheets and localized names from other loaded lists. The scenario list is
 * built on demand if it is empty, but ItemSheetList and GlobalTextList must already be filled
 * before MakeExploreList runs.
 */
using UnityEngine;
using System.Collections.Generic;

public static class ExploreDataManager {
	public static List<ExporeMainData> ExploreList = new List<ExporeMainData>();

 	/// <summary>
 	/// MakeExploreList must have added at least one row first, because an empty List indexer
 	/// throws.
 	/// </summary>
 	public static int getListVer(){
		return ExploreList[0].dungeon_ver;
	}
	public static void MakeExploreList(){
		// This guard makes loading run only once, so later calls keep the cached list.
		if(ExploreList.Count > 0){
			return;
		}	
		TextAsset txtAsset = LoadAB.Instance.GetBundleAssetTextAsset("DungeonSheet");
		
		string[] rows = txtAsset.text.Split('\n');
		// Row 0 is the header and the last split element is skipped. For example, with 5 rows,
		// only rows 1 to 3 are parsed.
		for (int j=1; j<(rows.Length)-1; ++j) {
			string[] values = rows[j].Split('|');		
			int i=0;
			// An empty first column, or one holding only "\r", stops parsing of all remaining rows
			// rather than skipping this one.
			if(values[i] == string.Empty || values[i] == "\r")
				break;
			if(values[i].Equals("empty"))
				continue;
			
			ExporeMainData tempObj = new ExporeMainData();
			// Each read moves i forward by one column. Convert.ToInt32 throws FormatException on
			// non-numeric text, so the column order must match the sheet exactly.
			tempObj.sort_order 			= System.Convert.ToInt32(values[i++]);
			tempObj.dungen_name 		= values[i++];	
			tempObj.AreaType 			= (ExploreAresType)System.Convert.ToInt32(values[i++]);
			tempObj.dungeon_ver 		= System.Convert.ToInt32(values[i++]);
			tempObj.unique_idx			= System.Convert.ToInt32(values[i++]);	
			tempObj.before_idx			= System.Convert.ToInt32(values[i++]);	
			tempObj.BgListPrefabs 		= values[i++];	
			tempObj.IconBundleName 		= values[i++];	
			tempObj.IconSpriteName 		= values[i++];	
			tempObj.BgExplorePrefabs 	= values[i++];	
			tempObj.Length 				= System.Convert.ToInt32(values[i++]);	
			int temp_scenario_start		= System.Convert.ToInt32(values[i++]);	
			int temp_scenario_end		= System.Convert.ToInt32(values[i++]);

			if(DataManager.ScenarioMainList.Count == 0){
				DataManager.MakeMainScenarioList();
			}

			// Find returns null when no scenario has that unique_idx, which leaves the group
			// unset.
			tempObj.start_scenario_group = DataManager.ScenarioMainList.Find(obj => obj.unique_idx == temp_scenario_start);
			tempObj.end_scenario_group = DataManager.ScenarioMainList.Find(obj => obj.unique_idx == temp_scenario_end);

			tempObj.boss_mon_unique_idx	= System.Convert.ToInt32(values[i++]);	

			// Reads exactly three weapon columns, and each one becomes a GainItemData entry in
			// ItemList.
			for(int m = 0; m< 3; m++){
				int tempIdx = System.Convert.ToInt32(values[i++]);
				Weapon weapon = WeaponManager.Instance.getWeaponInfo(tempIdx);
				GainItemData data = new GainItemData();
				data.wep = weapon;
				tempObj.ItemList.Add(data);
			}
			int evtItem_Idx = System.Convert.ToInt32(values[i++]);	
			ItemSheet evt_item_sheet = DataManager.ItemSheetList.Find(obj => obj.Idx == evtItem_Idx);	
			tempObj.evtItem = evt_item_sheet;

			int gameItem_Idx = System.Convert.ToInt32(values[i++]);	
			ItemSheet item_sheet = DataManager.ItemSheetList.Find(obj => obj.Idx == gameItem_Idx);
			tempObj.GameItem = item_sheet;

			// Skips one column without reading it, so global_lang_idx comes from the next column.
			i++;

			tempObj.global_lang_idx		= System.Convert.ToInt32(values[i++]);	
			// Replaces the sheet name with the localized text. A GlobalTextList entry with this
			// idx must exist, or the .text access throws.
			tempObj.dungen_name = DataManager.GlobalTextList.Find(obj => obj.idx == tempObj.global_lang_idx).text;
			
ExploreList.Add(tempObj);
		}
	}
}
