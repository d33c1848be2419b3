// Stand-in for Prime31's Play Game Services plug-in (PlayGameServices, GPGManager and its data
// classes): no Google account here, so nobody signs in, there are no achievements, nothing is sent,
// and the GPGManager events never fire by themselves.
using System;
using System.Collections.Generic;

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
	}

	public static void incrementAchievement(string achievementId, int numSteps)
	{
	}

	public static List<GPGAchievementMetadata> getAllAchievementMetadata()
	{
		return new List<GPGAchievementMetadata>();
	}
}

/// <summary>
/// The plug-in's events, raised only by the service (never here).
/// </summary>
public class GPGManager
{
#pragma warning disable 0067
	public static event Action<string> authenticationSucceededEvent;
	public static event Action<string> authenticationFailedEvent;
	public static event Action<string, bool> unlockAchievementSucceededEvent;
	public static event Action<string, string> unlockAchievementFailedEvent;
	public static event Action<string, bool> incrementAchievementSucceededEvent;
	public static event Action<string, string> incrementAchievementFailedEvent;
#pragma warning restore 0067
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
