/// <summary>
/// One row of the Global_Effect sheet: an ability or spirit skill and its localized explain.
/// </summary>
public class GlobalSkillinfo
{
    public string name;
    public int idx;
    public string explain;
}
