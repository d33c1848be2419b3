using UnityEngine;

/// <summary>
/// A countdown its owner runs by calling TimeUpdate once a frame. When the time is used up it
/// counts as ended and calls its delegate once (the delegate may start it again). The strings
/// give the time left as two digits: whole minutes, seconds of the minute, hundredths of a second.
/// </summary>
public class TimeChecker
{
	private float remainTime;
	private BaseDelegate endDele;

	public bool IsTimeEnd;

	public TimeChecker(bool isTimeEnd)
	{
		IsTimeEnd = isTimeEnd;
	}

	public void SetTimeChecker(float time, BaseDelegate dele = null)
	{
		remainTime = time;
		endDele = dele;
		IsTimeEnd = false;
	}

	public void TimeUpdate()
	{
		if (IsTimeEnd)
			return;

		remainTime -= Time.deltaTime;
		if (remainTime <= 0f)
		{
			remainTime = 0f;
			IsTimeEnd = true;
			if (endDele != null)
				endDele();
		}
	}

	private int RemainSeconds
	{
		get { return (int)remainTime; }
	}

	public string MinuteStr
	{
		get { return (RemainSeconds / 60).ToString("00"); }
	}

	public string SecondStr
	{
		get { return (RemainSeconds % 60).ToString("00"); }
	}

	public string milliSecStr
	{
		get { return ((int)(remainTime * 100f) % 100).ToString("00"); }
	}

	/// <summary>
	/// "mm:ss" when isMinute (minutes beyond an hour stay minutes), otherwise "hh:mm:ss".
	/// </summary>
	public string GetString(bool isMinute)
	{
		if (isMinute)
			return string.Format("{0}:{1}", MinuteStr, SecondStr);
		return string.Format("{0:00}:{1:00}:{2}", RemainSeconds / 3600, RemainSeconds / 60 % 60, SecondStr);
	}
}
