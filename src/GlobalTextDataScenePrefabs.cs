/// <summary>
/// One scene or prefab label text: compareText is the label's original (Korean) text, text the
/// device language's.
/// </summary>
public class GlobalTextDataScenePrefabs
{
    public int idx;
    public string compareText;
    public string text;
}
