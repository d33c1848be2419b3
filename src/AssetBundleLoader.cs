using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Keeps the art LoadAB has loaded, by asset name, so one asset is loaded once and can be let go
/// by name or by kind. The assets come from Resources (blank placeholders unless a host
/// registered one).
/// </summary>
public class AssetBundleLoader
{
    static AssetBundleLoader instance;

    public static AssetBundleLoader Instance
    {
        get
        {
            if (instance == null)
                instance = new AssetBundleLoader();
            return instance;
        }
    }

    Dictionary<string, Object> LoadedAssets = new Dictionary<string, Object>();
    Dictionary<string, AssetType> LoadedAssetTypes = new Dictionary<string, AssetType>();

    public Object Load(string assetName)
    {
        Object asset;
        if (!LoadedAssets.TryGetValue(assetName, out asset))
        {
            asset = Resources.Load(assetName);
            LoadedAssets[assetName] = asset;
        }
        return asset;
    }

    public Object Load(string assetName, AssetType type)
    {
        LoadedAssetTypes[assetName] = type;
        return Load(assetName);
    }

    /// <summary>
    /// Forgets the asset, so the next load reads it again. Objects made from it stay; the
    /// flag (unload the loaded objects too) changes nothing here.
    /// </summary>
    public void UnLoad(string assetName, bool unloadAllLoadedObjects)
    {
        LoadedAssets.Remove(assetName);
        LoadedAssetTypes.Remove(assetName);
    }

    public void UnLoadByType(AssetType type, bool unloadAllLoadedObjects)
    {
        List<string> names = new List<string>();
        foreach (KeyValuePair<string, AssetType> pair in LoadedAssetTypes)
        {
            if (pair.Value == type)
                names.Add(pair.Key);
        }
        names.ForEach(name => UnLoad(name, unloadAllLoadedObjects));
    }
}
