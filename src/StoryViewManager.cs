/*
 * Builds the scenario list screen when the scene starts. It registers the tagged buttons, loads
 * the character portrait, and creates one list item per scenario, sorted by sortNum. It then lays
 * the items out in a horizontal row and tweens the clipped view so the last chosen scenario is in
 * focus. The steps in Start must run in this order, because SetInitcuq reads item positions that
 * MakeDataItem and DataItemListRePosition create. The chosen scenario's unique_idx is saved in
 * PlayerPrefs. Clicking an open item moves the select icon, saves that item, and jumps to the play
 * scene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// 시나리오 리스트에서 스크롤의 포커스를 맞추어준다.
/// </summary>
public class StoryViewManager : MonoBehaviour
{
	public UIGrid grid;
	
	public Vector3 LocalPosition = Vector3.zero;
	
	/// <summary>
	/// Unused: both are assigned only their initial values here.
	/// </summary>
	private Vector3 GridCenter = Vector3.zero;
	private List<GameObject> DataItemList = new List<GameObject>();	
	
	private Dictionary<string, GameObject> BtnObj 		= new Dictionary<string, GameObject>();
	private Dictionary<string, GameObject> UIElementDic = new Dictionary<string, GameObject>();
	
	/// <summary>
	/// PlayerPrefs key that stores the unique_idx of the last scenario the player opened.
	/// </summary>
	private string last_scenario_key = "last_scenario_key";

	/// <summary>
	/// Scenario whose SelectIcon is currently shown. OnBtnClick needs it so it can hide that icon
	/// before showing a new one.
	/// </summary>
	private ScenarioViewList select_item;
	
	public iTween.EaseType InitGridEaseType = iTween.EaseType.easeInOutQuint;	
	
	public GameObject ClippedViewPostion;
	
	public Vector3 GridStartPos = Vector3.zero;
	private UIPanel GridPanel;
	
	private int lastIdx;
	
	void Start()
	{
		Extensions.SetScreenAndAudioController();

		if (SceneManager.GetCurrentSceneInfo() == SCENE_INFO.NONE)
		{
			SceneManager.SetCurrentScene(SCENE_INFO.PLAYED_STORY_VIEW);
			SceneManager.SetData(SCENE_INFO.PLAYED_STORY_VIEW, "testData");
		}
		
		RegistBtn();
		GetUIElementList();
		Set2DChar();

		{
			// If nothing is saved, the default is the first scenario in the list as it stands now,
			// before MakeDataItem sorts it. This line needs a non-empty scenario list.
			lastIdx = PlayerPrefs.GetInt(last_scenario_key, QueryDataManager.scanrioViewData.scenarioList[0].scenariomain.unique_idx);
		
			MakeDataItem();
			DataItemListRePosition();
		}
		
		SetInitcuq();
	}

	private void RegistBtn()
	{
		GameObject[] objArr = GameObject.FindGameObjectsWithTag("bt_element");
		// Button names must be unique, because Dictionary.Add throws on a duplicate key.
		objArr.ToList().ForEach(obj => { BtnObj.Add(obj.name, obj); UIEventListener.Get(obj).onPress += BtnRunAction;} );
		AppExitForAndroid.SetOnMainBackBtn(MoveBackScene);
	}

	private void BtnRunAction(GameObject go, bool isPress)
	{
		// NGUI's onPress fires on both press and release, so only the press acts.
		if (isPress == false) return; 
		string btnName = go.name;
		if (btnName.Equals("BT_Prologue"))
		{
			ScenarioManager.runType =  ScenearioRunType.Prologue;
			QueryDataManager.scanrioPlayData.SetScanarioPlaySceneData(DataManager.GetPrologueIndex(), QueryDataManager.scanrioViewData.charinfo.index, false);
			MoveSceneCtrl.Instance.MoveDirectScene(SCENE_INFO.SCENARIO_LOCAL_PLAYED_PLAY);
		}
		else if (btnName.Equals("BT_BackToMain"))
		{
			MoveBackScene();
		}
	}

	private void MoveBackScene()
	{
		BtnSecenLoadManager secenload = FindObjectOfType(typeof(BtnSecenLoadManager)) as BtnSecenLoadManager;
		secenload.MoveBackScene(null);
	}

	private void GetUIElementList()
	{
		GameObject[] objArr = GameObject.FindGameObjectsWithTag("element");
		objArr.ToList().ForEach(obj => { UIElementDic.Add(obj.name, obj);} );
	}

	private void Set2DChar()
	{
		// Needs GetUIElementList to have run first, so that the Anchor_ChrBox entry exists.
		GameObject charGameObj = LoadAB.Instance.LoadScenarioListResource(QueryDataManager.scanrioViewData.charinfo.char2DAniFace, UIElementDic["Anchor_ChrBox"]);

		Transform[] trfArr = charGameObj.GetComponentsInChildren<Transform>();
		
		foreach (Transform trf in trfArr)
		{
			// Hides every face_ child except face_0, so only the default expression is shown.
			if (trf.name.Contains("face_") && trf.name.Equals("face_0") == false)
			{
				trf.gameObject.SetActive(false);
			}
		}
	}

	private void MakeDataItem()
	{
		string assetName = "Prefabs/CommUI/Base_Story_Item";
		// This local variable hides the grid field. Items are parented to the scene object named
		// UIGrid.
		GameObject grid = GameObject.Find("UIGrid");
		
		// Sorts in place by ascending sortNum, so each item's number matches its order. For
		// example, the third item gets the label "[ 3 ]".
		QueryDataManager.scanrioViewData.scenarioList.Sort((x, y) => x.sortNum.CompareTo(y.sortNum));
		
		for (int i = 0; i < QueryDataManager.scanrioViewData.scenarioList.Count; i++)
		{
			ScenarioViewList scenariolist = QueryDataManager.scanrioViewData.scenarioList[i];
		
			GameObject item = Extensions.AddChildToParentTypeNGUI(assetName, grid);
			item.name = string.Format("DataItem_{0}", i);
			
			ItemStorage store = item.GetComponent<ItemStorage>();
			store.Unique_idx = scenariolist.scenariomain.unique_idx;
			store.seq = scenariolist.sortNum;
			
			Transform[] trfArr = item.GetComponentsInChildren<Transform>();
			UIEventListener.Get(item).onClick = OnBtnClick;
	
			foreach (Transform trf in trfArr)
			{
				if (trf.name.Equals("Num_Label"))
				{
					trf.GetComponent<UILabel>().text = string.Format("[ {0} ]", i + 1);
				}
				else if (trf.name.Equals("Anchor_Story_Icon")) {
					GameObject iconobj = LoadAB.Instance.LoadScenarioListResource(scenariolist.scenariomain.bundleAssetName, trf.gameObject);
					UISprite litemobj = iconobj.GetComponent<UISprite>();
					Extensions.SpriteChage(litemobj, scenariolist.scenariomain.spriteName);
					if(!scenariolist.isopen) {
						// Locked scenarios have their icon darkened to a quarter of its
						// brightness.
						litemobj.color = new Color(0.25f, 0.25f, 0.25f, 1);
					}
					
				}
				else if (trf.name.Equals("AnchorLock")) {
					if(!scenariolist.isopen) trf.gameObject.SetActive(true);
					else trf.gameObject.SetActive(false);
				}
				else if (trf.name.Equals("SelectIcon"))
				{
					// The select icon appears only when the saved scenario is also open.
					if (lastIdx == scenariolist.scenariomain.unique_idx && scenariolist.isopen == true)
					{
						trf.gameObject.SetActive(true);
					}
					else
					{
						trf.gameObject.SetActive(false);
					}
				}
				
			}
		
			// This is set even for a locked scenario, so FouceLast may later pick a different
			// lastIdx than the one stored here.
			if (scenariolist.scenariomain.unique_idx == lastIdx)
			{
				select_item = scenariolist;
			}	
			
			DataItemList.Add(item);
		}
	}
	
	private void OnBtnClick(GameObject go)
	{
		
		int item_idx = go.GetComponent<ItemStorage>().Unique_idx;
		List<ScenarioViewList> ctlList = QueryDataManager.scanrioViewData.scenarioList;
		// Find returns null when no scenario matches. Unknown or locked items are ignored.
		ScenarioViewList selectItem = ctlList.Find((obj) => obj.scenariomain.unique_idx == item_idx);
		
		if (null != selectItem && selectItem.isopen)
		{
			ScenarioManager.runType = ScenearioRunType.RePlay;
			
			ScenarioViewList oldItem = select_item;
			if (null != oldItem)
			{
				GameObject oldobj = DataItemList.Find(findObj => findObj.GetComponent<ItemStorage>().Unique_idx == oldItem.scenariomain.unique_idx);
				Transform childTrfs = oldobj.transform.FindChild("SelectIcon");
				childTrfs.gameObject.SetActive(false);
			}

			Transform newTrfs = go.transform.FindChild("SelectIcon");
			newTrfs.gameObject.SetActive(true);

			select_item = selectItem;
			// Saved so that the next visit to this screen focuses the item that was played.
			PlayerPrefs.SetInt(last_scenario_key, selectItem.scenariomain.unique_idx);
			QueryDataManager.scanrioPlayData.SetScanarioPlaySceneData(selectItem.scenariomain.unique_idx, QueryDataManager.scanrioViewData.charinfo.index, false);
			MoveSceneCtrl.Instance.MoveDirectScene(SCENE_INFO.SCENARIO_LOCAL_PLAYED_PLAY);
		}
	}
		
	private void SetInitcuq()
	{

		// Must run first, because it sets LocalPosition.x, which the tween below uses as its
		// target.
		FouceLast();

		SpringPanel sprPanel = ClippedViewPostion.GetComponent<SpringPanel>();
		if (null != sprPanel)
		{
			// Disabled so that any spring motion does not move the panel while the tween runs.
			sprPanel.enabled = false;
		}
			
		GridPanel = ClippedViewPostion.GetComponent<UIPanel>();
		GridPanel.clipRange = new Vector4( GridPanel.clipRange.x, GridPanel.clipRange.y, GridPanel.clipRange.z, GridPanel.clipRange.w );
		// The view snaps to GridStartPos and then tweens its local x to LocalPosition.x over 0.3
		// seconds.
		ClippedViewPostion.transform.localPosition = GridStartPos;
			
		Hashtable hashTable = new Hashtable();
		hashTable.Add("x", LocalPosition.x);
		hashTable.Add("islocal", true);
		hashTable.Add("time", 0.3f);
		hashTable.Add("easetype", this.InitGridEaseType);
		hashTable.Add("oncomplete", "OncompleteTweenInitCuq");
		hashTable.Add("onCompleteTarget", this.gameObject);
		// The same handler runs on every tween update and on completion, so the clip range follows
		// the panel the whole time.
		hashTable.Add("onupdate", "OncompleteTweenInitCuq");
		hashTable.Add("onupdatetarget", this.gameObject);

		iTween.MoveTo(ClippedViewPostion, hashTable);
	}


	private void OncompleteTweenInitCuq()
	{
		// The clip centre is set to the negative of the panel's x. For example, a panel at -400
		// gives a clip centre of 400, so the visible window stays over the same content.
		GridPanel.clipRange = new Vector4(-ClippedViewPostion.transform.localPosition.x, GridPanel.clipRange.y, GridPanel.clipRange.z, GridPanel.clipRange.w);
	}

	private void DataItemListRePosition()
	{
		int index = 0;
	
		// Each item i goes to x = cellWidth * i and keeps its y and z. With a cellWidth of 200,
		// the items sit at 0, 200, 400 and so on.
		var dataItemW = grid.cellWidth;
		
		for (int i = 0; i < DataItemList.Count; i++)
		{
			var objTrf   = DataItemList[i].transform;
			var positionZ = objTrf.localPosition.z;
			objTrf.localPosition = new Vector3(dataItemW * index, objTrf.localPosition.y, positionZ );
			index++;
		}
	  
		
	}

	private void FouceLast()
	{
		// If lastIdx names an open scenario, the view target becomes the negative of that item's
		// x. For example, an item at 400 gives a target of -400, which brings it to the panel
		// origin.
		var data = QueryDataManager.scanrioViewData.scenarioList.Find(f_obj => f_obj.scenariomain.unique_idx == lastIdx);
		
		
		if(data == null) {
			// When the scenario is unknown or locked, lastIdx falls back to the first sorted
			// scenario, but LocalPosition is left unchanged. The select icons drawn earlier are
			// not updated.
			lastIdx = QueryDataManager.scanrioViewData.scenarioList[0].scenariomain.unique_idx;
		} else {
			if(data.isopen) {
				var FindFoucs =  Vector3.zero;
			
				DataItemList.ForEach(obj =>
				{
					var item = obj.GetComponent<ItemStorage>();
	
					if (item.Unique_idx == data.scenariomain.unique_idx)
					{
						FindFoucs = obj.transform.localPosition;
						// This return leaves only this lambda call. ForEach still visits the
						// remaining items.
						return;
					}	
					
				});
				
			
				LocalPosition = new Vector3(-FindFoucs.x, LocalPosition.y, LocalPosition.z);
			} else {
				lastIdx = QueryDataManager.scanrioViewData.scenarioList[0].scenariomain.unique_idx;
			}
			
		}
		
		

	}


}
