// Stand-in for Prime31's Play Game Services plug-in (PlayGameServices, GPGManager and its data
// classes): no Google account here, so nobody signs in, there are no achievements and nothing is
// sent; a sign-in, unlock or increment is answered a frame later by its failure event.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The plug-in's calls. The player is never signed in; submits, unlocks and increments go nowhere.
/// </summary>
public class PlayGameServices
{
	public static void enableDebugLog(bool shouldEnable)
	{
	}

	public static void authenticate()
	{
		GPGManager.AnswerFailed("authentication", null);
	}

	public static bool isSignedIn()
	{
		return false;
	}

	public static void signOut()
	{
	}

	/// <summary>An empty player (no playerId) while nobody is signed in.</summary>
	public static GPGPlayerInfo getLocalPlayerInfo()
	{
		return new GPGPlayerInfo();
	}

	public static void showLeaderboards()
	{
	}

	public static void showAchievements()
	{
	}

	public static void submitScore(string leaderboardId, long score)
	{
	}

	public static void unlockAchievement(string achievementId, bool showsCompletionNotification)
	{
		GPGManager.AnswerFailed("unlock", achievementId);
	}

	public static void incrementAchievement(string achievementId, int numSteps)
	{
		GPGManager.AnswerFailed("increment", achievementId);
	}

	public static List<GPGAchievementMetadata> getAllAchievementMetadata()
	{
		return new List<GPGAchievementMetadata>();
	}
}

/// <summary>
/// The plug-in's events, raised by the service's answers on the frame after a call (its callers add
/// their handlers right after calling). Only failures are ever answered here.
/// </summary>
public class GPGManager : MonoBehaviour
{
#pragma warning disable 0067
	public static event Action<string> authenticationSucceededEvent;
	public static event Action<string, bool> unlockAchievementSucceededEvent;
	public static event Action<string, bool> incrementAchievementSucceededEvent;
#pragma warning restore 0067
	public static event Action<string> authenticationFailedEvent;
	public static event Action<string, string> unlockAchievementFailedEvent;
	public static event Action<string, string> incrementAchievementFailedEvent;

	string call;
	string achievementId;

	/// <summary>Raises the failure event of call ("authentication", "unlock" or "increment") next frame.</summary>
	internal static void AnswerFailed(string call, string achievementId)
	{
		GPGManager answer = new GameObject("GPGManager").AddComponent<GPGManager>();
		answer.call = call;
		answer.achievementId = achievementId;
	}

	void Update()
	{
		if (call == "authentication" && authenticationFailedEvent != null)
			authenticationFailedEvent("not signed in");
		else if (call == "unlock" && unlockAchievementFailedEvent != null)
			unlockAchievementFailedEvent(achievementId, "not signed in");
		else if (call == "increment" && incrementAchievementFailedEvent != null)
			incrementAchievementFailedEvent(achievementId, "not signed in");
		Destroy(gameObject);
	}
}

/// <summary>
/// One achievement as the service describes it.
/// </summary>
public class GPGAchievementMetadata
{
	public string achievementId;
	public int completedSteps;
	public int numberOfSteps;
	public float progress;
}

/// <summary>
/// The signed-in player.
/// </summary>
public class GPGPlayerInfo
{
	public string playerId;
}
