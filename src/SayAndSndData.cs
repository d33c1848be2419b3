/// <summary>
/// One character line and its voice (DataManager.LoadSayAndSndData).
/// </summary>
public class SayAndSndData
{
    public int useAssetbundle;
    public SayAndSndTextGroup GroupIdx;
    public int char_idx;
    public string sound_id;
    public string msg;
}
