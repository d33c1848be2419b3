/*
 * Runs the spirit selection screen: it shows the owned spirits as a row of icons, a large preview
 * of the chosen one and three element tabs. UISetInit must run first, because it gathers the
 * tagged buttons and UI elements into name-keyed dictionaries that the tab and grid code then
 * index directly. CreateGrid reads the current choice from InventoryEditManager, puts that spirit
 * first and marks it; taps on icons and tab buttons change the choice and rebuild the preview
 * through SetLargeSprite. BtnExit destroys the icons, writes the chosen spirit and element back to
 * InventoryEditManager and calls OnExit.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;


public class SpritsEditController : MonoBehaviour
{
    #region Members
	private GameObject SpriteEditor;
	private InventoryEditManager invenEditer;

    //정령 목록
	private GameObject LargeSpriteParent;
	private UILabel LargeSpriteNameLabel;
	private UILabel LargeSpriteSkillLabel;
    /// <summary>
    /// Filled by MakeGlobalSkillInfoText and searched by idx for the skill text under the preview.
    /// </summary>
    private List<GlobalSkillinfo> GlobalSkillInfoList = new List<GlobalSkillinfo>();
    
	private UIGrid spiriteGrid;
    /// <summary>
    /// Icons in creation order, so a list position equals the icon's ItemStorage.seq.
    /// </summary>
    private List<GameObject> SpirtesList = new List<GameObject>();
	/// <summary>
	/// unique_idx of the chosen spirit; copied back to InventoryEditManager on exit.
	/// </summary>
	private int playerSpirite_Idx;
	private SpiritType PlayerSpiriteType;

    private SpiritType curTabType = SpiritType.Fire;
    /// <summary>
    /// The preview instance now shown; SetLargeSprite destroys it before loading the next one.
    /// </summary>
    private GameObject LargeSpirite;
    /// <summary>
    /// seq of the icon whose SelectedIcon is visible.
    /// </summary>
    private int current_seq;
    /// <summary>
    /// World points of the latest press-down and release, compared in Press to tell a tap from a
    /// swipe.
    /// </summary>
    private Vector3 Press_true = Vector3.zero;
    private Vector3 Press_false = Vector3.zero;
    /// <summary>
    /// Keyed by GameObject name: BtnObj by RegistBtn, UIElementDic by GetUIElementList.
    /// </summary>
    private Dictionary<string,GameObject> BtnObj = new Dictionary<string,GameObject>();
    private Dictionary<string,GameObject> UIElementDic = new Dictionary<string,GameObject>();
    #endregion
    
    public delegate void BaseEvent();
	public event BaseEvent OnExit;

    #region Methods

    /// <summary>
    /// The dictionaries are filled before CreateGrid and SetTab index them, and SetTab comes after
    /// CreateGrid because CreateGrid loads PlayerSpiriteType from invenEditer.
    /// </summary>
    public void UISetInit(GameObject _SpriteEditor,BaseEvent _onExit,InventoryEditManager _invenEditer)
    {
        RegistBtn();
        GetUIElementList();
		SpriteEditor = _SpriteEditor;
		OnExit = _onExit;
		invenEditer = _invenEditer;
        
        curTabType= SpiritType.Fire;
        DataManager.MakeGlobalSkillInfoText(ref GlobalSkillInfoList);
		LargeSpriteParent = GameObject.Find("SpritsEditerLargeAnchor");
		LargeSpriteNameLabel = GameObject.Find("SpritsEditerSpritNameLabel").GetComponent<UILabel>();
    	LargeSpriteSkillLabel = GameObject.Find("SpritsEditerSpritSkillLabel").GetComponent<UILabel>();
		
		//선택된 정령 표시
        CreateGrid();
        SetTab(PlayerSpiriteType);
        
        // The Android back button runs the same exit path as BT_exit.
        AppExitForAndroid.SetOnBackPopBtn(BtnExit);
    }

    #region TabChange

    /// <summary>
    /// Hides all three tab overlays and then shows one; an enum value of 0 is also shown as the
    /// Fire tab. The chosen type goes to PlayerSpiriteType, which is saved on exit, and the preview
    /// is redrawn for the current spirit.
    /// </summary>
    void SetTab(SpiritType type){
        curTabType = type;
        UIElementDic["FireTab_BlackBox"].GetComponent<UISprite>().alpha = 0;
        UIElementDic["thunTab_BlackBox"].GetComponent<UISprite>().alpha = 0;
        UIElementDic["windTab_BlackBox"].GetComponent<UISprite>().alpha = 0;

        
        if( curTabType == SpiritType.Fire || curTabType == (SpiritType)0){
            UIElementDic["FireTab_BlackBox"].GetComponent<UISprite>().alpha = 1;
        }else if(curTabType==SpiritType.Wind){
            UIElementDic["windTab_BlackBox"].GetComponent<UISprite>().alpha = 1;
        }else if(curTabType==SpiritType.Sunder){
            UIElementDic["thunTab_BlackBox"].GetComponent<UISprite>().alpha = 1;
        }

        PlayerSpiriteType = curTabType;

        SetLargeSprite(playerSpirite_Idx,curTabType);
    }

    #endregion


    #region UI_Set

    public void CreateGrid()
    {       
		//좌측상단 선택된 정령 이미지 셋 팅
		playerSpirite_Idx = invenEditer.playerSpirite_Idx;
        PlayerSpiriteType = invenEditer.PlayerSpiriteType;


        spiriteGrid	 = UIElementDic["UIGrid_For_Spirte"].GetComponent<UIGrid>();
        GameObject spiriteGridObj = UIElementDic["UIGrid_For_Spirte"];
        
        int ctn = 0;
        // Sorts the shared GPlayer list in place by getOrder, so the new order stays outside this
        // screen.
        GPlayer.HaveSpiriteList.Sort(  (x,y)  =>  x.getOrder.CompareTo(y.getOrder)  );
        HaveSpirite select_back = GPlayer.HaveSpiriteList.Find(obj => obj.unique_idx == playerSpirite_Idx);
		// If no owned spirit matches the index, Find returns null and the list order is left
		// as sorted.
		if(select_back != null && GPlayer.HaveSpiriteList.Count > 1){
			// Moves the chosen spirit to the front, e.g. [A,B,C] with C chosen becomes [C,A,B], so
			// it gets seq 0.
			GPlayer.HaveSpiriteList.Remove(select_back);
			GPlayer.HaveSpiriteList.Insert(0,select_back);
		}
		
		
        foreach (HaveSpirite havespirite in GPlayer.HaveSpiriteList) {
        	
		    SpiriteInfo info = DataManager.SpiriteInfoList.Find(obj => obj.unique_idx == havespirite.unique_idx);
		    GameObject item = Extensions.AddChildToParentTypeNGUI("Prefabs/CommUI/UIBase_Sprits", spiriteGridObj);
		    GameObject icon = item.transform.Search("AnchorSpritsIcon").gameObject;
            ItemStorage temp = item.GetComponent<ItemStorage>();

            // seq is the icon's position in the row and is what Press compares with current_seq.
            temp.seq = ctn;
            temp.Unique_idx = havespirite.unique_idx;
            temp.OnPressGameObject += new ItemStorage.BasePress(Press);

            // Every icon uses the variant of the element in PlayerSpiriteType at grid creation;
            // tab changes later only update the large preview.
            string spriteName=PlayerSpiriteType.GetSpiriteNameByType(info);

			LoadAB.Instance.LoadSpiriteGod(info.assetBundleName,spriteName,icon);

		    item.name = ("spirite_" + ctn);
		    // The scale tween stays off until Press enables and resets it for a newly chosen icon.
		    item.GetComponent<TweenScale>().enabled = false;

		    if (playerSpirite_Idx == havespirite.unique_idx)
		    {
		        item.transform.Search("SelectedIcon").GetComponent<UISprite>().alpha = 1;
		        SetLargeSprite(playerSpirite_Idx,PlayerSpiriteType);

                current_seq = ctn;
		    }
		
		    SpirtesList.Add(item);
		    ctn++;
        }
        RepositionNow();
    }

    /// <summary>
    /// Replaces the preview with the given spirit's image for the given element and sets its name.
    /// The skill label changes only when that element's skill idx is above 0, otherwise it keeps
    /// the previous text.
    /// </summary>
    void SetLargeSprite(int spirite_idx,SpiritType spirit_type){
        if(LargeSpirite!= null){
            GameObject.DestroyObject(LargeSpirite);
        }

		SpiriteInfo info = DataManager.SpiriteInfoList.Find(obj => obj.unique_idx == spirite_idx);
        string spriteName=spirit_type.GetSpiriteNameByType(info);
		LargeSpirite = LoadAB.Instance.LoadSpiriteGod(info.assetBundleName,spriteName,LargeSpriteParent);
		LargeSpriteNameLabel.text = info.name;		
        

        if (spirit_type == SpiritType.Fire && info.FireSkill_idx > 0){
            LargeSpriteSkillLabel.text = GlobalSkillInfoList.Find(obj => obj.idx == info.FireSkill_idx).explain;
        }
        else if (spirit_type == SpiritType.Sunder && info.SunderSkill_idx > 0){
            LargeSpriteSkillLabel.text = GlobalSkillInfoList.Find(obj => obj.idx == info.SunderSkill_idx).explain;
        }
        else if (spirit_type == SpiritType.Wind && info.WindSkill_idx > 0){
            LargeSpriteSkillLabel.text = GlobalSkillInfoList.Find(obj => obj.idx == info.WindSkill_idx).explain;
        }
     }

    /// <summary>
    /// Runs on both press-down and release and records the point for each. The selection check runs
    /// both times, so on press-down it compares with the previous release point.
    /// </summary>
    public void Press(bool pressed, GameObject go)
    {
        if (!pressed)
        {
            Ray ray_false = UICamera.currentCamera.ScreenPointToRay(UICamera.lastTouchPosition);
            Press_false = ray_false.GetPoint(0f);
        } else {
            Ray ray_true = UICamera.currentCamera.ScreenPointToRay(UICamera.lastTouchPosition);
            Press_true = ray_true.GetPoint(0f);
        }
        
        float x_offset = (Mathf.Abs(Press_false.x - Press_true.x));
        x_offset= Mathf.Clamp01(x_offset);
        // The horizontal distance is clamped to 0..1, and at most 0.02 world units counts as a
        // tap; e.g. 0.01 selects, 0.3 is treated as a swipe.
        if (x_offset <= 0.02f) {
            ItemStorage temp = go.GetComponent<ItemStorage>();
            if(temp.seq != current_seq){

                // Finds the icon that is highlighted now so its marker can be hidden before the
                // new one is shown.
                GameObject pre = SpirtesList.Find(obj => obj.GetComponent<ItemStorage>().seq == current_seq);
                pre.transform.Search("SelectedIcon").GetComponent<UISprite>().alpha = 0;
                current_seq = temp.seq;
                
                go.transform.Search("SelectedIcon").GetComponent<UISprite>().alpha = 1;
                
                TweenScale t= go.GetComponent<TweenScale>();
                t.enabled = true;
                // Reset restarts the scale tween, so the newly chosen icon plays its animation
                // from the start.
                t.Reset();
                
                playerSpirite_Idx = temp.Unique_idx;
                SetLargeSprite(temp.Unique_idx,curTabType);
            }
        }

    }

    /// <summary>
    /// Places the icons left to right, one cellWidth apart with z kept; with cellWidth 120 the
    /// third icon lands at x = 240.
    /// </summary>
    void RepositionNow()
    {
        int ctn = 0;
        for (int i = 0; i < SpirtesList.Count; i++)
        {
            Transform t = SpirtesList[i].transform;
            float depth = t.localPosition.z;
            t.localPosition = new Vector3(spiriteGrid.cellWidth * ctn, 0, depth);
            ctn++;
        }
    }
    #endregion

    #endregion

    #region Button Event

    /// <summary>
    /// Collects every scene object tagged "bt_element". Dictionary.Add throws on a repeated name,
    /// and each call attaches BtnRunAction to the listeners again.
    /// </summary>
    void RegistBtn()
    {
        BtnObj.Clear();
        GameObject[] uiObjs = GameObject.FindGameObjectsWithTag("bt_element");
        uiObjs.ToList().ForEach(obj => { BtnObj.Add(obj.name, obj); 	UIEventListener.Get(obj).onPress += BtnRunAction; });
    }
    void GetUIElementList()
    {
        UIElementDic.Clear();
        GameObject[] uiObjs = GameObject.FindGameObjectsWithTag("element");
        uiObjs.ToList().ForEach(obj =>
        {
            // Unlike RegistBtn, a repeated name is skipped and the first object found is kept.
            if (!UIElementDic.ContainsKey(obj.name)) UIElementDic.Add(obj.name, obj);
        });

    }

    /// <summary>
    /// Acts on press-down only and chooses the action by the pressed object's name.
    /// </summary>
    void BtnRunAction(GameObject go, bool isPress)
    {
        if (!isPress) {
            return;
        }

        if (go.name.Equals("BT_exit")) { BtnExit(); }
        else if (go.name.Equals("BT_fireTab")) { BtnFireTab(); }
        else if (go.name.Equals("BT_thundTab")) { BtnThundTab(); }
        else if (go.name.Equals("BT_windTab")) { BtnWindTab(); }

    }

    /// <summary>
    /// The asset unload call sits inside the loop, so it runs once for each icon destroyed.
    /// </summary>
    void BtnExit()
    {
        AppExitForAndroid.ClearOnBackPopBtn();
    	///정령 이미지 날리기
		SpirtesList.ForEach(obj => {GameObject.DestroyObject(obj); AssetBundleLoader.Instance.UnLoadByType(AssetType.Spirite_icon,true);});
		
		/////////정령 선택 데이터 저장
		invenEditer.PlayerSpiriteType = PlayerSpiriteType;
		// The choice is written back before the list is cleared and OnExit runs, so the caller can
		// read it in OnExit.
		invenEditer.playerSpirite_Idx = playerSpirite_Idx;

		SpirtesList.Clear();
     if (OnExit != null) OnExit();
    }
    void BtnFireTab()
    {
        SetTab(SpiritType.Fire);
    }

    void BtnThundTab()
    {
        SetTab(SpiritType.Sunder);
    }

    void BtnWindTab()
    {
        SetTab(SpiritType.Wind);
    }
    #endregion
    

}
