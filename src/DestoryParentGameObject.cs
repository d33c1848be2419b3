using UnityEngine;

/// <summary>
/// On the root of an effect that plays once: when no animation of the effect plays any more, the
/// whole effect is destroyed and OnExit is raised.
/// </summary>
public class DestoryParentGameObject : MonoBehaviour
{
	public delegate void ExitEventHandler();
	public event ExitEventHandler OnExit;

	void Update()
	{
		foreach (Animation ani in GetComponentsInChildren<Animation>())
		{
			if (ani.isPlaying)
				return;
		}

		enabled = false;
		Destroy(gameObject);
		if (OnExit != null)
			OnExit();
	}
}
