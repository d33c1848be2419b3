/*
 * Edits weapon slots and monster, character and spirit settings for a test battle, shows them in
 * UI elements found by tag, and lists the combo skills the current slots would unlock. Start must
 * build the DataManager tables and the WeaponManager before LoadWepData and LoadEtcData run,
 * because loaded weapon indices are resolved right away. GetUIElementList must fill UIElementDic
 * before SetUI writes to it. A press on the object named Save reads the labels back into the
 * fields, refreshes the combo list and rewrites both text files. A press on the object named
 * update redraws the combo grid from the current field values. SetComboList picks combos by asking
 * the CheckComboTermBy methods to count qualifying slots, using the spirit type returned by
 * GetCurrentActiveSpirite.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Linq;
using System.IO;

public class TestSimuator : MonoBehaviour
{
	/// <summary>
	/// One entry per weapon slot, filled by LoadWepData and read by SetUI, UpDateData, the save
	/// path and every combo check; each entry's slot plus one names its UI elements.
	/// </summary>
	public List<TestWepSlot> TestWepSlotList = new List<TestWepSlot>();

	/// <summary>
	/// These fields round-trip through etcTestSumuator.txt in the order SaveEtcData writes them,
	/// and they are edited through labels in UIElementDic.
	/// </summary>
	int runBattleCnt;
	int mon_idx;
	int mon_lv;
	int char_idx;
	int spirite_idx;
	bool isUseSoulStone;
	bool isUsepoision;
	public WeaponSlot myWeaponSlot = null;
	/// <summary>
	/// Resolved from the index fields by SetDataBasicInfo; each one is null when no table row
	/// matches its index.
	/// </summary>
	SpiriteInfo spiriteInfo = null;
	CharacterInfoSheet charinfo = null;
	MonsterData monInfo = null;
	InventoryEditManager invenEditer=null;
	UIGrid ComboListGrid;

	/// <summary>
	/// Holds the combos that pass all of their terms for the current slots; SetComboList rebuilds
	/// it and CreateGrid draws one row per entry.
	/// </summary>
	List<ComboSkillElement> AdjustComboList = new List<ComboSkillElement>();
	List<GameObject> ComboBaseList = new List<GameObject>();

	/// <summary>
	/// Both maps are keyed by GameObject name, so two tagged objects with the same name make
	/// Dictionary.Add throw.
	/// </summary>
	Dictionary<string, GameObject> BtnObj = new Dictionary<string, GameObject>();
	Dictionary<string, GameObject> UIElementDic = new Dictionary<string, GameObject>();
	static Action<GameObject> afm = null;

	// Use this for initialization
	void Start ()
	{
		// The data tables must exist before the load methods resolve weapon indices, and the UI
		// elements must be collected before SetUI reads them.
		WeaponManager.Instance.SetWeaponManager();
		DataManager.MakeCharInfo();
		DataManager.MakeComboSkillInfo();
		DataManager.MakeItemSheetInfo();
		DataManager.MakeComboTerm();
		DataManager.MakeMonsterInfo();
		DataManager.MakeSpiriteInfo();
		//	for test
		LoadWepData();
		LoadEtcData();
		SetDataBasicInfo();
		RegistBtn();
		GetUIElementList();

		SetUI ();
	}

	void SetDataBasicInfo()
	{
		// List.Find returns null when no row matches, so an unknown spirit index skips the combo
		// refresh below and leaves AdjustComboList unchanged.
		spiriteInfo = DataManager.SpiriteInfoList.Find((obj) => obj.unique_idx == spirite_idx);
		charinfo = DataManager.charinfoBasicList.Find((obj) => obj.index == char_idx);
		monInfo = DataManager.MonsterBasicList.Find((obj) => obj.unique_idx == mon_idx);
		

		if (spiriteInfo != null )
			SetComboList (GetCurrentActiveSpirite ());
	}

	public void CreateGrid()
	{
		// Only cellHeight is read from this grid; row positions are set by RepositionNow.
		ComboListGrid = GameObject.Find("Combo_UIGrid").GetComponent<UIGrid> ();
		
		GameObject GridGameObject = GameObject.Find("Combo_UIGrid");		
		
		// Old rows are destroyed first, so each call rebuilds the list instead of adding rows
		// below the earlier ones.
		ComboBaseList.ForEach (obj => {
			DestroyObject(obj);
		});
		
		ComboBaseList.Clear ();
		AdjustComboList.ForEach (obj => {
			GameObject go = GridGameObject.AddChildToParentTypeNGUI ("Prefabs/TestSimuator/TestComboList");
			// Prefab children are matched by exact name, and a child with any other name is left
			// as it is.
			Transform[] temptrans = go.GetComponentsInChildren<Transform> ();
			temptrans.ToList ().ForEach (temp => {
				if (temp.name.Equals ("ComboIconSprite")) {
					UISprite tempSprite=temp.GetComponent<UISprite>();
					tempSprite.SpriteChage(obj.comboSpriteName);
				} else if (temp.name.Equals ("ComboNoticeLabel")) {
					UILabel tempLabel=temp.GetComponent<UILabel>();
					tempLabel.text=obj.explain;	
				} else if (temp.name.Equals ("ComboNameLabel")) {
					UILabel tempLabel=temp.GetComponent<UILabel>();
					tempLabel.text=obj.name;	
				}
			});
			
			ComboBaseList.Add (go);			
		});
		RepositionNow ();
	}
	

	
	void RepositionNow()
	{
		// Stacks the rows downward one cellHeight apart and keeps each row's z; with a cellHeight
		// of 40, rows land at y 0, -40 and -80.
		int IncreaceRate = 0;
		
		for (int i=0; i<ComboBaseList.Count; i++) {
			Transform mTrans=ComboBaseList[i].transform;
			float zDepth=mTrans.localPosition.z;
			
			
			mTrans.localPosition = new Vector3 (0, -(ComboListGrid.cellHeight * IncreaceRate), zDepth);
			IncreaceRate++;		
		}
	}

	void RegistBtn()
	{
		BtnObj.Clear ();
		
		// Each object tagged bt_element is routed to BtnRunAction, which picks the action by the
		// object's name.
		List<GameObject> temp = GameObject.FindGameObjectsWithTag ("bt_element").ToList ();
		temp.ForEach (obj => {
			BtnObj.Add (obj.name, obj);
			UIEventListener.Get (obj).onPress+=BtnRunAction;
		});
	}

	void SetUI()
	{
		string ElementName = null;
		foreach (TestWepSlot WepSlot in TestWepSlotList) {
			// Slot 0 fills the elements ending in _1, slot 1 those ending in _2, and so on; a name
			// with no entry in UIElementDic throws KeyNotFoundException.
			ElementName=string.Format("Wep_IDX_Data_{0}",WepSlot.slot+1);
			UIElementDic[ElementName].GetComponent<UILabel>().text=WepSlot.wep_idx.ToString();

			ElementName=string.Format("Wep_LV_Data_{0}",WepSlot.slot+1);
			UIElementDic[ElementName].GetComponent<UILabel>().text=WepSlot.wep_level.ToString();

			ElementName=string.Format("Wep_Legendry_{0}",WepSlot.slot+1);
			UIElementDic[ElementName].GetComponent<UICheckbox>().isChecked=WepSlot.isLegendry;

			ElementName=string.Format("Wep_Muti_Data_{0}",WepSlot.slot+1);
			UIElementDic[ElementName].GetComponent<UILabel>().text=WepSlot.multipleRate.ToString();
		}

		UIElementDic ["Char_Idx_Label"].GetComponent<UILabel> ().text = char_idx.ToString ();
		UIElementDic ["Mon_IDX_LABEL"].GetComponent<UILabel> ().text = mon_idx.ToString ();
		UIElementDic ["Mon_LV_LABEL"].GetComponent<UILabel> ().text = mon_lv.ToString ();
		UIElementDic ["spirite_Idx_Label"].GetComponent<UILabel> ().text = spirite_idx.ToString ();
		UIElementDic ["Soul_item_use"].GetComponent<UICheckbox> ().isChecked = isUseSoulStone;
		UIElementDic ["Potion_item_use"].GetComponent<UICheckbox> ().isChecked = isUsepoision;
		UIElementDic ["battlecnt_Label"].GetComponent<UILabel> ().text = runBattleCnt.ToString ();
		// Ends by redrawing the combo rows from the current AdjustComboList.
		CreateGrid ();
	}

	void UpDateData()
	{
		string ElementName = null;
		string value = null;
		foreach (TestWepSlot WepSlot in TestWepSlotList) {
			ElementName=string.Format("Wep_IDX_Data_{0}",WepSlot.slot+1);
			value=UIElementDic[ElementName].GetComponent<UILabel>().text;
			
			// Convert.ToInt32 throws FormatException on label text that is not a whole number;
			// since Save calls this first, neither file is rewritten then.
			WepSlot.wep_idx=Convert.ToInt32(value);
			// The weapon info is looked up again so the combo checks see the edited index.
			WepSlot.WeaponBasicInfo=WeaponManager.Instance.getWeaponInfo(WepSlot.wep_idx);

			ElementName=string.Format("Wep_LV_Data_{0}",WepSlot.slot+1);
			value=UIElementDic[ElementName].GetComponent<UILabel>().text;

			WepSlot.wep_level=Convert.ToInt32(value);

			ElementName=string.Format("Wep_Legendry_{0}",WepSlot.slot+1);
			WepSlot.isLegendry=UIElementDic[ElementName].GetComponent<UICheckbox>().isChecked;
			
			ElementName=string.Format("Wep_Muti_Data_{0}",WepSlot.slot+1);
			value=UIElementDic[ElementName].GetComponent<UILabel>().text;

			WepSlot.multipleRate=Convert.ToSingle(value);
		}

		value = UIElementDic ["Mon_IDX_LABEL"].GetComponent<UILabel> ().text;
		mon_idx = Convert.ToInt32 (value);

		value = UIElementDic ["Mon_LV_LABEL"].GetComponent<UILabel> ().text;
		mon_lv = Convert.ToInt32 (value);

		value = UIElementDic ["Char_Idx_Label"].GetComponent<UILabel> ().text;
		char_idx = Convert.ToInt32 (value);

		value = UIElementDic ["spirite_Idx_Label"].GetComponent<UILabel> ().text;
		spirite_idx = Convert.ToInt32 (value);

		isUseSoulStone = UIElementDic ["Soul_item_use"].GetComponent<UICheckbox> ().isChecked;
		isUsepoision = UIElementDic ["Potion_item_use"].GetComponent<UICheckbox> ().isChecked;

		value = UIElementDic ["battlecnt_Label"].GetComponent<UILabel> ().text;

		runBattleCnt = Convert.ToInt32 (value);
		// Re-resolves the lookups and refreshes AdjustComboList, but the grid itself is not
		// redrawn here.
		SetDataBasicInfo ();
	}
	
	void BtnRunAction(GameObject go, bool isPress)
	{
		// Only the press-down event acts; the release is ignored, so each click runs its action
		// once.
		if (!isPress)
			return;

		if (go.name.Equals ("Save")) {
			UpDateData ();
			SaveWepData ();
			SaveEtcData ();
			"저장완료!".SetPopToSetMessage (MSG_POP_TYPE.info);
		} else if (go.name.Equals ("update")) {
			// Recomputes from the current fields without reading the labels, so label edits take
			// effect here only after a Save.
			SetDataBasicInfo();
			CreateGrid();
		}
	}

	void GetUIElementList()
	{
		List<GameObject> temp = GameObject.FindGameObjectsWithTag ("element").ToList ();
		temp.ForEach (obj => {
			UIElementDic.Add (obj.name, obj);
		});
	}

	public void SaveWepData()
	{
		string strFilename = Application.persistentDataPath + "/EditorWepSlot.txt";

		if(DevSetting.isONDebug)
			Debug.Log ("Application.persistentDataPath = " + strFilename);
		// FileMode.Create truncates an existing file, so each save replaces every earlier record.
		FileStream fileStream = new FileStream(strFilename, FileMode.Create, FileAccess.Write);
		StreamWriter writer = new StreamWriter(fileStream);
	
		// Each slot becomes five lines in the order LoadWepData reads them back: slot, legendary
		// flag, multiplier, weapon index and level.
		foreach (TestWepSlot WepSlot in TestWepSlotList) {
			writer.WriteLine(WepSlot.slot);					        
			writer.WriteLine(WepSlot.isLegendry);				        
			writer.WriteLine(WepSlot.multipleRate);  		     	
			writer.WriteLine(WepSlot.wep_idx);         					
			writer.WriteLine(WepSlot.wep_level);               	
		}
		writer.Close();
		fileStream.Close();
	}
	
	public void LoadWepData()
	{
		string strFilename = Application.persistentDataPath + "/EditorWepSlot.txt";
		
		// OpenOrCreate makes an empty file when none exists, so a first run takes the branch below
		// and gets three blank slots whose index 0 marks them as empty.
		FileStream fileStream = new FileStream(strFilename, FileMode.OpenOrCreate, FileAccess.Read);
		if( fileStream.Length<=0 ){
			fileStream.Close();


			for(int i=0;i<3;i++)
			{
				TestWepSlot tempWepSlot=new TestWepSlot();
				tempWepSlot.isLegendry=false;
				tempWepSlot.multipleRate=0;
				tempWepSlot.slot=i;
				tempWepSlot.wep_idx=0;
				tempWepSlot.wep_level=0;
				tempWepSlot.WeaponBasicInfo=null;
				TestWepSlotList.Add(tempWepSlot);
			}
			return;
		}	
		fileStream.Close();
		StreamReader reader = new StreamReader(strFilename);

		// Reads five-line records until a null or empty first line; each record's first line is
		// its slot number.
		while(true){
			String tempString = reader.ReadLine();
			if( string.IsNullOrEmpty(tempString) )
			{
				break;
			}
			TestWepSlot tempWepSlot=new TestWepSlot();
			tempWepSlot.slot=Convert.ToInt32(tempString);
			tempWepSlot.isLegendry=Convert.ToBoolean(reader.ReadLine());
			tempWepSlot.multipleRate=Convert.ToSingle(reader.ReadLine());
			tempWepSlot.wep_idx=Convert.ToInt32(reader.ReadLine());
			tempWepSlot.wep_level=Convert.ToInt32(reader.ReadLine());
			// Resolving the weapon here needs WeaponManager set up first, which Start does.
			tempWepSlot.WeaponBasicInfo=WeaponManager.Instance.getWeaponInfo(tempWepSlot.wep_idx);
			TestWepSlotList.Add(tempWepSlot);
	
		}
		reader.Close();
	}

	public void SaveEtcData()
	{
		string strFilename = Application.persistentDataPath + "/etcTestSumuator.txt";
		
		if(DevSetting.isONDebug)
			Debug.Log ("Application.persistentDataPath = " + strFilename);
		FileStream fileStream = new FileStream(strFilename, FileMode.Create, FileAccess.Write);
		StreamWriter writer = new StreamWriter(fileStream);
		
		// Seven values, one per line; LoadEtcData reads them in this same order, so the two
		// methods must change together.
		writer.WriteLine (mon_idx);
		writer.WriteLine (mon_lv);
		writer.WriteLine (char_idx);
		writer.WriteLine (spirite_idx);
		writer.WriteLine (isUseSoulStone);
		writer.WriteLine (isUsepoision);
		writer.WriteLine (runBattleCnt);

		writer.Close();
		fileStream.Close();
	}

	public void LoadEtcData()
	{
		string strFilename = Application.persistentDataPath + "/etcTestSumuator.txt";
		
		FileStream fileStream = new FileStream(strFilename, FileMode.OpenOrCreate, FileAccess.Read);
		// An empty or new file leaves each field at its default of zero or false.
		if( fileStream.Length<=0 ){
			fileStream.Close();
			return;
		}	
		fileStream.Close();
		StreamReader reader = new StreamReader(strFilename);
		
	
		mon_idx = Convert.ToInt32(reader.ReadLine());
		mon_lv = Convert.ToInt32(reader.ReadLine ());
		char_idx = Convert.ToInt32(reader.ReadLine ());
		spirite_idx = Convert.ToInt32(reader.ReadLine ());
		isUseSoulStone = Convert.ToBoolean(reader.ReadLine());
		isUsepoision = Convert.ToBoolean(reader.ReadLine());
		runBattleCnt = Convert.ToInt32(reader.ReadLine());

		reader.Close();
	}
	

	public void SetComboList(SpiritType ActiveSpiriteType)
	{
		// Keeps a combo only when ComboOKcount, the number of its passing terms, reaches
		// ByTypes.Length; a combo with no terms passes with 0 of 0.
		AdjustComboList.Clear ();
		
		DataManager.ComboinfoList.ForEach(obj=>{
			int ComboOKcount=0;
			// Once a combo of a group_idx has been added, later combos with the same group_idx are
			// skipped.
			ComboSkillElement exist_temp=AdjustComboList.Find(add_obj=>add_obj.group_idx==obj.group_idx);
			if(exist_temp!=null){
				if(DevSetting.isONDebug)
					Debug.Log("exist : "+exist_temp.group_idx+" name:  "+exist_temp.name);
				
				return;
			}
			
			// Each term type maps to one counting method whose result is compared with
			// Target_WepCnt; a term type not listed here never passes, so its combo is dropped.
			foreach(ComboTermByTypes entemp in obj.term.ByTypes)
			{
				if(entemp.comboTerm==ComboTerm.None)
				{
					ComboOKcount++;
				}
				else if(entemp.comboTerm==ComboTerm.C_WEP_INDEX)
				{		
					// With Target_WepCnt 2 and two slots holding the matching weapon, the count of
					// 2 passes.
					if(CheckComboTermBy_WepEquip(entemp)>=obj.term.Target_WepCnt)
						ComboOKcount++;					
				}
				else if(entemp.comboTerm==ComboTerm.C_EQUIP_WEP)
				{					
					if(CheckComboTermBy_WepEquipCount(entemp)>=obj.term.Target_WepCnt)
						ComboOKcount++;
					
				}
				else if(entemp.comboTerm==ComboTerm.C_WEP_COST)
				{					
					if(CheckComboTermBy_WepCostSame(entemp) >= obj.term.Target_WepCnt)
						ComboOKcount++;					
				}
				else if(entemp.comboTerm==ComboTerm.C_SUM_WEP_COST)
				{					
					// The total-based checks return only 0 or 1, so they can pass only when
					// Target_WepCnt is at most 1.
					if(CheckComboTermBy_WepCostTotal(entemp) >= obj.term.Target_WepCnt)
						ComboOKcount++;					
				}
				else if(entemp.comboTerm==ComboTerm.C_WEP_GRADE)
				{	
					
					if(CheckComboTermBy_WepGradeSame(entemp) >= obj.term.Target_WepCnt)
						ComboOKcount++;
				}
				else if(entemp.comboTerm==ComboTerm.C_SUM_WEP_GRADE)
				{					
					
					if(CheckComboTermBy_WepGradeTotal(entemp) >= obj.term.Target_WepCnt)
						ComboOKcount++;
				}
				
				else if(entemp.comboTerm==ComboTerm.C_SKILL_TYPE)
				{					
					// Compares skills against the spirit type passed in by the caller, which is
					// the one GetCurrentActiveSpirite returned.
					if(CheckComboTermBy_WepSkillAllSame(entemp,ActiveSpiriteType) >= obj.term.Target_WepCnt)
						ComboOKcount++;					
				}
				else if(entemp.comboTerm==ComboTerm.C_LIMITED)
				{					
					if(CheckComboTermBy_WepMaxLimitedSame(entemp) >= obj.term.Target_WepCnt)
						ComboOKcount++;
				}
				else if(entemp.comboTerm==ComboTerm.C_KIRA)
				{					
					if(CheckComboTermBy_Wepkira(entemp) >= obj.term.Target_WepCnt)
						ComboOKcount++;					
				}
				else if(entemp.comboTerm==ComboTerm.C_GROWING_TYPE)
				{					
					if(CheckComboTermBy_WepGrownTypeAllSame(entemp) >= obj.term.Target_WepCnt)
						ComboOKcount++;
				}
				else if(entemp.comboTerm==ComboTerm.C_WEP_TYPE)
				{					
					if(CheckComboTermBy_WepTypeAllSame(entemp) >= obj.term.Target_WepCnt)
						ComboOKcount++;
				}
				else if(entemp.comboTerm==ComboTerm.C_FIRE_ELEMENT)
				{					
					if(CheckComboTermBy_SpiriteTypeValue(entemp,SpiritType.Fire) >= obj.term.Target_WepCnt)
						ComboOKcount++;					
				}
				else if(entemp.comboTerm==ComboTerm.C_WIND_ELEMENT)
				{					
					if(CheckComboTermBy_SpiriteTypeValue(entemp,SpiritType.Wind) >= obj.term.Target_WepCnt)
						ComboOKcount++;					
				}
				else if(entemp.comboTerm==ComboTerm.C_THUNDER_ELEMENT)
				{					
					if(CheckComboTermBy_SpiriteTypeValue(entemp,SpiritType.Sunder) >= obj.term.Target_WepCnt)
						ComboOKcount++;					
				}								
			}
			if(ComboOKcount>=obj.term.ByTypes.Length){
			AdjustComboList.Add(obj);
			}				
			
		});
	}
	
	
	public int CheckComboTermBy_SpiriteTypeValue(ComboTermByTypes checkTerm,SpiritType checkSpiriteType)
	{
		// Counts equipped slots whose value for the given spirit type meets the comparison; the
		// spirit array is indexed by the enum's numeric value. In this and the other checks, a
		// wep_idx of 0 marks an empty slot, which is skipped before its WeaponBasicInfo is read.
		int ret = 0;
		TestWepSlotList.ForEach (tempCard => {
			if (tempCard.wep_idx>0) {
				if (checkTerm.vaueType == ComboTermValueType.C_TERM_GRATER) {
					if (tempCard.WeaponBasicInfo.spirit[(int)checkSpiriteType].Value >= checkTerm.compareValue)
						ret++;
				} else if (checkTerm.vaueType <= ComboTermValueType.C_TERM_SMALL_EQUAL) {
					if (tempCard.WeaponBasicInfo.spirit[(int)checkSpiriteType].Value <= checkTerm.compareValue)
						ret++;
				} else if (checkTerm.vaueType == ComboTermValueType.C_TERM_SAME || checkTerm.vaueType == ComboTermValueType.C_TERM_INT) {
					if (tempCard.WeaponBasicInfo.spirit[(int)checkSpiriteType].Value == checkTerm.compareValue)
						ret++;
				}
			}
		});
		
		return ret;
	}
	
	public int CheckComboTermBy_WepEquip(ComboTermByTypes checkTerm)
	{
		// Counts equipped slots whose weapon uniq_idx equals compareValue.
		int ret=0;
		TestWepSlotList.ForEach(tempCard=>{
			if(tempCard.wep_idx>0&&tempCard.WeaponBasicInfo.uniq_idx==checkTerm.compareValue)
			{
				
				ret++;
			}
		});	
		
		return ret;	
	}
	
	public int CheckComboTermBy_WepEquipCount(ComboTermByTypes checkTerm)
	{
		int ret=0;
		TestWepSlotList.ForEach(tempCard=>{
			if(tempCard.wep_idx>0)
			{
				ret++;
			}
		});	
		
		return ret;	
	}
	

	public int CheckComboTermBy_WepCostSame(ComboTermByTypes checkTerm)
	{
		// Counts equipped slots whose weapon SpendCost equals compareValue exactly.
		int ret=0;
		TestWepSlotList.ForEach(tempCard=>{
			if(tempCard.wep_idx>0&&tempCard.WeaponBasicInfo.SpendCost==checkTerm.compareValue)
			{
				ret++;
			}
		});
		
		
		return ret;		
	}
	
	public int CheckComboTermBy_WepCostTotal(ComboTermByTypes checkTerm)
	{
		int ret=0;
		// Costs 3, 4 and 5 sum to 12, which passes a greater-or-equal term of 10 and returns 1.
		int TotalCost=0;
		TestWepSlotList.ForEach(tempCard=>{
			if(tempCard.wep_idx>0)
			{
				TotalCost+=tempCard.WeaponBasicInfo.SpendCost;
			}
		});	
		
		
		if(checkTerm.vaueType==ComboTermValueType.C_TERM_GRATER)
		{
			if(TotalCost>=checkTerm.compareValue)
				ret++;
		}
		else if(checkTerm.vaueType<=ComboTermValueType.C_TERM_SMALL_EQUAL)
		{
			if(TotalCost<=checkTerm.compareValue)
				ret++;
		}
		else if(checkTerm.vaueType==ComboTermValueType.C_TERM_SAME||checkTerm.vaueType==ComboTermValueType.C_TERM_INT)
		{
			if(TotalCost==checkTerm.compareValue)
				ret++;
		}
		
		return ret;		
	}
	
	
	public int CheckComboTermBy_WepGradeSame(ComboTermByTypes checkTerm)
	{
		int ret=0;
		TestWepSlotList.ForEach(tempCard=>{
			if(tempCard.wep_idx>0&&tempCard.WeaponBasicInfo.weaponGrade==(WeaponGrade)checkTerm.compareValue)
			{
				ret++;
			}
		});
		
		
		return ret;		
	}
	
	public int CheckComboTermBy_WepGradeTotal(ComboTermByTypes checkTerm)
	{
		int ret=0;
		int TotalGradeValue=0;
		TestWepSlotList.ForEach(tempCard=>{
			if(tempCard.wep_idx>0)
			{
				// Each grade adds its numeric value minus 5000, so grades valued 5002 and 5003 sum
				// to 5.
				TotalGradeValue+=((int)tempCard.WeaponBasicInfo.weaponGrade-5000);
			}
		});	
		
		
		if(checkTerm.vaueType==ComboTermValueType.C_TERM_GRATER)
		{
			if(TotalGradeValue>=checkTerm.compareValue)
				ret++;
		}
		else if(checkTerm.vaueType<=ComboTermValueType.C_TERM_SMALL_EQUAL)
		{
			if(TotalGradeValue<=checkTerm.compareValue)
				ret++;
		}
		else if(checkTerm.vaueType==ComboTermValueType.C_TERM_SAME||checkTerm.vaueType==ComboTermValueType.C_TERM_INT)
		{
			if(TotalGradeValue==checkTerm.compareValue)
				ret++;
		}
		
		return ret;		
	}
	
	
	
	
	public int CheckComboTermBy_WepTypeAllSame(ComboTermByTypes checkTerm)
	{
		
		int ret=0;
		TestWepSlotList.ForEach(tempCard=>{
			// Counts equipped slots whose weapon type equals compareValue cast to WeaponType.
			if(tempCard.wep_idx>0&&tempCard.WeaponBasicInfo.weaponType==(WeaponType)checkTerm.compareValue)
			{
				ret++;
			}
		});
		
		
		return ret;		
	}
	


	
	public int CheckComboTermBy_WepMaxLimitedSame(ComboTermByTypes checkTerm)
	{
		int ret=0;
		TestWepSlotList.ForEach(tempCard=>{
			// Reads limitCount from the slot entry itself, not from the weapon info.
			if(tempCard.limitCount==checkTerm.compareValue&&tempCard.wep_idx>0)
			{
				ret++;
			}
		});
		
		
		return ret;		
	}
	
	
	public int CheckComboTermBy_Wepkira(ComboTermByTypes checkTerm)
	{
		
		int ret=0;
		TestWepSlotList.ForEach(tempCard=>{
			// Counts equipped slots flagged as legendary.
			if(tempCard.isLegendry&&tempCard.wep_idx>0)
			{
				ret++;
			}
		});
		
		return ret;		
	}
	
	
	public int CheckComboTermBy_WepSkillAllSame(ComboTermByTypes checkTerm,SpiritType currentAdjustSpiritType)
	{
		int ret=0;
		// The first equipped slot with a skill sets the reference type; equipped slots that share
		// it are counted, including that first one.
		SkillEffType wepSkillType=SkillEffType.empty;	
			
		TestWepSlotList.ForEach(tempCard=>{
			if(tempCard.wep_idx>0)
			{						
				WepSpirit tmp = tempCard.WeaponBasicInfo.spirit
					.ToList().Find(obj => obj.Type == currentAdjustSpiritType);		

				SkillEffType tempType =SkillEffType.empty;
				if(tmp.Skill!=null)
				{
					tempType=tmp.Skill.effType;
				}


				
				// An equipped slot with no skill leaves the reference unset, so the next slot that
				// has a skill becomes the reference.
				if(wepSkillType==SkillEffType.empty)
					wepSkillType=tempType;
				if(wepSkillType==tempType&&tempType!=SkillEffType.empty)
				{	
					ret++;
				}
			}
		});
		
		return ret;		
	}
	
	public int CheckComboTermBy_WepGrownTypeAllSame(ComboTermByTypes checkTerm)
	{
		int ret=0;
		int wepGrownType=-1;
		bool isFirstCard=true;

		TestWepSlotList.ForEach(tempCard=>{
			// The first equipped slot fixes the growth index and counts itself; growth indices 7,
			// 7 and 9 give 2.
			if(isFirstCard&&tempCard.wep_idx>0){
				wepGrownType=tempCard.WeaponBasicInfo.GrowthIdx;
				isFirstCard=false;
			}

			if(tempCard.wep_idx>0&&wepGrownType==tempCard.WeaponBasicInfo.GrowthIdx)
			{	
					
				ret++;
			}
		});
		
		return ret;		
	}
	
	
	public SpiritType GetCurrentActiveSpirite()
	{
		// Fire, Sunder and Wind sums go to indices 0, 1 and 2, and the largest sum picks the type;
		// the result is None when every sum is zero.
		float[] RateValue = new float[3]{0.0f,0.0f,0.0f};
		float[] RateMaxValue = new float[3]{0.0f,0.0f,0.0f};
		SpiritType activeSpirite=SpiritType.None;

		TestWepSlotList.ForEach (tempCard => {
			if (tempCard.wep_idx > 0) {
				tempCard.WeaponBasicInfo.spirit.ToList ().ForEach (obj => {
					if (obj.Type == SpiritType.Fire) {
						RateValue [0] += obj.Value;
						
						// Keeps the largest single value of each type, for the tie-break below.
						if (RateMaxValue [0] <= obj.Value) {
							RateMaxValue [0] = obj.Value;
						}
					} else if (obj.Type == SpiritType.Sunder) {
						RateValue [1] += obj.Value;
						
						if (RateMaxValue [1] <= obj.Value) {
							RateMaxValue [1] = obj.Value;
						}
					} else if (obj.Type == SpiritType.Wind) {
						RateValue [2] += obj.Value;
						
						if (RateMaxValue [2] <= obj.Value) {
							RateMaxValue [2] = obj.Value;
						}
					}
				});					
			}
		});
		
		
		
		float MaxValue = RateValue.Max();
		if (MaxValue == 0.0f)
			return SpiritType.None;
		
		
		// On a tie, a tied type wins when its single largest value is at least that of the others,
		// and untied types have their maxima zeroed so they cannot win. Fire values 6 and 4
		// against Wind values 5 and 5 both sum to 10, and Fire wins because 6 is at least 5.
		float[] MaxValueList=RateValue.ToList().FindAll(obj=>obj==MaxValue).ToArray();
		if(MaxValueList.Count()>1)
		{
			float[] Indexlist=new float[3]{-1,-1,-1};
			int Incount=0;
			for(int i=0;i<RateValue.Count();i++)
			{
				if(RateValue[i]==MaxValue)
				{
					Indexlist[Incount]=(float)i;
					Incount++;
				} else {
					RateMaxValue[i]=0.0f;
				}
			}
			
			for(int i=0;i<Indexlist.Count();i++)
			{
				if(Indexlist[i]==0.0f)
				{
					if(RateMaxValue[0]>=RateMaxValue[1]&&
					   RateMaxValue[0]>=RateMaxValue[2])
					{
						activeSpirite=SpiritType.Fire;
						break;
					}
				}else if(Indexlist[i]==1.0f)
				{
					if(RateMaxValue[1]>=RateMaxValue[0]&&
					   RateMaxValue[1]>=RateMaxValue[2])
					{
						activeSpirite=SpiritType.Sunder;
						break;
					}
				}else if(Indexlist[i]==2.0f)
				{
					if(RateMaxValue[2]>=RateMaxValue[0]&&
					   RateMaxValue[2]>=RateMaxValue[1])
					{
						activeSpirite=SpiritType.Wind;
						break;
					}
				}

			}


			
		} else {			
			// With a single maximum, the position of the matching sum picks Fire, Sunder or Wind;
			// the return only ends that element's callback, and only one sum matches.
			int type_idx = 0;
			RateValue.ToList ().ForEach (obj => {
				if (obj == MaxValue) {			
					if (type_idx == 0) {
						activeSpirite = SpiritType.Fire;
					} else if (type_idx == 1) {
						activeSpirite = SpiritType.Sunder;
					} else {
						activeSpirite = SpiritType.Wind;
					}
					return;
				} else {
					type_idx++;
				}				
			});
		}

		return activeSpirite;		
	}

	
}
