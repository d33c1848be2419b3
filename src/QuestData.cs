/// <summary>
/// One daily quest as the server gives it: its type and target, progress, difficulty (stars), the
/// reward and the points it is worth, its state, and its row number in the list.
/// </summary>
public class QuestData
{
    public int questidx;
    public QuestType questtype;
    public int targetidx;               // 대상 몬스터, 던전, 무기 인덱스
    public int maxprogresscnt;
    public int curprogresscnt;
    public int difficulty;              // 별 개수
    public CommmonItem rewarditem = new CommmonItem();
    public int getquestpoint;           // 완료시 얻는 별 점수
    public QuestState queststate;
    public int quest_number;            // 리스트 순서

    public QuestData(int _questidx, int _questtype, int _targetidx, int _maxprogresscnt, int _curprogresscnt, int _difficulty,
        int _rewardtype, int _rewarditemidx, int _rewarditemcnt, int _getquestpoint, int _queststate, int _quest_number)
    {
        questidx = _questidx;
        questtype = (QuestType)_questtype;
        targetidx = _targetidx;
        maxprogresscnt = _maxprogresscnt;
        curprogresscnt = _curprogresscnt;
        difficulty = _difficulty;
        rewarditem.SetCommmonItem(_rewardtype, _rewarditemidx, _rewarditemcnt);
        getquestpoint = _getquestpoint;
        queststate = (QuestState)_queststate;
        quest_number = _quest_number;
    }
}
