/// <summary>
/// The result part of a monster battle reply: who won, whether to offer the help popup, the
/// experience before and still needed for the next level, the gold and stuff points gained, and the
/// event item gained with its count.
/// </summary>
public class BattleResultData
{
    public BattleResult result;
    public bool isShowHelpPop;
    public int oldExp;
    public int LevelRemainExp;
    public int GainGoldCount;
    public int GainStuffCount;
    public ItemSheet EvtItem;
    public int EvtItemCount;
}
