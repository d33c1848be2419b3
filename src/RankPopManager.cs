/*
 * Builds a ranking sort popup from QueryDataManager.rankSceneData. RunSortManager creates one
 * prefab item per RankingTitle under GridGameObject and turns on the check and selection marks of
 * the active key. It then scrolls the window so the selected item is in view and stacks the items
 * one cell apart. Clicking an item moves the marks from the old key's item to the new one, stores
 * the key in Sequence and raises OnSelect with it. RunSortManager must run before any click,
 * because it builds the key-to-children map the click handler reads.
 */
using UnityEngine;
using System.Collections.Generic;

public class RankPopManager : MonoBehaviour {

    public GameObject GridGameObject;


    /// <summary>
    /// Number of items shown at once; RunSortManager uses it to decide how far to scroll.
    /// </summary>
    private int showSortOrderCount = 5;
    

    private UIGrid Grid;

    public int Sequence;

    private GameObject ExitBtn;

    private GameObject SortWindow;

    /// <summary>
    /// Maps each title's keyValue to that item's child transforms, so marks can be toggled without
    /// searching. A duplicate keyValue in RankTitleList makes Add throw.
    /// </summary>
    private Dictionary<int, Transform[]> ArrayItemDic;


    public delegate void EventHandlerOnSelect(int selectKey);
    public event EventHandlerOnSelect OnSelect;


    private Vector3 GridLocalPosition = Vector3.zero;

    /// <summary>
    /// Item objects in creation order, which DataItemListRePosition uses as their vertical order.
    /// </summary>
    private List<GameObject> ArrayItemObject = new List<GameObject>();

	public void RunSortManager()
    {
        ArrayItemDic = new Dictionary<int, Transform[]>();

        
        // If the stored key matches no title, curSelectIdx stays 0 and scrolling starts from the
        // first item.
        Sequence = QueryDataManager.rankSceneData.Active_keyValue;

        SortWindow = GameObject.FindWithTag("Sort_Window_Grid");
        Grid = SortWindow.GetComponent<UIGrid>();
        ExitBtn = transform.Search("BT_PopupExit").gameObject;


        // NGUI raises onPress on both press and release; OnClickExit acts only on the press.
        UIEventListener.Get(ExitBtn).onPress += new UIEventListener.BoolDelegate(OnClickExit);
        AppExitForAndroid.SetOnBackPopBtnGameObject(gameObject);

        Transform[] ts = SortWindow.transform.GetComponentsInChildren<Transform>();

        string prefabPath = "Prefabs/CommUI/RankingPopItem";

        GameObject parent = GridGameObject;

        int curSelectIdx = 0;
        

        for (int i = 0; i < QueryDataManager.rankSceneData.RankTitleList.Count; i++)
        {
            RankingTitle addItem = QueryDataManager.rankSceneData.RankTitleList[i];
            GameObject datanameObj = Extensions.AddChildToParentTypeNGUI(prefabPath, parent, true);
            // The name includes the key, so key 3 gives "Title_Item3".
            datanameObj.name = string.Format("Title_Item{0}", addItem.keyValue);

            if (Sequence == addItem.keyValue)
            {
                curSelectIdx = i;
            }

 			Transform[] setTr = datanameObj.GetComponentsInChildren<Transform>();

 			UIEventListener.Get(datanameObj).onClick += new UIEventListener.VoidDelegate(OnClickSortBtn);

            // The key stored on SortItem is what OnClickSortBtn reads back from the clicked
            // object.
            datanameObj.GetComponent<SortItem>().seq = addItem.keyValue;

            foreach (Transform child in setTr)
            {
                if (child.name.Equals("Checkmark"))
                {
                    if (addItem.keyValue == QueryDataManager.rankSceneData.Active_keyValue)
                    {
                        child.gameObject.SetActive(true);
                    }
                    else
                    {
                        child.gameObject.SetActive(false);
                    }
                }
                else if (child.name.Equals("Selected_mark"))
                {
                    if (addItem.keyValue == QueryDataManager.rankSceneData.Active_keyValue)
                    {
                        child.gameObject.SetActive(true);
                    }
                    else
                    {
                        child.gameObject.SetActive(false);
                    }
                }
                else if (child.name.Equals("PopLabel"))
                {
                    child.GetComponent<UILabel>().text = addItem.TitleName;
                }
            }

            ArrayItemDic.Add(addItem.keyValue, setTr);
            ArrayItemObject.Add(datanameObj);
        }

        GridLocalPosition = SortWindow.transform.localPosition;

        int posIdx = curSelectIdx;
        // With 5 visible items, mid is 2. For 10 titles max is 5: index 7 exceeds max + 1 and
        // becomes 5, index 6 becomes 4, index 4 becomes 2, and index 1 becomes 0. With 5 or fewer
        // titles, max is 0 and every index ends at 0.
        int mid = showSortOrderCount / 2;
        int max = Mathf.Max(0, ArrayItemDic.Count - showSortOrderCount);

        if (posIdx > (max + 1))
        {
            posIdx = max;
        }
        else if (posIdx >= mid)
        {
            posIdx -= mid;
        }
        else
        {
            posIdx = 0;
        }
       
        // Raising the window by posIdx cells brings the item at that index to the top of the view.
        SortWindow.transform.localPosition = new Vector3(GridLocalPosition.x, GridLocalPosition.y + (posIdx * Grid.cellHeight), GridLocalPosition.z);

        DataItemListRePosition();
    }

	private void DataItemListRePosition()
	{
		int listidx = 0;
 
 		float itemHeight = Grid.cellHeight;
		for (int i = 0; i < ArrayItemObject.Count; i++)
		{
 				Transform trans = ArrayItemObject[i].transform;
 				float localz = trans.localPosition.z;
				// Item i is placed at y = -cellHeight * i, keeping its x and z; with a cell height
				// of 60, the third item sits at -120.
				trans.localPosition = new Vector3(trans.localPosition.x, -itemHeight * listidx, localz);
			listidx++;
		}
	}

    private void OnClickExit(GameObject go, bool isPress)
    {
        if (!isPress)
        {
            return;
        }

        GameObject.DestroyObject(gameObject);
    }

    private void OnClickSortBtn(GameObject go)
    {
        int curKey = go.GetComponent<SortItem>().seq;

        // Clicking the already-selected item skips the mark changes but still updates Sequence and
        // raises OnSelect.
        if (curKey != Sequence)
        {
            foreach (Transform child in ArrayItemDic[Sequence])
            {
                if (child.name.Equals("Checkmark") || child.name.Equals("Selected_mark")) { child.gameObject.SetActive(false); }
            }

            foreach (Transform child in ArrayItemDic[curKey])
            {
                if (child.name.Equals("Checkmark") || child.name.Equals("Selected_mark")){ child.gameObject.SetActive(true); }
            }
        }

        Sequence = curKey;

        if (OnSelect != null)
        {
            OnSelect(Sequence);
        }
    }
}
