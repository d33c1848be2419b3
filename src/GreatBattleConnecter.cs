using UnityEngine;

/// <summary>
/// A second connecter on its own object, so the great battle's queued requests have their own
/// connecting state apart from SimpleConnecter.Instance's.
/// </summary>
public class GreatBattleConnecter : SimpleConnecter
{
	private static GreatBattleConnecter _instance = null;
	public static new GreatBattleConnecter Instance
	{
		get
		{
			if (_instance == null)
			{
				GameObject obj = new GameObject("GreatBattleConnecter");
				DontDestroyOnLoad(obj);
				_instance = obj.AddComponent<GreatBattleConnecter>();
			}
			return _instance;
		}
	}
}
