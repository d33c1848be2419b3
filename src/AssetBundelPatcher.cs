using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using SimpleJSON;

/// <summary>
/// Brings the game data up to date. The server's patch list (PatchFileInfo_Download_Req) names
/// each patch file with its version and download address; a file is needed when the client has
/// no copy in Application.persistentDataPath or an older version (kept in PlayerPrefs). Each
/// needed file is downloaded with WWW, decompressed with BZipClass into persistentDataPath under
/// its asset name (where LoadAB reads it), and its version saved. OnCheckFinsh reports the check
/// (PatchFileDownLoadNeed, PatchFileNotNeed or PatchError), OnFinsh the end of the download.
/// </summary>
public class AssetBundelPatcher : MonoBehaviour
{
    public delegate void FinshEvent();
    public delegate void CheckFinshEvent(PatchState state);

    public event FinshEvent OnFinsh;
    public event CheckFinshEvent OnCheckFinsh;

    public PatchState patchState = PatchState.None;
    public List<PatchFileInfo> PatchFileList = new List<PatchFileInfo>();

    private readonly string PatchVerKey = "PatchVer_";

    /// <summary>
    /// Asks for the patch list and only reports whether anything must be downloaded.
    /// </summary>
    public void CheckOnlyPatchFileList()
    {
        ReqPatchFileList(OnCheckPatchFileList);
    }

    /// <summary>
    /// Asks for the patch list again and downloads every file it needs.
    /// </summary>
    public void LoadPatchFileList()
    {
        ReqPatchFileList(OnLoadPatchFileList);
    }

    void ReqPatchFileList(SimpleConnecter.EventHandler handler)
    {
        patchState = PatchState.PatchListReq;
        WWWForm form = MakeProtocol.MakeData(HttpProtocol.PatchFileInfo_Download_Req);
        SimpleConnecter.Instance.ReqSeverMsgTryReConnect(HttpProtocol.PatchFileInfo_Download_Req, handler, form, true);
    }

    void OnCheckPatchFileList(string wwwText)
    {
        SetPatchFileList(wwwText);
        if (OnCheckFinsh != null)
            OnCheckFinsh(patchState);
    }

    void OnLoadPatchFileList(string wwwText)
    {
        if (SetPatchFileList(wwwText))
            StartCoroutine(DownLoadPatchFiles());
    }

    /// <summary>
    /// Keeps the list's entries the client needs. The reply's data holds "patchlist", an array of
    /// {platform, patchver, cmd, assetgroup, assetname, url}; url is the file's path on the
    /// server's address (ServerSetting "server").
    /// </summary>
    bool SetPatchFileList(string wwwText)
    {
        PatchFileList.Clear();
        JSONNode rmJSON = this.GetJSJONData(wwwText);
        if (this.GetRevStatus(rmJSON) != 100)
        {
            patchState = PatchState.PatchError;
            return false;
        }

        JSONNode list = rmJSON["data"]["patchlist"];
        for (int i = 0; i < list.Count; i++)
        {
            PatchFileInfo info = new PatchFileInfo();
            info.Platform = list[i]["platform"].Value;
            info.PatchVersion = list[i]["patchver"].AsInt;
            info.CMD = list[i]["cmd"].Value;
            info.AssetGroup = list[i]["assetgroup"].Value;
            info.AssetName = list[i]["assetname"].Value;
            info.DownLoadUrl = SimpleConnecter.GetSetting("server") + list[i]["url"].Value;
            info.OldPatchVersion = PlayerPrefs.GetInt(PatchVerKey + info.AssetName, 0);
            info.fileDownState = FileDownState.None;

            if (info.PatchVersion > info.OldPatchVersion || !File.Exists(GetPatchFilePath(info)))
                PatchFileList.Add(info);
        }
        patchState = PatchFileList.Count > 0 ? PatchState.PatchFileDownLoadNeed : PatchState.PatchFileNotNeed;
        return true;
    }

    string GetPatchFilePath(PatchFileInfo info)
    {
        return Path.Combine(Application.persistentDataPath, info.AssetName);
    }

    IEnumerator DownLoadPatchFiles()
    {
        BZipClass bzip = new BZipClass();
        foreach (PatchFileInfo info in PatchFileList)
        {
            patchState = PatchState.PatchFileDownLoading;
            info.fileDownState = FileDownState.DownLoading;
            WWW www = new WWW(info.DownLoadUrl);
            yield return www;

            if (!string.IsNullOrEmpty(www.error))
            {
                Debug.Log("patch download error: " + info.DownLoadUrl + " " + www.error);
                patchState = PatchState.PatchError;
                yield break;
            }

            patchState = PatchState.Patch_Wait_Decompress;
            if (!bzip.DeCompressBZip2FromFileAndSave(GetPatchFilePath(info), www.bytes))
            {
                Debug.Log("patch decompress error: " + info.AssetName);
                patchState = PatchState.PatchError;
                yield break;
            }

            PlayerPrefs.SetInt(PatchVerKey + info.AssetName, info.PatchVersion);
            info.fileDownState = FileDownState.DownLoadDone;
            info.isFinshDownLoad = true;
            patchState = PatchState.PatchFileDownLoadNext;
        }
        PlayerPrefs.Save();

        patchState = PatchState.PatchDone;
        if (OnFinsh != null)
            OnFinsh();
    }
}
