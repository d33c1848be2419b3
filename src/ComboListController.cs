/*
 * Builds a horizontal row of combo entries from a list supplied by the caller and removes it again
 * on exit. UISetInit stores the exit callback and the list, then wires press handlers onto every
 * object tagged "bt_element". It then creates one prefab under the "Combo_UIGrid" object for each
 * list element, fills in that prefab's icon and labels, and spaces the entries by the grid's cell
 * width. Pressing the object named "BT_ComboExit" destroys the created entries and then raises
 * OnExit.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;


public class ComboListController : MonoBehaviour
{
    public delegate void BaseEvent();
    /// <summary>
    /// UISetInit assigns this directly, so any handlers added earlier are replaced rather than
    /// added to.
    /// </summary>
    public event BaseEvent OnExit;


    InventoryEditManager invenEditer;
    UIGrid ComboListGrid;

    //나열된 후보 스킬 리스트
    List<ComboSkillElement> AdjustComboList = new List<ComboSkillElement>();
    //규칙으로 보여질 것 표시된 것..
    List<GameObject> ComboBaseList = new List<GameObject>();



    /// <summary>
    /// Keyed by GameObject name, so two tagged objects with the same name make RegistBtn throw
    /// ArgumentException.
    /// </summary>
    Dictionary<string, GameObject> BtnObj = new Dictionary<string, GameObject>();

    //===========================================================================================================
    public void UISetInit(BaseEvent _onExit, InventoryEditManager _invenEditer, List<ComboSkillElement> _AdjustComboList)
    {
        OnExit = _onExit;
        invenEditer = _invenEditer;
        // Keeps the caller's list reference, so later changes to that list show up if CreateGrid
        // runs again.
        AdjustComboList = _AdjustComboList;
        // Each call subscribes BtnRunAction again on the same tagged objects, so after two
        // UISetInit calls one press runs it twice.
        RegistBtn();
        CreateGrid();
    }

    static System.Action<GameObject> vl = null;

    /// <summary>
    /// 그리드를 생성합니다. 조합하여 
    /// </summary>
    public void CreateGrid()
    {
        ComboListGrid = GameObject.Find("Combo_UIGrid").GetComponent<UIGrid>();

        GameObject GridGameObject = GameObject.Find("Combo_UIGrid");
        
        // ComboBaseList is appended to and not reset here, so calling this again before an exit
        // stacks new entries after the old ones.
        AdjustComboList.ForEach(obj =>
            { 
                GameObject go = Extensions.AddChildToParentTypeNGUI("Prefabs/CommUI/Base_Combo_Item", GridGameObject);
                Transform[] ts = go.GetComponentsInChildren<Transform>();
                // Matching uses the exact child name, and only active children are searched; a
                // child with any other name is left as the prefab set it.
                ts.ToList().ForEach(temp =>
                    {
                        if (temp.name.Equals("ComboIconSprite"))
                        {
                            UISprite IconSprite = temp.GetComponent<UISprite>();
                            Extensions.SpriteChage(IconSprite, obj.comboSpriteName);
                        }
                        else if (temp.name.Equals("ComboNoticeLabel"))
                        {
                            UILabel text = temp.GetComponent<UILabel>();
                            text.text = obj.explain;
                        }
                        else if (temp.name.Equals("ComboNameLabel"))
                        {
                            UILabel name = temp.GetComponent<UILabel>();
                            name.text = obj.name;
                        }
                    });

                ComboBaseList.Add(go);
            });
        RepositionNow();
    }


    /// <summary>
    /// 그리드에 컨텐츠가 추가된 것을 지금 한번 요청합니다. 
    /// </summary>
    void RepositionNow()
    {
        int index = 0;

        for (int i = 0; i < ComboBaseList.Count; i++)
        {
            ////////////////////////////////////////////////위치정보
            Transform temp = ComboBaseList[i].transform;
            float z = temp.localPosition.z;
            // x = cellWidth * index, y is reset to 0 and z is kept; with a cellWidth of 120, the
            // third entry lands at x 240.
            temp.localPosition = new Vector3(ComboListGrid.cellWidth * index, 0, z);
            index++;
        }
    }





    void RegistBtn()
    {
        BtnObj.Clear();
        GameObject[] AllTag = GameObject.FindGameObjectsWithTag("bt_element");
        AllTag.ToList().ForEach(obj =>
            {
                BtnObj.Add(obj.name, obj);
                UIEventListener.Get(obj).onPress += BtnRunAction;
            });
    }

    void BtnRunAction(GameObject go, bool isPress)
    {
        // Only the press-down event (true) acts; the release call is ignored.
        if (!isPress) return;

        if (go.name.Equals("BT_ComboExit"))
            BtnExit();
    }

    /// <summary>
    /// exit 버튼을 누른다
    /// </summary>
    private void BtnExit()
    {

        // Entries are destroyed and the list emptied before OnExit runs, so a later CreateGrid
        // starts from an empty row.
        ComboBaseList.ForEach(obj => GameObject.DestroyObject(obj));
        ComboBaseList.Clear();

        if (OnExit != null)
            OnExit();
    }
}
