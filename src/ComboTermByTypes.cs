/// <summary>
/// One condition of a combo term: what is checked, how the value is compared, and the value.
/// </summary>
public class ComboTermByTypes
{
    public ComboTerm comboTerm;
    public ComboTermValueType vaueType;
    public float compareValue;
}
