/// <summary>
/// One daily quest kind (DataManager.MakeDayQuestBaseList) and the scene it sends the player to.
/// </summary>
public class DayQuestBase
{
    public string BaseName;
    public QuestType quest_type;
    public string MoveScene;
    public string Explain;
}
