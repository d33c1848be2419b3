using UnityEngine;

/// <summary>
/// FiveRocks placements: at moments of the game (FiveRockPlaceMentTag) a placement may show
/// content and hand a reward "idx|cnt" to the caller's handler. The FiveRocks stand-in has no
/// placement content, so nothing is ever shown and no handler is called.
/// </summary>
public class FiveRocksPlaceMentManager : MonoBehaviour
{
	public delegate void EventHandler(string result);

	private static FiveRocksPlaceMentManager instance = null;
	public static FiveRocksPlaceMentManager Instance
	{
		get
		{
			if (instance == null)
			{
				instance = FindObjectOfType(typeof(FiveRocksPlaceMentManager)) as FiveRocksPlaceMentManager;
				if (instance == null)
				{
					GameObject obj = new GameObject("FiveRocksPlaceMentManager");
					DontDestroyOnLoad(obj);
					instance = obj.AddComponent<FiveRocksPlaceMentManager>();
				}
			}
			return instance;
		}
	}

	public void PreLoadAllPlaceMent()
	{
	}

	public void UpDateBaseUserInfo()
	{
	}

	public void CheckPlaceMent(FiveRockPlaceMentTag tag, EventHandler handler = null)
	{
		if (DevSetting.isONDebug)
			Debug.Log("FiveRocks placement " + tag + ": no content");
	}

	public void CheckFirstInApp()
	{
		CheckPlaceMent(FiveRockPlaceMentTag.FirstInAppDone);
	}
}
