// Stand-in for NGUI's panels and layout (UIPanel, UIGrid, UIDraggablePanel, UIDragPanelContents,
// UIDraggableCamera, UIDragCamera, UIScrollBar, SpringPanel): they hold their values, lay out
// and move plainly; nothing is drawn or clipped.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A panel of widgets: it holds its clip range (x, y center, z, w size) and its alpha.
/// </summary>
public class UIPanel : MonoBehaviour
{
	public Vector4 clipRange { get; set; }

	public float alpha { get; set; } = 1f;

	public Transform cachedTransform { get { return transform; } }
}

/// <summary>
/// Lays its active children out in cells of cellWidth by cellHeight, rows going down (negative y),
/// starting a new line after maxPerLine cells (0: one line), sorted by name when sorted is on.
/// It lays out on Start, on Reposition, and on the next Update after repositionNow is set.
/// </summary>
public class UIGrid : MonoBehaviour
{
	public int maxPerLine = 0;
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	public bool repositionNow = false;
	public bool sorted = false;

	void Start ()
	{
		Reposition();
	}

	void Update ()
	{
		if (repositionNow)
		{
			repositionNow = false;
			Reposition();
		}
	}

	public void Reposition ()
	{
		Transform myTrans = transform;
		List<Transform> list = new List<Transform>();

		for (int i = 0; i < myTrans.childCount; ++i)
		{
			Transform t = myTrans.GetChild(i);
			if (t.gameObject.activeSelf) list.Add(t);
		}
		if (sorted) list.Sort((a, b) => string.CompareOrdinal(a.name, b.name));

		int x = 0;
		int y = 0;

		foreach (Transform t in list)
		{
			float depth = t.localPosition.z;
			t.localPosition = new Vector3(cellWidth * x, -cellHeight * y, depth);

			if (++x >= maxPerLine && maxPerLine > 0)
			{
				x = 0;
				++y;
			}
		}
	}
}

/// <summary>
/// A panel the player drags: it holds its drag scale and momentum, and tells onPress when its
/// contents are pressed or released (see Press).
/// </summary>
public class UIDraggablePanel : MonoBehaviour
{
	public delegate void OnPressNotification (bool pressed);

	public Vector3 scale = new Vector3(1f, 0f, 0f);
	public Vector3 currentMomentum = Vector3.zero;
	public OnPressNotification onPress;

	public UIPanel panel { get { return GetComponent<UIPanel>(); } }

	/// <summary>
	/// A press (true) or release (false) on the panel's contents.
	/// </summary>
	public void Press (bool pressed)
	{
		if (onPress != null) onPress(pressed);
	}
}

/// <summary>
/// Put on the contents of a draggable panel: a press on it is passed to that panel (the one set,
/// or else the nearest in its parents).
/// </summary>
public class UIDragPanelContents : MonoBehaviour
{
	public UIDraggablePanel draggablePanel;

	void OnPress (bool pressed)
	{
		if (draggablePanel == null) draggablePanel = NGUITools.FindInParents<UIDraggablePanel>(gameObject);
		if (draggablePanel != null) draggablePanel.Press(pressed);
	}
}

/// <summary>
/// A camera the player drags; the scripts only hand it to UIDragCamera, so it holds nothing.
/// </summary>
public class UIDraggableCamera : MonoBehaviour
{
}

/// <summary>
/// Put on an object whose drags move a draggable camera: it holds that camera.
/// </summary>
public class UIDragCamera : MonoBehaviour
{
	public UIDraggableCamera draggableCamera;
}

/// <summary>
/// A scroll bar: it holds its foreground sprite and the callbacks the scripts set for a press on
/// the foreground, a drag, and the end of a drag; a host fires them.
/// </summary>
public class UIScrollBar : MonoBehaviour
{
	public delegate void OnDragFinished ();
	public delegate void OnScrollBarChange (UIScrollBar sb);

	public UISprite foreground;
	public OnScrollBarChange onPressForGround;
	public OnDragFinished onDrag;
	public OnDragFinished onDragFinishedEx;
}

/// <summary>
/// Springs a panel's local position to a target, shifting its clip range by the opposite amount
/// so the same contents stay in view; once there it stops and calls onFinished.
/// </summary>
public class SpringPanel : MonoBehaviour
{
	public delegate void OnFinished ();

	public Vector3 target = Vector3.zero;
	public float strength = 10f;
	public OnFinished onFinished;

	void Update ()
	{
		Transform trans = transform;
		Vector3 before = trans.localPosition;
		bool arrived;
		Vector3 after = NGUITools.SpringStep(before, target, strength, Time.deltaTime, out arrived);
		trans.localPosition = after;

		UIPanel panel = GetComponent<UIPanel>();

		if (panel != null)
		{
			Vector4 cr = panel.clipRange;
			cr.x -= after.x - before.x;
			cr.y -= after.y - before.y;
			panel.clipRange = cr;
		}

		if (arrived)
		{
			enabled = false;
			if (onFinished != null) onFinished();
		}
	}

	/// <summary>
	/// Starts (or restarts) the spring on the object, adding it if missing, with no onFinished.
	/// </summary>
	static public SpringPanel Begin (GameObject go, Vector3 pos, float strength)
	{
		SpringPanel sp = go.GetComponent<SpringPanel>();
		if (sp == null) sp = go.AddComponent<SpringPanel>();
		sp.target = pos;
		sp.strength = strength;
		sp.onFinished = null;
		sp.enabled = true;
		return sp;
	}
}
