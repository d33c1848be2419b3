/*
 * Runs a prefab preview for the Unity editor that shows one prefab at a time from PrefabsList and
 * pages through them with buttons. Start loads the text tables for the device language, takes each
 * prefab's name as its page, maps tagged buttons and labels by name, restores the last saved page
 * and shows it. The buttons move cur_page with wraparound or reload the current page. LoadPrefabs
 * destroys the shown instance, resolves the prefab's Resources path through AssetDatabase, builds
 * the new one under "PopUp_Show", updates both labels and saves the page. AssetDatabase is
 * editor-only, so this runs only inside the editor.
 */
using UnityEngine;
using System.CodeDom;
using System.Collections.Generic;
using System.Linq;
using System;
using UnityEditor;

public class TestLangTransPrefabs : MonoBehaviour {
    public List<GameObject> PrefabsList = new List<GameObject>();
    List<string> PrefabsPathList = new List<string>();
    Dictionary<string, GameObject> BtnObj = new Dictionary<string, GameObject>();
    Dictionary<string, GameObject> UIElementDic = new Dictionary<string, GameObject>();

    int cur_page = 0;
    int max_page = 0;
    GameObject show_prefabs;
    string[] assetPaths;

    // Use this for initialization
    void Start () 
    {
        DataManager.MakeGlobalText(DeviceUtil.GetLanguage());
        DataManager.MakeGlobalSceneText(DeviceUtil.GetLanguage());
        DataManager.MakeGlobalPrefabsText(DeviceUtil.GetLanguage());

        PrefabsList.ForEach((obj) =>
        {
            PrefabsPathList.Add(obj.name);
        });

        // Pages are indexes 0 to max_page - 1 into PrefabsPathList.
        max_page = PrefabsPathList.Count;

        RegistBtn();
        GetUIElementList();

        string pageInfo = Extensions.LoadUserData("test_prefabs_page");
        if(pageInfo != null)
        {
            // A saved page at or past the end falls back to 0. For example, a saved "7" with 5
            // prefabs shows page 0.
            cur_page = Convert.ToInt32(pageInfo);
            if (cur_page >= max_page)
            {
                cur_page = 0;
            }
        }

        // LoadPrefabs reads the "pageInfo" and "Show_prefabs_name" labels, so it must run after
        // GetUIElementList.
        LoadPrefabs();
	}

    void RegistBtn()
    {
        GameObject[] btn_element = GameObject.FindGameObjectsWithTag("bt_element");
        btn_element.ToList().ForEach((GameObject obj) =>
            {
                // Dictionary.Add throws if two tagged buttons share a name. Every button gets the
                // same handler, which tells them apart by name.
                BtnObj.Add(obj.name, obj);
                UIEventListener.Get(obj).onPress += BtnRunAction;
            }
        );
    }

    void GetUIElementList()
    {
        GameObject[] rnd_element = GameObject.FindGameObjectsWithTag("element");
        rnd_element.ToList().ForEach((GameObject obj) =>
            {
                // Lookups in LoadPrefabs need objects tagged "element" and named "pageInfo" and
                // "Show_prefabs_name".
                UIElementDic.Add(obj.name, obj);
            }
        );
    }

    void BtnRunAction(GameObject go, bool isPress)
    {
        // Only press-down acts, so a full click changes the page once.
        if (isPress == false)
        {
            return;
        }

        if (go.name.Equals("btn_left") == true)
        {
            // Wraps from the first page to the last. At 0 it subtracts -(max_page - 1), so with 5
            // pages 0 becomes 4. Otherwise it steps back by one.
            cur_page -= cur_page > 0 ? 1 : -(max_page - 1);
            LoadPrefabs();
        }
        else if (go.name.Equals("btn_reflash") == true)
        {
            LoadPrefabs();
        }
        else if (go.name.Equals("btn_right") == true)
        {
            // Wraps from the last page to the first. With 5 pages, 4 adds -(4) and becomes 0.
            cur_page += cur_page < max_page - 1 ? 1 : -(max_page - 1);
            LoadPrefabs();
        }
    }

    void LoadPrefabs()
    {
        // 이전 오브젝트 파괴
        if (show_prefabs != null)
        {
            Destroy(show_prefabs);
        }

        // 외부 Prefabs 읽기 프리팹 제작
        string AssetFileName  = LoadFromAssetDatabase(PrefabsPathList[cur_page], ".prefab");

        GameObject UIRoot = GameObject.Find("PopUp_Show");

        // The resolved Resources-style path, not the prefab reference, is what gets instantiated
        // under UIRoot.
        show_prefabs = AssetFileName.AddChildToParentTypeNGUIAllTransformCopy(UIRoot);
        // The page number shown is zero-based, so the first of five prefabs reads "0 / 5".
        UIElementDic["pageInfo"].GetComponent<UILabel>().text = string.Format("{0} / {1}", cur_page, max_page);

        UIElementDic["Show_prefabs_name"].GetComponent<UILabel>().text = show_prefabs.name;
        string pg_str = cur_page.ToString();
        // Saving the page lets the next Start reopen the same prefab.
        pg_str.SaveUserData("test_prefabs_page");

    }

    public string LoadFromAssetDatabase(string AssetFileName, string fileExt)
    {
        string text = null;
        // The asset's path as Resources.Load takes it: under Assets/Resources, without the extension.
        assetPaths = AssetDatabase.GetAllAssetPaths();
        // Takes the first project path ending in "/name.prefab", so a name used in two folders
        // resolves to whichever comes first. If nothing matches, null is returned.
        string found = assetPaths.ToList().Find(path => path.EndsWith("/" + AssetFileName + fileExt));
        if (found != null)
            text = found.Replace("Assets/Resources/", "").Replace(fileExt, "");
        return text;
    }

    // Update is called once per frame
    void Update () 
    {
	
	}
}
