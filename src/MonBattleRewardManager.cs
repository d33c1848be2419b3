/*
 * Drives a post-battle reward sequence that reveals each received weapon card in turn and then
 * lists them all in a grid with a detail panel for the selected card. Start caches tagged UI
 * objects by name and shows the first card, and tabScreen reveals each remaining card whose
 * ShowCount is 1 until none are left and the grid opens. The confirm buttons then branch on the
 * scene data. A level-up goes through a popup and a stat-edit window whose close runs ExitProc,
 * and ExitProc either plays a timed Invoke chain for an upgraded monster that ends in a server
 * scene move, or returns to the previous scene. Fields such as MonData, MonAppearPop and the grade
 * text objects are written by one step and read by later ones, so these steps must run in this
 * order.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Collections.Generic;

public class MonBattleRewardManager : MonoBehaviour 
{


	/// <summary>
	/// Grid entries built by MakeRewardWeaponItem, one per received card, which are then handed to
	/// the grid manager.
	/// </summary>
	public List<GameObject> ItemObjectList = new List<GameObject>();

	public
	GameObject Reward;
	
	/// <summary>
	/// Card currently being revealed; setting its ShowCount to 0 marks it as seen, so tabScreen's
	/// count no longer includes it.
	/// </summary>
	private WeaponCard showCard;
	private GameObject ShowWeapon;
	private GameObject IconAnchor;
	private GameObject new_Sprite;
	private GameObject Anchor_Grade;
	
	public
	GameObject Anchor;
	public
	GameObject Viewer;

	public 
	Animation CraftingAni;

	private
	WeaponDetailController wepDetailController;
	
	/// <summary>
	/// The grade text sprites built by UISetWeaponGradeText are destroyed before each rebuild and
	/// when leaving the reveal step, so only one set exists at a time.
	/// </summary>
	private 
	GameObject super_text;
	private 
	GameObject basic_text;
	private 
	GameObject plus_text;
	
	/// <summary>
	/// Only read in tabScreen, where a true value makes taps do nothing.
	/// </summary>
	private 
	bool isMoving = false;

	/// <summary>
	/// Buttons tagged bt_element, keyed by object name; Dictionary.Add throws on a repeated name,
	/// so names under that tag must be unique.
	/// </summary>
	private Dictionary<string , GameObject > BtnObj = new Dictionary<string , GameObject>();

	/// <summary>
	/// Seconds between spawning the monster appear popup and loading the monster into it.
	/// </summary>
	public float MonAppearTime = 5f;
	/// <summary>
	/// Seconds between starting the background colour tweens and spawning the appear popup.
	/// </summary>
	public float MTranAppearTime = 5f;
	private 
	GameObject MonAppearPop;
	private 
	MonsterData MonData;

	private 
	GameObject StatusEditBackGround;
	
	/// <summary>
	/// Seconds the level-up popup stays before the status edit window replaces it.
	/// </summary>
	private 
	float LevelUpShowTime = 2f;
	private 
	GameObject LevelUpDirect;
	private
	GameObject CharFaceLarge2D;

	/// <summary>
	/// Star copies cloned from Star_00 for the selected card, destroyed and rebuilt on each
	/// selection.
	/// </summary>
	private List<GameObject> starMarkGameObject = new List<GameObject>();

	/// <summary>
	/// Objects tagged element, keyed by name; later steps index it with fixed names, so a name that
	/// is absent throws KeyNotFoundException.
	/// </summary>
	private Dictionary<string , GameObject> UIElementDic = new Dictionary<string, GameObject>();

	private RideGridManager GridManager;
	private GameObject MyUIGrid;
	
	/// <summary>
	/// Managers and data are set up first, the UI dictionaries are filled before anything reads
	/// them, and the detail controller is looked up after the first card is built.
	/// </summary>
	void Start () 
	{
		Extensions.SetScreenAndAudioController();
		WeaponManager.Instance.SetWeaponManager();
		DataManager.MakeMonsterInfo();
		GPlayer.LoadPlayerBasicInfoValue();

		// When no current scene is recorded, the scene registers itself as MON_BATTLE_PLAY with
		// placeholder data, so later scene queries have a value.
		if(SceneManager.GetCurrentSceneInfo() == SCENE_INFO.NONE)
		{
			SceneManager.SetCurrentScene(SCENE_INFO.MON_BATTLE_PLAY, null);
			SceneManager.SetData(SCENE_INFO.MON_BATTLE_PLAY , "testData");

		}
		IconAnchor = GameObject.Find("IconAnchor");
		new_Sprite = GameObject.Find("new_Sprite");
		Anchor_Grade = GameObject.Find("Anchor_Grade");

		GetUIElementList();
		RegistBtn();
		Anchor.SetActive(false);
		Viewer.SetActive(false);

		// Needs at least one received card, because an empty list throws here. Zeroing ShowCount
		// keeps tabScreen from picking this card again.
		showCard = QueryDataManager.ReciveWeaponCardList[0];
		showCard.ShowCount = 0;
		MakeReWardDirectScene(showCard);

		wepDetailController = FindObjectOfType(typeof(WeaponDetailController)) as WeaponDetailController;
		wepDetailController.GetDetailTag();
		wepDetailController.HideShowAll(false);

	}

	/// <summary>
	/// Clears leftover weapon and grade text objects, shows the new badge only when the card's
	/// isNew flag is set, builds the card icon under IconAnchor and plays the result sound.
	/// </summary>
	private void MakeReWardDirectScene(WeaponCard data)
	{
		DestroyObject(ShowWeapon);
		DestroyObject(super_text);
		DestroyObject(basic_text);
		DestroyObject(plus_text);
		
		new_Sprite.SetActive(data.isNew);
		
		QueryDataManager.MakeNormalCardIcon(IconAnchor , data , false);


		AudioController.PlayEx(SoundNameExtern.weapon_result);
	}
	/// <summary>
	/// Cards still waiting to be shown carry ShowCount 1. For example, with three cards at 1, 1, 1,
	/// Start zeroes the first. The first tap counts 2 and shows the second card, the second tap
	/// counts 1 and shows the third, and the third tap counts 0 and opens the grid.
	/// </summary>
	private void tabScreen()
	{
		if(isMoving) return;

		int itemCount = 0;

		QueryDataManager.ReciveWeaponCardList.ForEach(obj => 
		                                              {
			if(obj.ShowCount ==1 ) itemCount++;
		});

		if( itemCount == 0)
		{
			gotoRewardScreen();		
		}

		else
		{
			// Removes the previous card's icon before the next one is built in the same anchor.
			DestroyObject(showCard.CardIcon);
			showCard = QueryDataManager.ReciveWeaponCardList.Find(obj => obj.ShowCount == 1);
			showCard.ShowCount = 0;

			MakeReWardDirectScene(showCard);

			CraftingAni.Play();
		}
	}
	/// <summary>
	/// Switches from the reveal view to the list view. It hides Reward, shows Anchor and Viewer,
	/// and turns off the tab button so no more reveals happen. GameObject.Find only returns active
	/// objects, so BT_TabScreen must still be active here.
	/// </summary>
	private void gotoRewardScreen()
	{
		DestroyObject(ShowWeapon);
		DestroyObject(super_text);
		DestroyObject(basic_text);
		DestroyObject(plus_text);

		Anchor.SetActive(true);
		Viewer.SetActive(true);
		Reward.SetActive(false);

		GameObject btn_tab = GameObject.Find("BT_TabScreen");
		btn_tab.SetActive(false);
		SetDataGrid();
	}


	/// <summary>
	/// Hooks the press event of every bt_element-tagged object to BtnRunAction.
	/// </summary>
	private void RegistBtn()
	{
		GameObject[] BtnArray = GameObject.FindGameObjectsWithTag("bt_element");
		BtnArray.ToList().ForEach(obj => {
			BtnObj.Add(obj.name , obj);
			UIEventListener.Get(obj).onPress += BtnRunAction;
		});

	}

	/// <summary>
	/// Starts the upgraded-monster scene. It hides the reward panels, looks up MonData by
	/// upgrademonidx, and enables the UPGradeMonBG tweens of group 1 for arousal types or group 2
	/// for transcendence types. It then schedules SetMonTextDirect, which in turn schedules
	/// SetMonster, which schedules CallUpGradeMonReadyScene.
	/// </summary>
	private void SetUpgradeMonAppearDirect()
	{
		UIElementDic["_Wep_Viwer"].SetActive(false);
		UIElementDic["UIBattleReward_2D"].SetActive(false);
		UIElementDic["UIdetail_2d"].SetActive(false);

		TweenColor[] TweenColors = UIElementDic["UPGradeMonBG"].GetComponents<TweenColor>();

		// upgrademonidx must match a unique_idx in MonsterBasicList, because MonData is read by
		// every later step of the chain.
		MonData = DataManager.MonsterBasicList.Find(obj => obj.unique_idx == QueryDataManager.monBattleSceneData.upgrademonidx);

		TweenColors.ToList().ForEach(obj => {
			if(MonData.monType == MonsterType.Arousal_Human || MonData.monType == MonsterType.ArousalBeast )
			{
				if(obj.tweenGroup == 1) obj.enabled = true;
			}

			else if(MonData.monType == MonsterType.Transcendence_Human || MonData.monType == MonsterType.Transcendence_Beast )
			{
				if(obj.tweenGroup == 2) obj.enabled = true;
				
			}

		});

		// Invoke looks the method up by its name string, so renaming SetMonTextDirect stops this
		// step without a compile error.
		Invoke("SetMonTextDirect" , MTranAppearTime);
	}

	/// <summary>
	/// Chooses the popup prefab from the monster type; only the arousal and transcendence types set
	/// a path.
	/// </summary>
	private void SetMonTextDirect()
	{
		string PrefabPath = null;

		if(MonData.monType == MonsterType.Arousal_Human || MonData.monType == MonsterType.ArousalBeast )
		{
			PrefabPath = "Prefabs/MonsterRebirth/MRebirth";
		}
		else if(MonData.monType == MonsterType.Transcendence_Human || MonData.monType == MonsterType.Transcendence_Beast )
		{
			PrefabPath = "Prefabs/MonsterTran/MTran";
		}

		MonAppearPop = Extensions.AddChildToParentTypeNGUI( PrefabPath , PopUpSeq.seq_3 );
		AudioController.PlayEx(SoundNameExtern.signal_return);
		AudioController.PlayEx(SoundNameExtern.monster_appear2);

		Invoke("SetMonster" , MonAppearTime);

	}

	/// <summary>
	/// Loads the monster's battle prefab under the popup's MonsterAnchor and switches it to its
	/// Appear state with idle switching off. It then waits for the MonPopWhite particle system's
	/// duration before the scene move.
	/// </summary>
	private void SetMonster()
	{
		Transform MonAnchor = MonAppearPop.transform.Search("MonsterAnchor");
		GameObject MonAniAnchor = MonAnchor.gameObject;
		GameObject monster = LoadAB.Instance.LoadBattleMonster(MonData.battleReady_prefabs , MonAniAnchor);

		monster.GetComponent<SetMonsterValue>().IdleStateChange = false;
		monster.GetComponent<SetMonsterValue>().state = MonAniState.Appear;
		
		Transform MonPopWhite = MonAppearPop.transform.Search("MonPopWhite");

		Invoke("CallUpGradeMonReadyScene" , MonPopWhite.particleSystem.duration);
	}

	/// <summary>
	/// Last step of the chain: sends the upgraded monster's warkey as a Mon_Battle_Ready_Req
	/// request while moving to MON_BATTLE_READY_MOVE_SCENE.
	/// </summary>
	private void CallUpGradeMonReadyScene()
	{
		SimpleJSON.JSONClass SendData = new SimpleJSON.JSONClass();
		string waitKey = QueryDataManager.monBattleSceneData.upgrademonwarkey.ToString();
		SendData.Add("warkey" , waitKey);
		
		WWWForm form = MakeProtocol.MakeData(HttpProtocol.Mon_Battle_Ready_Req , SendData);
		
		MoveSceneCtrl.Instance.ReqSceneMove(SCENE_INFO.MON_BATTLE_READY_MOVE_SCENE , form , true);
	}

	/// <summary>
	/// Acts only on press-down and only for the two confirm buttons. A level-up first takes the
	/// stat-edit path, which reaches ExitProc when that window closes.
	/// </summary>
	private void BtnRunAction(GameObject go, bool isPress)
	{
		if( !isPress ) return;
		
		if ( go.name.Equals("BT_Muti_Comfirm") ||go.name.Equals("BT_Single_Comfirm") )
		{
		
			if(QueryDataManager.monBattleSceneData.isLevelUp)
			{
				StartLevelProc();
			}
			else
			{
				ExitProc();
			}
		}
	}

	/// <summary>
	/// A positive upgrademonwarkey means the upgraded monster is shown before leaving. Otherwise
	/// the detail panels are shown again and the previous scene is loaded.
	/// </summary>
	private void ExitProc()
	{
		if(QueryDataManager.monBattleSceneData.upgrademonwarkey > 0)
		{
			SetUpgradeMonAppearDirect();
		}
		else
		{
			wepDetailController.HideShowAll(true);

			BtnSecenLoadManager btnManager = FindObjectOfType(typeof(BtnSecenLoadManager)) as BtnSecenLoadManager;
			btnManager.MoveBackScene( null );
		}
	}

	/// <summary>
	/// Shows the level-up popup with the selected character's face centred in its anchor. After
	/// LevelUpShowTime it hands over to the status edit window, and it also runs the level
	/// achievement unlock.
	/// </summary>
	private void StartLevelProc()
	{
		UIElementDic["UIdetail_2d"].SetActive(false);

		LevelUpDirect = Extensions.AddChildToParentTypeNGUI("Prefabs/Pops/LevelUpPopup", PopUpSeq.seq_2);
		Transform LvUpFaceAnchor = LevelUpDirect.transform.Search("LvUPChrAnchor");

		// Destroys a face left from an earlier call so only one exists.
		DestroyObject(CharFaceLarge2D);
		CharFaceLarge2D = LoadAB.Instance.Load2DCharFace(QueryDataManager.monBattleSceneData.charinfo.sel_char , LvUpFaceAnchor.gameObject  );
		Transform FaceSprite = CharFaceLarge2D.transform.GetChild(0);
		FaceSprite.localPosition = Vector3.zero;
		FaceSprite.GetComponent<UISprite>().pivot = UIWidget.Pivot.Center;

		Invoke("UISetStatupEdit" , LevelUpShowTime);

		LeadBoardWithAchievements.Instance.AutoUnLockLevelAchievement();
	}
	/// <summary>
	/// Opens the stat-edit window, seeded with max stamina, max soul and free state points, and
	/// registers the close handler. It adds the window's background under the level-up anchor,
	/// hides the reward UI and removes the level-up popup.
	/// </summary>
	private void UISetStatupEdit()
	{
		GameObject statusEdit = Extensions.AddChildToParentTypeNGUI("Prefabs/Pops/StatusEditPopupWindow" , PopUpSeq.seq_3);
		StatusEditManager statusEditManager = statusEdit.GetComponent<StatusEditManager>();
		statusEditManager.SetCurrentStamina(QueryDataManager.stateDivInfoData.Max_Stamina);
		statusEditManager.SetCurrentSoul(QueryDataManager.stateDivInfoData.Max_Soul);
		statusEditManager.SetCurrentPoint(QueryDataManager.stateDivInfoData.state_Point);
		statusEditManager.OnEventOnClose+= StateusEditOnClose;

		GameObject LvUp_Root = UIElementDic["Anchor_UI_LevelUP"];
		StatusEditBackGround = Extensions.AddChildToParentTypeNGUI("Prefabs/UI_Effect/StatUsEdit_BackGround" , LvUp_Root);
		
		UIElementDic["_Wep_Viwer"].SetActive(false);
		UIElementDic["Anchor_UI_BattleReward"].SetActive(false);
		DestroyObject(LevelUpDirect);

	}

	/// <summary>
	/// The returned stamina and soul values are not used here; closing the window only continues to
	/// ExitProc.
	/// </summary>
	private void StateusEditOnClose( int max_stamina, int max_soul)
	{
		ExitProc();
	}

	/// <summary>
	/// Builds the grid items, then resets and configures the grid with UISetSelectedWeapon as the
	/// selection callback. With exactly one card, dragging and each item's BoxCollider are turned
	/// off and the single-button bar is used. Otherwise the multi-button bar is used. The chosen
	/// bar and both crafting reward panels go to the detail controller as its show/hide list.
	/// </summary>
	public void SetDataGrid()
	{
		MakeRewardWeaponItem();
		
		GridManager = FindObjectOfType(typeof(RideGridManager)) as RideGridManager;
		wepDetailController.SetGridManager(GridManager);
		
		GridManager.Reset();
		GridManager.SetEvent(null , UISetSelectedWeapon );
		GridManager.SetGridRule(true ,false, false, null, true, false);
		GridManager.SetGradItem( ItemObjectList );
		GridManager.RePositionNow();
		
		List<GameObject> HideShowList = new List<GameObject>();
		
		if( QueryDataManager.ReciveWeaponCardList.Count == 1)
		{
			GridManager.DisAbleDragController();
			ItemObjectList.ForEach(obj => 
			                       {
				obj.transform.GetComponentInChildren<UnityEngine.BoxCollider>().enabled = false;
			});
			
			// GameObject.Find returns only active objects, so the kept bar is looked up by name
			// while the other bar is turned off through the cached dictionary.
			HideShowList.Add(GameObject.Find("UI_BtSingle"));
			UIElementDic["UI_Bt"].SetActive(false);
		}			
		else
		{
			HideShowList.Add(GameObject.Find("UI_Bt"));	
			UIElementDic["UI_BtSingle"].SetActive(false);
		}
		
		HideShowList.Add(GameObject.Find("UI_CraftingReward_01"));
		HideShowList.Add(GameObject.Find("UI_CraftingReward_02"));
		
		wepDetailController.SetShowHideList( HideShowList );
		wepDetailController.HideShowAll(true);
	}

	/// <summary>
	/// For each received card, creates an empty child named Weapon_item_i under the tagged grid,
	/// for example Weapon_item_0 and Weapon_item_1 for two cards. It attaches a WeaponCard filled
	/// from the received card plus a GridItem, and collects each card's weapon info with its
	/// legendry flag for the achievement unlock check.
	/// </summary>
	private void MakeRewardWeaponItem()
	{
		MyUIGrid = GameObject.FindWithTag("UI_Base_Select_Grid");
		List<Weapon> questUnLockWepList = new List<Weapon>();
		
		for(int i = 0 ; i  < QueryDataManager.ReciveWeaponCardList.Count; i++)
		{
			GameObject wepGameObject = Extensions.AddEmptyChildToParentTypeNGUI( string.Format("Weapon_item_{0}" , i) , MyUIGrid );   
			
			WeaponCard wepCardScript = wepGameObject.AddComponent<WeaponCard>();
			
			WeaponCard selObj = QueryDataManager.ReciveWeaponCardList[i];
			wepCardScript.SetWeaponGachaCard( wepGameObject , selObj );
			wepCardScript.SetDisEquipMark();
			
			wepGameObject.AddComponent<GridItem>();
			
			ItemObjectList.Add(wepGameObject);
			
			Weapon wep = new Weapon();
			wep = QueryDataManager.ReciveWeaponCardList[i].WeaponBasicInfo;
			wep.TempisLegendry = QueryDataManager.ReciveWeaponCardList[i].legendry;
			questUnLockWepList.Add(wep);
			
		}
		LeadBoardWithAchievements.Instance.CheckUnLockWep(questUnLockWepList);
	}			




	/// <summary>
	/// Maps the weapon type to a case sprite name, so SPEAR uses Case_Lance; any type outside these
	/// six leaves the name null.
	/// </summary>
	public void UISetSelectedWeapon(WeaponCard selCard )
	{
		string iconName = null;
		
		if(selCard.WeaponBasicInfo.weaponType == WeaponType.GUN)	iconName = "Case_Gun";
		else if(selCard.WeaponBasicInfo.weaponType == WeaponType.SWORD)		iconName = "Case_sword";
		else if(selCard.WeaponBasicInfo.weaponType == WeaponType.AXE)		iconName = "Case_Axe";
		else if(selCard.WeaponBasicInfo.weaponType == WeaponType.SPEAR)		iconName = "Case_Lance";
		else if(selCard.WeaponBasicInfo.weaponType == WeaponType.MACE)		iconName = "Case_Mace";
		else if(selCard.WeaponBasicInfo.weaponType == WeaponType.BOW)		iconName = "Case_Bow";
		
		UISetSelectWeapon( iconName, selCard );
		
	}
	
	
	/// <summary>
	/// Fills UIElementDic during Start, before any lookup; Dictionary.Add throws if two tagged
	/// objects share a name.
	/// </summary>
	void GetUIElementList()
	{
		GameObject[] UIelementArray = GameObject.FindGameObjectsWithTag("element");
		
		UIelementArray.ToList().ForEach(obj => {
			UIElementDic.Add(obj.name , obj);
		});
		
	}
	
	/// <summary>
	/// Walks every cached element but only updates the ones with known names: the type icon, HP,
	/// attack and cost labels, and the star row.
	/// </summary>
	private void UISetSelectWeapon( string WepType , WeaponCard selCard )
	{
		UIElementDic.Keys.ToList().ForEach( obj => 
		                                   {
			GameObject uiObj = UIElementDic[obj];
			if( obj.Equals("Wep_Icon_Sprite") )
			{
				UISprite img = uiObj.GetComponent<UISprite>();
				Extensions.SpriteChage( img , WepType);
			}
			
			else if( obj.Equals("Hp_Value") )
			{
				UILabel hp = uiObj.GetComponent<UILabel>();
				hp.text = selCard.HP.ToString();
			}
			
			else if( obj.Equals("Atk_Value") )
			{
				UILabel atk = uiObj.GetComponent<UILabel>();
				atk.text = selCard.Atk.ToString();
			}
			else if( obj.Equals("Cost_Max") )
			{
				UILabel atk = uiObj.GetComponent<UILabel>();
				atk.text = selCard.Cost.ToString();
			}
			else if( obj.Equals("Star_00") )
			{
				// Star count is the grade's enum value minus 5001. For example, a value of 5003
				// gives 2 extra stars beside Star_00.
				int startCount = (int)selCard.WeaponBasicInfo.weaponGrade - 5001;
				
				if(starMarkGameObject.Count > 0)
				{
					// Removing from the end keeps the remaining indexes valid while the previous
					// selection's stars are destroyed.
					for(int k = starMarkGameObject.Count -1 ; k >= 0 ; k-- )
					{
						DestroyObject(starMarkGameObject[k]);
						starMarkGameObject.RemoveAt(k);
					}
				}
				
				
				// Each copy sits one more gap to the right of Star_00, so with two stars they land
				// at x+34 and x+68, keeping Star_00's y, z and scale.
				int spaceGap = 34;
				
				for(int i = 0 ; i < startCount ; i++ )
				{
					GameObject StarObject = Instantiate( uiObj ) as GameObject;
					StarObject.transform.parent = uiObj.transform.parent;
					StarObject.transform.localPosition = new Vector3( uiObj.transform.localPosition.x + ((i+1) * spaceGap) , 
					                                                 uiObj.transform.localPosition.y , 
					                                                 uiObj.transform.localPosition.z);
					StarObject.transform.localScale = new Vector3( uiObj.transform.localScale.x,
					                                              uiObj.transform.localScale.y , 
					                                              uiObj.transform.localScale.z);

					starMarkGameObject.Add(StarObject);
				}
				
			}
			
		});
		
		UISetWeaponGradeText(selCard);
		UISetNewWeapon(selCard);
		
		
		
	}
	/// <summary>
	/// Rebuilds the grade label under WeaponGradeText from the RareText prefab, using one, two or
	/// three sprites depending on the grade. The sprites are laid left to right, with each sprite's
	/// x scale used as its width.
	/// </summary>
	private void UISetWeaponGradeText(WeaponCard card)
	{
		string resourcePath = "Prefabs/CommUI/RareText";
		Anchor_Grade = UIElementDic["WeaponGradeText"];
		
		DestroyObject(super_text);
		DestroyObject(basic_text);
		DestroyObject(plus_text);
		
		if( card.WeaponBasicInfo.weaponGrade == WeaponGrade.NORMAL || card.WeaponBasicInfo.weaponGrade == WeaponGrade.RARE )
		{
			basic_text = Extensions.AddChildToParentTypeNGUI( resourcePath , Anchor_Grade);
			UISprite sp_basic = basic_text.GetComponent<UISprite>();
			if(card.WeaponBasicInfo.weaponGrade == WeaponGrade.NORMAL) Extensions.SpriteChage(sp_basic , "Normal");
			else Extensions.SpriteChage(sp_basic , "SRare");
			
			basic_text.transform.localPosition = new Vector3(
				0f ,
				basic_text.transform.localPosition.y,
				basic_text.transform.localPosition.z
				);
			
			
			
		}
		else if( card.WeaponBasicInfo.weaponGrade == WeaponGrade.NORMAL_PLUS || card.WeaponBasicInfo.weaponGrade ==WeaponGrade.RARE_PLUS || card.WeaponBasicInfo.weaponGrade ==WeaponGrade.SUPER_RARE)
		{
			string plusString = null;
			string basicString = null;
			
			if(card.WeaponBasicInfo.weaponGrade == WeaponGrade.NORMAL_PLUS )
			{
				plusString = "SPlus";
				basicString = "Normal";
			}
			else if(card.WeaponBasicInfo.weaponGrade == WeaponGrade.RARE_PLUS )
			{
				plusString = "SPlus";
				basicString = "SRare";
			}
			else if(card.WeaponBasicInfo.weaponGrade == WeaponGrade.SUPER_RARE )
			{
				plusString = "GRare";
				basicString = "GSuper";
			}
			
			plus_text = Extensions.AddChildToParentTypeNGUI( resourcePath ,Anchor_Grade);
			UISprite sp_plus = plus_text.GetComponent<UISprite>();
			Extensions.SpriteChage(sp_plus , plusString);
			
			basic_text = Extensions.AddChildToParentTypeNGUI( resourcePath , Anchor_Grade);
			UISprite sp_basic = basic_text.GetComponent<UISprite>();
			Extensions.SpriteChage(sp_basic , basicString);
			
			basic_text.transform.localPosition = new Vector3(
				0f ,
				basic_text.transform.localPosition.y,
				basic_text.transform.localPosition.z
				);
			
			// The plus sprite is placed right after the basic sprite. For example, if the basic
			// sprite's x scale is 80, the plus sprite goes at x 80.
			plus_text.transform.localPosition = new Vector3(
				sp_basic.transform.localScale.x,
				plus_text.transform.localPosition.y,
				plus_text.transform.localPosition.z
				);
			
		}
		else if( card.WeaponBasicInfo.weaponGrade == WeaponGrade.SUPER_RARE_PLUS )
		{
			plus_text = Extensions.AddChildToParentTypeNGUI( resourcePath ,Anchor_Grade);
			UISprite sp_plus = plus_text.GetComponent<UISprite>();
			Extensions.SpriteChage(sp_plus , "GPlus");
			
			basic_text = Extensions.AddChildToParentTypeNGUI( resourcePath , Anchor_Grade);
			UISprite sp_basic = basic_text.GetComponent<UISprite>();
			Extensions.SpriteChage(sp_basic , "GRare");
			
			super_text = Extensions.AddChildToParentTypeNGUI( resourcePath , Anchor_Grade);
			UISprite sp_sup = super_text.GetComponent<UISprite>();
			Extensions.SpriteChage(sp_sup , "GSuper");
			
			float superGrade = sp_sup.transform.localScale.x;
			float basicGrade = sp_basic.transform.localScale.x;
			
			super_text.transform.localPosition = new Vector3(
				super_text.transform.localPosition.x,
				super_text.transform.localPosition.y,
				super_text.transform.localPosition.z
				);
			
			// Widths add up from the left. For example, x scales of 60 for the super sprite and 50
			// for the basic sprite put the basic sprite at x 60 and the plus sprite at x 110.
			basic_text.transform.localPosition = new Vector3(
				superGrade,
				basic_text.transform.localPosition.y,
				basic_text.transform.localPosition.z
				);
			
			plus_text.transform.localPosition = new Vector3(
				superGrade + basicGrade,
				basic_text.transform.localPosition.y,
				basic_text.transform.localPosition.z
				);
			
			
		}
		
	}

	public void UISetNewWeapon(WeaponCard card )
	{

	}
	public void HideNewWeapon()
	{

	}


	
}
