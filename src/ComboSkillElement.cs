/// <summary>
/// One combo skill (DataManager.MakeComboSkillInfo): the bonus it gives and the term a weapon set
/// must meet. Combos of one group_idx exclude each other.
/// </summary>
public class ComboSkillElement
{
    public string name;
    public int unique_idx;
    public ComboTermElement term;
    public ComboEffType effType;
    public float adjustValue;
    public string explain;
    public string comboSpriteName;
    public string Battle_explain;
    public int group_idx;
}
