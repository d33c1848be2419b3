/*
 * Parses pipe-separated text tables into static lists and into lists that callers pass in, holding
 * the game's definition data; the tables come from Resources or from asset bundles through LoadAB.
 * Most parsers split the text on '\n', skip one or two header rows, split each row on '|', and
 * read fields left to right with a running index, so the sheet's column order must match the read
 * order exactly. A row whose first field is empty or "\r" ends the parse, and a row whose first
 * field is "empty" is skipped. Most parsers replace display strings with the GlobalTextList entry
 * whose idx matches an id column, so MakeGlobalText must run before them. Most loaders return at
 * once when their target already has entries; the agreement, skill info, scenario and
 * say-and-sound loaders do not.
 */
using UnityEngine;
using System.Collections.Generic;
using System;


public static class DataManager
{
    /// <summary>
    /// Character definitions filled by MakeCharInfo; once it holds entries, later MakeCharInfo
    /// calls return without reloading.
    /// </summary>
    public static List<CharacterInfoSheet> charinfoBasicList = new List<CharacterInfoSheet>();

    /// <summary>
    /// Monster definitions filled by MakeMonsterInfo, one entry for each sheet row that is not
    /// skipped.
    /// </summary>
    public static List<MonsterData> MonsterBasicList = new List<MonsterData>();

    public static List<SpiriteInfo> SpiriteInfoList = new List<SpiriteInfo>();
  
    /// <summary>
    /// Combo skills filled by MakeComboSkillInfo and left sorted by unique_idx from highest to
    /// lowest.
    /// </summary>
    public static List<ComboSkillElement> ComboinfoList = new List<ComboSkillElement>();

    /// <summary>
    /// Combo conditions filled by MakeComboTerm; combo skills find their term here by unique_idx,
    /// so this list is filled before the skills are parsed.
    /// </summary>
    public static List<ComboTermElement> ComboTermList = new List<ComboTermElement>();

    public static List<ItemSheet> ItemSheetList = new List<ItemSheet>();

    public static List<CollectionSheetData> CollectSheetDataList = new List<CollectionSheetData>();

    /// <summary>
    /// Filled by both MakeMainScenarioList and MakeCollectionScenarioList; neither clears or checks
    /// it, so every call appends its rows again.
    /// </summary>
    public static List<ScenarioMain> ScenarioMainList = new List<ScenarioMain>();

    public static List<GreatBattleWepNameInfo> GreatBattleWepNameList = new List<GreatBattleWepNameInfo>();

    public static List<GreatBattleWepInfo> GreatBattleWepList = new List<GreatBattleWepInfo>();

    public static List<GreatBattleMonsterInfo> GreatBattleMonList = new List<GreatBattleMonsterInfo>();

    /// <summary>
    /// Localized strings keyed by idx; most other loaders look up an id here to replace their
    /// display text, so this list has to be filled first.
    /// </summary>
    public static List<GlobalTextData> GlobalTextList = new List<GlobalTextData>();

    /// <summary>
    /// Scene and prefab texts share one record type but are filled from different Resources files
    /// by MakeGlobalSceneText and MakeGlobalPrefabsText.
    /// </summary>
    public static List<GlobalTextDataScenePrefabs> GlobalTextSceneList = new List<GlobalTextDataScenePrefabs>();
    public static List<GlobalTextDataScenePrefabs> GlobalTextPrefabsList = new List<GlobalTextDataScenePrefabs>();

    /// <summary>
    /// Stays null until MakeBadWordFilterList runs, and that null is the method's only load-once
    /// check. Once built, its length equals the number of '\n'-separated pieces in the file, and
    /// the slots after the last stored word remain null.
    /// </summary>
    public static string[] BadWordFilterList = null;

    public static void MakeBadWordFilterList()
    {
        if (BadWordFilterList != null)
            return;
        String path = "Data/badtextfiltering";
        // Resources.Load returns null when nothing exists at the path, and the as cast gives null
        // when the asset is not a TextAsset; the next line needs a non-null asset.
        TextAsset tempTextData = Resources.Load(path) as TextAsset;                
        string[] linesOfCsv = tempTextData.text.Split('\n');

        List<string> list = new List<string>();
        // Sized to the line count before any row is filtered, so the array can hold every row;
        // skipped rows simply leave trailing slots unused.
        BadWordFilterList = new string[linesOfCsv.Length];
        int badwordCnt = 0;
        // Starts at row 0 because this file has no header row. The Length-1 bound leaves the piece
        // after the final '\n' unread, so a word on a last line without a trailing newline is not
        // loaded.
        for (int i = 0; i < linesOfCsv.Length-1; i++)
        {
            string[] oneLineArray = linesOfCsv[i].Split('|');
            int index = 0;
            // An empty first field or a lone "\r" (a blank line in a file with CRLF line ends)
            // ends the whole parse, not just this row, so any rows after a blank line are ignored.
            if (oneLineArray[index].Equals(string.Empty) || oneLineArray[index].Equals("\r"))
                break;

            // Placeholder rows are skipped without using a slot, so badwordCnt counts only stored
            // words and the stored words stay contiguous from index 0.
            if (oneLineArray[index].Equals("empty"))
                continue;
            // Only the first field of each row is kept; anything after the first '|' is ignored.
            string temp = oneLineArray[index++];
            BadWordFilterList[badwordCnt] = temp;
            badwordCnt++;
        }
    }

    public static void MakeGlobalText(string langCode)
    {
        // The guard checks the list, not langCode, so the language of the first call is kept: a
        // later call with another code returns at once with the first language's texts.
        if(GlobalTextList.Count > 0)
            return;
       
        TextAsset tempTextData = LoadAB.Instance.GetBundleAssetTextAsset("gamedataforsheet");

        string[] linesOfCsv = tempTextData.text.Split('\n');
        //첫라인 무시
        for (int i = 1; i < linesOfCsv.Length - 1; i++)
        {
            // Row layout is an idx followed by three text columns. langCode decides which column
            // becomes text, and the other two fill text_1 and text_2.
            string[] oneLineArray = linesOfCsv[i].Split('|');
            int index = 0;
            if (oneLineArray[index].Equals(string.Empty) || oneLineArray[index].Equals("\r"))
                break;

            if (oneLineArray[index].Equals("empty"))
                continue;


            GlobalTextData tempCharacter = new GlobalTextData();
            // Convert.ToInt32 throws FormatException on a non-numeric id. That ends the load with
            // the earlier rows already in the list, and the Count guard then treats that partial
            // list as loaded.
            tempCharacter.idx = System.Convert.ToInt32(oneLineArray[index++]);
            // For the row "5|A|B|C": "ja" gives text=C, text_1=A, text_2=B; "ko" gives text=A,
            // text_1=B, text_2=C; any other code gives text=B, text_1=A, text_2=C.
            if (langCode.Equals("ja"))
            {
                tempCharacter.text_1 = oneLineArray[index++];
                tempCharacter.text_2 = oneLineArray[index++];
                tempCharacter.text = oneLineArray[index++];
            }
            else if (langCode.Equals("ko"))
            {
                tempCharacter.text = oneLineArray[index++];
                tempCharacter.text_1 = oneLineArray[index++];
                tempCharacter.text_2 = oneLineArray[index++];
            }
            else
            {
                tempCharacter.text_1 = oneLineArray[index++];
                tempCharacter.text = oneLineArray[index++];
                tempCharacter.text_2 = oneLineArray[index++];
            }

            // Turns the two-character sequence backslash-n stored in the sheet into a real line
            // break. It runs after the columns are chosen, so it covers whichever column ended up
            // in each field.
            tempCharacter.text = tempCharacter.text.Replace("\\n", "\n");
            tempCharacter.text_1 = tempCharacter.text_1.Replace("\\n", "\n");
            tempCharacter.text_2 = tempCharacter.text_2.Replace("\\n", "\n");
            GlobalTextList.Add(tempCharacter);
        }
    }

    public static void MakeGlobalPrefabsText(string langCode)
    {
        // Guarded like MakeGlobalText, so the language passed on the first call is the one kept.
        if (GlobalTextPrefabsList.Count > 0)
            return;
        // Read from Resources, not from the asset bundle that MakeGlobalText uses.
        String path = "Data/gameprefabs";
        TextAsset tempTextData = Resources.Load(path) as TextAsset;

        string[] linesOfCsv = tempTextData.text.Split('\n');
        //첫라인 무시
        for (int i = 1; i < linesOfCsv.Length - 1; i++)
        {
            string[] oneLineArray = linesOfCsv[i].Split('|');
            int index = 0;
            if (oneLineArray[index].Equals(string.Empty) || oneLineArray[index].Equals("\r"))
                break;

            if (oneLineArray[index].Equals("empty"))
                continue;


            GlobalTextDataScenePrefabs tempCharacter = new GlobalTextDataScenePrefabs();
            tempCharacter.idx = System.Convert.ToInt32(oneLineArray[index++]);
            // compareText always holds the second column whatever the language, and it doubles as
            // the displayed text for "ko".
            tempCharacter.compareText = oneLineArray[index++];

            // For the row "7|Hello|X|Y": "ja" skips column 2 and takes Y; "ko" takes Hello; any
            // other code takes X. Only the "ja" branch needs a fourth column.
            if (langCode.Equals("ja"))
            {
                index++; //ko 캡쳐이미지            
                tempCharacter.text = oneLineArray[index++]; //ja                
            }
            else if (langCode.Equals("ko"))
            {
                tempCharacter.text = tempCharacter.compareText; //ko
            }
            else
            {
                tempCharacter.text = oneLineArray[index++]; //en                
            }
            tempCharacter.text = tempCharacter.text.Replace("\\n", "\n");
            GlobalTextPrefabsList.Add(tempCharacter);
        }
    }

     public static void MakeGlobalSceneText(string langCode)
    {
        // Same row layout, language rules and load-once guard as MakeGlobalPrefabsText; only the
        // source file and the target list differ.
        if (GlobalTextSceneList.Count > 0)
            return;
        String path = "Data/gamescene";
        TextAsset tempTextData = Resources.Load(path) as TextAsset;

        string[] linesOfCsv = tempTextData.text.Split('\n');
        //첫라인 무시
        for (int i = 1; i < linesOfCsv.Length - 1; i++)
        {
            string[] oneLineArray = linesOfCsv[i].Split('|');
            int index = 0;
            if (oneLineArray[index].Equals(string.Empty) || oneLineArray[index].Equals("\r"))
                break;

            if (oneLineArray[index].Equals("empty"))
                continue;


            GlobalTextDataScenePrefabs tempCharacter = new GlobalTextDataScenePrefabs();
            tempCharacter.idx = System.Convert.ToInt32(oneLineArray[index++]);
            tempCharacter.compareText = oneLineArray[index++];
            if (langCode.Equals("ja"))
            {
                index++; //ko 캡쳐이미지            
                tempCharacter.text = oneLineArray[index++]; //ja                
            }
            else if (langCode.Equals("ko"))
            {
                tempCharacter.text = tempCharacter.compareText; //ko
            }
            else
            {
                tempCharacter.text = oneLineArray[index++]; //en                
            }
            tempCharacter.text = tempCharacter.text.Replace("\\n", "\n");
            GlobalTextSceneList.Add(tempCharacter);
        }
    }

    public static void MakeExplorePointItemList(ref List<ExplorePointItem> ExplorePointBaseItemList)
    {
        // Fills the list the caller passes in and returns at once if that list already has
        // entries, so the caller must clear it to force a reload.
        if (ExplorePointBaseItemList.Count > 0)
            return;
        TextAsset tempTextData = LoadAB.Instance.GetBundleAssetTextAsset("DungeonClearReward");

        string[] linesOfCsv = tempTextData.text.Split('\n');
        //첫라인 무시
        for (int i = 1; i < linesOfCsv.Length - 1; i++)
        {
            string[] oneLineArray = linesOfCsv[i].Split('|');
            int index = 0;
            if (oneLineArray[index].Equals(string.Empty) || oneLineArray[index].Equals("\r"))
                break;

            if (oneLineArray[index].Equals("empty"))
                continue;

            ExplorePointItem tempRuntext = new ExplorePointItem();

            // Each row carries five numeric columns: area, clear count, then the reward's type,
            // item idx and count.
            tempRuntext.areaIdx = System.Convert.ToInt32(oneLineArray[index++]);
            tempRuntext.clearCnt = System.Convert.ToInt32(oneLineArray[index++]);
            int type = System.Convert.ToInt32(oneLineArray[index++]); //종류
            int idx = System.Convert.ToInt32(oneLineArray[index++]); //아이템 IDX
            int cnt = System.Convert.ToInt32(oneLineArray[index++]); //개수
            
            // The arguments go in type, idx, cnt order, which here matches the column order;
            // MakeCollectSheetInfo reads its reward columns in reverse and reorders them for the
            // same call.
            tempRuntext.rewarditem.SetCommmonItem(type, idx, cnt);
            ExplorePointBaseItemList.Add(tempRuntext);
        }
    }

    
    public static void MakeDayQuestBaseList(ref List<DayQuestBase> DayQuestBaseList)
    {
        // Requires GlobalTextList to be filled first: every row's explain id needs a matching idx
        // there, or the lookup below finds nothing to read text from.
        if (DayQuestBaseList.Count > 0)
            return;
        TextAsset tempTextData = LoadAB.Instance.GetBundleAssetTextAsset("DayQuestBase");

        string[] linesOfCsv = tempTextData.text.Split('\n');
        //첫라인 무시
        for (int i = 1; i < linesOfCsv.Length - 1; i++)
        {
            string[] oneLineArray = linesOfCsv[i].Split('|');
            int index = 0;
            if (oneLineArray[index].Equals(string.Empty) || oneLineArray[index].Equals("\r"))
                break;

            if (oneLineArray[index].Equals("empty"))
                continue;

            DayQuestBase tempRuntext = new DayQuestBase();

            tempRuntext.BaseName = oneLineArray[index++]; //BaseName
            int type_idx = System.Convert.ToInt32(oneLineArray[index++]);
            // The cast to QuestType does no range check, so a number outside the enum's named
            // values is stored as is.
            tempRuntext.quest_type = (QuestType)type_idx;
            tempRuntext.MoveScene = oneLineArray[index++]; //이동할 씬
            // The sheet's explain column is read only to move past it; two lines below it is
            // replaced by the localized text.
            tempRuntext.Explain = oneLineArray[index++]; //QuestExplain
            int globla_text_idx= System.Convert.ToInt32(oneLineArray[index++]);
            tempRuntext.Explain = GlobalTextList.Find(obj => obj.idx == globla_text_idx).text;
            DayQuestBaseList.Add(tempRuntext);
        }
    }

    public static void MakeExploreRunText(ref List<ExploreRunTextData> ExploreRunTextDataList)
    {
        if(ExploreRunTextDataList.Count > 0)
            return;
        TextAsset tempTextData = LoadAB.Instance.GetBundleAssetTextAsset("ExploreRunText");
        
        string[] linesOfCsv = tempTextData.text.Split('\n');
        //첫라인 무시
        for (int i = 1; i < linesOfCsv.Length - 1; i++)
        {
            string[] oneLineArray = linesOfCsv[i].Split('|');
            int index = 0;
            if (oneLineArray[index].Equals(string.Empty) || oneLineArray[index].Equals("\r"))
                break;

            if (oneLineArray[index].Equals("empty"))
                continue;

            ExploreRunTextData tempRuntext = new ExploreRunTextData();

            // The first two columns are skipped without being read; they must still exist so the
            // later columns line up.
            index++; //AreaIDX
            index++; //작품
            tempRuntext.text = oneLineArray[index++]; //텍스트 
            // The appearance type is cast straight from the number with no range check.
            tempRuntext.type = (ExploreRunTextType)System.Convert.ToInt32(oneLineArray[index++]); //등장기준타입
            tempRuntext.char_idx = System.Convert.ToInt32(oneLineArray[index++]);
            int globla_text_idx= System.Convert.ToInt32(oneLineArray[index++]);
            // Replaces the sheet text with the localized entry, so the sheet's text column only
            // keeps the column positions aligned.
            tempRuntext.text = GlobalTextList.Find(obj => obj.idx == globla_text_idx).text;

            ExploreRunTextDataList.Add(tempRuntext);
        }
    }


    public static void MakeAgreeMentFile(ref List<AgreeMentFile> AgreeMentFileList)
    {
        // Unlike the table loaders, this always rebuilds: an existing list is cleared and refilled
        // with exactly two entries.
        if(AgreeMentFileList.Count > 0)
            AgreeMentFileList.Clear();

        String path = null;
        // The language comes from the device through DeviceUtil, not from a parameter, so it is
        // chosen separately from the code passed to the global text loaders.
        String langCode = DeviceUtil.GetLanguage();
        
        if (langCode.Equals("ja"))
            path = "Data/ArgeeMentFile_ja";
        else if (langCode.Equals("ko"))
            path = "Data/ArgeeMentFile_kr";
        else
            path = "Data/ArgeeMentFile_en";
        TextAsset tempTextData = Resources.Load(path) as TextAsset;
        // The whole file is split on '|' alone, so line breaks stay inside the fields. Fields 1
        // and 2 make the first entry and fields 4 and 5 the second; fields 0 and 3 are not used.
        // The file needs at least six fields, or the indexing throws IndexOutOfRangeException.
        string[] tempLines = tempTextData.text.Split('|');
        AgreeMentFile tempAgreeMentFile = new AgreeMentFile();
        tempAgreeMentFile.termVer = tempLines[1];
        tempAgreeMentFile.termText = tempLines[2];
        AgreeMentFileList.Add(tempAgreeMentFile);

        AgreeMentFile tempAgreeMentFile_2 = new AgreeMentFile();
        tempAgreeMentFile_2.termVer = tempLines[4];
        tempAgreeMentFile_2.termText = tempLines[5];
        AgreeMentFileList.Add(tempAgreeMentFile_2);
    }
    
    public static void MakeGlobalSkillInfoText(ref List<GlobalSkillinfo> GlobalSkillInfoList)
    {
        // The asset is fetched before the list is cleared, and the list is always rebuilt rather
        // than kept from an earlier call.
        TextAsset tempTextData = LoadAB.Instance.GetBundleAssetTextAsset("Global_Effect");

        if (GlobalSkillInfoList.Count > 0)
            GlobalSkillInfoList.Clear();
        string[] linesOfCsv = tempTextData.text.Split('\n');
        //첫라인 무시

        for (int i = 1; i < linesOfCsv.Length - 1; i++)
        {
            string[] oneLineArray = linesOfCsv[i].Split('|');
            int index = 0;
            if (oneLineArray[index].Equals(string.Empty) || oneLineArray[index].Equals("\r"))
                break;

            if (oneLineArray[index].Equals("empty"))
                continue;

            GlobalSkillinfo global_info_text = new GlobalSkillinfo();
            // Columns are name, idx, the sheet explain, then the id of the localized text that
            // replaces the explain; MakeCharInfo later reads that explain as a character's ability
            // name.
            global_info_text.name = oneLineArray[index++]; //이름
            global_info_text.idx = System.Convert.ToInt32(oneLineArray[index++]);
            global_info_text.explain = oneLineArray[index++]; //설명
            int globla_text_idx= System.Convert.ToInt32(oneLineArray[index++]);
            global_info_text.explain = GlobalTextList.Find(obj => obj.idx == globla_text_idx).text;
            GlobalSkillInfoList.Add(global_info_text);
        }
    }

    public static void MakeComboSkillInfo()
    {
        if (ComboinfoList.Count > 0)
            return;
        TextAsset tempTextData = LoadAB.Instance.GetBundleAssetTextAsset("ComboSkillSheet");

        // MakeComboTerm runs before any row is parsed because each skill looks up its term by id
        // and copies the term's group_idx; it returns at once if the terms are already loaded.
        MakeComboTerm();

        // This sheet has two header rows to skip, not the one that most other sheets have.
        string[] linesOfCsv = tempTextData.text.Split('\n');
        //첫 두 라인 무시
        for (int i = 2; i < linesOfCsv.Length - 1; i++)
        {
            string[] oneLineArray = linesOfCsv[i].Split('|');
            int index = 0;
            if (oneLineArray[index].Equals(string.Empty) || oneLineArray[index].Equals("\r"))
                break;

            if (oneLineArray[index].Equals("empty"))
                continue;
            ComboSkillElement temp = new ComboSkillElement();
            temp.name = oneLineArray[index++];
            temp.unique_idx = System.Convert.ToInt32(oneLineArray[index++]);
            int term_idx = System.Convert.ToInt32(oneLineArray[index++]);
            // A term id with no matching entry leaves term null, and reading term.group_idx below
            // then throws, so every term id in the skill sheet needs a row in the term sheet.
            temp.term = ComboTermList.Find(obj => obj.unique_idx == term_idx);
            temp.effType = (ComboEffType)System.Convert.ToInt32(oneLineArray[index++]);
            // Convert.ToSingle parses with the current culture's number format, so the decimal
            // separator in the sheet has to match it.
            temp.adjustValue = System.Convert.ToSingle(oneLineArray[index++]);
            temp.explain = oneLineArray[index++];
          
            temp.comboSpriteName = oneLineArray[index++];
            temp.Battle_explain = oneLineArray[index++];
            temp.group_idx = temp.term.group_idx;

            // Three localized ids follow in the order name, explain, battle explain, and each
            // replaces the value read from the sheet above.
            int globla_text_idx = System.Convert.ToInt32(oneLineArray[index++]);
            temp.name = GlobalTextList.Find(obj => obj.idx == globla_text_idx).text;

            globla_text_idx = System.Convert.ToInt32(oneLineArray[index++]);
            temp.explain = GlobalTextList.Find(obj => obj.idx == globla_text_idx).text;

            globla_text_idx = System.Convert.ToInt32(oneLineArray[index++]);
            temp.Battle_explain = GlobalTextList.Find(obj => obj.idx == globla_text_idx).text;


            ComboinfoList.Add(temp);
        }
        // The comparer swaps x and y, so the order is descending: unique_idx values 3, 1, 2 end up
        // as 3, 2, 1. List.Sort is not stable, so rows that share a unique_idx may change their
        // relative order.
        ComboinfoList.Sort((x, y) => y.unique_idx.CompareTo(x.unique_idx));
    }

    public static void MakeComboTerm()
    {
        if (ComboTermList.Count > 0)
            return;

        TextAsset tempTextData = LoadAB.Instance.GetBundleAssetTextAsset("ComboSkillTerm");

        string[] linesOfCsv = tempTextData.text.Split('\n');
        //첫 두 라인 무시
        for (int i = 2; i < linesOfCsv.Length - 1; i++)
        {
            string[] oneLineArray = linesOfCsv[i].Split('|');
            int index = 0;
            if (oneLineArray[index].Equals(string.Empty) || oneLineArray[index].Equals("\r"))
                break;

            if (oneLineArray[index].Equals("empty"))
                continue;
            ComboTermElement termTemp = new ComboTermElement();
            // Every term has exactly four condition slots of three columns each, so a row needs 3
            // + 4 × 3 = 15 columns.
            termTemp.ByTypes = new ComboTermByTypes[4];
            termTemp.unique_idx = System.Convert.ToInt32(oneLineArray[index++]);
            termTemp.group_idx = System.Convert.ToInt32(oneLineArray[index++]);
            termTemp.Target_WepCnt = System.Convert.ToInt32(oneLineArray[index++]);
            for (int j = 0; j < termTemp.ByTypes.Length; j++)
            {
                termTemp.ByTypes[j] = new ComboTermByTypes();
                // The enum casts are not range-checked, and compareValue is parsed with
                // Convert.ToSingle under the current culture's number format.
                termTemp.ByTypes[j].comboTerm = (ComboTerm)System.Convert.ToInt32(oneLineArray[index++]);
                termTemp.ByTypes[j].vaueType = (ComboTermValueType)System.Convert.ToInt32(oneLineArray[index++]);
                termTemp.ByTypes[j].compareValue = System.Convert.ToSingle(oneLineArray[index++]);
            }
            ComboTermList.Add(termTemp);
        }
    }

    public static void MakeMonsterInfo()
    {
        if (MonsterBasicList.Count > 0)
            return;
        TextAsset tempTextData = LoadAB.Instance.GetBundleAssetTextAsset("MonsterSheet");


        string[] linesOfCsv = tempTextData.text.Split('\n');
        //첫라인 무시
        for (int i = 1; i < linesOfCsv.Length - 1; i++)
        {
            string[] oneLineArray = linesOfCsv[i].Split('|');
            int index = 0;
            if (oneLineArray[index].Equals(string.Empty) || oneLineArray[index].Equals("\r"))
                break;

            if (oneLineArray[index].Equals("empty"))
                continue;

            MonsterData tempMonster = new MonsterData();
            // The sheet name is only a placeholder; the localized name at the end of the row
            // replaces it.
            tempMonster.name = oneLineArray[index++]; ; //이름
            tempMonster.monType = (MonsterType)System.Convert.ToInt32(oneLineArray[index++]);
            tempMonster.unique_idx = System.Convert.ToInt32(oneLineArray[index++]);
            tempMonster.Run_Out_RemainTime = System.Convert.ToInt32(oneLineArray[index++]);
            tempMonster.base_prefabs = oneLineArray[index++];
            tempMonster.battleReady_prefabs = oneLineArray[index++];
            // WeaknessCnt is taken from the sheet, not counted from the slots below, so it may not
            // equal the number of types added.
            tempMonster.WeaknessCnt = System.Convert.ToInt32(oneLineArray[index++]);
            
            // Exactly three weakness slots are read, and a 0 slot is skipped: slots 2|0|5 give a
            // list of two weapon types, 2 and 5, in that order.
            for (int j = 0; j < 3; j++)
            {
                int wType = System.Convert.ToInt32(oneLineArray[index++]);
                if (wType == 0)
                    continue;

                WeaponType weponType = (WeaponType)wType;
                tempMonster.WeaknessWeaponTypeList.Add(weponType);
            }

            tempMonster.DefendCnt = System.Convert.ToInt32(oneLineArray[index++]);
            // Three defend slots follow with the same rule: 0 adds nothing, and any other value is
            // cast to WeaponType and appended.
            for (int j = 0; j < 3; j++)
            {
                int wType = System.Convert.ToInt32(oneLineArray[index++]);
                if (wType == 0)
                    continue;

                WeaponType weponType = (WeaponType)wType;
                tempMonster.DefendWeaponTypeList.Add(weponType);
            }
            // One column between the defend slots and the localized name id is skipped.
            index++;

            int globla_text_idx = System.Convert.ToInt32(oneLineArray[index++]);
            tempMonster.name = GlobalTextList.Find(obj => obj.idx == globla_text_idx).text;

            MonsterBasicList.Add(tempMonster);
        }
    }

    public static void MakeCharInfo()
    {
        if (charinfoBasicList.Count > 0)
            return;

        TextAsset tempTextData = LoadAB.Instance.GetBundleAssetTextAsset("CharacterSheet");
        // The skill info texts are rebuilt into a local list on every load of this sheet; the
        // entry whose idx equals a character's avantage_idx supplies its avantage_name.
        List<GlobalSkillinfo> avan_name_list = new List<GlobalSkillinfo>();
        MakeGlobalSkillInfoText(ref avan_name_list);
        string[] linesOfCsv = tempTextData.text.Split('\n');
        //첫라인 무시
        for (int i = 1; i < linesOfCsv.Length - 1; i++)
        {
            string[] oneLineArray = linesOfCsv[i].Split('|');
            int index = 0;
            // A blank row ends the parse, so characters listed after a blank line are not loaded.
            if (oneLineArray[index].Equals(string.Empty) || oneLineArray[index].Equals("\r"))
                break;

            if (oneLineArray[index].Equals("empty"))
                continue;
                       
            CharacterInfoSheet tempObj = new CharacterInfoSheet();
            tempObj.Name = oneLineArray[index++];
            tempObj.index = System.Convert.ToInt32(oneLineArray[index++]);
            tempObj.avantage_idx = System.Convert.ToInt32(oneLineArray[index++]);
            tempObj.bundleName = oneLineArray[index++];
            tempObj.prefabs_3d = oneLineArray[index++];
            tempObj.prefabs_2d = oneLineArray[index++];
            tempObj.Icon_Bundle_Name = oneLineArray[index++];
            tempObj.Icon_Bundle_SpriteName = oneLineArray[index++];
            tempObj.sel_msg = oneLineArray[index++];
            tempObj.sel_char = oneLineArray[index++]; //캐릭터선택인트로
            tempObj.sel_bg = oneLineArray[index++]; //배경
            tempObj.explore_basic_face = oneLineArray[index++];
            tempObj.explore_battle_face = oneLineArray[index++];
            tempObj.SkillEffBundleName = oneLineArray[index++];
            // sell_price and the cast sell_type are read straight from the sheet; the cast does no
            // range check.
            tempObj.sell_price = System.Convert.ToInt32(oneLineArray[index++]); //샵 반환가격
            tempObj.sell_type = (SellType)System.Convert.ToInt32(oneLineArray[index++]); //반환타입
            tempObj.MainSay = oneLineArray[index++]; //개인 대사
            tempObj.explain = oneLineArray[index++]; //개인 설명
            
            tempObj.CharAvantageExplain = oneLineArray[index++]; //고유의 어빌리티 설명
            tempObj.char2DAniFace = oneLineArray[index++];
            tempObj.ableLevel = System.Convert.ToInt32(oneLineArray[index++]); //레벨 조건
            
            // Uses the skill info explain, which MakeGlobalSkillInfoText has already replaced with
            // localized text. An avantage_idx with no skill info entry makes Find return null, and
            // reading explain from that throws.
            tempObj.avantage_name = avan_name_list.Find(obj => obj.idx == tempObj.avantage_idx).explain;
            tempObj.explain = tempObj.explain.Replace("\\n", "\n");
                        
            // After the 21 sheet columns come four localized ids in the order MainSay, explain,
            // CharAvantageExplain, Name, and each replaces the value read from the sheet.
            int globla_text_idx = System.Convert.ToInt32(oneLineArray[index++]);
            tempObj.MainSay = GlobalTextList.Find(obj => obj.idx == globla_text_idx).text;

            globla_text_idx = System.Convert.ToInt32(oneLineArray[index++]);
            tempObj.explain = GlobalTextList.Find(obj => obj.idx == globla_text_idx).text;
            tempObj.explain = tempObj.explain.Replace("\\n", "\n");

            globla_text_idx = System.Convert.ToInt32(oneLineArray[index++]);
            tempObj.CharAvantageExplain = GlobalTextList.Find(obj => obj.idx == globla_text_idx).text;
            
            globla_text_idx = System.Convert.ToInt32(oneLineArray[index++]);
            tempObj.Name = GlobalTextList.Find(obj => obj.idx == globla_text_idx).text;
            
            charinfoBasicList.Add(tempObj);
        }
    }
    public static void MakeItemSheetInfo()
    {
        if (ItemSheetList.Count > 0)
            return;

        TextAsset tempTextData = LoadAB.Instance.GetBundleAssetTextAsset("ItemSheet");

        // This sheet has two header rows to skip.
        string[] linesOfCsv = tempTextData.text.Split('\n');
        //첫 두 라인 무시
        for (int i = 2; i < linesOfCsv.Length - 1; i++)
        {
            string[] oneLineArray = linesOfCsv[i].Split('|');
            int index = 0;
            if (oneLineArray[index].Equals(string.Empty) || oneLineArray[index].Equals("\r"))
                break;

            if (oneLineArray[index].Equals("empty"))
                continue;
            ItemSheet itemTemp = new ItemSheet();
            itemTemp.Name = oneLineArray[index++];

            itemTemp.Idx = System.Convert.ToInt32(oneLineArray[index++]);
            itemTemp.parent_Idx = System.Convert.ToInt32(oneLineArray[index++]);
            itemTemp.Explain = oneLineArray[index++];
            int isShop = System.Convert.ToInt32(oneLineArray[index++]);
            // Any positive value turns the flag on; 0 and negative values leave it off.
            // isShowHaveCount below follows the same rule.
            itemTemp.isShopSell = isShop > 0 ? true : false;
            itemTemp.UnitCount = System.Convert.ToInt32(oneLineArray[index++]);
            int temp_int = System.Convert.ToInt32(oneLineArray[index++]);
            itemTemp.isShowHaveCount = temp_int > 0 ? true : false;
            itemTemp.PaidRHCount = System.Convert.ToInt32(oneLineArray[index++]);
            itemTemp.BundleName = oneLineArray[index++];
            itemTemp.Prefabs = oneLineArray[index++];
            itemTemp.SpriteName = oneLineArray[index++];
            itemTemp.GBType = oneLineArray[index++];
            itemTemp.EffectPrefabs = oneLineArray[index++];
                       
            // The name id column is always read, but the row's sheet Name decides whether
            // localization is applied.
            int globla_text_idx = System.Convert.ToInt32(oneLineArray[index++]);
            // Rows whose sheet name is "0" keep Name "0" and their sheet Explain, and for those
            // rows the explain id column after the name id is never read.
            if (!itemTemp.Name.Equals("0"))
            {
                GlobalTextData temp = GlobalTextList.Find(obj => obj.idx == globla_text_idx);
                if (temp == null)
                {
                    // Logs the id that has no GlobalTextList entry, which shows which sheet value
                    // to check when the name lookup finds nothing.
                    Debug.Log("error: " + globla_text_idx);
                }
                itemTemp.Name = temp.text;

                globla_text_idx = System.Convert.ToInt32(oneLineArray[index++]);
                itemTemp.Explain = GlobalTextList.Find(obj => obj.idx == globla_text_idx).text;
            }
            ItemSheetList.Add(itemTemp);
        }
    }

    public static void MakeCollectSheetInfo()
    {
        if (CollectSheetDataList.Count > 0)
            return;

        TextAsset tempTextData = LoadAB.Instance.GetBundleAssetTextAsset("CollectionListForData");

        string[] linesOfCsv = tempTextData.text.Split('\n');
        //첫라인 무시
        for (int i = 1; i < linesOfCsv.Length - 1; i++)
        {
            string[] oneLineArray = linesOfCsv[i].Split('|');
            int index = 0;
            if (oneLineArray[index].Equals(string.Empty) || oneLineArray[index].Equals("\r"))
                break;

            if (oneLineArray[index].Equals("empty"))
                continue;
            CollectionSheetData tempSheetData = new CollectionSheetData();
            tempSheetData.TitleName = oneLineArray[index++];
            tempSheetData.ui_id = System.Convert.ToInt32(oneLineArray[index++]);
            tempSheetData.unique_idx = System.Convert.ToInt32(oneLineArray[index++]);
            tempSheetData.total = System.Convert.ToInt32(oneLineArray[index++]);
            
            // Only the exact string "A_Type" selects AType; any other value, including one with
            // different letter case, gives BType.
            string anchor = oneLineArray[index++];
            if (anchor.Equals("A_Type"))
                tempSheetData.Anchor_Type = CollectAnchorType.AType;
            else
                tempSheetData.Anchor_Type = CollectAnchorType.BType;

            // Seven weapon slots of four columns each are always read, so 28 columns are used even
            // when slots are empty. A slot with weapon idx 0 still has its columns read but adds
            // nothing to WepList, which keeps the columns after it aligned.
            for (int i2 = 0; i2 < 7; i2++)
            {
                CollectWeapon temp_collect_weapon = new CollectWeapon();

                int w_idx = System.Convert.ToInt32(oneLineArray[index++]);
                float Zpos = System.Convert.ToSingle(oneLineArray[index++]);
                int isKira = System.Convert.ToInt32(oneLineArray[index++]);
                int isMax = System.Convert.ToInt32(oneLineArray[index++]);

                bool IsKira = (isKira > 0) ? true : false;
                bool IsMax = (isMax > 0) ? true : false;
                if (w_idx != 0)
                {
                    // WeaponManager.Instance turns the idx into weapon info, so this sheet depends
                    // on the weapon data that manager provides.
                    temp_collect_weapon.wepInfo = WeaponManager.Instance.getWeaponInfo(w_idx);
                    temp_collect_weapon.Zpos = Zpos;
                    temp_collect_weapon.isTermKira = IsKira;
                    temp_collect_weapon.isTermMaxLevel = IsMax;

                    tempSheetData.WepList.Add(temp_collect_weapon);
                }
            }
           
            tempSheetData.Icon_SprName = oneLineArray[index++];
                        
            // Two reward slots are always added, even ones with zero values. Their columns come as
            // count, idx, type and are passed as type, idx, cnt: columns 3|101|1 become
            // SetCommmonItem(1, 101, 3).
            for (int i3 = 0; i3 < 2; i3++)
            {
                int cnt = System.Convert.ToInt32(oneLineArray[index++]);
                int idx = System.Convert.ToInt32(oneLineArray[index++]);
                int type = System.Convert.ToInt32(oneLineArray[index++]);
                CommmonItem temp_reward = new CommmonItem();
                temp_reward.SetCommmonItem(type, idx, cnt);
                tempSheetData.RewardList.Add(temp_reward);
            }
            // One column between the rewards and the explain text is skipped.
            index++;

            string explain = oneLineArray[index++];
            tempSheetData.Explain = explain.Replace("\\n", "\n");
            tempSheetData.CollectionScenario_Idx = System.Convert.ToInt32(oneLineArray[index++]);

            // The row ends with the localized title id and then the explain id, and both replace
            // the sheet values; the new explain is converted again because the converted sheet
            // text was discarded.
            int globla_text_idx = System.Convert.ToInt32(oneLineArray[index++]);
            tempSheetData.TitleName = GlobalTextList.Find(obj => obj.idx == globla_text_idx).text;
            globla_text_idx = System.Convert.ToInt32(oneLineArray[index++]);
            tempSheetData.Explain = GlobalTextList.Find(obj => obj.idx == globla_text_idx).text;
            tempSheetData.Explain = tempSheetData.Explain.Replace("\\n", "\n");

            CollectSheetDataList.Add(tempSheetData);
        }
    }

    public static void MakeMainScenarioList()
    {
        // This loader has no guard and does not clear the list, so every call appends all rows to
        // ScenarioMainList again.
        TextAsset tempTextData = LoadAB.Instance.GetBundleAssetTextAsset("ScenarioMain");
        string[] linesOfCsv = tempTextData.text.Split('\n');
        //첫라인 무시
        for (int i = 1; i < linesOfCsv.Length - 1; i++)
        {
            string[] oneLineArray = linesOfCsv[i].Split('|');
            int index = 0;
            if (oneLineArray[index].Equals(string.Empty) || oneLineArray[index].Equals("\r"))
                break;

            if (oneLineArray[index].Equals("empty"))
                continue;

            ScenarioMain tempScenario = new ScenarioMain();
            tempScenario.Title = oneLineArray[index++];
            tempScenario.SubTitle = oneLineArray[index++];
            tempScenario.ChapterNum = oneLineArray[index++];
            tempScenario.sortOrder = System.Convert.ToInt32(oneLineArray[index++]);
            tempScenario.unique_idx = System.Convert.ToInt32(oneLineArray[index++]);
            tempScenario.bundleAssetName = oneLineArray[index++];
            tempScenario.spriteName = oneLineArray[index++];
            tempScenario.runtype = (ScenearioRunType)System.Convert.ToInt32(oneLineArray[index++]);
            // The script name column is skipped, and isShowChapter is kept as the raw int, not
            // converted to a flag.
            index++; //스크립트 이름
            tempScenario.isShowChapter = System.Convert.ToInt32(oneLineArray[index++]);
            ScenarioMainList.Add(tempScenario);
        }
    }
    public static void MakeCollectionScenarioList()
    {
        // Picks the bundle asset by device language: "ja" and "ko" have their own assets, and
        // every other language uses the _en asset.
        String langCode = DeviceUtil.GetLanguage();
        String path = null;
        if (langCode.Equals("ja"))
            path = "collecttionScenarioMain_ja";
        else if (langCode.Equals("ko"))
            path = "collecttionScenarioMain_kr";
        else
            path = "collecttionScenarioMain_en";

        TextAsset tempTextData = LoadAB.Instance.GetBundleAssetTextAsset(path);
       
        string[] linesOfCsv = tempTextData.text.Split('\n');
        //첫라인 무시
        for (int i = 1; i < linesOfCsv.Length - 1; i++)
        {
            string[] oneLineArray = linesOfCsv[i].Split('|');
            int index = 0;
            if (oneLineArray[index].Equals(string.Empty) || oneLineArray[index].Equals("\r"))
                break;

            if (oneLineArray[index].Equals("empty"))
                continue;

            // Same column layout as the main scenario sheet, and the entries go into the same
            // ScenarioMainList, so GetPrologueIndex searches both sets.
            ScenarioMain tempScenario = new ScenarioMain();
            tempScenario.Title = oneLineArray[index++];
            tempScenario.SubTitle = oneLineArray[index++];
            tempScenario.ChapterNum = oneLineArray[index++];
            tempScenario.sortOrder = System.Convert.ToInt32(oneLineArray[index++]);
            tempScenario.unique_idx = System.Convert.ToInt32(oneLineArray[index++]);
            tempScenario.bundleAssetName = oneLineArray[index++];
            tempScenario.spriteName = oneLineArray[index++];
            tempScenario.runtype = (ScenearioRunType)System.Convert.ToInt32(oneLineArray[index++]);
            index++; //스크립트 이름
            tempScenario.isShowChapter = System.Convert.ToInt32(oneLineArray[index++]);
            ScenarioMainList.Add(tempScenario);
        }
    }
    public static int GetPrologueIndex()
    {
        // Returns the unique_idx of the first Prologue entry in list order. Find returns null when
        // no Prologue entry exists, and the property read on that throws, so a scenario list
        // holding one must be loaded first.
        return ScenarioMainList.Find(obj => obj.runtype == ScenearioRunType.Prologue).unique_idx;
    }
    public static void MakeSpiriteInfo()
    {
        if (SpiriteInfoList.Count > 0)
            return;
        TextAsset tempTextData = LoadAB.Instance.GetBundleAssetTextAsset("Spirit");
        
        string[] linesOfCsv = tempTextData.text.Split('\n');
        //첫라인 무시
        for (int i = 1; i < linesOfCsv.Length - 1; i++)
        {
            string[] oneLineArray = linesOfCsv[i].Split('|');
            int index = 0;
            if (oneLineArray[index].Equals(string.Empty) || oneLineArray[index].Equals("\r"))
                break;

            if (oneLineArray[index].Equals("empty"))
                continue;
            SpiriteInfo tempSpirite = new SpiriteInfo();
            tempSpirite.name = oneLineArray[index++]; //이름
            tempSpirite.unique_idx = System.Convert.ToInt32(oneLineArray[index++]);
            tempSpirite.FireSkill_idx = System.Convert.ToInt32(oneLineArray[index++]);
            tempSpirite.SunderSkill_idx = System.Convert.ToInt32(oneLineArray[index++]);
            tempSpirite.WindSkill_idx = System.Convert.ToInt32(oneLineArray[index++]);
            tempSpirite.assetBundleName = oneLineArray[index++];
            tempSpirite.FireSprite = oneLineArray[index++];
            tempSpirite.SunderSprite = oneLineArray[index++];
            tempSpirite.WindSprite = oneLineArray[index++];
            // One column before the localized name id is skipped.
            index++;
                       
            int globla_text_idx = System.Convert.ToInt32(oneLineArray[index++]);
            tempSpirite.name = GlobalTextList.Find(obj => obj.idx == globla_text_idx).text;
            SpiriteInfoList.Add(tempSpirite);
        }

    }
    
    /// <summary>
    /// Keeps only rows whose character index equals char_idx, unless isAll is true. It appends to
    /// the caller's list with no clear or guard, so repeated calls add the same rows again.
    /// </summary>
    public static void LoadSayAndSndData(ref List<SayAndSndData> SayAndSndDataList, int char_idx, bool isAll)
    {
        TextAsset tempTextData = LoadAB.Instance.GetBundleAssetTextAsset("charSayAndSnd");
        string[] linesOfCsv = tempTextData.text.Split('\n');
        //첫라인 무시
        for (int i = 1; i < linesOfCsv.Length - 1; i++)
        {
            string[] OneLineArray = linesOfCsv[i].Split('|');
            int index = 0;
            // This parser has no "empty" placeholder check; only an empty or "\r" first field is
            // tested, and that ends the parse.
            if (OneLineArray[index].Equals(string.Empty) || OneLineArray[index].Equals("\r"))
                break;                        
            // Column 0 is never read; the remaining columns are read in fixed order from 1 to 6.
            index++;
            int useAssetbundle =  System.Convert.ToInt32(OneLineArray[index]);
            index++;

            SayAndSndTextGroup groupIdx = (SayAndSndTextGroup)System.Convert.ToInt32(OneLineArray[index]);
            index++;

            // Columns 1 to 3 of every row are parsed as numbers before the filter runs, so rows
            // that are filtered out must also hold numeric values there.
            int char_idx_temp = System.Convert.ToInt32(OneLineArray[index]);
            index++;
            
            string sound_id = OneLineArray[index];
            index++;

            string msg = OneLineArray[index];
            index++;
            
            if (char_idx == char_idx_temp || isAll)
            {
                SayAndSndData tempData = new SayAndSndData();
                tempData.useAssetbundle = useAssetbundle;
                tempData.GroupIdx = groupIdx;
                tempData.char_idx = char_idx_temp;
                tempData.sound_id = sound_id;
                tempData.msg = msg;

                tempData.msg = tempData.msg.Replace("\\n", "\n");

                // After the msg step, index already points at column 6, the localized message id;
                // its text replaces the sheet message.
                int globla_text_idx = System.Convert.ToInt32(OneLineArray[index++]);
                tempData.msg = GlobalTextList.Find(obj => obj.idx == globla_text_idx).text;
                

                tempData.msg = tempData.msg.Replace("\\n", "\n");

                SayAndSndDataList.Add(tempData);
            }
        }
    }

    public static void MakeGreatBattleWepNameInfo()
    {
        if (GreatBattleWepNameList.Count > 0)
            return;
        TextAsset tempTextData = LoadAB.Instance.GetBundleAssetTextAsset("GB_WepName");
        // This sheet has two header rows to skip.
        string[] linesOfCsv = tempTextData.text.Split('\n');
        //첫 두 라인 무시
        for (int i = 2; i < linesOfCsv.Length - 1; i++)
        {
            string[] oneLineArray = linesOfCsv[i].Split('|');
            int index = 0;
            if (oneLineArray[index].Equals(string.Empty) || oneLineArray[index].Equals("\r"))
                break;

            if (oneLineArray[index].Equals("empty"))
                continue;
            GreatBattleWepNameInfo tempName = new GreatBattleWepNameInfo();
            tempName.name = oneLineArray[index++]; //이름
            tempName.index = System.Convert.ToInt32(oneLineArray[index++]);
            tempName.percent = System.Convert.ToDouble(oneLineArray[index++]);

            int globla_text_idx = System.Convert.ToInt32(oneLineArray[index++]);
            tempName.name = GlobalTextList.Find(obj => obj.idx == globla_text_idx).text;
            
            GreatBattleWepNameList.Add(tempName);
        }
    }

    public static void MakeGreatBattleWepInfo()
    {
        if (GreatBattleWepList.Count > 0)
            return;
        TextAsset tempTextData = LoadAB.Instance.GetBundleAssetTextAsset("GB_WepSheet");
        string[] linesOfCsv = tempTextData.text.Split('\n');
        //첫라인 무시
        for (int i = 1; i < linesOfCsv.Length - 1; i++)
        {
            string[] oneLineArray = linesOfCsv[i].Split('|');
            int index = 0;
            if (oneLineArray[index].Equals(string.Empty) || oneLineArray[index].Equals("\r"))
                break;

            if (oneLineArray[index].Equals("empty"))
                continue;
            GreatBattleWepInfo tempInfo = new GreatBattleWepInfo();
            // Rows hold index, type and status, then bundle, asset and sprite names; no localized
            // text id is read from this sheet.
            tempInfo.index = System.Convert.ToInt32(oneLineArray[index++]);
            tempInfo.type = System.Convert.ToInt32(oneLineArray[index++]);
            tempInfo.status = System.Convert.ToInt32(oneLineArray[index++]);
            tempInfo.bundleName = oneLineArray[index++];
            tempInfo.assetName = oneLineArray[index++];
            tempInfo.spriteName = oneLineArray[index++];
            GreatBattleWepList.Add(tempInfo);
        }
    }

    public static GreatBattleWepInfo GetGBWepInfo(int type, int status)
    {
        int statusIndex = 0;
        // Maps the caller's status 1, 2, 3 to the sheet status values 3000, 2000, 1000, so
        // GetGBWepInfo(4, 1) finds the entry with type 4 and status 3000.
        switch (status)
        {
            case 1: 
                statusIndex = 3000;
                break;
            case 2: 
                statusIndex = 2000;
                break;
            case 3: 
                statusIndex = 1000;
                break;
        }
        // Any other status leaves statusIndex at 0, so the search looks for an entry with status
        // 0. Find returns null when nothing matches, and also when MakeGreatBattleWepInfo has not
        // run yet.
        return GreatBattleWepList.Find(obj=>obj.type == type && obj.status == statusIndex);
    }

    public static void MakeGreatBattleMonsterInfo()
    {
        if (GreatBattleMonList.Count > 0)
            return;
        TextAsset tempTextData = LoadAB.Instance.GetBundleAssetTextAsset("GB_Monster");
        string[] linesOfCsv = tempTextData.text.Split('\n');
        //첫라인 무시
        for (int i = 1; i < linesOfCsv.Length - 1; i++)
        {
            string[] oneLineArray = linesOfCsv[i].Split('|');
            int index = 0;
            if (oneLineArray[index].Equals(string.Empty) || oneLineArray[index].Equals("\r"))
                break;

            if (oneLineArray[index].Equals("empty"))
                continue;
            GreatBattleMonsterInfo tempInfo = new GreatBattleMonsterInfo();
            tempInfo.name = oneLineArray[index++];
            tempInfo.index = System.Convert.ToInt32(oneLineArray[index++]);
            tempInfo.base_prefabs = oneLineArray[index++];
            // Columns are name, index and prefab, then the localized name id whose text replaces
            // the sheet name.
            int globla_text_idx = System.Convert.ToInt32(oneLineArray[index++]);
            tempInfo.name = GlobalTextList.Find(obj => obj.idx == globla_text_idx).text;
            GreatBattleMonList.Add(tempInfo);
        }
    }    
}
