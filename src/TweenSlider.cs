using UnityEngine;

/// <summary>
/// Tweens the value of the UISlider on its object from "from" to "to".
/// </summary>
public class TweenSlider : UITweener
{
	public float from = 0f;
	public float to = 1f;

	protected override void OnUpdate(float factor, bool isFinished)
	{
		GetComponent<UISlider>().sliderValue = from * (1f - factor) + to * factor;
	}
}
