/// <summary>
/// One global text (DataManager.MakeGlobalText): text is the device language's, text_1 and text_2
/// the other two languages.
/// </summary>
public class GlobalTextData
{
    public int idx;
    public string text;
    public string text_1;
    public string text_2;
}
