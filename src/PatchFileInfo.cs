/// <summary>
/// Holds one patch file entry: platform, patch versions, command, asset group and name, download
/// URL and download state.
/// </summary>
public class PatchFileInfo
{
    public string Platform;
    public int PatchVersion;
    public int OldPatchVersion;
    public string CMD;
    public string AssetGroup;
    public string AssetName;
    public string DownLoadUrl;
    public bool isFinshDownLoad;
    public FileDownState fileDownState;
}
