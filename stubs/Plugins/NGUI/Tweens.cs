// Stand-in for NGUI's tweens (UITweener, TweenAlpha, TweenPosition, TweenScale, TweenColor) and
// SpringPosition: each frame they move their value by the frame's time and, at the end, call
// back and stop.
using UnityEngine;

/// <summary>
/// Base of the tweens. After delay seconds the factor runs linearly from 0 to 1 (or back, when
/// played in reverse) over duration seconds, and each step is handed to OnUpdate. At the end it
/// disables itself and sends callWhenFinished to eventReceiver. Only the Once style and the
/// Linear method are ever set here, so the other fields are held, not read.
/// </summary>
public abstract class UITweener : MonoBehaviour
{
	public enum Method
	{
		Linear,
	}

	public enum Style
	{
		Once,
	}

	public Method method = Method.Linear;
	public Style style = Style.Once;
	public AnimationCurve animationCurve;
	public bool ignoreTimeScale = true;
	public float delay = 0f;
	public float duration = 1f;
	public int tweenGroup = 0;
	public GameObject eventReceiver;
	public string callWhenFinished;
	public bool isUseLoopCount = false;
	public int LoopCount = 0;

	bool started = false;
	float waitLeft = 0f;
	float direction = 1f;
	float position = 0f;

	void Update ()
	{
		float delta = (ignoreTimeScale && Time.timeScale > 0f) ? Time.deltaTime / Time.timeScale : Time.deltaTime;

		if (!started)
		{
			started = true;
			waitLeft = delay;
		}

		if (waitLeft > 0f)
		{
			waitLeft -= delta;
			if (waitLeft > 0f) return;
			delta = -waitLeft;
		}

		position += direction * ((duration > 0f) ? delta / duration : 1f);

		bool finished = position > 1f || position < 0f;
		if (finished) position = Mathf.Clamp01(position);

		OnUpdate(position, finished);

		if (finished)
		{
			enabled = false;
			if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished))
				eventReceiver.SendMessage(callWhenFinished, SendMessageOptions.DontRequireReceiver);
		}
	}

	/// <summary>
	/// Sets the tweened value for the factor (0 is from, 1 is to).
	/// </summary>
	abstract protected void OnUpdate (float factor, bool isFinished);

	/// <summary>
	/// Plays forward (toward to) or in reverse (toward from) from the current factor.
	/// </summary>
	public void Play (bool forward)
	{
		direction = forward ? 1f : -1f;
		enabled = true;
	}

	/// <summary>
	/// Goes back to the start of the current direction, delay included, and shows that value.
	/// </summary>
	public void Reset ()
	{
		started = false;
		position = (direction < 0f) ? 1f : 0f;
		OnUpdate(position, false);
	}

	/// <summary>
	/// Starts the delay over from now, keeping the factor where it is.
	/// </summary>
	public void ResetTime ()
	{
		started = false;
	}
}

/// <summary>
/// Tweens the alpha of the panel on its object, or else of the first widget in its object and
/// children.
/// </summary>
public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;

	protected override void OnUpdate (float factor, bool isFinished)
	{
		float value = from * (1f - factor) + to * factor;
		UIPanel panel = GetComponent<UIPanel>();

		if (panel != null)
		{
			panel.alpha = value;
		}
		else
		{
			UIWidget widget = GetComponentInChildren<UIWidget>();
			if (widget != null) widget.alpha = value;
		}
	}
}

/// <summary>
/// Tweens its object's local position.
/// </summary>
public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;

	protected override void OnUpdate (float factor, bool isFinished)
	{
		transform.localPosition = from * (1f - factor) + to * factor;
	}
}

/// <summary>
/// Tweens its object's local scale.
/// </summary>
public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;

	protected override void OnUpdate (float factor, bool isFinished)
	{
		transform.localScale = from * (1f - factor) + to * factor;
	}
}

/// <summary>
/// Tweens the colour of the widget on its object.
/// </summary>
public class TweenColor : UITweener
{
	public Color from = Color.white;
	public Color to = Color.white;

	protected override void OnUpdate (float factor, bool isFinished)
	{
		UIWidget widget = GetComponent<UIWidget>();
		if (widget != null) widget.color = Color.Lerp(from, to, factor);
	}
}

/// <summary>
/// Springs its object's local position to target; once there it stops and sends
/// callWhenFinished to eventReceiver.
/// </summary>
public class SpringPosition : MonoBehaviour
{
	public Vector3 target = Vector3.zero;
	public float strength = 10f;
	public GameObject eventReceiver;
	public string callWhenFinished;

	void Update ()
	{
		bool arrived;
		transform.localPosition = NGUITools.SpringStep(transform.localPosition, target, strength, Time.deltaTime, out arrived);

		if (arrived)
		{
			enabled = false;
			if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished))
				eventReceiver.SendMessage(callWhenFinished, SendMessageOptions.DontRequireReceiver);
		}
	}
}
