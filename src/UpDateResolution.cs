using UnityEngine;

/// <summary>
/// On the UI root: keeps the UI at pixel size for the current screen height (NGUI draws a
/// 2-unit-high view), set at start and again with ReUpdateResolution.
/// </summary>
public class UpDateResolution : MonoBehaviour
{
	void Start()
	{
		ReUpdateResolution();
	}

	public void ReUpdateResolution()
	{
		float scale = 2f / Screen.height;
		transform.localScale = new Vector3(scale, scale, scale);
	}
}
