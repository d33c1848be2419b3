/*
 * Two-phase timer for one event: it waits for waitTime, then runs for eventTime. Init arms the
 * checker with the wait and WaitEnd. WaitEnd marks the wait as over and re-arms the same checker
 * with the event duration and EventEnd. Update must be called regularly for either phase to
 * advance.
 */
using UnityEngine;

public class GreatBattleEventData
{
    private int eventTime;
    private int waitTime;

    private bool isWaitEnd = false;
    private bool isEventEnd = false;

    private TimeChecker eventTimeChcker = new TimeChecker(false);
    
    public bool IsWaitEnd
    {
        get
        {
            return isWaitEnd;
        }
    }

    public bool IsEventEnd
    {
        get
        {
            return isEventEnd;
        }
    }

    /// <summary>
    /// time1 becomes the event duration and time2 the wait that comes first. Calling Init again
    /// clears both flags and restarts the wait.
    /// </summary>
    public void Init(int time1,int time2)
    {
        eventTime = time1;
        waitTime = time2;

        isWaitEnd = false;
        isEventEnd = false;
        eventTimeChcker.SetTimeChecker(waitTime, WaitEnd);
    }

    public void Update()
    {
        eventTimeChcker.TimeUpdate();
    }

    void WaitEnd()
    {
        isWaitEnd = true;
        eventTimeChcker.SetTimeChecker(eventTime, EventEnd);

        if (DevSetting.isONDebug)
        {
            Debug.Log("WaitEnd Text :  :: " + Time.realtimeSinceStartup);
        }
    }

    void EventEnd()
    {
        isEventEnd = true;
    }
}
