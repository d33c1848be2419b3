// Stand-in for NGUI's input classes (UICamera, UIEventListener, UIButton, UISlider, UIInput,
// UICheckbox, UIButtonTween, UIButtonPlayAnimation): there is no touch screen, so a host or a
// test sets the touch state and fires the events; the controls hold their values.
using UnityEngine;

/// <summary>
/// The touch state of the event being handled, set by the host: the camera that saw it, the
/// last touch position on screen, and the touch id (-1: the mouse's left button).
/// </summary>
public class UICamera : MonoBehaviour
{
	static public Camera currentCamera;
	static public Vector2 lastTouchPosition = Vector2.zero;
	static public int currentTouchID = -1;
}

/// <summary>
/// Holds the delegates the scripts add for an object's clicks and presses; the OnClick and
/// OnPress messages (a host's SendMessage) fire them, and so may a test directly.
/// </summary>
public class UIEventListener : MonoBehaviour
{
	public delegate void VoidDelegate (GameObject go);
	public delegate void BoolDelegate (GameObject go, bool state);

	public VoidDelegate onClick;
	public BoolDelegate onPress;

	void OnClick ()
	{
		if (onClick != null) onClick(gameObject);
	}

	void OnPress (bool isPressed)
	{
		if (onPress != null) onPress(gameObject, isPressed);
	}

	/// <summary>
	/// The object's listener, added if it has none.
	/// </summary>
	static public UIEventListener Get (GameObject go)
	{
		UIEventListener listener = go.GetComponent<UIEventListener>();
		if (listener == null) listener = go.AddComponent<UIEventListener>();
		return listener;
	}
}

/// <summary>
/// A button: it holds whether it can be used.
/// </summary>
public class UIButton : MonoBehaviour
{
	public bool isEnabled { get; set; } = true;
}

/// <summary>
/// A slider: its value runs from 0 to 1, and a change of it is told to onValueChange.
/// </summary>
public class UISlider : MonoBehaviour
{
	public delegate void OnValueChange (float val);

	public OnValueChange onValueChange;

	float rawValue = 1f;

	public float sliderValue
	{
		get
		{
			return rawValue;
		}
		set
		{
			float val = Mathf.Clamp01(value);

			if (rawValue != val)
			{
				rawValue = val;
				if (onValueChange != null) onValueChange(val);
			}
		}
	}
}

/// <summary>
/// A text field: it holds the typed text and shows it on its label.
/// </summary>
public class UIInput : MonoBehaviour
{
	public UILabel label;

	string inputText = "";

	public string text
	{
		get
		{
			return inputText;
		}
		set
		{
			inputText = value ?? "";
			if (label != null) label.text = inputText;
		}
	}
}

/// <summary>
/// A check box: it holds whether it is checked.
/// </summary>
public class UICheckbox : MonoBehaviour
{
	public bool isChecked { get; set; } = true;
}

/// <summary>
/// Plays the tweens of tweenGroup on tweenTarget (or on its own object when none is set).
/// </summary>
public class UIButtonTween : MonoBehaviour
{
	public GameObject tweenTarget;
	public int tweenGroup = 0;

	public void Play (bool forward)
	{
		GameObject go = (tweenTarget == null) ? gameObject : tweenTarget;

		foreach (UITweener tw in go.GetComponents<UITweener>())
		{
			if (tw.tweenGroup == tweenGroup) tw.Play(forward);
		}
	}
}

/// <summary>
/// Plays clipName (or the default clip when none is set) on target, or on the first Animation
/// in its own object and children when no target is set; in reverse it runs from the clip's end
/// back to its start.
/// </summary>
public class UIButtonPlayAnimation : MonoBehaviour
{
	public Animation target;
	public string clipName;

	public void Play (bool forward)
	{
		Animation anim = (target != null) ? target : GetComponentInChildren<Animation>();
		if (anim == null) return;

		string clip = !string.IsNullOrEmpty(clipName) ? clipName : (anim.clip != null) ? anim.clip.name : null;
		if (clip == null) return;

		AnimationState state = anim[clip];
		state.speed = forward ? 1f : -1f;
		if (!forward && state.time == 0f) state.time = state.length;
		anim.Play(clip);
	}
}
