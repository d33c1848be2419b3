/// <summary>
/// One combo term (DataManager.MakeComboTerm): up to four conditions and the weapon count they
/// need.
/// </summary>
public class ComboTermElement
{
    public int unique_idx;
    public int group_idx;
    public int Target_WepCnt;
    public ComboTermByTypes[] ByTypes;
}
