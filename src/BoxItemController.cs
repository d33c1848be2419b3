/*
 * Drives a box-opening popup: tagged buttons and UI elements are looked up by name, the grid gets
 * one cell per box entry, and the selected box is shown large with its name, text, price and
 * optional effect. MakePop must run first, because it fills the lookup dictionaries, sorts the
 * list and finds the large-box labels that CreateGrid, SetLargeBoxIcon and the button handlers
 * read. Clicking a cell moves the selection. The open button checks count and gold, asks for
 * confirmation, then sends the box index to the server. On a success reply the rewards are
 * collected, gold and box counts are updated locally, the cell is refreshed and a reward popup is
 * shown.
 */
using UnityEngine;

using System.Collections.Generic;

using System.Linq;

public class BoxItemController : MonoBehaviour {


    //검색을 통한 버튼 및 GUI 컨트롤 용 Dictionary
    Dictionary<string, GameObject> BtnObj = new Dictionary<string, GameObject>();
    /// <summary>
    /// Objects tagged "element", keyed by name; when several share a name only the first one
    /// returned by the tag search is kept.
    /// </summary>
    Dictionary<string, GameObject> UIElementDic = new Dictionary<string, GameObject>();


    GameObject LargeBoxParent;

    GameObject LargeBoxIcon;


    UILabel LargeBoxNameLabel;

    UILabel LargeBoxExplainLabel;

    UILabel LargeBoxOpenPriceLabel;

    UIGrid BoxItemGrid;

    /// <summary>
    /// Set in CreateGrid to the grid position (seq) of the entry selected by default.
    /// </summary>
    int current_seq;

    /// <summary>
    /// Box entries shown by the popup. MakePop assigns the caller's list by reference and then
    /// sorts it in place, so the caller's list is reordered too.
    /// </summary>
    List<BoxItemPopData> BoxItemPopList = new List<BoxItemPopData>();
    /// <summary>
    /// Cells in the same order as the sorted BoxItemPopList, so the cell at index i carries seq i.
    /// </summary>
    List<GameObject> DataItemList = new List<GameObject>();

    public delegate void BaseEvent ( );
    public event BaseEvent OnExit;

    /// <summary>
    /// Entry whose details fill the large view and which the open button acts on; CreateGrid starts
    /// it at the first sorted entry and OnBtnClick moves it.
    /// </summary>
    BoxItemPopData SelectPopData;

    /// <summary>
    /// Effect object under LargeBoxParent for the selected box; each SetLargeBoxIcon call destroys
    /// it and may create a new one.
    /// </summary>
    GameObject BoxEffect;

    GameObject YesNoPop;

    GameObject RewardPop;

    /// <summary>
    /// Rewards from the most recent successful open; cleared before each success reply is parsed
    /// and read by MakeRewardPop.
    /// </summary>
    List<CommmonItem> RewardItemList = new List<CommmonItem>();



    /// <summary>
    /// The order of steps matters: CreateGrid reads UIElementDic and BtnObj, and it calls
    /// SetLargeBoxIcon, which writes to the large-box labels found just before. Both dictionaries
    /// must therefore be filled first, and the labels must be found before the grid is built.
    /// </summary>
    public void MakePop ( List<BoxItemPopData> BaseBoxItemPopList , BaseEvent _onExit ) {

        this.BoxItemPopList = BaseBoxItemPopList; 

        RegistBtn();

        GetUIElementList();

        // Sorts descending by idx because y is compared to x; for example idx 3, 7, 5 become 7, 5,
        // 3, so the highest idx becomes the default selection.
        BoxItemPopList.Sort(delegate(BoxItemPopData x , BoxItemPopData y )
        {
            return y.idx.CompareTo(x.idx);
        });

        LargeBoxParent = GameObject.Find("Box_LargeAnchor");
        LargeBoxNameLabel = GameObject.Find("Box_NameLabel").GetComponent<UILabel>();
        LargeBoxExplainLabel = GameObject.Find("Box_ExplainLabel").GetComponent<UILabel>();
        LargeBoxOpenPriceLabel = GameObject.Find("Box_OpenPriceLabel").GetComponent<UILabel>();

        SetGoldLabel();

        CreateGrid();


        this.OnExit = _onExit;
        // The Android back button is routed to the same exit as the on-screen back button.
        AppExitForAndroid.SetOnBackPopBtn ( delegate() {
            BtnExit();
        } );

        
    }

    void SetGoldLabel (  )
    { 
        // Reads GPlayer.Gold each time it runs, so it has to be called again after any local gold
        // change.
        UIElementDic["Box_HaveGold"].GetComponent<UILabel>().text = string.Format("{0}G" , Extensions.MakeNumberComma(GPlayer.Gold) );

    }


    /// <summary>
    /// Builds one cell per sorted entry and selects the first entry. BoxItemPopList[0] is read
    /// unconditionally, so an empty list throws before any cell is made.
    /// </summary>
    public void CreateGrid() {
        BoxItemGrid = UIElementDic["UIGrid_For_Box"].GetComponent<UIGrid>();
       
        GameObject GridGameObject = UIElementDic["UIGrid_For_Box"];

        int cnt = 0;

        SelectPopData = BoxItemPopList[0];
               
        BoxItemPopList.ForEach(itemObj => {

            GameObject itemBox = Extensions.AddChildToParentTypeNGUI("Prefabs/CommUI/UIBase_BoxItem" , GridGameObject);
            GameObject BoxItemIcon = Extensions.Search(itemBox.transform, "AnchorBoxIcon").gameObject;

            ItemStorage itemStorage = itemBox.GetComponent<ItemStorage>();
            // seq is the cell's grid position; Unique_idx is the entry idx that OnBtnClick and
            // RevItemBoxOpen use to match the cell back to its data.
            itemStorage.seq = cnt;
            itemStorage.Unique_idx = itemObj.idx;
           
            GameObject itemIcon = LoadAB.Instance.LoadItemIcon ( itemObj.itemInfo , BoxItemIcon   );
            
            itemBox.name = string.Format("ItemBox_{0}" , cnt );

            UIEventListener.Get(itemBox).onClick = new UIEventListener.VoidDelegate ( OnBtnClick ) ;
            
            // The scale tween stays off until the cell is clicked; OnBtnClick resets and
            // re-enables it to replay it.
            itemBox.GetComponent<TweenScale>().enabled = false;

            GameObject HaveCntObj = Extensions.Search(itemBox.transform, "HaveCount").gameObject;
            // Boxes the player owns none of are greyed to RGB (80,80,80) with the count hidden;
            // otherwise the count shows as, for example, "x 3".
            if (itemObj.haveCnt == 0)
            {
                itemIcon.GetComponentInChildren<UISprite>().color = Extensions.GetColorRGBA(80, 80, 80, 1.0f);
                HaveCntObj.SetActive(false);
            }
            else
            {
                HaveCntObj.GetComponent<UILabel>().text = string.Format("x {0}", itemObj.haveCnt);
            }
            
            // Only the cell matching the default selection gets a visible marker and fills the
            // large view; every other cell's marker gets alpha 0.
            if ( SelectPopData.idx == itemObj.idx ) {
            
                Extensions.Search(itemBox.transform, "SelectedIcon").GetComponent<UISprite>().alpha = 1 ; 
                
                SetLargeBoxIcon( SelectPopData ) ;
                current_seq = cnt ;
                 
            }else {
                Extensions.Search(itemBox.transform, "SelectedIcon").GetComponent<UISprite>().alpha = 0 ; 
            }
                        
            DataItemList.Add( itemBox ); 
            cnt++ ;
        });

        // The open button is enabled only while the selected box has a count above zero.
        if ( SelectPopData.haveCnt == 0  ){
                
                 BtnObj["BT_BoxOpen"].GetComponent<UIButton>().isEnabled = false;
                 
        }else {
                BtnObj["BT_BoxOpen"].GetComponent<UIButton>().isEnabled = true;
        }

        RepositionNow();
    }
   
    

    /// <summary>
    /// Replaces the large preview: the old icon and effect are destroyed, then the icon, name,
    /// explanation and price are set from the entry. An effect prefab is added from
    /// Prefabs/BoxEff/&lt;EffectPrefabs&gt; unless that field is null or "0".
    /// </summary>
    void SetLargeBoxIcon ( BoxItemPopData _SelectPopData )
    {
        if ( LargeBoxIcon != null ) { 
            Object.DestroyObject ( LargeBoxIcon );
        }
        
        Object.DestroyObject ( BoxEffect );
        

        LargeBoxIcon = LoadAB.Instance.LoadItemIcon ( _SelectPopData.itemInfo , LargeBoxParent   );

        LargeBoxNameLabel.text = _SelectPopData.itemInfo.Name ;
        LargeBoxExplainLabel.text = _SelectPopData.itemInfo.Explain;

        LargeBoxOpenPriceLabel.text = string.Format("{0}G",  Extensions.MakeNumberComma(_SelectPopData.openPrice) );

        if ( _SelectPopData.itemInfo.EffectPrefabs != null && !_SelectPopData.itemInfo.EffectPrefabs.Equals("0")){
            string prefabPatch = string.Format("Prefabs/BoxEff/{0}" , _SelectPopData.itemInfo.EffectPrefabs );
            BoxEffect = Extensions.AddChildToParentTypeNGUI( prefabPatch  ,  LargeBoxParent   );
        }
           
    }
    
    

    /// <summary>
    /// Looks up the entry by the clicked cell's Unique_idx, and does nothing when no entry matches.
    /// The tween replays on every matching click, but the marker, large view and open button change
    /// only when a different box is picked.
    /// </summary>
    void OnBtnClick(GameObject obj) {
        int item_idx = obj.GetComponent<ItemStorage>().Unique_idx ;
        BoxItemPopData SearchBoxItemPopData = BoxItemPopList.Find(data_obj => data_obj.idx == item_idx );
        if ( SearchBoxItemPopData != null ){

            obj.GetComponent<TweenScale>().Reset();
            obj.GetComponent<TweenScale>().enabled = true;

            BoxItemPopData oldData = SelectPopData;

            if ( oldData.idx != SearchBoxItemPopData.idx ) 
            { 
                // The previous cell is found by idx, because SelectPopData holds data rather than
                // a reference to its cell.
                GameObject oldSelectedObj = DataItemList.Find(findObj => findObj.GetComponent<ItemStorage>().Unique_idx == oldData.idx );

                Extensions.Search(oldSelectedObj.transform, "SelectedIcon").GetComponent<UISprite>().alpha = 0 ; 
                Extensions.Search(obj.transform, "SelectedIcon").GetComponent<UISprite>().alpha = 1 ; 

                SelectPopData = SearchBoxItemPopData;

                SetLargeBoxIcon(SelectPopData);

                if ( SelectPopData.haveCnt == 0  ){
                
                     BtnObj["BT_BoxOpen"].GetComponent<UIButton>().isEnabled = false;
                 
                }else {
                    BtnObj["BT_BoxOpen"].GetComponent<UIButton>().isEnabled = true;
                }
            }
        }
    }

    /// <summary>
    /// Places the cells in one row at x = cellWidth × i and y 0, keeping each cell's z; with a
    /// cellWidth of 160, the third cell lands at x 320.
    /// </summary>
    void RepositionNow() {
        int cnt = 0;
        for ( int i=0 ; i<DataItemList.Count ; i++ )
        {
            Transform itemTransform = DataItemList[i].transform;

            float pz = itemTransform.localPosition.z;

            itemTransform.localPosition = new Vector3(BoxItemGrid.cellWidth * cnt  , 0f, pz);

            cnt++;
        }
    }

    /// <summary>
    /// Keys every object tagged "bt_element" by name and appends BtnRunAction to its onPress.
    /// Unlike GetUIElementList, Dictionary.Add here throws if two tagged buttons share a name.
    /// </summary>
    void RegistBtn()
    {
        BtnObj.Clear();
        GameObject[] ele = GameObject.FindGameObjectsWithTag("bt_element");

        ele.ToList().ForEach(obj => {
            BtnObj.Add(obj.name, obj);

            UIEventListener.Get(obj).onPress += this.BtnRunAction; //onPress
        });
    }

    void GetUIElementList()
    {
        UIElementDic.Clear();

        GameObject[] ele = GameObject.FindGameObjectsWithTag("element");

        ele.ToList().ForEach(obj => {

            if (!UIElementDic.ContainsKey(obj.name))
                UIElementDic.Add(obj.name, obj);
        });
    }

    /// <summary>
    /// Acts only on press-down (isPress true), so the release of the same tap is ignored; buttons
    /// other than the back and open names do nothing.
    /// </summary>
    void BtnRunAction(GameObject go, bool isPress) {
        if (!isPress)
            return;

        if (go.name.Equals("BT_BoxBACK"))
        {
            BtnExit ( ) ; 
        } 
        else if ( go.name.Equals("BT_BoxOpen"))
        {
            SelectCharBuy ( ) ; 
        }
    }

    /// <summary>
    /// Warns and stops if the selected box has no count or gold is below openPrice. Otherwise it
    /// opens a yes/no popup with the comma-formatted price in its text, wired to Buy_Yes and
    /// Buy_No.
    /// </summary>
    void SelectCharBuy( )
    {

        if (SelectPopData.haveCnt == 0)
        {
            Extensions.SetPopToSetMessage( InfoText.LABEL_NO_EXIST_BOXITEM , MSG_POP_TYPE.Warning);
            return;
        }

        if (GPlayer.Gold <  SelectPopData.openPrice  )
        {
            Extensions.SetPopToSetMessage(InfoText.NOT_ENOUGH_GOLD ,  MSG_POP_TYPE.Warning);
            return;
        }

        YesNoPop = Extensions.AddChildToParentTypeNGUI("Prefabs/Pops/CommYesNoMsgPop" , PopUpSeq.seq_1 ) ;

        string msg = string.Format(EtcTextManager.GetEtcText(InfoText.LABEL_ISOPEN_BOXITEM) , Extensions.MakeNumberComma(SelectPopData.openPrice) );

        YesNoPop.GetComponent<YesNoMsgPop>().SetMsgPop(msg, Buy_Yes, Buy_No, SoundNameExtern.click_equip, SoundNameExtern.click_clear);
        // While the confirmation is open, the Android back button targets that popup.
        AppExitForAndroid.SetOnBackPopBtnGameObject(YesNoPop);
    }
 
    void Buy_Yes()
    {
        Object.DestroyObject(YesNoPop);
        ReqItemBoxOpen() ;
    }


    void Buy_No()
    {
        Object.DestroyObject(YesNoPop);
    }

    /// <summary>
    /// Re-checks the count and gold before sending. The request carries the box idx as a string
    /// under "boxidx", and the reply is handled by RevItemBoxOpen.
    /// </summary>
    void ReqItemBoxOpen()
    {
        if (SelectPopData.haveCnt == 0)
        {
            Extensions.SetPopToSetMessage(InfoText.LABEL_NO_EXIST_BOXITEM,  MSG_POP_TYPE.Warning);
            return;
        }

        if (GPlayer.Gold <  SelectPopData.openPrice  )
        {
            Extensions.SetPopToSetMessage(InfoText.NOT_ENOUGH_GOLD ,  MSG_POP_TYPE.Warning);
            return;
        }

       
        string boxIdx = SelectPopData.idx.ToString() ;

        
        SimpleJSON.JSONClass doc = new SimpleJSON.JSONClass();
        doc.Add("boxidx", boxIdx ); 
        
        WWWForm form = MakeProtocol.MakeData( HttpProtocol.BOx_Item_Open_Req , doc );
        SimpleConnecter.Instance.ReqSeverMsg(HttpProtocol.BOx_Item_Open_Req,  RevItemBoxOpen , form , true);
        
    }


    /// <summary>
    /// Status 100 is success; 400, 401 and 402 each show a warning message; any other status shows
    /// nothing and changes no state.
    /// </summary>
    void RevItemBoxOpen(string wwwText)
    {

        SimpleJSON.JSONNode json = Extensions.GetJSJONData ( wwwText ) ;
        int status = Extensions.GetRevStatus( json ) ;
         
        if (status == 100)
        {
            RewardItemList.Clear();

            // When serverType is CLIENT_ONNY, the reward list is built locally from fixed arrays
            // instead of the reply; otherwise each entry of data.rewarditem supplies itemtype,
            // itemidx and itemcnt.
            if ( DevSetting.serverType == ServerType.CLIENT_ONNY  ){
                int[] itemTypeList = { 1100 
                                       , 1000 
                                       , 1200 
                                       , 1201
                                       , 1400
                                       , 1500 };

                int[] itemIdxLIst = {  9000 
                                       , 60000
                                       , 712004
                                       , 712006
                                       , 150011
                                       , 30001 };


                int[] itemCntList = { 1 
                                       , 1
                                       , 1
                                       , 1
                                       , 1
                                       , 1 };

    
                // The three arrays are read in parallel by index, so they must stay the same
                // length as itemIdxLIst.
                for ( int i = 0; i < itemIdxLIst.Length ; i++ ){
                    int itemType = (int) itemTypeList[i];
                    int itemIdx = (int) itemIdxLIst[i] ;
                    int itemCnt = (int) itemCntList[i] ;


                     CommmonItem item = new CommmonItem ( ) ;
                    item.SetCommmonItem ( itemType , itemIdx , itemCnt );
                    RewardItemList.Add ( item ) ;
                }
            }else{
                for ( int i=0 ; i<json["data"]["rewarditem"].Count ; i++ ){
                    int itemType = json["data"]["rewarditem"][i]["itemtype"].AsInt;
                    int itemIdx = json["data"]["rewarditem"][i]["itemidx"].AsInt ;
                    int itemCnt = json["data"]["rewarditem"][i]["itemcnt"].AsInt ;

                    CommmonItem item = new CommmonItem ( ) ;
                    item.SetCommmonItem ( itemType , itemIdx , itemCnt );
                    RewardItemList.Add ( item );
                }
            }

            // Local state is updated from the known price rather than from a value in the reply;
            // the global box total is also lowered by one.
            GPlayer.Gold = GPlayer.Gold - SelectPopData.openPrice ; 
            QueryDataManager.mailSceneData.TotalBoxItemCount --;
             
            
            

            // The cell is found by idx before haveCnt is decremented, so the label below can be
            // updated.
            GameObject OldSelectedObj = DataItemList.Find(findObj => findObj.GetComponent<ItemStorage>().Unique_idx == SelectPopData.idx );

            SelectPopData.haveCnt = SelectPopData.haveCnt - 1; 

           
            // With a count of 3, the label becomes "x 2"; with a count of 1, the count reaches 0
            // and the label is hidden.
            if ( SelectPopData.haveCnt > 0 ){
                Extensions.Search(OldSelectedObj.transform, "HaveCount").GetComponent<UILabel>().text = string.Format("x {0}", SelectPopData.haveCnt );

            }else {
                Extensions.Search(OldSelectedObj.transform, "HaveCount").gameObject.SetActive( false );
            }

            

            // Rewards of type GameItem with item index 9700 add their count to local gold after
            // the price deduction; for example, gold 1000, price 300 and a reward count of 500
            // give 1200.
            RewardItemList.ForEach( obj => {
                 if ( obj.rewardType == ItemTypeIdx.GameItem && obj.rewardItemIdx == 9700 ){
                     GPlayer.Gold = GPlayer.Gold + obj.rewardItemcnt ;
                 }
            });

             SetGoldLabel();   

             
           

            // Reaching zero disables the open button and greys the cell, matching how CreateGrid
            // shows unowned boxes.
            if ( SelectPopData.haveCnt == 0  ){ 
                BtnObj["BT_BoxOpen"].GetComponent<UIButton>().isEnabled = false;

                OldSelectedObj.GetComponentInChildren<UISprite>().color = Extensions.GetColorRGBA( 80 , 80 , 80 , 1.0f );
            }

              MakeRewardPop ( ) ; 
        }
        else if (status == 400)
        {
            Extensions.SetPopToSetMessage(InfoText.NOT_ENOUGH_GOLD,  MSG_POP_TYPE.Warning);
        }
        else if (status == 401)
        {
            Extensions.SetPopToSetMessage(InfoText.LABEL_NO_EXIST_BOXITEM,  MSG_POP_TYPE.Warning);
        }
        
        else if (status == 402)
        {
            Extensions.SetPopToSetMessage(InfoText.LABEL_ETC_ERROR,  MSG_POP_TYPE.Warning);
        }
   
    }

    /// <summary>
    /// Any previous reward popup is destroyed first. One reward uses RewardPopUpB with a single
    /// item; more than one uses RewardPopUpA with only the first two; an empty list shows nothing.
    /// </summary>
    void MakeRewardPop( ){

        Object.DestroyObject(RewardPop);

        if ( RewardItemList.Count == 1 ){
            RewardPop = Extensions.AddChildToParentTypeNGUI("Prefabs/Pops/RewardPopUpB" , PopUpSeq.seq_1 , true ) ;
            RewardPop.GetComponent<MsgPop>().MakeRewardPop( RewardItemList[0] , null , 0.5f , OnCloseItemRewardPop );
        }
        else if ( RewardItemList.Count > 1 ){
            RewardPop = Extensions.AddChildToParentTypeNGUI("Prefabs/Pops/RewardPopUpA" , PopUpSeq.seq_1 , true ) ;
            RewardPop.GetComponent<MsgPop>().MakeRewardPop( RewardItemList[0] , RewardItemList[1] , 0.5f , OnCloseItemRewardPop );
        }

        
    }

    void OnCloseItemRewardPop (  ) {
        Object.DestroyObject(RewardPop);
    }

    /// <summary>
    /// Leaving always requests a move to the mail scene.
    /// </summary>
    void BtnExit ( ) {
        MoveSceneCtrl.Instance.ReqSceneMove(SCENE_INFO.MAIL_SCENE  , null );
    }

}
