/*
 * Runs a sort-order popup. RunSortManager reads the saved sort order for the current grid scene
 * and marks the matching entry. It also fills every entry's label and scrolls the list so the
 * choice is in view. Picking an entry moves the marks, saves the new order to the same per-scene
 * file, asks the current scene's inventory or upgrade manager to re-sort, and closes the popup.
 * RunSortManager must run before any click, because it fills the entry dictionary and finds the
 * managers the click handler uses.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class SortManager : MonoBehaviour
{

    private InventoryEditManager Inven;
    private UpGradManager upgrideInven;


    public UIGrid Grid;
    private GameObject ExitBtn;

    private GameObject SortWindow;

    /// <summary>
    /// Current sort order. It defaults to Atk_High when nothing is saved and is stored as its
    /// integer value.
    /// </summary>
    private WeaponSortSeq Sequence = WeaponSortSeq.Atk_High;

    /// <summary>
    /// Maps each sort order to the transforms of its entry. The key is the entry's position among
    /// Array_Item objects in hierarchy order. OnClickSortBtn uses it to switch the marks.
    /// </summary>
    private Dictionary<WeaponSortSeq, Transform[]> ArrayItemDic;

    private RideGridManager GridManager;

	/// <summary>
	/// Number of entries visible at once, used only to choose the scroll offset.
	/// </summary>
	public int showSortOrderCount = 5;
	/// <summary>
	/// Position of the sort window before RunSortManager offsets it.
	/// </summary>
	private Vector3 GridLocalPosition = Vector3.zero;

    public void RunSortManager()
    {
        ArrayItemDic = new Dictionary<WeaponSortSeq, Transform[]>();

        if (SceneManager.GetCurrentSceneInfo() == SCENE_INFO.INVENTROYEDIT ||
            SceneManager.GetCurrentSceneInfo() == SCENE_INFO.GREATBATTLE_WEP_SCENE)
        {
            Inven = FindObjectOfType(typeof (InventoryEditManager)) as InventoryEditManager;
        }else if(SceneManager.GetCurrentSceneInfo() == SCENE_INFO.UPGRADE)
        {
            upgrideInven = FindObjectOfType(typeof (UpGradManager)) as UpGradManager;
        }



        string path = null;

        GridManager = FindObjectOfType(typeof (RideGridManager)) as RideGridManager;

        // The grid scene picks which saved file holds the sort order, so each screen keeps its own
        // order. Any other grid scene leaves path null.
        if (GridManager.gridScene == GridScene.base_select)
        {
            path = GPlayer.baseSelect_SortTypeFileName;
        }
        else if (GridManager.gridScene == GridScene.stuff_select)
        {
            path = GPlayer.stufff_SortTypeFileName;
        }
        else if (GridManager.gridScene == GridScene.Sell)
        {
            path = GPlayer.sell_SortTypeFileName;
        }
        else if(GridManager.gridScene == GridScene.inventoryEdit)
        {
            path = GPlayer.invenEdit_SortTypeFileName;
        }else if(GridManager.gridScene == GridScene.GrateBattle)
        {
            path = GPlayer.GrateBattle_SortTypeFileName;
        }


        string read = Extensions.LoadUserData(path);

        if (DevSetting.isONDebug)
        {
            Debug.Log("readSort :" + read);
            Debug.Log("readFileName :" + path);
        }


        // No saved value falls back to Atk_High. A saved string is parsed as the enum's integer,
        // so "2" becomes (WeaponSortSeq)2.
        if (read == null)
        {
            Sequence = WeaponSortSeq.Atk_High;
        }
        else
        {
            Sequence = (WeaponSortSeq)Convert.ToInt32(read);
        }

        SortWindow = GameObject.FindWithTag("Sort_Window_Grid");

        ExitBtn = transform.Search("BT_PopupExit").gameObject;
        UIEventListener.Get(ExitBtn).onPress += OnClickExit;


        AppExitForAndroid.SetOnBackPopBtnGameObject(this.gameObject);

        // GetComponentsInChildren walks the hierarchy depth first and includes the window itself.
        // The order in which entries are found decides each entry's key.
        Transform[] ArraySprite = SortWindow.transform.GetComponentsInChildren<Transform>();


        // Eleven slots, replaced in order by the eleven localized labels below.
        string[] arrayText = { "0", "1", "2", "3", "4", "5", "6", "7", "8", "9", "10" };

        arrayText[0] = EtcTextManager.GetEtcText(InfoText.LABEL_262);
        arrayText[1] = EtcTextManager.GetEtcText(InfoText.LABEL_263);
        arrayText[2] = EtcTextManager.GetEtcText(InfoText.LABEL_264);
        arrayText[3] = EtcTextManager.GetEtcText(InfoText.LABEL_265);
        arrayText[4] = EtcTextManager.GetEtcText(InfoText.LABEL_266);
        arrayText[5] = EtcTextManager.GetEtcText(InfoText.LABEL_267);
        arrayText[6] = EtcTextManager.GetEtcText(InfoText.LABEL_268);
        arrayText[7] = EtcTextManager.GetEtcText(InfoText.LABEL_269);
        arrayText[8] = EtcTextManager.GetEtcText(InfoText.LABEL_270);
        arrayText[9] = EtcTextManager.GetEtcText(InfoText.LABEL_271);
        arrayText[10] = EtcTextManager.GetEtcText(InfoText.LABEL_272);



        int arrayArraySprite = 0;
        int seq = (int) Sequence;
        int arrayIdx = 0;

        // The n-th Array_Item found gets key n, and its marks are shown only when n equals the
        // loaded order. Every Item01_Label found takes the next text, counting across all entries.
        foreach (Transform sp in ArraySprite)
        {
            if (sp.name.Contains("Array_Item"))
            {
                UIEventListener.Get(sp.gameObject).onClick += OnClickSortBtn;

                Transform[] spChildren = sp.gameObject.GetComponentsInChildren<Transform>();
                foreach (Transform x in spChildren)
                {
                    if (arrayArraySprite != seq)
                    {
                        if (x.name.Equals("Checkmark") || x.name.Equals("Selected_mark"))
                        {
                            x.gameObject.SetActive(false);
                        }
                    }
                    else
                    {

                        if (x.name.Equals("Checkmark") || x.name.Equals("Selected_mark"))
                        {
                            x.gameObject.SetActive(true);
                        }
                    }
                    if (x.name.Equals("Item01_Label"))
                    {
                        x.GetComponent<UILabel>().text = arrayText[arrayIdx];
                        arrayIdx++;
                    }
                }
                // Add throws on a repeated key, but keys rise by one per entry, so none repeat.
                ArrayItemDic.Add((WeaponSortSeq) arrayArraySprite, spChildren);
                arrayArraySprite++;
            }
        }

        GridLocalPosition = SortWindow.transform.localPosition;

        int select = (int)Sequence;

        // Scroll offset in rows. With 5 visible rows and 11 entries, half is 2 and limLast is 6.
        // Order 10 is above 7, so the window shifts 6 rows. Order 4 shifts 2 rows, which centres
        // it. Orders 0 and 1 stay at 0.
        int half = (int)showSortOrderCount/2;
        int limLast = ArrayItemDic.Count - showSortOrderCount;

        // 중앙선택
        if(select > limLast + 1) select = limLast;
        else if(select >= half) select = select - half;        
        else select = 0;
        // Only y moves, by whole grid cells.
        SortWindow.transform.localPosition = new Vector3(GridLocalPosition.x, GridLocalPosition.y + select * Grid.cellHeight, GridLocalPosition.z);
    }

    private void OnClickExit(GameObject go, bool isPress)
    {
        // Closes on press-down and ignores the release.
        if (isPress == false) return;
        DestroyObject(this.gameObject);
    }

    private void OnClickSortBtn(GameObject go)
    {
        // The clicked entry's SortItem.seq indexes ArrayItemDic directly, so it must match that
        // entry's position-based key.
        SortItem sortItem = go.GetComponent<SortItem>();

        WeaponSortSeq seq = (WeaponSortSeq) sortItem.seq;

        // Clicking the current order skips the mark swap but still saves, refreshes and closes.
        if (seq != Sequence)
        {
            foreach (Transform x in ArrayItemDic[Sequence])
            {
                if (x.name.Equals("Checkmark") || x.name.Equals("Selected_mark"))
                {
                    x.gameObject.SetActive(false);
                }
            }

            foreach (Transform x in ArrayItemDic[seq])
            {

                if (x.name.Equals("Checkmark") || x.name.Equals("Selected_mark"))
                {
                    x.gameObject.SetActive(true);
                }
            }
        }

        Sequence = seq;

        string path = null;

        if (GridManager.gridScene == GridScene.base_select)
        {
            path = GPlayer.baseSelect_SortTypeFileName;
        }
        else if (GridManager.gridScene == GridScene.stuff_select)
        {
            path = GPlayer.stufff_SortTypeFileName;
        }
        else if (GridManager.gridScene == GridScene.Sell)
        {
            path = GPlayer.sell_SortTypeFileName;
        }
        else if (GridManager.gridScene == GridScene.inventoryEdit)
        {
            path = GPlayer.invenEdit_SortTypeFileName;
        }else if(GridManager.gridScene == GridScene.GrateBattle)
        {
            path = GPlayer.GrateBattle_SortTypeFileName;
        }

        // Saved before the scene's manager refreshes, in the same integer form that RunSortManager
        // parses.
        Extensions.SaveUserData(((int) Sequence).ToString(), path);


        // The inventory scenes reset the grid, re-sort and remove the weapon selector, while the
        // upgrade scene only re-sorts. Each branch uses the manager that RunSortManager found for
        // that scene.
        if (SceneManager.GetCurrentSceneInfo() == SCENE_INFO.INVENTROYEDIT ||
            SceneManager.GetCurrentSceneInfo() == SCENE_INFO.GREATBATTLE_WEP_SCENE)
        {
            GridManager.Reset();
            Inven.UISetSortOrder();
            Inven.DestoryWepSelecter();
        }
        else if (SceneManager.GetCurrentSceneInfo() == SCENE_INFO.UPGRADE)
        {
            upgrideInven.UISetSortOrder();
        }





        AudioController.PlayEx(SoundNameExtern.click_equip);
        // The popup is destroyed after every pick, including a pick of the current order.
        DestroyObject(this.gameObject);

    }
}
