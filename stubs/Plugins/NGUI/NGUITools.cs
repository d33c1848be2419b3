// Stand-in for NGUI's NGUITools helpers: the ones the scripts call, plus the parent look-up and
// the spring step the other NGUI stand-ins share.
using UnityEngine;

/// <summary>
/// Helpers for NGUI objects.
/// </summary>
static public class NGUITools
{
	/// <summary>
	/// A random number from min to max, both included.
	/// </summary>
	static public int RandomRange (int min, int max)
	{
		if (min == max) return min;
		return Random.Range(min, max + 1);
	}

	/// <summary>
	/// Whether the object exists and is active in the hierarchy.
	/// </summary>
	static public bool GetActive (GameObject go)
	{
		return go != null && go.activeInHierarchy;
	}

	/// <summary>
	/// The first component of type T on the object or its parents, or null.
	/// </summary>
	static public T FindInParents<T> (GameObject go) where T : Component
	{
		if (go == null) return null;

		for (Transform t = go.transform; t != null; t = t.parent)
		{
			T comp = t.GetComponent<T>();
			if (comp != null) return comp;
		}
		return null;
	}

	/// <summary>
	/// One frame of a spring from current toward target: the gap shrinks by 1 - e^(-strength *
	/// deltaTime). Once the gap is under a thousandth it gives target and sets arrived.
	/// </summary>
	static internal Vector3 SpringStep (Vector3 current, Vector3 target, float strength, float deltaTime, out bool arrived)
	{
		float keep = (float)System.Math.Exp(-strength * deltaTime);
		Vector3 next = target + (current - target) * keep;
		arrived = (next - target).magnitude < 0.001f;
		return arrived ? target : next;
	}
}
