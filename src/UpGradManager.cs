/*
 * Runs the weapon upgrade scene's two tabs, enhancement and selling, on NGUI widgets that Awake
 * caches by name into two dictionaries while they are still active. Awake also builds an empty
 * base card and shows the enhancement tab. SetBaseWeaponGrid, SetBaseWeaponStuffGrid and
 * SetSellGrid each destroy and rebuild the inventory card objects from
 * QueryDataManager.ReciveWeaponCardList, then hand the shared lists to RideGridManager along with
 * callbacks into this class. Picks from the grid collect in SelectCardList, and SetSelectedGrid
 * turns them into new objects in stuffItem or sellItem. SetEnchanceTab and SetSellTab then redraw
 * the labels, buttons and gold totals from those lists.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System;

public class UpGradManager : MonoBehaviour {

	/// <summary>
	/// Each of the three grid setups passes this value to SetUpGradeGrid, in both of its last two
	/// arguments.
	/// </summary>
	public int Max_Stuff_Count = 30;				//강화 가능한 최대 재료카드 갯수
	public int Max_Sell_Count = 30;					//판매 가능한 최대 카드 갯수

    public WeaponSlot myWeaponSlot;                 //내 무기 슬롯 복사
    /// <summary>
    /// Keys come from the fixed name list in MakeEnchanceDic and from the names of objects tagged
    /// Enchance_Tab_element and Upgrade_UserGold. Looking up a key that was never added throws
    /// KeyNotFoundException.
    /// </summary>
    public Dictionary<string, GameObject> EnchanceTabDic = new Dictionary<string, GameObject>();    //강화씬에 강화탭에 필요한 데이터 변수를 저장하는 딕셔너리
    /// <summary>
    /// Filled by MakeSellDic in the same way from Sell_tab_element and Upgrade_UserGold, so the
    /// gold label objects appear in both dictionaries under the same names.
    /// </summary>
    Dictionary<string, GameObject> SellTabDic = new Dictionary<string, GameObject>();               //강화씬에 판매탭에 필요한 데이터 변수를 저장하는 딕셔너리
    /// <summary>
    /// Holds the cloned star sprites for the card currently shown. All three select views share it
    /// and empty it before cloning, so only one card's stars exist at a time.
    /// </summary>
    List<GameObject> starMarkGameObject = new List<GameObject>();                                   //강화씬에  별 마크를 담아 놓는 변수

    public RideGridManager GridManager;             // 그리드 매니져
    GameObject MyUIGrid;                            //my Grid 자신이 연결중인 그리드
    /// <summary>
    /// UISetSortOrder sets this from the saved file for the current grid scene. Its int value also
    /// serves as the index into the sort-name text array.
    /// </summary>
    public WeaponSortSeq SortSeq;                    //정렬 첫번째는 나올 확율이 제일 높은 상태로 둔다.

    public List<GameObject> InvenItem;             //GameObject 형태의 인벤 카드 변수 레어 이상의 카드는 보여주어서는 안된다.
    public List<GameObject> RareOverInvenItem;     //레어 이상의 카드로 구성된다.
    public List<GameObject> stuffItem;             //강화 재료
    public List<GameObject> sellItem;              //판매 재료
    /// <summary>
    /// Pending picks. The stuff and sell pickers clear it when they open, UISetReFlashSelect adds
    /// their prices to the totals, and SetSelectedGrid builds new card objects from them.
    /// </summary>
    public List<WeaponCard> SelectCardList;        //강화/판매 재료용으로 선택된 애들

    public GameObject BaseItem;                    //강화 판매시 사용되는 강화될 카드 아이템
    public WeaponCard BaseItemCard;                //강화 판매시 사용되는 강화될 카드의 컴포넌트

    public upgradeTab curTab;

    /// <summary>
    /// Holds every object tagged BaseWeaponSel, found once in Awake. UISetBaseSelectScene tells
    /// them apart only by object name.
    /// </summary>
    private GameObject[] BaseStruct;
    /// <summary>
    /// The copy of BaseItem shown under Anchor_BaseIcon in the stuff picker. SetBaseWeaponStuffGrid
    /// destroys the old copy before it makes a new one.
    /// </summary>
    private GameObject stuffBaseItem;
    /// <summary>
    /// While false, rare-grade cards stay out of the stuff picker, and CheckBottomItemListMsg
    /// judges the list empty from InvenItem alone.
    /// </summary>
    public bool isStuffInvenViewGradeOver;
    private GameObject selectedIconB;
    private GameObject RareNoHaveItem;
    private GameObject RareOverNoHaveItem;
    public UILabel ScrollLabel_1;

    /// <summary>
    /// The order of steps matters here. Player info and the weapon manager load first, then widgets
    /// are found while active, then the base card is built, and only then is the tab drawn.
    /// </summary>
    private void Awake() {

        //test
        Extensions.SetScreenAndAudioController();
        // When no scene is recorded, this registers UPGRADE with the string data shown, so the
        // scene can start by itself.
        if (SceneManager.GetCurrentSceneInfo() == SCENE_INFO.NONE) {
            SceneManager.SetCurrentScene(SCENE_INFO.UPGRADE, null);
            SceneManager.SetData(SCENE_INFO.UPGRADE, "testData");
        }
        GPlayer.LoadPlayerBasicInfoValue();
        WeaponManager.Instance.SetWeaponManager();
        //---

        myWeaponSlot = GetComponent<WeaponSlot>();
        myWeaponSlot.MakeSlotSetNoneActive(SCENE_INFO.UPGRADE);
        
        // Reads stuffItem.Count, so the serialized stuffItem list must exist before Awake runs.
        UISetStuffCount();
        Upgrade_BT_Manager UpBtnManager = GameObject.Find("UpgradeScene_BT_Manager").GetComponent<Upgrade_BT_Manager>();    //강화씬에 버튼을 제어하는 매니져 객체
        UpBtnManager.MakeUpGradeBtnStruct();

        // Both dictionaries are filled before any widget is hidden, because GameObject.Find and
        // FindGameObjectsWithTag return only active objects. Each name must be unique within its
        // dictionary, or Add throws.
        MakeSellDic();
        MakeEnchanceDic();

        // For the same reason, BaseStruct, selectedIconB and the two no-item messages are cached
        // now. Later code shows and hides them only through these references.
        BaseStruct = GameObject.FindGameObjectsWithTag("BaseWeaponSel");
        selectedIconB = GameObject.Find("selectedIconB");  //아이템이 없는 경우 배경이미지 수정

        RareNoHaveItem = GameObject.Find("RareNoHaveItem");
        RareOverNoHaveItem = GameObject.Find("RareOverNoHaveItem");

        //부가 기능들 버튼
        BtnAutoSelStuff = GameObject.Find("BT_AutoSelStuff30");
        // Both auto buttons share BtnRunAction, which tells them apart by object name. The release
        // button starts hidden, so only the select button shows at first.
        UIEventListener.Get(BtnAutoSelStuff).onPress += BtnRunAction;
        BtnAutoReleaseStuff = GameObject.Find("BT_AutoReleaseStuff30");
        UIEventListener.Get(BtnAutoReleaseStuff).onPress += BtnRunAction;
        BtnAutoReleaseStuff.SetActive(false);

        GamePopMgr Popmanger = FindObjectOfType(typeof(GamePopMgr)) as GamePopMgr;
        Popmanger.SetGamePopMrg();                  //팝업창 담당 매니져
        // Must run before SetEnchanceTab, which reads BaseItemCard.FillOrEmpty and would fail on a
        // null card.
        MakeBaseItemEmpty();                        //초기에 보여줄 강화 탭 만드는 부분 만드는 부분
        SetEnchanceTab();                           //초기에 보여줄 강화 탭 만드는 부분
        UpBtnManager.SetEnchanceTabActive();        //강화 탭이 보이도록 한다

        // These lists are replaced only after SetEnchanceTab, which reads stuffItem but none of
        // these three.
        InvenItem = new List<GameObject>();         //GameObject 형태의 인벤 카드 변수 레어 이상의 카드는 보여주어서는 안된다.
        RareOverInvenItem = new List<GameObject>(); //레어 이상의 카드로 구성된다.
        SelectCardList = new List<WeaponCard>();    //강화/판매 재료용으로 선택된 애들

        UIdetail_2d_Panel = GameObject.Find("UIdetail_2d_Panel");
        weponDetailController = FindObjectOfType(typeof(WeaponDetailController)) as WeaponDetailController;
        weponDetailController.GetDetailTag();
        // The detail panel is found while active and then hidden. ShowHideUIDetail depends on this
        // cached reference, because Find would no longer return the hidden panel.
        ShowHideUIDetail(false);
    }
    public WeaponDetailController weponDetailController;
    GameObject BtnAutoSelStuff, BtnAutoReleaseStuff;
    public void ShowHideUIDetail(bool isShow) {
        UIdetail_2d_Panel.SetActive(isShow);
        
    }
    /// <summary>
    /// Reacts only on press-down (isPress true) and ignores the release. Each action swaps which of
    /// the two auto buttons is visible, so exactly one of them shows afterwards.
    /// </summary>
    private void BtnRunAction(GameObject go, bool isPress) {

        if (isPress == false) return;

        if (go.name.Equals("BT_AutoSelStuff30")) {
            GridManager.AutoSelectStuff();
            BtnAutoReleaseStuff.SetActive(true);
            BtnAutoSelStuff.SetActive(false);
        }
        else if(go.name.Equals("BT_AutoReleaseStuff30")) {
            GridManager.AutoReleaseStuff();
            BtnAutoReleaseStuff.SetActive(false);
            BtnAutoSelStuff.SetActive(true);
        }
    }

    private GameObject UIdetail_2d_Panel;
    /// <summary>
    /// Creates an empty NGUI child named BaseWeaponCard under UI_Target_WepGrid and sets up a
    /// WeaponCard on it with zero values. SetEnchanceTab and the grid setups read the base card
    /// through BaseItem and BaseItemCard.
    /// </summary>
    public void MakeBaseItemEmpty()
    {
        BaseItem = Extensions.AddEmptyChildToParentTypeNGUI("BaseWeaponCard", EnchanceTabDic["UI_Target_WepGrid"]);
        BaseItemCard = BaseItem.AddComponent<WeaponCard>();
        BaseItemCard.SetWeaponBaseCard(0, BaseItem, 0, 0, 0, false, 0, 0, 0);
    }

    /// <summary>
    /// 강화 함에서 그 이미지의 위치를 찾기 위함
    /// </summary>
    void MakeEnchanceDic()
    {
        // A name missing or inactive in the scene is stored with a null value, and it fails only
        // when that entry is used.
        string[] findObj = { "BT_Upgrade_Confirm", "BT_Change_Target", "BT_Change_Source", "BT_Sell_NonConfirm", "Mark_Sprite", "UP_UP_Message_Box","UpgradeMsgPanel",
                                "BT_Upgrade_NonConfirm"};
        findObj.ToList().ForEach(obj => {

            GameObject go = GameObject.Find(obj);
            EnchanceTabDic.Add(obj, go);
        });

        GameObject[] objList = GameObject.FindGameObjectsWithTag("Enchance_Tab_element");
        objList.ToList().ForEach(obj => {
            EnchanceTabDic.Add(obj.name, obj);
        });

        objList = GameObject.FindGameObjectsWithTag("Upgrade_UserGold");
        objList.ToList().ForEach(obj => {
            EnchanceTabDic.Add(obj.name, obj);
        });
    }

    /// <summary>
    /// When shown, LABEL_290's text is formatted with the card's limitCount and the maximum for its
    /// legendry flag, e.g. 2 and 5.
    /// </summary>
    void SetLimitUpGradeInfo(bool isShow)
    {
        if (isShow)
        {
            EnchanceTabDic["UpgradeCount"].SetActive((true));
            string Msg = string.Format(EtcTextManager.GetEtcText(InfoText.LABEL_290), BaseItemCard.limitCount, BaseItemCard.WeaponBasicInfo.GetWepMaxLimitCount(BaseItemCard.legendry));
            EnchanceTabDic["Count_Msg_Label"].GetComponent<UILabel>().text = Msg;
        }
        else
        {
            EnchanceTabDic["UpgradeCount"].SetActive((false));
        }
    }

    /// <summary>
	/// 강화탭 세팅
	/// </summary>
    public void SetEnchanceTab()
    {

        // An empty base hides the change-target button and shows the two hint labels. A filled
        // base does the reverse and shows the limit counter.
        if (BaseItemCard.FillOrEmpty == CardProperty.EMPTY_CARD)
        {
            EnchanceLimitUpgradMark(false);
            EnchanceTabDic["BT_Change_Target"].SetActive((false));
            EnchanceTabDic["Label_Target_01"].SetActive((true));
            EnchanceTabDic["Label_Target_02"].SetActive((true));
            SetLimitUpGradeInfo(false);
        }
        else
        {
            SetLimitUpGradeInfo(true);
            EnchanceTabDic["BT_Change_Target"].SetActive((true));
            EnchanceTabDic["Label_Target_01"].SetActive((false));
            EnchanceTabDic["Label_Target_02"].SetActive((false));
        }

        // The BT_Source_Box collider is enabled only while no material is chosen. Once materials
        // exist, BT_Change_Source shows instead and the hint labels hide.
        if (stuffItem.Count == 0)
        {
            EnchanceLimitUpgradMark(false);
            EnchanceTabDic["BT_Change_Source"].SetActive((false));
            EnchanceTabDic["Label_Sourece_01"].SetActive((true));
            EnchanceTabDic["Label_Sourece_02"].SetActive((true));
            GameObject.Find("BT_Source_Box").GetComponent<BoxCollider>().enabled = (true);
        }
        else
        {
            EnchanceTabDic["BT_Change_Source"].SetActive((true));
            EnchanceTabDic["Label_Sourece_01"].SetActive((false));
            EnchanceTabDic["Label_Sourece_02"].SetActive((false));
            GameObject.Find("BT_Source_Box").GetComponent<BoxCollider>().enabled = (false);
        }

        // The warning box shows if at least one material has grade RARE, RARE_PLUS, SUPER_RARE or
        // SUPER_RARE_PLUS. The flag hides it again when none does, which includes an empty
        // stuffItem.
        bool isRareOverCard = false;
        stuffItem.ForEach(obj => {
            WeaponCard tempItemCard = obj.GetComponent<WeaponCard>();
            if (tempItemCard.WeaponBasicInfo.weaponGrade == WeaponGrade.RARE || tempItemCard.WeaponBasicInfo.weaponGrade == WeaponGrade.RARE_PLUS ||
                tempItemCard.WeaponBasicInfo.weaponGrade == WeaponGrade.SUPER_RARE || tempItemCard.WeaponBasicInfo.weaponGrade == WeaponGrade.SUPER_RARE_PLUS)
            {
                isRareOverCard = true;
                EnchanceTabDic["UP_UP_Message_Box"].SetActive((true));
            }
        });

        if(! isRareOverCard)
        {
            EnchanceTabDic["UP_UP_Message_Box"].SetActive((false));
        }
        

        // Confirm is offered only when the base is filled and at least one material exists.
        // Otherwise the non-confirm button and the Mark_Plus sprite show.
        if ((BaseItemCard.FillOrEmpty == CardProperty.FILL_CARD)  && (stuffItem.Count > 0))
        {
            EnchanceTabDic["BT_Upgrade_Confirm"].SetActive((true));
            EnchanceTabDic["BT_Upgrade_NonConfirm"].SetActive((false));
            
            UISprite markSprite = EnchanceTabDic["Mark_Sprite"].GetComponent<UISprite>();
            Extensions.SpriteChage(markSprite, "Mark_Uprade");
        }
        else
        {
            EnchanceTabDic["BT_Upgrade_NonConfirm"].SetActive((true));
            EnchanceTabDic["BT_Upgrade_Confirm"].SetActive((false));
            
            UISprite markSprite = EnchanceTabDic["Mark_Sprite"].GetComponent<UISprite>();
            Extensions.SpriteChage(markSprite, "Mark_Plus");
        }

        // The mark is reset first. It turns on only if the base's limitCount is below its maximum
        // and some material has the base card's uniq_idx. E.g. limitCount 1 of 3 with a matching
        // material shows it; 3 of 3 never does.
        EnchanceLimitUpgradMark(false);
        if (BaseItemCard.FillOrEmpty != CardProperty.EMPTY_CARD && BaseItemCard.limitCount < BaseItemCard.WeaponBasicInfo.GetWepMaxLimitCount(BaseItemCard.legendry))
        {
            stuffItem.ForEach(obj => {
                WeaponCard stuff_card = obj.GetComponent<WeaponCard>();
                if (stuff_card.uniq_idx == BaseItemCard.uniq_idx)
                {
                    EnchanceLimitUpgradMark(true);
                }
            });
        }
      
        EnchanceTabDic["SellAndEnchance_Gold_Label"].GetComponent<UILabel>().text = string.Format("{0} G", Extensions.MakeNumberComma(GPlayer.Gold));

        // The charge label turns dark red (0.7, 0, 0) when the summed cost exceeds the player's
        // gold, and white otherwise. A cost equal to the gold counts as affordable.
        int EnchanceGold = CountEnchanceGold();
        EnchanceTabDic["Charge_Label"].GetComponent<UILabel>().text = string.Format("{0} G", Extensions.MakeNumberComma(EnchanceGold));

        if (EnchanceGold > GPlayer.Gold)             //만약 강화비용이 플레이어 골드보다 큰경우 label을 red로 바꾼다
        {
            EnchanceTabDic["Charge_Label"].GetComponent<UILabel>().color = new Color(0.7f, 0.0f, 0.0f, 1f);
        }
        else
        {
            EnchanceTabDic["Charge_Label"].GetComponent<UILabel>().color = new Color(1.0f, 1.0f, 1.0f, 1f);
        }

        // The shared UI_Tab_Grid panel sits at y -162 for this tab and at y 15 for the sell tab,
        // so each tab setter moves it into place.
        GameObject UImyGrid = GameObject.Find("UI_Tab_Grid");
        UImyGrid.transform.localPosition = new Vector3(0, -162f, 0);

        UISetStuffCount();
    }

    /// <summary>
    /// 실패시 강화비용 리폴레쉬 하는 함수
    /// </summary>
    public void reFlashEnchanceGoldUi()
    {
        EnchanceTabDic["SellAndEnchance_Gold_Label"].GetComponent<UILabel>().text = string.Format("{0} G", Extensions.MakeNumberComma(GPlayer.Gold));

        int EnchanceGold = CountEnchanceGold();
        EnchanceTabDic["Charge_Label"].GetComponent<UILabel>().text = string.Format("{0} G", Extensions.MakeNumberComma(EnchanceGold));
        
        if (EnchanceGold > GPlayer.Gold)             //만약 강화비용이 플레이어 골드보다 큰경우 label을 red로 바꾼다
        {
            EnchanceTabDic["Charge_Label"].GetComponent<UILabel>().color = new Color(0.7f, 0.0f, 0.0f, 1f);
        }
        else
        {
            EnchanceTabDic["Charge_Label"].GetComponent<UILabel>().color = new Color(1.0f, 1.0f, 1.0f, 1f);
        }
    }

    /// <summary>
	/// 강화비용을 계산한다
	/// </summary>
	public int CountEnchanceGold()
    {
        int EnchanceGold = 0;
        stuffItem.ForEach(obj => {
            WeaponCard tempCard = obj.GetComponent<WeaponCard>();
            EnchanceGold += tempCard.WeaponBasicInfo.GetEnchancePrice(tempCard.LV);
        });
        return EnchanceGold;
    }

    /// <summary>
	/// 상위강화가 가능하다는 이미지를 보여줄지 말지 세팅하는 함수
	/// </summary>
	///<param name="isShow">상위강화가 가능하다는 이미지를 보여줄지 말지</param>
	void EnchanceLimitUpgradMark(bool isShow)
    {
        if (isShow)
        {
            EnchanceTabDic["UpgradeMsg"].GetComponent<UISprite>().alpha=(1f);
        }
        else
        {
            EnchanceTabDic["UpgradeMsg"].GetComponent<UISprite>().alpha = (0f);
        }
    }
    

    /// <summary>
    /// 강화 함에서 그 이미지의 위치를 찾기 위함
    /// </summary>
    void MakeSellDic()
    {
        string[] findObj = { "BT_Change_SellSource", "BT_Sell_Confirm", "UP_Sell_Message_Box", "BT_Sell_NonConfirm" };

        findObj.ToList().ForEach(obj => {

            GameObject go = GameObject.Find(obj);
            SellTabDic.Add(obj, go);
        });

        GameObject[] objList = GameObject.FindGameObjectsWithTag("Sell_tab_element");
        objList.ToList().ForEach(obj => {
            SellTabDic.Add(obj.name, obj);
        });

        objList = GameObject.FindGameObjectsWithTag("Upgrade_UserGold");
        objList.ToList().ForEach(obj => {
            SellTabDic.Add(obj.name, obj);
        });
    }

    /// <summary>
    /// 판매탭을 세팅한다
    /// </summary>
    public void SetSellTab()
    {

        if (sellItem.Count == 0)
        {
            SellTabDic["Label_Sourece_01"].SetActive((true));
            SellTabDic["Label_Sourece_02"].SetActive((true));
            SellTabDic["BT_Change_SellSource"].SetActive((false));

            GameObject.Find("BT_SellSource_Box").GetComponent<BoxCollider>().enabled = (true);
        }
        else
        {
            SellTabDic["Label_Sourece_01"].SetActive((false));
            SellTabDic["Label_Sourece_02"].SetActive((false));
            SellTabDic["BT_Change_SellSource"].SetActive((true));

            GameObject.Find("BT_SellSource_Box").GetComponent<BoxCollider>().enabled = (false);
        }

        EnchanceTabDic["UpgradeCount"].SetActive((false));
       
        bool isRareOverCard = false;
        sellItem.ForEach(obj => {
            WeaponCard tempItemCard = obj.GetComponent<WeaponCard>();
            if (tempItemCard.WeaponBasicInfo.weaponGrade == WeaponGrade.RARE || tempItemCard.WeaponBasicInfo.weaponGrade == WeaponGrade.RARE_PLUS ||
                tempItemCard.WeaponBasicInfo.weaponGrade == WeaponGrade.SUPER_RARE || tempItemCard.WeaponBasicInfo.weaponGrade == WeaponGrade.SUPER_RARE_PLUS)
            {
                isRareOverCard = true;
                SellTabDic["UP_Sell_Message_Box"].SetActive((true));
            }
        });

        if (!isRareOverCard)
        {
            SellTabDic["UP_Sell_Message_Box"].SetActive((false));
        }

        // With nothing to sell, the warning box is forced off on top of the rare check above.
        if (sellItem.Count > 0)
        {
            SellTabDic["BT_Sell_Confirm"].SetActive((true));
            SellTabDic["BT_Sell_NonConfirm"].SetActive((false));

        }
        else
        {
            SellTabDic["BT_Sell_NonConfirm"].SetActive((true));
            SellTabDic["BT_Sell_Confirm"].SetActive((false));
            SellTabDic["UP_Sell_Message_Box"].SetActive((false));
        }

        // The sell tab has no colour rule. The charge label simply shows the summed sell price.
        SellTabDic["SellAndEnchance_Gold_Label"].GetComponent<UILabel>().text = string.Format("{0} G", Extensions.MakeNumberComma(GPlayer.Gold));
        SellTabDic["Charge_Label"].GetComponent<UILabel>().text = string.Format("{0} G", Extensions.MakeNumberComma(CountSellGold()));

        GameObject UImyGrid = GameObject.Find("UI_Tab_Grid");
        UImyGrid.transform.localPosition = new Vector3(0, 15f, 0);

    }

    /// <summary>
	/// 판매비용을 계산한다.
	/// </summary>
	public int CountSellGold()
    {
        int SellGold = 0;
        sellItem.ToList().ForEach(obj => {
            WeaponCard tempItemCard = obj.GetComponent<WeaponCard>();
            SellGold += tempItemCard.WeaponBasicInfo.GetSellPrice(tempItemCard.LV);
        });
        return SellGold;
    }

    /// <summary>
    /// 강화등의 재료가 선택된 갯수를 보여주는 함수
    /// </summary>
    public void UISetStuffCount()
    {
        GameObject.Find("Label_Selected").GetComponent<UILabel>().text = string.Format("{0} {1}", stuffItem.Count, EtcTextManager.GetEtcText(InfoText.LABEL_COUNT_TYPE_2));
    }

    /// <summary>
    /// 강화탭에 강화될 판매될 카드가 카드가 추가 되는 부분
    /// </summary>
    /// <param name="card">추가될 카드의 객체</param>
    public void setBaseWeaponCard(WeaponCard card)
    {
        BaseItemCard.SetWeaponBaseCard(BaseItem, card);
    }

    /// <summary>
    /// 강화씬에 강화될 카드를 선택하는 씬으로 가기위해 그리드를 초기화 하는 부분
    /// </summary>
    public void SetBaseWeaponGrid()
    {
        MakeBaseInvenWeaponCard();
        if(GridManager == null)
        {
            GridManager = FindObjectOfType(typeof(RideGridManager)) as RideGridManager;
        }
        weponDetailController.SetGridManager(GridManager);
        GridManager.Reset();
        GridManager.SetUpGradeGrid(RareOverInvenItem, stuffItem, sellItem, SelectCardList,Max_Stuff_Count, Max_Stuff_Count);
        GridManager.SetGridRule(true, true, false, myWeaponSlot,false,true);
        GridManager.SetGridScene(GridScene.base_select);
        GridManager.SetGradItem(InvenItem);
        GridManager.SetEventWepSellBuy(UISetBaseWeaponSelect, ClearSkillExplain, UISetReFlashSelect);
        GridManager.SetBaseCard(BaseItemCard, BaseItem);
        UISetSortOrder();
        UISetWeaponHaveCountLabel();
    }

    /// <summary>
    /// The grid calls this after a selection changes. With no first card, both prices and the count
    /// show 0. Otherwise the total is CountEnchanceGold plus each pending card's price, and the
    /// count is the pending cards plus the stuffItem entries not flagged for removal. E.g. 3
    /// materials with one flagged and 2 pending shows 4.
    /// </summary>
    private void UISetReFlashSelect(GridScene gridScene, WeaponCard FirstCard)
    {
        if (FirstCard == null) {
            if(gridScene == GridScene.stuff_select)
            {
                UISetStuffSelect(0, 0);
                UISetStuffSelCount(0);
            }
            else if(gridScene == GridScene.Sell)
            {
                UISetSellSelect(0, 0);
                UISetSellSceneSelCount(0);
            }
            
        } else {
            if (gridScene == GridScene.stuff_select) {

                int EnchanceGold = CountEnchanceGold();
                int TotalGold = EnchanceGold;
                SelectCardList.ForEach(temp => { TotalGold += temp.WeaponBasicInfo.GetEnchancePrice(temp.LV); });
                UISetStuffSelect(TotalGold, FirstCard.WeaponBasicInfo.GetEnchancePrice(FirstCard.LV));

                int suffitem_cnt = 0;
                stuffItem.ForEach(obj => 
                {
                    if(obj.GetComponent<WeaponCard>().ReservationRemove == false)
                    {
                        ++suffitem_cnt;
                    }
                });
                int TempstuffItem = SelectCardList.Count + suffitem_cnt;         //강화 재료로 선택된 카드

                UISetStuffSelCount(TempstuffItem);
            }
            else if (gridScene == GridScene.Sell)
            {
                // The sell case works the same way, using GetSellPrice and sellItem.
                int SellGold    = CountSellGold();
                int TotalGold   = SellGold;
                SelectCardList.ForEach(temp => { TotalGold  += temp.WeaponBasicInfo.GetSellPrice(temp.LV); });
                UISetSellSelect(TotalGold, FirstCard.WeaponBasicInfo.GetSellPrice(FirstCard.LV));

                int sell_cnt = 0;
                sellItem.ForEach(obj =>
                {
                    if (obj.GetComponent<WeaponCard>().ReservationRemove == false)
                    {
                        ++sell_cnt;
                    }
                });
                int TempsellItem = SelectCardList.Count + sell_cnt;  //판매 재료로 선택된 카드
                UISetSellSceneSelCount(TempsellItem);
            }
        }
    }


    /// <summary>
    /// 그리드 ui에서 선택된 카드의 정보를 보이게 하는 부분
    /// </summary>
    /// <param name="selCard">선택된 카드</param>
    /// <param name="scene">현재 보여지는 그리드 씬</param>
    public void UISetBaseWeaponSelect(WeaponCard selCard, GridScene scene)
    {
        // Maps the weapon type to a case sprite name. A null card gives Case_BG, and a type
        // outside the six listed leaves the name null. The name and card then go to the view for
        // the given scene; any other scene does nothing.
        string wepType = null;

        if (selCard == null)
        {
            wepType = "Case_BG";
        }
        else if(selCard.WeaponBasicInfo.weaponType == WeaponType.GUN)
        {
            wepType = "Case_Gun";
        }
        else if(selCard.WeaponBasicInfo.weaponType == WeaponType.SWORD)
        {
            wepType = "Case_sword";
        }
        else if(selCard.WeaponBasicInfo.weaponType == WeaponType.AXE)
        {
            wepType = "Case_Axe";
        }
        else if(selCard.WeaponBasicInfo.weaponType == WeaponType.SPEAR)
        {
            wepType = "Case_Lance";
        }
        else if (selCard.WeaponBasicInfo.weaponType == WeaponType.MACE)
        {
            wepType = "Case_Mace";
        }
        else if(selCard.WeaponBasicInfo.weaponType == WeaponType.BOW)
        {
            wepType = "Case_Bow";
        }

        if(scene == GridScene.base_select)
        {
            UISetBaseSelectScene(wepType, selCard);
        }
        else if(scene == GridScene.stuff_select)
        {
            UISetStuffSelectScene(wepType, selCard);
        }
        else if(scene == GridScene.Sell)
        {
            UISetSellSelectScene(wepType, selCard);
        }
    }

    private void UISetBaseSelectScene(string WepType, WeaponCard selCard)
    {
        // A null selection leaves the base view unchanged. Otherwise each BaseStruct object is
        // updated according to its name.
        if (selCard == null)
        {
            return;
        }
        BaseStruct.ToList().ForEach(obj => {
            if (obj.name.Equals("Wep_Icon_Sprite"))
            {
                UISprite Wep_Icon_Sprite = obj.GetComponent<UISprite>();
                Extensions.SpriteChage(Wep_Icon_Sprite, WepType);

            }
            else if (obj.name.Equals("Lv_Label"))
            {
                obj.GetComponent<UILabel>().text = string.Format("{0}/{1}", selCard.LV, selCard.MaxLV);
            }else if (obj.name.Equals("LimitCount"))
            {
                // Shows the remaining limit upgrades: the maximum for the card's legendry flag
                // minus limitCount. E.g. 5 - 2 shows 3.
                int Count = selCard.WeaponBasicInfo.GetWepMaxLimitCount(selCard.legendry) - selCard.limitCount;
                obj.GetComponent<UILabel>().text = Count.ToString();
            }
            else if (obj.name.Equals("Progress Bar"))
            {
                // curExpRate is divided by 100 to fit the slider's 0–1 range. E.g. 45 becomes
                // 0.45.
                float exp_value = selCard.curExpRate;
                obj.GetComponent<UISlider>().sliderValue = (exp_value / 100f);
            }
            else if (obj.name.Equals("Hp_Value"))
            {
                obj.GetComponent<UILabel>().text = selCard.HP.ToString();

            }
            else if (obj.name.Equals("Atk_Value"))
            {
                obj.GetComponent<UILabel>().text = selCard.Atk.ToString();

            }
            else if (obj.name.Equals("Cost_Max"))
            {
                obj.GetComponent<UILabel>().text = selCard.WeaponBasicInfo.SpendCost.ToString();

            }
            else if (obj.name.Equals("Star_00"))
            {
                // The grade's enum value minus 5001 gives the number of Star_00 copies to add,
                // after the previous copies are destroyed. Each copy is placed 34 units further
                // right in the same parent, so three copies sit at x+34, x+68 and x+102. A result
                // of zero or less adds none.
                int GradeCount = (int)selCard.WeaponBasicInfo.weaponGrade - 5001;
                if (starMarkGameObject.Count > 0)               //이전 정보가 남아 있다면
                {
                    // Walks backwards so that RemoveAt does not shift entries that are still to be
                    // visited.
                    for (int index = starMarkGameObject.Count - 1; index >= 0; index--)
                    {
                        DestroyObject(starMarkGameObject[index]);
                        starMarkGameObject.RemoveAt(index);
                    }
                }

                int width = 34;
                for (int i = 0; i < GradeCount; i++)
                {
                    GameObject star = (GameObject)Instantiate(obj);
                    star.transform.parent = obj.transform.parent;
                    star.transform.localPosition = new Vector3(obj.transform.localPosition.x + ((i + 1) * width), obj.transform.localPosition.y, obj.transform.localPosition.z);
                    star.transform.localScale = new Vector3(obj.transform.localScale.x, obj.transform.localScale.y, obj.transform.localScale.z);
                    starMarkGameObject.Add(star);
                }
            }
        });
        
    }


    /// <summary>
    /// For a null card, this clears the stars, hides Star_00 and sets the icon sprite. For a card,
    /// it rebuilds the stars beside the enhancement tab's Star_00, updates the icon, and calls
    /// UISetReFlashSelect so the totals include this card's price.
    /// </summary>
    private void UISetStuffSelectScene(string WepType, WeaponCard selCard)
    {
        if (selCard == null)
        {
            if (starMarkGameObject.Count > 0)               //이전 정보가 남아 있다면
            {
                for (int index = starMarkGameObject.Count - 1; index >= 0; index--)
                {
                    DestroyObject(starMarkGameObject[index]);
                    starMarkGameObject.RemoveAt(index);
                }
            }


            
            EnchanceTabDic["Star_00"].SetActive(false);
            GameObject WepIcon = EnchanceTabDic["Wep_Icon_Sprite"];
            UISprite Wep_Icon_Sprite = WepIcon.GetComponent<UISprite>();
            Extensions.SpriteChage(Wep_Icon_Sprite, WepType);
        }
        else
        {
            EnchanceTabDic["Star_00"].SetActive(true);
            GameObject star_00 = EnchanceTabDic["Star_00"];
            int GradeCount = (int)selCard.WeaponBasicInfo.weaponGrade - 5001;
            if (starMarkGameObject.Count > 0)               //이전 정보가 남아 있다면
            {
                for (int index = starMarkGameObject.Count - 1; index >= 0; index--)
                {
                    DestroyObject(starMarkGameObject[index]);
                    starMarkGameObject.RemoveAt(index);
                }
            }

            int width = 34;
            for (int i = 0; i < GradeCount; i++)
            {
                GameObject star = (GameObject)Instantiate(star_00);
                star.transform.parent = star_00.transform.parent;
                star.transform.localPosition = new Vector3(star_00.transform.localPosition.x + ((i + 1) * width), star_00.transform.localPosition.y, star_00.transform.localPosition.z);
                star.transform.localScale = new Vector3(star_00.transform.localScale.x, star_00.transform.localScale.y, star_00.transform.localScale.z);
                starMarkGameObject.Add(star);
            }


            GameObject WepIcon = EnchanceTabDic["Wep_Icon_Sprite"];
            UISprite Wep_Icon_Sprite = WepIcon.GetComponent<UISprite>();
            Extensions.SpriteChage(Wep_Icon_Sprite, WepType);

            UISetReFlashSelect(GridScene.stuff_select, selCard);
        }
    }

    /// <summary>
    /// A null card clears the stars and updates the Star_00 and icon entries of EnchanceTabDic. A
    /// card rebuilds the stars and icon from SellTabDic. Totals are not refreshed here.
    /// </summary>
    private void UISetSellSelectScene(string WepType, WeaponCard selCard)
    {
        GameObject star_00 = SellTabDic["Star_00"];


        if (selCard == null)
        {
            if (starMarkGameObject.Count > 0)               //이전 정보가 남아 있다면
            {
                for (int index = starMarkGameObject.Count - 1; index >= 0; index--)
                {
                    DestroyObject(starMarkGameObject[index]);
                    starMarkGameObject.RemoveAt(index);
                }
            }


            EnchanceTabDic["Star_00"].SetActive(false);
            GameObject WepIcon = EnchanceTabDic["Wep_Icon_Sprite"];
            UISprite Wep_Icon_Sprite = WepIcon.GetComponent<UISprite>();
            Extensions.SpriteChage(Wep_Icon_Sprite, WepType);
        }
        else
        {
            SellTabDic["Star_00"].SetActive(true);
            int GradeCount = (int)selCard.WeaponBasicInfo.weaponGrade - 5001;
            if (starMarkGameObject.Count > 0)               //이전 정보가 남아 있다면
            {
                for (int index = starMarkGameObject.Count - 1; index >= 0; index--)
                {
                    DestroyObject(starMarkGameObject[index]);
                    starMarkGameObject.RemoveAt(index);
                }
            }

            int width = 34;
            for (int i = 0; i < GradeCount; i++)
            {
                GameObject star = (GameObject)Instantiate(star_00);
                star.transform.parent = star_00.transform.parent;
                star.transform.localPosition = new Vector3(star_00.transform.localPosition.x + ((i + 1) * width), star_00.transform.localPosition.y, star_00.transform.localPosition.z);
                star.transform.localScale = new Vector3(star_00.transform.localScale.x, star_00.transform.localScale.y, star_00.transform.localScale.z);
                
                starMarkGameObject.Add(star);
            }

            GameObject WepIcon = SellTabDic["Wep_Icon_Sprite"];
            UISprite Wep_Icon_Sprite = WepIcon.GetComponent<UISprite>();
            Extensions.SpriteChage(Wep_Icon_Sprite, WepType);
        }
    }

    /// <summary>
    /// 판매탭으로 갈때 MyGridUI를 생성하는 함수
    /// </summary>
    public void SetSellGrid()
    {
        MakeSellInvenWeaponCard();
        SelectCardList.Clear();
        sellItem.ForEach(obj => {
            WeaponCard itemWepCard = obj.GetComponent<WeaponCard>();
            itemWepCard.ReservationRemove = false;
        });

        if (GridManager == null) {
            GridManager = FindObjectOfType(typeof(RideGridManager)) as RideGridManager;
        }

        weponDetailController.SetGridManager(GridManager);
        GridManager.Reset();
        GridManager.SetUpGradeGrid(RareOverInvenItem, stuffItem, sellItem, SelectCardList, Max_Stuff_Count, Max_Stuff_Count);
        GridManager.SetGridRule(true, true, false, myWeaponSlot,false,true);
        GridManager.SetGridScene(GridScene.Sell);
        GridManager.SetGradItem(InvenItem);
        GridManager.SetEventWepSellBuy(UISetBaseWeaponSelect, ClearSkillExplain, UISetReFlashSelect);
        GridManager.SetBaseCard(BaseItemCard, BaseItem);
        UISetSortOrder();
        UISetWeaponHaveCountLabel();
        UISetSellGridScene();
    }

    /// <summary>
    /// 판매 그리드의 gui를 리폴래시하는 함수
    /// </summary>
    public void UISetSellGridScene()
    {
        SellTabDic["PlayerGold"].GetComponent<UILabel>().text = string.Format("{0}", Extensions.MakeNumberComma(GPlayer.Gold));
    }
    /// <summary>
	/// 판매씬에 선택된 갯수를 세팅하는 함수
	/// </summary>
	/// <param name="count">선택된 갯수</param>
	public void UISetSellSceneSelCount(int count)
    {
        SellTabDic["Sell_Number"].GetComponent<UILabel>().text = ( count.ToString());
    }

    
    /// <summary>
    /// 판매씬에 판매할 카드들의 골드가격을 세팅하는 함수
    /// </summary>
    /// <param name="TotalSellGold">선택된 카드를 포함한 총 판매가격</param>
    /// <param name="SelWepGold">선택된 카드만의 판매가격</param>
    public void UISetSellSelect(int TotalSellGold, int SelWepGold)
    {
        // Both values are comma-formatted. The first includes committed and pending cards; the
        // second is one card's price.
        SellTabDic["TotalSellPrice"].GetComponent<UILabel>().text = string.Format("{0}", Extensions.MakeNumberComma(TotalSellGold));
        SellTabDic["Sel_Wep_Sell_Price"].GetComponent<UILabel>().text = string.Format("{0}", Extensions.MakeNumberComma(SelWepGold));
    }

    /// <summary>
	/// 강화씬에 선택된(만들어진)재료의 갯수를 보여주는 함수
	/// </summary>
	/// <param name="count">선택(만들어진)재료의 갯수</param>
	public void UISetStuffSelCount(int count)
    {
        EnchanceTabDic["Select_Item_Count"].GetComponent<UILabel>().text = (count.ToString());

    }

    /// <summary>
    /// 강화씬에 재료로 선택할 카드들을 띄우기 위한 그리드를 map 해주는 함수
    /// </summary>
    public void SetBaseWeaponStuffGrid()
    {
        // The picker always opens with rare-grade cards hidden. The flag is reset before
        // MakeStuffInvenWeaponCard, so CheckBottomItemListMsg judges emptiness from InvenItem.
        isStuffInvenViewGradeOver = false;
        MakeStuffInvenWeaponCard();
        SelectCardList.Clear();
        stuffItem.ForEach(obj => {
            WeaponCard itemWepCard = obj.GetComponent<WeaponCard>();
            itemWepCard.ReservationRemove = false;
        });

        if (GridManager == null)
        {
            GridManager = FindObjectOfType(typeof(RideGridManager)) as RideGridManager;
        }

        weponDetailController.SetGridManager(GridManager);
        GridManager.Reset();
        GridManager.SetUpGradeGrid(RareOverInvenItem, stuffItem, sellItem, SelectCardList, Max_Stuff_Count, Max_Stuff_Count);
        GridManager.SetGridRule(true, true, false, myWeaponSlot,false,true);
        GridManager.SetGridScene(GridScene.stuff_select);
        GridManager.SetGradItem(InvenItem);
        GridManager.SetEventWepSellBuy(UISetBaseWeaponSelect, ClearSkillExplain, UISetReFlashSelect);
        GridManager.SetBaseCard(BaseItemCard, BaseItem);
        // The grid is repositioned before sorting. Afterwards every RareOverInvenItem object is
        // deactivated.
        GridManager.RePositionNow();
        UISetSortOrder();
        UISetWeaponHaveCountLabel();

        RareOverInvenItem.ForEach(obj =>
        {
            obj.SetActive(false);
        });
        UISetStuffSelCount(stuffItem.Count);
        // At most one copy of BaseItem lives under Anchor_BaseIcon. Any earlier copy is destroyed
        // first, and no copy is made while the base is empty.
        if(stuffBaseItem != null)
        {
            DestroyObject(stuffBaseItem);
            stuffBaseItem = null;
        }
       
        if(BaseItemCard.FillOrEmpty == CardProperty.FILL_CARD)
        {
            EnchanceTabDic["BaseItemEmptyBox"].SetActive(false);
            stuffBaseItem = (GameObject)Instantiate(BaseItem);
            Extensions.AttachChildFromParent(EnchanceTabDic["Anchor_BaseIcon"], stuffBaseItem);
        }
        else
        {
            EnchanceTabDic["BaseItemEmptyBox"].SetActive(true);
        }
        EnchanceTabDic["Stuff_Player_Gold"].GetComponent<UILabel>().text = string.Format("{0}", Extensions.MakeNumberComma(GPlayer.Gold));
        UISetGradeOverView(isStuffInvenViewGradeOver);

        stuffItem.ForEach(obj => {
            WeaponCard itemWepCard = obj.GetComponent<WeaponCard>();
            itemWepCard.ReservationRemove = false;
        });

        // With no materials, the auto buttons return to their starting state: select shown,
        // release hidden.
        if (stuffItem.Count == 0) {
            BtnAutoReleaseStuff.SetActive(false);
            BtnAutoSelStuff.SetActive(true);
        }
    }

    /// <summary>
    /// Grad over view를 설정 하는 부분
    /// </summary>
    /// <param name="isShowGradeOver">lefr : ture 보일때 , falst: 안보일때</param>
    public void StuffGradeSwap(bool isShowGradeOver)
    {
        if (isShowGradeOver == true)
        {
            RareOverInvenItem.ForEach(obj => {
                obj.SetActive(true);
                InvenItem.Add(obj);
            });
        }
        else
        {
            RareOverInvenItem.ForEach(obj => {
                obj.SetActive(false);
                InvenItem.Remove(obj);
            });
        }
        GridManager.Reset();
        GridManager.RePositionNow();
    }
    /// <summary>
    /// 강화재료고르는 곳에서 보이는 GradeView 부분
    /// </summary>
    /// <param name="isShow">설정하고 싶은 값 </param>
    public void UISetGradeOverView(bool isShow)
    {
        if(isShow == false)
        {
            EnchanceTabDic["Show_RareView"].SetActive(( true));
            EnchanceTabDic["Hide_RareView"].SetActive((false));
        }
        else
        {
            EnchanceTabDic["Show_RareView"].SetActive((false));
            EnchanceTabDic["Hide_RareView"].SetActive(( true));
        }
    }

    /// <summary>
	/// 강화씬에 재료카드가 선택될 때마다 지불해야할 총 비용을 세팅하는 함수
	/// </summary>
	/// <param name="TotalGold">총 비용</param>
	/// <param name="SelWepGold">마지막에 선택된 카드의 비용</param>
	public void UISetStuffSelect(int TotalGold, int SelWepGold)
    {
        EnchanceTabDic["TotalNeedGold"].GetComponent<UILabel>().text = string.Format("{0}", Extensions.MakeNumberComma(TotalGold));
        EnchanceTabDic["SelWepNeedGold"].GetComponent<UILabel>().text = string.Format("{0}",Extensions.MakeNumberComma(SelWepGold));

        if (TotalGold > GPlayer.Gold)
        {
            EnchanceTabDic["TotalNeedGold"].GetComponent<UILabel>().color = new Color(0.7f, 0.0f, 0.0f, 1f);
            EnchanceTabDic["SelWepNeedGold"].GetComponent<UILabel>().color = new Color(0.7f, 0.0f, 0.0f, 1f);
        }
        else
        {
            EnchanceTabDic["TotalNeedGold"].GetComponent<UILabel>().color = new Color(0.7f, 0.7f, 0.7f, 1f);
            EnchanceTabDic["SelWepNeedGold"].GetComponent<UILabel>().color = new Color(0.7f, 0.7f, 0.7f, 1f);
        }
    }

    /// <summary>
    /// GridSwap마다 보여지는 renderCard를 파괴하기위한 함수
    /// </summary>
    public void DestoryInvenItem()
    {
        for (int i = RareOverInvenItem.Count - 1; i >= 0; i--)
        {
            DestroyObject(RareOverInvenItem[i].gameObject);
            RareOverInvenItem.RemoveAt(i);
        }
        RareOverInvenItem.Clear();

        for (int i = InvenItem.Count - 1; i >= 0; i--)
        {
            DestroyObject(InvenItem[i].gameObject);
            InvenItem.RemoveAt(i);
        }
        InvenItem.Clear();
    }

    /// <summary>
	/// 판매확인 버튼을 누르는 경우 판매된 카드를 인벤에서 제거한다
	/// </summary>
	public void SellWeaponCardConfirm() {

        List<WeaponCard> SellItemCardList = new List<WeaponCard>();
        sellItem.ForEach(obj => {
            WeaponCard temp = obj.GetComponent<WeaponCard>();
            SellItemCardList.Add(temp);
        });


        IEqualityComparer<WeaponCard> cardCompareer = new CompareWeaponCard();
        int result = QueryDataManager.ReciveWeaponCardList.RemoveAll(arg=> SellItemCardList.Contains(arg, cardCompareer));

        sellItem.ForEach(obj => {
            DestroyObject(obj);
        });
        sellItem.Clear();
        GPlayer.CurInvenWepCount = QueryDataManager.ReciveWeaponCardList.Count;
        SetSellTab();
    }



    /// <summary>
    /// 강화씬에 강화를 실행하기 전에 체크하는 함수
    /// </summary>
    /// <returns>0: 강화 불가, 1: 강화 가능</returns>
    public int StuffAndBaseEnchance()
    {
        int EnchanceGold = CountEnchanceGold();

        if (EnchanceGold > GPlayer.Gold)
        {
            GameObject popWindow = Extensions.AddChildToParentTypeNGUI("Prefabs/Pops/MsgPopupWindow", PopUpSeq.seq_1, true);
            popWindow.GetComponent<MsgPop>().setMessage(EtcTextManager.GetEtcText(InfoText.NOT_ENOUGH_GOLD), MSG_POP_TYPE.Warning);
            return 0;
        }
        else
        {
            return 1;
        }
    }

    /// <summary>
    /// 판매목록에 판매카드 리스트를 파괴하는 부분
    /// </summary>
    public void SellItemDestory()
    {
        // The backwards loop destroys and removes each sell object. The final Clear leaves the
        // list empty either way.
        for (int i = sellItem.Count - 1; i >= 0; i--)
        {
            DestroyObject(sellItem[i]);
            sellItem.RemoveAt(i);
        }
        sellItem.Clear();
    }

    /// <summary>
    /// Destroys every material and the base card object, and leaves BaseItem null. Any caller that
    /// goes on to use BaseItem must rebuild it, as MakeBaseItemEmpty does.
    /// </summary>
    public void StuffItemBaseItemDestory()
    {
        for (int i = stuffItem.Count - 1; i >= 0; i--)
        {
            DestroyObject(stuffItem[i]);
            stuffItem.RemoveAt(i);
        }
        stuffItem.Clear();

        DestroyObject(BaseItem);
        BaseItem = null;
    }

    /// <summary>
    /// 베이스 가 선택, 강화의 경우 인벤을 그리는 방식
    /// </summary>
    private void MakeBaseInvenWeaponCard()
    {
        selectedIconB.SetActive((true));
        RareNoHaveItem.SetActive((false));
        RareOverNoHaveItem.SetActive((false));
        DestoryInvenItem();

        MyUIGrid = GameObject.FindWithTag("UI_Base_Select_Grid");
        List<InvenWeaponCard> baseChoiceAbelItems = new List<InvenWeaponCard>();
        QueryDataManager.ReciveWeaponCardList.ForEach( receiveCard => {

            bool isAdd = true;
            
            stuffItem.ForEach(obj =>
            {
                WeaponCard card = obj.GetComponent<WeaponCard>();
                if(card.uniq_idx == receiveCard.uniq_idx && card.wepKey == receiveCard.wepKey)
                {
                    isAdd = false;
                }
            });
            if (isAdd)
            {
                InvenWeaponCard item = new InvenWeaponCard();
                item.idx = receiveCard.uniq_idx;
                item.wepKey = receiveCard.wepKey;
                baseChoiceAbelItems.Add(item);
            }



        });
        
        // name_idx gives each object a distinct name. temp_gettime rises with it and is passed,
        // only in CLIENT_ONNY mode, where the other branch passes making_ord_idx, so those cards
        // get 0, 1, 2 in list order.
        int name_idx = 0;
        int temp_gettime = 0;
        baseChoiceAbelItems.ForEach(obj =>
        {
            GameObject WepCard = Extensions.AddEmptyChildToParentTypeNGUI(string.Format("Weapon_Base_item_{0}", name_idx), MyUIGrid);
            WeaponCard tempWep = WepCard.AddComponent<WeaponCard>();

            if (DevSetting.serverType == ServerType.CLIENT_ONNY)
            {
                // In CLIENT_ONNY mode, cards get level 50, limit 1 and an experience value from 0
                // to 99, since the int form of Random.Range excludes its upper bound.
                int UPValue = UnityEngine.Random.Range(1, 30);
                int Levle = UnityEngine.Random.Range(0, 3);
                int cur_Exp = UnityEngine.Random.Range(0, 100);
                tempWep.SetWeaponInvenCard(obj.idx, WepCard, obj.wepKey, 50, 1, false, temp_gettime, cur_Exp);
            }
            else
            {
                // Otherwise the card data comes from the first received card with the same wepKey.
                WeaponCard findCard = QueryDataManager.ReciveWeaponCardList.Find(find_obj => find_obj.wepKey == obj.wepKey);
                tempWep.SetWeaponInvenCard(findCard.uniq_idx, WepCard,  findCard.wepKey, findCard.LV, findCard.limitCount, findCard.legendry, findCard.making_ord_idx, findCard.curExpRate);
            }
            tempWep.SetEquipMark();
            GameObject SubCount = Extensions.AddEmptyChildToParentTypeNGUI(string.Format("Sub{0}", name_idx), WepCard);
            UILabel Atk = SubCount.AddComponent<UILabel>();

            GridItem cGrid = WepCard.AddComponent<GridItem>();
            tempWep.CardIcon.SetActive(false);
            InvenItem.Add(WepCard);
            name_idx++;
            temp_gettime++;
        });
        // For each slot set, every slot that is equipped, filled and has this card's wepKey calls
        // SetEquipWeapon with its set_idx, once per matching slot.
        InvenItem.ForEach(obj => {
            WeaponCard InvenWep = obj.GetComponent<WeaponCard>();
            for (int i = 0; i < myWeaponSlot.SlotSetList.Count; i++)
            {
                myWeaponSlot.SlotSetList[i].ForEach(arg=>{
                    if (arg.isEquiped == CardProperty.EQUIPED && arg.FillOrEmpty == CardProperty.FILL_CARD && 
                            InvenWep.wepKey == arg.wepKey)
                    {
                        InvenWep.SetEquipWeapon(arg.set_idx);
                    }
                });
            }
        });
    }

    /// <summary>
    /// 판매씬에서 사용되는 카드를 그림
    /// </summary>
    private void MakeSellInvenWeaponCard()
    {
        selectedIconB.SetActive((true));
        RareNoHaveItem.SetActive((false));
        RareOverNoHaveItem.SetActive((false));
        DestoryInvenItem();

        MyUIGrid = GameObject.FindWithTag("UI_Base_Select_Grid");

        int item_make_cnt = 0;
        QueryDataManager.ReciveWeaponCardList.ForEach(recevieCard =>{

            // The object name uses the count before it is incremented and the Sub child the count
            // after, so the first card is Weapon_item_0 with child Sub1.
            GameObject WepCard = Extensions.AddEmptyChildToParentTypeNGUI(string.Format("Weapon_item_{0}", item_make_cnt), MyUIGrid);
            item_make_cnt++;
            WeaponCard tempWep = WepCard.AddComponent<WeaponCard>();
            GameObject SubCount = Extensions.AddEmptyChildToParentTypeNGUI(string.Format("Sub{0}", item_make_cnt), WepCard);
            UILabel Atk = SubCount.AddComponent<UILabel>();
            
            WeaponCard findCard = null;
            sellItem.ForEach(obj =>
            {
                WeaponCard card = obj.GetComponent<WeaponCard>();
                if (card.uniq_idx == recevieCard.uniq_idx && card.wepKey == recevieCard.wepKey)
                {
                    findCard = card;
                }
            });
            if(findCard != null)
            {
                tempWep.SetWeaponStuffInvenCard(recevieCard.uniq_idx, WepCard, recevieCard.wepKey, recevieCard.LV, recevieCard.limitCount, recevieCard.legendry, true, recevieCard.making_ord_idx);
            }
            else
            {
                tempWep.SetWeaponStuffInvenCard(recevieCard.uniq_idx, WepCard, recevieCard.wepKey, recevieCard.LV, recevieCard.limitCount, recevieCard.legendry, false, recevieCard.making_ord_idx);
            }
            

            tempWep.SetEquipMark();
            GridItem cGrid = WepCard.AddComponent<GridItem>();
            tempWep.CardIcon.SetActive(false);
            InvenItem.Add(WepCard);
        });

        InvenItem.ForEach(obj => {
            WeaponCard InvenWep = obj.GetComponent<WeaponCard>();
            for (int i = 0; i < myWeaponSlot.SlotSetList.Count; i++)
            {
                myWeaponSlot.SlotSetList[i].ForEach(arg =>
                {
                    if (arg.isEquiped == CardProperty.EQUIPED && arg.FillOrEmpty == CardProperty.FILL_CARD &&
                            InvenWep.wepKey == arg.wepKey)
                    {
                        InvenWep.SetEquipWeapon(arg.set_idx);
                    }
                });
            }
        });
    }

    /// <summary>
    /// 재료선택전에 만들어지는 인벤. 2단계의 스텝으로 그려진다
    /// </summary>
    private void MakeStuffInvenWeaponCard()
    {
        DestoryInvenItem();

        MyUIGrid = GameObject.FindWithTag("UI_Base_Select_Grid");
        int make_item_cnt = 0;
        QueryDataManager.ReciveWeaponCardList.ForEach(recevieCard =>
        {
            if (BaseItemCard.wepKey != recevieCard.wepKey)
            {

                GameObject WepCard = Extensions.AddEmptyChildToParentTypeNGUI(string.Format("Weapon_item_{0}", make_item_cnt), MyUIGrid);
                make_item_cnt++;

                WeaponCard tempWep = WepCard.AddComponent<WeaponCard>();
                
                GameObject SubCount = Extensions.AddEmptyChildToParentTypeNGUI(string.Format("Sub{0}", make_item_cnt), WepCard);
                UILabel Atk = SubCount.AddComponent<UILabel>();
                

                WeaponCard findCard = null;
                stuffItem.ForEach(obj =>
                {
                    WeaponCard card = obj.GetComponent<WeaponCard>();
                    if (card.uniq_idx == recevieCard.uniq_idx && card.wepKey == recevieCard.wepKey)
                    {
                        findCard = card;
                    }
                });
                if (findCard != null)
                {
                    tempWep.SetWeaponStuffInvenCard(recevieCard.uniq_idx, WepCard, recevieCard.wepKey, recevieCard.LV, recevieCard.limitCount, recevieCard.legendry, true, recevieCard.making_ord_idx);
                }
                else
                {
                    tempWep.SetWeaponStuffInvenCard(recevieCard.uniq_idx, WepCard, recevieCard.wepKey, recevieCard.LV, recevieCard.limitCount, recevieCard.legendry, false, recevieCard.making_ord_idx);
                }

                tempWep.SetEquipMark();
                GridItem cGrid = WepCard.AddComponent<GridItem>();
                tempWep.CardIcon.SetActive(false);
                if (tempWep.WeaponBasicInfo.weaponGrade == WeaponGrade.RARE || tempWep.WeaponBasicInfo.weaponGrade == WeaponGrade.RARE_PLUS ||
                    tempWep.WeaponBasicInfo.weaponGrade == WeaponGrade.SUPER_RARE || tempWep.WeaponBasicInfo.weaponGrade == WeaponGrade.SUPER_RARE_PLUS)
                {
                    RareOverInvenItem.Add(WepCard);
                }
                else
                {
                    InvenItem.Add(WepCard);
                }
            
            }

        });

        InvenItem.ForEach(obj => {
            WeaponCard InvenWep = obj.GetComponent<WeaponCard>();
            for (int i = 0; i < myWeaponSlot.SlotSetList.Count; i++)
            {
                myWeaponSlot.SlotSetList[i].ForEach(arg =>
                {
                    if (arg.isEquiped == CardProperty.EQUIPED && arg.FillOrEmpty == CardProperty.FILL_CARD &&
                            InvenWep.wepKey == arg.wepKey)
                    {
                        InvenWep.SetEquipWeapon(arg.set_idx);
                    }
                });
            }
        });
        CheckBottomItemListMsg();

        RareOverInvenItem.ForEach(obj => {
            WeaponCard InvenWep = obj.GetComponent<WeaponCard>();
            for (int i = 0; i < myWeaponSlot.SlotSetList.Count; i++)
            {
                myWeaponSlot.SlotSetList[i].ForEach(arg =>
                {
                    if (arg.isEquiped == CardProperty.EQUIPED && arg.FillOrEmpty == CardProperty.FILL_CARD &&
                            InvenWep.wepKey == arg.wepKey)
                    {
                        InvenWep.SetEquipWeapon(arg.set_idx);
                    }
                });
            }
        });
    }
    
    /// <summary>
    /// With the rare view hidden, an empty InvenItem shows RareNoHaveItem. With it shown, both
    /// lists must be empty to show RareOverNoHaveItem. In every other case the normal selectedIconB
    /// shows.
    /// </summary>
    public void CheckBottomItemListMsg()
    {
        if (isStuffInvenViewGradeOver == false)
        {
            if (InvenItem.Count == 0)
            {
                selectedIconB.SetActive((false));
                RareNoHaveItem.SetActive((true));
            }
            else
            {
                selectedIconB.SetActive((true));
                RareNoHaveItem.SetActive((false));
            }
            RareOverNoHaveItem.SetActive((false));
        }
        else
        {
            if (RareOverInvenItem.Count == 0 && InvenItem.Count == 0)
            {
                selectedIconB.SetActive((false));
                RareNoHaveItem.SetActive((false));
                RareOverNoHaveItem.SetActive((true));
            }
            else
            {
                selectedIconB.SetActive((true));
                RareNoHaveItem.SetActive((false));
                RareOverNoHaveItem.SetActive((false));
            }
        }
    }
  

    /// <summary>
    /// 정렬을 누를 경우에 보여졌던 순서로 저장하는 부분
    /// </summary>
    public void UISetSortOrder()
    {
        // Picks the save file for the grid's current scene; a scene outside the three leaves
        // FileName null. A null read falls back to Atk_High, and any other text is parsed as the
        // enum's int value.
        string FileName = null;
        if(GridManager.gridScene == GridScene.base_select)
        {
            FileName = GPlayer.baseSelect_SortTypeFileName;
        }else if(GridManager.gridScene == GridScene.stuff_select)
        {
            FileName = GPlayer.stufff_SortTypeFileName;
        }else if(GridManager.gridScene == GridScene.Sell)
        {
            FileName = GPlayer.sell_SortTypeFileName;
        }

        string read_sort = Extensions.LoadUserData(FileName);
        if (DevSetting.isONDebug == true)
        {
            UnityEngine.Debug.Log("readSort :" + read_sort);
            UnityEngine.Debug.Log("readFileName :" + FileName);
        }
            
        if (read_sort == null)
        {
            SortSeq = WeaponSortSeq.Atk_High;
        }
        else
        {
            SortSeq = (WeaponSortSeq)(System.Convert.ToInt32(read_sort));
        }

        // The eleven entries are overwritten with texts in WeaponSortSeq order, so the sort value
        // must lie from 0 to 10 to index this array.
        string[] sortTextArray = {"0", "1", "2", "3", "4", "5", "6",
                                "7", "8", "9", "10"};
       
        sortTextArray[0] = EtcTextManager.GetEtcText(InfoText.LABEL_262);
        sortTextArray[1] = EtcTextManager.GetEtcText(InfoText.LABEL_263);
        sortTextArray[2] = EtcTextManager.GetEtcText(InfoText.LABEL_264);
        sortTextArray[3] = EtcTextManager.GetEtcText(InfoText.LABEL_265);
        sortTextArray[4] = EtcTextManager.GetEtcText(InfoText.LABEL_266);
        sortTextArray[5] = EtcTextManager.GetEtcText(InfoText.LABEL_267);
        sortTextArray[6] = EtcTextManager.GetEtcText(InfoText.LABEL_268);
        sortTextArray[7] = EtcTextManager.GetEtcText(InfoText.LABEL_269);
        sortTextArray[8] = EtcTextManager.GetEtcText(InfoText.LABEL_270);
        sortTextArray[9] = EtcTextManager.GetEtcText(InfoText.LABEL_271);
        sortTextArray[10] = EtcTextManager.GetEtcText(InfoText.LABEL_272);
        
        GameObject.Find("Sort_Name").GetComponent<UILabel>().text = sortTextArray[(int)SortSeq];
        // InvenItem and GridManager are passed by ref, so SortOrderType may replace either
        // reference.
        Extensions.SortOrderType(SortSeq, ref InvenItem, ref GridManager);
    }

    private void UISetWeaponHaveCountLabel() {
        // Shows the inventory capacity and the stored current count; SellWeaponCardConfirm updates
        // the latter after a sale.
        GameObject.Find("Inven_Max").GetComponent<UILabel>().text = string.Format("{0}", GPlayer.playerBasicInfoValue.MaxInvenWepCount);
        GameObject.Find("Inven_Cur").GetComponent<UILabel>().text = string.Format("{0}", GPlayer.CurInvenWepCount);
    }

    /// <summary>
    /// 무기슬롯을 지울경우 강화/판매 목록에 무기슬롯이 있다면 무기슬롯을 지운다
    /// </summary>
    ///<param name="wepKey">무기 key</param>
    public void invenItemEquipOff(int wepKey)
    {
        // Only the first InvenItem card with that wepKey has its equip mark cleared. With no
        // match, nothing changes.
        GameObject findInvenItem = InvenItem.Find(obj => {
            return obj.GetComponent<WeaponCard>().wepKey == wepKey;
        });
        if(findInvenItem != null)
        {
            findInvenItem.GetComponent<WeaponCard>().SetDisEquipMark();
        }
    }
    
    public void ClearSkillExplain()
    {
        
    }


    /// <summary>
	/// DereckScroll class의 정보를 세팅하여 무기와 스킬과 애니메이션을 보여지게 만드는 부분
	/// </summary>
	/// <param name="tempCard">활성화중인 카드의 정보</param>
	public void SetWepSkillAndWeaponExplain(WeaponCard tempCard)
    {
        // Passes the card to the first ScrollWepaonExplain found in the scene.
        ScrollWepaonExplain WeaponAni;
        WeaponAni = FindObjectOfType(typeof(ScrollWepaonExplain)) as ScrollWepaonExplain;
        WeaponAni.SetWepSkillAndWeaponExplain(tempCard);
    }

    /// <summary>
    /// 애니메이션이 다 끝나고 나서 무기와 스킬을 보여줌
    /// </summary>
    void oncompleteLabelAni()
    {
        // Does the same for the card GridManager reports as current.
        ScrollWepaonExplain WeaponAni;
        WeaponAni = FindObjectOfType(typeof(ScrollWepaonExplain)) as ScrollWepaonExplain;
        WeaponAni.SetWepSkillAndWeaponExplain(GridManager.GetCurrentCard());
    }

    /// <summary>
	/// 강화할 자료와 판매할 자료를 하단 그리드에 붙여주는 역할
	/// </summary>
	/// <param name="scene">현재 씬</param>
	public void SetSelectedGrid(GridScene scene)
    {
        // Commits the picker. It first destroys the flagged cards in the scene's list, then adds a
        // new card under Card_Selected_Grid for each pending pick, then relays the grid.
        // DestroyImmediate removes the objects at once; plain Destroy would leave them in the
        // hierarchy until the frame ends, while Reposition runs.
        UIGrid myGrid = GameObject.Find("Card_Selected_Grid").GetComponent<UIGrid>();
        GameObject GridGameObject = GameObject.Find("Card_Selected_Grid");

        if (scene == GridScene.stuff_select)
        {
            for (int i = stuffItem.Count - 1; i >= 0; i--)
            {
                WeaponCard card = stuffItem[i].GetComponent<WeaponCard>();
                if (card.ReservationRemove == true)
                {
                    DestroyImmediate(stuffItem[i]);
                    stuffItem.RemoveAt(i);
                }
            }
        }
        else if (scene == GridScene.Sell)
        {
            for (int i = sellItem.Count - 1; i >= 0; i--)
            {
                WeaponCard card = sellItem[i].GetComponent<WeaponCard>();
                if (card.ReservationRemove == true)
                {
                    DestroyImmediate(sellItem[i]);
                    sellItem.RemoveAt(i);
                }
            }
        }

        SelectCardList.ForEach(obj =>
        {
            WeaponCard findCard = obj.GetComponent<WeaponCard>();
            GameObject WepCard = Extensions.AddEmptyChildToParentTypeNGUI(obj.name, GridGameObject);
            WeaponCard tempWep = WepCard.AddComponent<WeaponCard>();
            if (scene == GridScene.stuff_select)
            {
                tempWep.SetWeaponUpgradnGridCard(WepCard, findCard, CardProperty.STUFF_BASE_CARD);
                // The icon's collider is set to one cell width by 225 tall, centred 24 units
                // lower, so it covers the whole card cell.
                tempWep.CardIcon.GetComponent<BoxCollider>().center = new Vector3(0, -24f, 0f);
                tempWep.CardIcon.GetComponent<BoxCollider>().size = new Vector3(myGrid.cellWidth, 225f, 0f);
                stuffItem.Add(WepCard);
            }
            else if (scene == GridScene.Sell)
            {
                tempWep.SetWeaponUpgradnGridCard(WepCard, findCard, CardProperty.SELL_GRID_CARD);
                tempWep.CardIcon.GetComponent<BoxCollider>().center = new Vector3(0, -24f, 0f);
                tempWep.CardIcon.GetComponent<BoxCollider>().size = new Vector3(myGrid.cellWidth, 225f, 0f);
                sellItem.Add(WepCard);
            }

        });
        GridReset();
    }
    
    /// <summary>
	/// 강화, 판매 재료 그리드의 애니메이션을 실행해서 새로 추가된 것을 보여주는 역할
	/// </summary>
	public void GridReset()
    {
        // Moves the tab panel and its clip range back to x 0, keeping their other components, then
        // repositions the selected-card grid.
        UIGrid myGrid = GameObject.Find("Card_Selected_Grid").GetComponent<UIGrid>();
        UIPanel UI_Tab_panel = GameObject.Find("UI_Tab_Grid").GetComponent<UIPanel>();
        UI_Tab_panel.transform.localPosition = new Vector3(0, UI_Tab_panel.transform.localPosition.y, UI_Tab_panel.transform.localPosition.z);
        UI_Tab_panel.clipRange = new Vector4(0, UI_Tab_panel.clipRange.y, UI_Tab_panel.clipRange.z, UI_Tab_panel.clipRange.w);
        myGrid.Reposition();
    }

    /// <summary>
    /// Holds just a card's uniq_idx and wepKey. MakeBaseInvenWeaponCard uses it for the filtered
    /// list before it builds the card objects.
    /// </summary>
    public class InvenWeaponCard
    {
        public int wepKey;
        public int idx;
    }
}
