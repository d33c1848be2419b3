using UnityEngine;

/// <summary>
/// A TimeChecker on a label: counts down by itself each frame, shows the time left on the label
/// as "mm:ss", and calls the delegate when the time is up.
/// </summary>
public class MonoTimeChecker : MonoBehaviour
{
	private TimeChecker timeChecker = new TimeChecker(true);
	private UILabel timeLabel;

	public void SetTimeCheckerAll(float time, BaseDelegate dele, UILabel label)
	{
		timeLabel = label;
		timeChecker.SetTimeChecker(time, dele);
		timeLabel.text = timeChecker.GetString(true);
	}

	void Update()
	{
		if (timeChecker.IsTimeEnd)
			return;
		timeChecker.TimeUpdate();
		timeLabel.text = timeChecker.GetString(true);
	}
}
