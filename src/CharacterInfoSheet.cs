/// <summary>
/// One row of the character sheet (DataManager.MakeCharInfo): the character's art, texts and
/// shop terms. The four text columns are replaced by their global texts.
/// </summary>
public class CharacterInfoSheet
{
    public string Name;
    public int index;
    public int avantage_idx;
    public string avantage_name;
    public string bundleName;
    public string prefabs_3d;
    public string prefabs_2d;
    public string Icon_Bundle_Name;
    public string Icon_Bundle_SpriteName;
    public string sel_msg;
    public string sel_char;
    public string sel_bg;
    public string explore_basic_face;
    public string explore_battle_face;
    public string SkillEffBundleName;
    public int sell_price;
    public SellType sell_type;
    public string MainSay;
    public string explain;
    public string CharAvantageExplain;
    public string char2DAniFace;
    public int ableLevel;
}
