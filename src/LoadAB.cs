using UnityEngine;
using System;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// Loads the game's data sheets and art. A sheet is the patched copy that AssetBundelPatcher
/// saved in Application.persistentDataPath (&lt;name&gt;.txt), else the copy shipped in Resources
/// (Data/&lt;name&gt;); with DevSetting.isNoUseTextAssetBundle only the shipped copy is read. Art
/// comes through AssetBundleLoader by asset name and is put under the given parent; icons and
/// faces get a UISprite showing their sprite.
/// </summary>
public class LoadAB
{
    static LoadAB instance;

    public static LoadAB Instance
    {
        get
        {
            if (instance == null)
                instance = new LoadAB();
            return instance;
        }
    }

    /// <summary>
    /// Which weapon the 2D character body holds at each body anchor.
    /// </summary>
    public static Dictionary<string, Weapon> CharBodyDic = new Dictionary<string, Weapon>();

    public static void SetCharBodyDic(Weapon wep)
    {
        CharBodyDic.Clear();
        CharBodyDic[wep.battleAnchor_1] = wep;
        if (!wep.battleAnchor_2.Equals("null"))
            CharBodyDic[wep.battleAnchor_2] = wep;
    }

    #region text
    public TextAsset GetBundleAssetTextAsset(string assetName)
    {
        string patchPath = Path.Combine(Application.persistentDataPath, assetName + ".txt");
        if (!DevSetting.isNoUseTextAssetBundle && File.Exists(patchPath))
            return new TextAsset(File.ReadAllText(patchPath));

        return Resources.Load("Data/" + assetName) as TextAsset;
    }

    /// <summary>
    /// The rows of a sheet, by DataManager's rules: pipe-separated, first line a header, a row whose
    /// first column is empty ends the read, "empty" skips a row.
    /// </summary>
    public static List<string[]> SheetRows(TextAsset sheet)
    {
        List<string[]> rows = new List<string[]>();
        string[] linesOfCsv = sheet.text.Split('\n');
        // Line 0 is the header; the piece after the last '\n' is not a row.
        for (int i = 1; i < linesOfCsv.Length - 1; i++)
        {
            string[] oneLineArray = linesOfCsv[i].TrimEnd('\r').Split('|');
            if (oneLineArray[0].Equals(string.Empty))
                break;
            if (oneLineArray[0].Equals("empty"))
                continue;
            rows.Add(oneLineArray);
        }
        return rows;
    }
    #endregion text

    #region art
    GameObject AddAsset(UnityEngine.Object asset, GameObject parent)
    {
        GameObject go = UnityEngine.Object.Instantiate(asset) as GameObject;
        if (parent != null)
        {
            go.transform.parent = parent.transform;
            go.layer = parent.layer;
        }
        go.transform.localPosition = Vector3.zero;
        go.transform.localScale = Vector3.one;
        return go;
    }

    GameObject LoadObject(string assetName, GameObject parent)
    {
        return AddAsset(AssetBundleLoader.Instance.Load(assetName), parent);
    }

    GameObject LoadSprite(UnityEngine.Object asset, string spriteName, GameObject parent)
    {
        GameObject go = AddAsset(asset, parent);
        UISprite sprite = go.GetComponentInChildren<UISprite>();
        if (sprite == null)
            sprite = go.AddComponent<UISprite>();
        sprite.spriteName = spriteName;
        return go;
    }

    GameObject LoadSprite(string assetName, string spriteName, GameObject parent)
    {
        return LoadSprite(AssetBundleLoader.Instance.Load(assetName), spriteName, parent);
    }

    GameObject LoadWeapon(string assetName, GameObject parent)
    {
        if (assetName.Equals("null"))
            return null;
        return AddAsset(AssetBundleLoader.Instance.Load(assetName, AssetType.Weapon), parent);
    }

    public GameObject LoadCharFaceIcon(CharacterInfoSheet charinfo, GameObject parent)
    {
        return LoadSprite(charinfo.Icon_Bundle_Name, charinfo.Icon_Bundle_SpriteName, parent);
    }

    public GameObject LoadItemIcon(ItemSheet itemInfo, GameObject parent)
    {
        return LoadSprite(itemInfo.Prefabs, itemInfo.SpriteName, parent);
    }

    public GameObject LoadGBItemIcon(GreatBattleWepInfo wepInfo, GameObject parent)
    {
        return LoadSprite(wepInfo.assetName, wepInfo.spriteName, parent);
    }

    public GameObject LoadDungeonIcon(ExporeMainData areaData, GameObject parent)
    {
        return LoadSprite(areaData.IconBundleName, areaData.IconSpriteName, parent);
    }

    public GameObject LoadSpiriteGod(string bundleName, string spriteName, GameObject parent)
    {
        return LoadSprite(AssetBundleLoader.Instance.Load(bundleName, AssetType.Spirite_icon), spriteName, parent);
    }

    public GameObject LoadAssetBundleWepIcon(Weapon wep, string bundleName, string spriteName, GameObject parent, int lv, bool legendry)
    {
        return LoadAssetBundleWepIconInAsset(bundleName, spriteName, parent);
    }

    public GameObject LoadAssetBundleWepIconInAsset(string bundleName, string spriteName, GameObject parent)
    {
        return LoadSprite(AssetBundleLoader.Instance.Load(bundleName, AssetType.Weapon), spriteName, parent);
    }

    public GameObject LoadExploreFace(string faceName, GameObject parent)
    {
        return LoadSprite(faceName, faceName, parent);
    }

    public GameObject LoadMainBG(string bgName, GameObject parent)
    {
        return LoadSprite(bgName, bgName, parent);
    }

    public GameObject LoadGBAngel(string angelName, GameObject parent)
    {
        return LoadSprite(angelName, angelName, parent);
    }

    public GameObject LoadMainLobbyBanner(string bannerName, GameObject parent)
    {
        return LoadObject(bannerName, parent);
    }

    public GameObject LoadScenarioListResource(string assetName, GameObject parent)
    {
        return LoadObject(assetName, parent);
    }

    public GameObject LoadScenarioBG(string bgName, GameObject parent)
    {
        return LoadObject(bgName, parent);
    }

    public GameObject LoadDungeonBG(string bgName, GameObject parent)
    {
        return LoadObject(bgName, parent);
    }

    public GameObject LoadDungeonBGList(string bgName, GameObject parent)
    {
        return LoadObject(bgName, parent);
    }

    public GameObject Load2DCharFace(string faceName, GameObject parent)
    {
        return LoadObject(faceName, parent);
    }

    public GameObject LoadBattle3DChar(string charName, GameObject parent)
    {
        return LoadObject(charName, parent);
    }

    public GameObject LoadBattle2DAction(string actionName, GameObject parent)
    {
        return LoadObject(actionName, parent);
    }

    public GameObject LoadBattleMonster(string monsterName, GameObject parent)
    {
        return LoadObject(monsterName, parent);
    }

    public GameObject LoadBattleCharSkillEffect(CharacterInfoSheet charinfo, GameObject parent)
    {
        return LoadObject(charinfo.SkillEffBundleName, parent);
    }

    /// <summary>
    /// The weapon model (Wep3DName or Wep3DName_2, as asked) under parent; null for "null".
    /// </summary>
    public GameObject LoadBattleWeapon(Weapon wep, string wepName, GameObject parent, int lv, bool legendry)
    {
        return LoadWeapon(wepName, parent);
    }

    /// <summary>
    /// The Set* loaders destroy the model the caller held (curObj), load the weapon's model (Sub:
    /// its second model, none for "null") and hand it to onLoad before they return. The 2D
    /// character loaders hang it on the character's body anchor (battleAnchor_1/2 found by name,
    /// the scene root when absent); the view loaders under anchor.
    /// </summary>
    public void Set2DCharWepAB(Weapon wep, int lv, bool legendry, GameObject curObj, Action<GameObject> onLoad)
    {
        SetCharBodyDic(wep);
        SetWeapon(wep.Wep3DName, curObj, GameObject.Find(wep.battleAnchor_1), onLoad);
    }

    public void Set2DCharWepSubAB(Weapon wep, int lv, bool legendry, GameObject curObj, Action<GameObject> onLoad)
    {
        SetWeapon(wep.Wep3DName_2, curObj, GameObject.Find(wep.battleAnchor_2), onLoad);
    }

    public void Set3DWepFor2DViewAB(Weapon wep, int lv, bool legendry, GameObject curObj, GameObject anchor, Action<GameObject> onLoad)
    {
        SetWeapon(wep.Wep3DName, curObj, anchor, onLoad);
    }

    public void Set3DWepFor2DViewSubAB(Weapon wep, int lv, bool legendry, GameObject curObj, GameObject anchor, Action<GameObject> onLoad)
    {
        SetWeapon(wep.Wep3DName_2, curObj, anchor, onLoad);
    }

    public void Set3DWepFor2DNoneAB(Weapon wep, int lv, bool legendry, GameObject curObj, GameObject anchor, Action<GameObject> onLoad)
    {
        SetWeapon(wep.Wep3DName, curObj, anchor, onLoad);
    }

    public void Set3DWepFor2DNoneSubAB(Weapon wep, int lv, bool legendry, GameObject curObj, GameObject anchor, Action<GameObject> onLoad)
    {
        SetWeapon(wep.Wep3DName_2, curObj, anchor, onLoad);
    }

    void SetWeapon(string wepName, GameObject curObj, GameObject parent, Action<GameObject> onLoad)
    {
        if (curObj != null)
            UnityEngine.Object.Destroy(curObj);
        onLoad(LoadWeapon(wepName, parent));
    }
    #endregion art
}
