using UnityEngine;

/// <summary>
/// The chat window: made once in the first scene and kept across scenes. It is shown in the lobby
/// and hidden elsewhere (its children are hidden; the anchor stays so scenes can find it).
/// </summary>
public class ChatingManager : MonoBehaviour
{
	private static ChatingManager instance = null;
	public static ChatingManager Instance
	{
		get { return instance; }
	}

	private bool isActive;

	public void Init()
	{
		instance = this;
		DontDestroyOnLoad(gameObject);
	}

	public void AllHide()
	{
		SetChildActive(false);
	}

	public void SetActive()
	{
		isActive = true;
		SetChildActive(true);
	}

	/// <summary>
	/// Shows the chat again after AllHide, if the lobby had shown it.
	/// </summary>
	public void ReActive()
	{
		SetChildActive(isActive);
	}

	/// <summary>
	/// The server's time and time zone, for the times shown with messages; no message is shown
	/// here, so they are not kept.
	/// </summary>
	public void setServerTime(string _serverTime, string _timeZoneType)
	{
	}

	void SetChildActive(bool isShow)
	{
		foreach (Transform child in transform)
			child.gameObject.SetActive(isShow);
	}
}
