/// <summary>
/// A notice shown while exploring (DataManager.MakeExploreRunText); char_idx is the character it
/// belongs to.
/// </summary>
public class ExploreRunTextData
{
    public string text;
    public ExploreRunTextType type;
    public int char_idx;
}
