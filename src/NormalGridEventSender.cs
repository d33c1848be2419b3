/*
 * Forwards NGUI press and drag events from a card's child object to a GridItemManager, passing the
 * card's parent object, and finds the manager by name when none is assigned.
 */
using UnityEngine;

public class NormalGridEventSender : MonoBehaviour {

	public GridItemManager MyEventListener;
	
	// Use this for initialization
	void Start () {
		if(MyEventListener == null)
		{
			MyEventListener = GameObject.Find("Card_Selected_Grid").GetComponent<GridItemManager>();
		}
	}

	void OnPress(bool pressed)
	{
		if(NGUITools.GetActive(gameObject))
		{
			if(MyEventListener != null)
			{
				MyEventListener.Press(pressed, gameObject.transform.parent.gameObject);
			}
		}
	}

	void OnDrag(Vector2 delta)
	{
		if(NGUITools.GetActive(gameObject))
		{
			if(MyEventListener != null)
			{
				MyEventListener.Drag(delta, gameObject.transform.parent.gameObject);
			}
		}
	}
}
