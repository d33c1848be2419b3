using UnityEngine;

/// <summary>
/// Passes NGUI's click, press and drag on its object on to whoever listens, with the object.
/// </summary>
public class GTouchListener : MonoBehaviour
{
	public delegate void EventHandlerClick(GameObject go);
	public delegate void EventHandlerPress(bool pressed, GameObject go);
	public delegate void EventHandlerDrag(Vector2 delta, GameObject go);

	public event EventHandlerClick OnClickEvt;
	public event EventHandlerPress OnEventPress;
	public event EventHandlerDrag OnEventDrag;

	void OnClick()
	{
		if (OnClickEvt != null)
			OnClickEvt(gameObject);
	}

	void OnPress(bool pressed)
	{
		if (OnEventPress != null)
			OnEventPress(pressed, gameObject);
	}

	void OnDrag(Vector2 delta)
	{
		if (OnEventDrag != null)
			OnEventDrag(delta, gameObject);
	}
}
