/*
 * Keeps great battle events keyed by their text. An event counts as running once its wait phase is
 * over, and it is removed on the update where its run phase ends.
 */
using System.Collections.Generic;
using System.Linq;

public class GreatBattleEventManager
{
    private Dictionary<string, GreatBattleEventData> eventDic = new Dictionary<string, GreatBattleEventData>();

    public void ResetEventData()
    {
        eventDic.Clear();
    }

    public void AddEventData(string eventText, int eventTime, int waitTime)
    {
        // A repeated text is ignored, so the existing entry keeps its timers.
        if (eventDic.ContainsKey(eventText) == true)
            return;

        GreatBattleEventData data = new GreatBattleEventData();
        data.Init(eventTime, waitTime);

        eventDic.Add(eventText, data);
    }

	public bool IsRunEvent()
	{
		return GetRunEventText().Count > 0;
	}

    public void UpdateEvent()
    {
        // Keys are copied to a list so that entries can be removed while looping.
        var keys = eventDic.Keys.ToList();

        foreach(var key in keys)
        {
            eventDic[key].Update();

            if(eventDic[key].IsEventEnd == true)
            {
                eventDic.Remove(key);
            }
        }
    }

    /// <summary>
    /// Returns the texts whose wait has ended, in dictionary enumeration order; the popup shows the
    /// first three.
    /// </summary>
    public List<string> GetRunEventText()
    {
        List<string> strList = new List<string>();

        foreach(string key in eventDic.Keys)
        {
            if (eventDic[key].IsWaitEnd == true)
            {
                strList.Add(key);
            }
        }

        return strList;
    }
}
