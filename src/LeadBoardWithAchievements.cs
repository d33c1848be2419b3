/*
 * Reports leaderboard scores and achievement progress for the game to Google Play Game Services
 * through PlayGameServices, and opens the leaderboard and achievement screens. Gameplay code calls
 * the public event methods (upgrades, runs, monster attacks, ticket and item use, weapon lists).
 * These turn each event into a one-time unlock or a step increment, and chained tiers only advance
 * once the tier before them reads as complete. Everything sits in static dictionaries and flags
 * shared by all instances. InitAchievement must fill the id tables and LoadAchievements must fetch
 * the metadata cache before events arrive, since lookups and completion checks read both. Service
 * replies come back through GPGManager events, which update the local cache from queued step
 * counts.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

public class LeadBoardWithAchievements : MonoBehaviour {
    // leadboard keys
    readonly string GooglePlay_Leadboard_type_personal_Key = "CgkIuZWMibEWEAIQAw";
 
    /// <summary>
    /// The two Google Play keys above are the board ids ReportScoreBoard submits to; which one is
    /// picked depends on the LeadBoardType passed.
    /// </summary>
    readonly string GooglePlay_Leadboard_type_Cooperation_Key = "CgkIuZWMibEWEAIQCg";
    //----------------------------------------------

    readonly string iOS_Leadboard_type_personal_Key = "iOS.AtkLeaderBoard";

    readonly string iOS_Leadboard_type_Cooperation_Key = "iOS.BattleCooperation";

    /// <summary>
    /// Backing field for Instance; it stays null until the first Instance read.
    /// </summary>
    private static LeadBoardWithAchievements _instance;

    /// <summary>
    /// Lazy accessor: it reuses a component already in the scene if FindObjectOfType finds one, and
    /// otherwise creates a new GameObject carrying this component, so the first read never returns
    /// null.
    /// </summary>
    public static LeadBoardWithAchievements Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType(typeof(LeadBoardWithAchievements)) as LeadBoardWithAchievements;

                if (_instance == null)
                {
                    _instance = new GameObject("LeadBoardWithAchievements").AddComponent<LeadBoardWithAchievements>();
                }
            }

            return _instance;
        }
    }

    /// <summary>
    /// Callback handed to LoginGameCenter by ShowLeaderboardUI; it opens the Unity Social
    /// leaderboard screen whatever status it receives.
    /// </summary>
    void onLoginGameCenter(LoginStatus status)
    {
        Social.ShowLeaderboardUI();
    }
    //---------------------------------------------------------------------
    // Func: Social_ShowLeaderboardUI
    //---------------------------------------------------------------------
    public void ShowLeaderboardUI(LeadBoardType type)
    {
        if (DevSetting.isONDebug)
            Debug.Log("type : " + type);

        // When signed out, nothing is shown in this call: iPhone starts a Game Center login whose
        // callback opens the board, and every other platform only logs.
        if (!LoginMoudle.Instance.isSingIn())
        {
            if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                //then try to login                    
                LoginMoudle.Instance.LoginGameCenter(new LoginMoudle.OnCallBackEventHandler(onLoginGameCenter));
            }
            else
            {
                if(DevSetting.isONDebug)
                    Debug.Log("Need Login!!!");
            }
            return;
        }

        // The type argument feeds only the debug log above; this opens the PlayGameServices
        // leaderboard list.
        PlayGameServices.showLeaderboards();
    }

    //---------------------------------------------------------------------
    // Func: Social_ReportScoreBoard : Reporting a score value
    //---------------------------------------------------------------------
    public void ReportScoreBoard(LeadBoardType type, int Score)
    {
        if (DevSetting.isONDebug)
            Debug.Log("type : " + type + " Score: " + Score);
        if (!LoginMoudle.Instance.isSingIn())
        {            
            if (DevSetting.isONDebug)
                Debug.Log("Need Login!!!");
            return;
        }

        // Only the personal and Cooperation types map to a board; any other LeadBoardType falls
        // through and submits nothing.
        if (type == LeadBoardType.personal)
        {
            PlayGameServices.submitScore(GooglePlay_Leadboard_type_personal_Key, Score);
        }
        else if (type == LeadBoardType.Cooperation)
        {
            PlayGameServices.submitScore(GooglePlay_Leadboard_type_Cooperation_Key, Score);
        }
    }

    //---------------------------------------------------------------------
    // Achievements
    //---------------------------------------------------------------------
    static IAchievement[] MyAchievements;

    /// <summary>
    /// Local copy of the service's achievement metadata, filled only by LoadAchievements.
    /// UpDateMyAchievements and both IsAchievementComplete overloads walk this list, so
    /// LoadAchievements must run before them.
    /// </summary>
    private static List<GPGAchievementMetadata> GoogleAchievements = null;

    /// <summary>
    /// Maps a player level, in steps of 5 from 5 to 100, to the achievement id that
    /// AutoUnLockLevelAchievement reports when the player is at exactly that level.
    /// </summary>
    static Dictionary<int, string> LevelAchievementList = new Dictionary<int, string>();
    /// <summary>
    /// Set by InitAchievement so that a second call returns early; without it, Dictionary.Add would
    /// throw on the keys that are already present.
    /// </summary>
    static bool isInitAchievement = false;
    static bool ShowDefaultAchievementCompletionBanner = false;
    //Keys to access achievement details
    public static Dictionary<AchienmentsType, string> AchienmentsList = new Dictionary<AchienmentsType, string>();
    /// <summary>
    /// Target count for each achievement type, e.g. Explore_Run_500_inc maps to 500 and the
    /// one-time First_ types to 1; read through getAchievementKeyCompletedMax.
    /// </summary>
    public static Dictionary<AchienmentsType, int> AchienmentsListValue = new Dictionary<AchienmentsType, int>();

    static System.Action<string, string> xa;
    static System.Action<KeyValuePair<int, string>> xb;

    /// <summary>
    /// Each flag guards one subscription to the GPGManager events, so the lambdas are attached at
    /// most once per process, however many reports are sent.
    /// </summary>
    static bool isUnlockEventHooked = false;
    static bool isIncrementEventHooked = false;
    /// <summary>
    /// Progress value remembered per achievement id until the unlock-success event for that id
    /// arrives; a second report for the same id before then overwrites the first value.
    /// </summary>
    static Dictionary<string, float> pendingUnlockProgress = new Dictionary<string, float>();
    /// <summary>
    /// Step counts sent per achievement id, waiting for their increment reply. The replies dequeue
    /// them in first-in, first-out order, so the oldest pending step pairs with the next reply for
    /// that id.
    /// </summary>
    static Dictionary<string, Queue<int>> pendingIncrementSteps = new Dictionary<string, Queue<int>>();

    
    /// <summary>
    /// Fills the three id and target tables once per process. Callers must run it before any event
    /// method, because key lookups return null for types not yet added.
    /// </summary>
    public void InitAchievement()
    {
        if (DevSetting.isUseFaceBookLogin)
            return;

        if (isInitAchievement)
            return;
        string postFix = null;

        // On iPhone every id gets "iOS" appended. Elsewhere postFix stays null, and C#
        // concatenation with null leaves the key unchanged.
        if (Application.platform == RuntimePlatform.IPhonePlayer)
            postFix = "iOS";

        // Level thresholds are added in ascending order, but AutoUnLockLevelAchievement matches
        // them only by equality, so the order has no effect.
        LevelAchievementList.Add(5, "CgkIuZWMibEWEAIQAg" + postFix);
        LevelAchievementList.Add(10, "CgkIuZWMibEWEAIQBA" + postFix);
        LevelAchievementList.Add(15, "CgkIuZWMibEWEAIQBQ" + postFix);
        LevelAchievementList.Add(20, "CgkIuZWMibEWEAIQBg" + postFix);
        LevelAchievementList.Add(25, "CgkIuZWMibEWEAIQBw" + postFix);
        LevelAchievementList.Add(30, "CgkIuZWMibEWEAIQFA" + postFix);
        LevelAchievementList.Add(35, "CgkIuZWMibEWEAIQFQ" + postFix);
        LevelAchievementList.Add(40, "CgkIuZWMibEWEAIQFg" + postFix);
        LevelAchievementList.Add(45, "CgkIuZWMibEWEAIQFw" + postFix);
        LevelAchievementList.Add(50, "CgkIuZWMibEWEAIQGA" + postFix);
        LevelAchievementList.Add(55, "CgkIuZWMibEWEAIQGQ" + postFix);
        LevelAchievementList.Add(60, "CgkIuZWMibEWEAIQGg" + postFix);
        LevelAchievementList.Add(65, "CgkIuZWMibEWEAIQGw" + postFix);
        LevelAchievementList.Add(70, "CgkIuZWMibEWEAIQHA" + postFix);
        LevelAchievementList.Add(75, "CgkIuZWMibEWEAIQHQ" + postFix);
        LevelAchievementList.Add(80, "CgkIuZWMibEWEAIQHg" + postFix);
        LevelAchievementList.Add(85, "CgkIuZWMibEWEAIQHw" + postFix);
        LevelAchievementList.Add(90, "CgkIuZWMibEWEAIQIA" + postFix);
        LevelAchievementList.Add(95, "CgkIuZWMibEWEAIQIQ" + postFix);
        LevelAchievementList.Add(100, "CgkIuZWMibEWEAIQIg" + postFix);

        // The flag is set before the type tables are filled. Any exception further down would
        // leave those tables partly filled with no way to retry.
        isInitAchievement = true;

        AchienmentsList.Add(AchienmentsType.First_Get_rare, "CgkIuZWMibEWEAIQIw" + postFix);
        AchienmentsList.Add(AchienmentsType.First_Get_rarepluse, "CgkIuZWMibEWEAIQDA" + postFix);
        AchienmentsList.Add(AchienmentsType.First_Get_superrarepluse, "CgkIuZWMibEWEAIQCw" + postFix);
        AchienmentsList.Add(AchienmentsType.Char_Get_Maharite, "CgkIuZWMibEWEAIQDQ" + postFix);
        AchienmentsList.Add(AchienmentsType.Char_Get_Delpine, "CgkIuZWMibEWEAIQDg" + postFix);
        AchienmentsList.Add(AchienmentsType.Char_Get_Asmo, "CgkIuZWMibEWEAIQDw" + postFix);
        AchienmentsList.Add(AchienmentsType.Get_superrareplus_5_inc, "CgkIuZWMibEWEAIQEA" + postFix);
        AchienmentsList.Add(AchienmentsType.Get_rareplus_10_inc, "CgkIuZWMibEWEAIQEQ" + postFix);
        AchienmentsList.Add(AchienmentsType.First_Use_Free_Ticket, "CgkIuZWMibEWEAIQKA" + postFix);
        AchienmentsList.Add(AchienmentsType.Use_Free_Ticket_10_inc, "CgkIuZWMibEWEAIQEg" + postFix);
        AchienmentsList.Add(AchienmentsType.Use_SoulItem_10_inc, "CgkIuZWMibEWEAIQEw" + postFix);
        AchienmentsList.Add(AchienmentsType.Use_StminaItem_10_inc, "CgkIuZWMibEWEAIQJw" + postFix);
        AchienmentsList.Add(AchienmentsType.First_Get_Legendry_Superrareplus, "CgkIuZWMibEWEAIQJA" + postFix);
        AchienmentsList.Add(AchienmentsType.First_Get_Legendry_rareplus, "CgkIuZWMibEWEAIQJQ" + postFix);
        AchienmentsList.Add(AchienmentsType.First_Get_Legendry_rare, "CgkIuZWMibEWEAIQJg" + postFix);
        AchienmentsList.Add(AchienmentsType.First_Greate_Battle_Join, "CgkIuZWMibEWEAIQKQ" + postFix);
        AchienmentsList.Add(AchienmentsType.Greate_Battle_Join_10_inc, "CgkIuZWMibEWEAIQKg" + postFix);
        AchienmentsList.Add(AchienmentsType.Greate_Battle_Join_100_inc, "CgkIuZWMibEWEAIQKw" + postFix);
        AchienmentsList.Add(AchienmentsType.Fist_Daily_Quest_Clear, "CgkIuZWMibEWEAIQLA" + postFix);
        AchienmentsList.Add(AchienmentsType.Daily_Quest_100_inc, "CgkIuZWMibEWEAIQLQ" + postFix);
        AchienmentsList.Add(AchienmentsType.First_Greate_Battle_MakeWeapon, "CgkIuZWMibEWEAIQLg" + postFix);
        AchienmentsList.Add(AchienmentsType.Greate_Battle_MakeWepon_5000_Dmg_Over, "CgkIuZWMibEWEAIQLw" + postFix);
        AchienmentsList.Add(AchienmentsType.First_Explore_Run, "CgkIuZWMibEWEAIQMA" + postFix);
        AchienmentsList.Add(AchienmentsType.Explore_Run_100_inc, "CgkIuZWMibEWEAIQMQ" + postFix);
        AchienmentsList.Add(AchienmentsType.Explore_Run_500_inc, "CgkIuZWMibEWEAIQMg" + postFix);
        AchienmentsList.Add(AchienmentsType.Explore_Run_1000_inc, "CgkIuZWMibEWEAIQNw" + postFix);
        AchienmentsList.Add(AchienmentsType.Explore_Run_5000_inc, "CgkIuZWMibEWEAIQOA" + postFix);

        AchienmentsList.Add(AchienmentsType.All_First_AttMon, "CgkIuZWMibEWEAIQMw" + postFix);
        AchienmentsList.Add(AchienmentsType.All_AttMon_100_inc, "CgkIuZWMibEWEAIQNA" + postFix);
        AchienmentsList.Add(AchienmentsType.All_AttMon_1000_inc, "CgkIuZWMibEWEAIQNQ" + postFix);
        AchienmentsList.Add(AchienmentsType.All_AttMon_5000_inc, "CgkIuZWMibEWEAIQSA" + postFix);
        AchienmentsList.Add(AchienmentsType.All_AttMon_10000_inc, "CgkIuZWMibEWEAIQNg" + postFix);
        AchienmentsList.Add(AchienmentsType.First_rebon_AttMon, "CgkIuZWMibEWEAIQOQ" + postFix);
        AchienmentsList.Add(AchienmentsType.rebon_AttMon_10_inc, "CgkIuZWMibEWEAIQOg" + postFix);
        AchienmentsList.Add(AchienmentsType.rebon_AttMon_100_inc, "CgkIuZWMibEWEAIQOw" + postFix);
        AchienmentsList.Add(AchienmentsType.rebon_AttMon_1000_inc, "CgkIuZWMibEWEAIQPA" + postFix);
        AchienmentsList.Add(AchienmentsType.rebon_AttMon_5000_inc, "CgkIuZWMibEWEAIQPQ" + postFix);
        AchienmentsList.Add(AchienmentsType.First_Trans_AttMon, "CgkIuZWMibEWEAIQPg" + postFix);
        AchienmentsList.Add(AchienmentsType.Trans_AttMon_10_inc, "CgkIuZWMibEWEAIQPw" + postFix);
        AchienmentsList.Add(AchienmentsType.Trans_AttMon_100_inc, "CgkIuZWMibEWEAIQQA" + postFix);
        AchienmentsList.Add(AchienmentsType.Trans_AttMon_1000_inc, "CgkIuZWMibEWEAIQQQ" + postFix);
        AchienmentsList.Add(AchienmentsType.Trans_AttMon_5000_inc, "CgkIuZWMibEWEAIQQg" + postFix);

        AchienmentsList.Add(AchienmentsType.First_UpgradeWep, "CgkIuZWMibEWEAIQQw" + postFix);
        AchienmentsList.Add(AchienmentsType.UpgreadeWep_10_inc, "CgkIuZWMibEWEAIQRA" + postFix);
        AchienmentsList.Add(AchienmentsType.UpgreadeWep_100_inc, "CgkIuZWMibEWEAIQRQ" + postFix);
        AchienmentsList.Add(AchienmentsType.UpgreadeWep_200_inc, "CgkIuZWMibEWEAIQRg" + postFix);
        AchienmentsList.Add(AchienmentsType.UpgreadeWep_500_inc, "CgkIuZWMibEWEAIQRw" + postFix);

        // Every type added to AchienmentsList above also gets a target here, so both dictionaries
        // share the same key set.
        AchienmentsListValue.Add(AchienmentsType.First_Get_rare, 1);
        AchienmentsListValue.Add(AchienmentsType.First_Get_rarepluse, 1);
        AchienmentsListValue.Add(AchienmentsType.First_Get_superrarepluse, 1);
        AchienmentsListValue.Add(AchienmentsType.Char_Get_Maharite, 1);
        AchienmentsListValue.Add(AchienmentsType.Char_Get_Delpine, 1);
        AchienmentsListValue.Add(AchienmentsType.Char_Get_Asmo, 1);
        AchienmentsListValue.Add(AchienmentsType.Get_superrareplus_5_inc, 5);
        AchienmentsListValue.Add(AchienmentsType.Get_rareplus_10_inc, 10);
        AchienmentsListValue.Add(AchienmentsType.First_Use_Free_Ticket, 1);
        AchienmentsListValue.Add(AchienmentsType.Use_Free_Ticket_10_inc, 10);
        AchienmentsListValue.Add(AchienmentsType.Use_SoulItem_10_inc, 10);
        AchienmentsListValue.Add(AchienmentsType.Use_StminaItem_10_inc, 10);
        AchienmentsListValue.Add(AchienmentsType.First_Get_Legendry_Superrareplus, 1);
        AchienmentsListValue.Add(AchienmentsType.First_Get_Legendry_rareplus, 1);
        AchienmentsListValue.Add(AchienmentsType.First_Get_Legendry_rare, 1);
        AchienmentsListValue.Add(AchienmentsType.First_Greate_Battle_Join, 1);
        AchienmentsListValue.Add(AchienmentsType.Greate_Battle_Join_10_inc, 10);
        AchienmentsListValue.Add(AchienmentsType.Greate_Battle_Join_100_inc, 100);
        AchienmentsListValue.Add(AchienmentsType.Fist_Daily_Quest_Clear, 1);
        AchienmentsListValue.Add(AchienmentsType.Daily_Quest_100_inc, 100);
        AchienmentsListValue.Add(AchienmentsType.First_Greate_Battle_MakeWeapon, 1);
        AchienmentsListValue.Add(AchienmentsType.Greate_Battle_MakeWepon_5000_Dmg_Over, 1);
        AchienmentsListValue.Add(AchienmentsType.First_Explore_Run, 1);
        AchienmentsListValue.Add(AchienmentsType.Explore_Run_100_inc, 100);
        AchienmentsListValue.Add(AchienmentsType.Explore_Run_500_inc, 500);
        AchienmentsListValue.Add(AchienmentsType.Explore_Run_1000_inc, 1000);
        AchienmentsListValue.Add(AchienmentsType.Explore_Run_5000_inc, 5000);

        AchienmentsListValue.Add(AchienmentsType.All_First_AttMon, 1);
        AchienmentsListValue.Add(AchienmentsType.All_AttMon_100_inc, 100);
        AchienmentsListValue.Add(AchienmentsType.All_AttMon_1000_inc, 1000);
        AchienmentsListValue.Add(AchienmentsType.All_AttMon_5000_inc, 5000);
        AchienmentsListValue.Add(AchienmentsType.All_AttMon_10000_inc, 10000);
        AchienmentsListValue.Add(AchienmentsType.First_rebon_AttMon, 1);
        AchienmentsListValue.Add(AchienmentsType.rebon_AttMon_10_inc, 10);
        AchienmentsListValue.Add(AchienmentsType.rebon_AttMon_100_inc, 100);
        AchienmentsListValue.Add(AchienmentsType.rebon_AttMon_1000_inc, 1000);
        AchienmentsListValue.Add(AchienmentsType.rebon_AttMon_5000_inc, 5000);
        AchienmentsListValue.Add(AchienmentsType.First_Trans_AttMon, 1);
        AchienmentsListValue.Add(AchienmentsType.Trans_AttMon_10_inc, 10);
        AchienmentsListValue.Add(AchienmentsType.Trans_AttMon_100_inc, 100);
        AchienmentsListValue.Add(AchienmentsType.Trans_AttMon_1000_inc, 1000);
        AchienmentsListValue.Add(AchienmentsType.Trans_AttMon_5000_inc, 5000);

        AchienmentsListValue.Add(AchienmentsType.First_UpgradeWep, 1);
        AchienmentsListValue.Add(AchienmentsType.UpgreadeWep_10_inc, 10);
        AchienmentsListValue.Add(AchienmentsType.UpgreadeWep_100_inc, 100);
        AchienmentsListValue.Add(AchienmentsType.UpgreadeWep_200_inc, 200);
        AchienmentsListValue.Add(AchienmentsType.UpgreadeWep_500_inc, 500);
    }

    /// <summary>
    /// Linear search over a copy of the keys that returns the id for the type, or null when the
    /// type is absent (for example AchienmentsType.None, or any type before InitAchievement runs).
    /// </summary>
    string getAchievementKeyString(AchienmentsType type)
    {
        string keyValue = null;
        foreach (AchienmentsType achType in AchienmentsList.Keys.ToList<AchienmentsType>())
        {
            if(achType == type)
            {
                keyValue = AchienmentsList[achType];
                break;
            }
        }

        if(DevSetting.isONDebug)
            Debug.Log("getAchievementKeyString : " + keyValue);
        return keyValue;
    }

    /// <summary>
    /// Same search as getAchievementKeyString, but over the target table; it returns 0 when the
    /// type has no entry.
    /// </summary>
    int getAchievementKeyCompletedMax(AchienmentsType type)
    {
        int keyValue = 0;
        foreach (AchienmentsType achType in AchienmentsListValue.Keys.ToList<AchienmentsType>())
        {
            if (achType == type)
            {
                keyValue = AchienmentsListValue[achType];
                break;
            }
        }

        if (DevSetting.isONDebug)
            Debug.Log("getAchievementKeyCompletedMax : " + keyValue);
        return keyValue;
    }
	/// <summary>
	/// Sends a one-shot unlock for the type's id. The progress argument is never sent to the
	/// service; it is kept so that the success event can add it to the cached step count. Callers
	/// here always pass 100.
	/// </summary>
	private void Social_ReportProgress(AchienmentsType type, double progress) 
	{
        if (DevSetting.isUseFaceBookLogin)
            return;

        string achienments_id = getAchievementKeyString(type);
        // Only a resolved id is stored; a null id leaves no pending entry, so no unlock event can
        // update the cache for it.
        if (achienments_id != null)
            pendingUnlockProgress[achienments_id] = (float)progress;
        // The first report wires both unlock handlers, and later reports reuse them.
        if (!isUnlockEventHooked)
        {
            isUnlockEventHooked = true;
            // The reply's param is turned into a string id. A pending value for that id is applied
            // to the cache, e.g. 100 added to completedSteps, and is kept in the dictionary
            // afterwards.
            GPGManager.unlockAchievementSucceededEvent += (param, result) => {
                string unlockedID = "" + param;
                float unlockedProgress;
                if (pendingUnlockProgress.TryGetValue(unlockedID, out unlockedProgress))
                    UpDateMyAchievements (unlockedID, unlockedProgress);
                if (DevSetting.isONDebug)
                    Debug.Log(" UnlockSuccess Param :  "+ param +" result : " + result);
            };

            GPGManager.unlockAchievementFailedEvent += (param,result) => {
                if (DevSetting.isONDebug)
                    Debug.Log(" unlock Failed Param :  " + param + " result : " + result);
            };
        }
        // The unlock request is sent whether or not the type resolved to an id.
        PlayGameServices.unlockAchievement(achienments_id, true);
           
    }

    /// <summary>
    /// Entry point for an increment with no prerequisite tier; the None lead sends the step
    /// straight to AddAchievementProgress.
    /// </summary>
    public void Social_IncrementAchievement(AchienmentsType type, int step)
    {
        if (DevSetting.isUseFaceBookLogin)
            return;

        Social_IncrementAchievement(type, step, AchienmentsType.None);
    }

    /// <summary>
    /// Chaining rule: with a lead type, the step is sent only while the lead reads complete in the
    /// cached metadata. For example, UpgreadeWep_100_inc gains steps only after UpgreadeWep_10_inc
    /// is complete; until then each step is dropped, not saved.
    /// </summary>
    public void Social_IncrementAchievement(AchienmentsType type, int step, AchienmentsType LeadingAchienmentsType)
    {
        if (LeadingAchienmentsType == AchienmentsType.None)
        {
            AddAchievementProgress(type, step);
        }
        else if ( IsAchievementComplete(LeadingAchienmentsType) )
        {
            if (DevSetting.isONDebug)
                Debug.Log("AddAchievementProgress : " + type + "add steps : " + step);
            AddAchievementProgress(type, step);
        }
        else
        {
            if (DevSetting.isONDebug)
                Debug.Log("Yet step achievement not done : " + type + "add steps : " + step);
        }
    }

    /// <summary>
    /// Static once-per-run flags for the first-weapon unlocks. Indexes 0 to 2 are the
    /// SUPER_RARE_PLUS, SUPER_RARE and RARE_PLUS grades, and 3 to 5 are the same grades when
    /// legendary.
    /// </summary>
    static bool[] checkFirstWepItems = new bool[6] { false, false, false, false, false, false };
    /// <summary>
    /// A null list is ignored. Otherwise the same list drives both the one-time unlocks and the
    /// collection counters, and each of those checks sign-in on its own.
    /// </summary>
    public void CheckUnLockWep( List<Weapon> weponInfo )
    {
        if (DevSetting.isUseFaceBookLogin)
            return;

        if (weponInfo == null)
            return;

        AutoUnLockgetWep(weponInfo);
        AutoGetWeponCollectInc(weponInfo);
    }

    /// <summary>
    /// Reports each first-of-grade unlock at most once per process. The flag is set as soon as the
    /// request is sent, whatever the reply is.
    /// </summary>
    private void AutoUnLockgetWep( List<Weapon> weponInfoList )
    {
        if (DevSetting.isUseFaceBookLogin)
            return;
        if(!LoginMoudle.Instance.isSingIn())
        {
            if (DevSetting.isONDebug)
                Debug.Log("No Logined");
            return;
        }

        foreach (Weapon info in weponInfoList)
        {
            // The grade chain is an else-if, so each weapon can set at most one of flags 0 to 2;
            // grades outside these three set none.
            if (info.weaponGrade == WeaponGrade.SUPER_RARE_PLUS)
            {
                if (!checkFirstWepItems[0])
                {
                    Social_ReportProgress(AchienmentsType.First_Get_superrarepluse, 100);
                    checkFirstWepItems[0] = true;
                }
			}
			// 2star
			else if (info.weaponGrade == WeaponGrade.SUPER_RARE)
			{
				if (!checkFirstWepItems[1]) {
					Social_ReportProgress (AchienmentsType.First_Get_rarepluse, 100);
					checkFirstWepItems[1] = true;
				}
			}
			// rare : 1star
			else if (info.weaponGrade == WeaponGrade.RARE_PLUS)
			{
				if (!checkFirstWepItems[2]) {
					Social_ReportProgress (AchienmentsType.First_Get_rare, 100);
					checkFirstWepItems[2] = true;
				}
			}

            // The legendary check runs on its own, so a legendary SUPER_RARE_PLUS weapon can set
            // flag 0 and flag 3 in the same pass.
            if(info.TempisLegendry)
            {
                if (info.weaponGrade == WeaponGrade.SUPER_RARE_PLUS)
                {
                    if (!checkFirstWepItems[3])
                    {
                        Social_ReportProgress(AchienmentsType.First_Get_Legendry_Superrareplus, 100);

                        checkFirstWepItems[3] = true;
                    }
                }
                // 2star
                else if(info.weaponGrade == WeaponGrade.SUPER_RARE)
                {
                    if (!checkFirstWepItems[4])
                    {
                        Social_ReportProgress(AchienmentsType.First_Get_Legendry_rareplus, 100);

                        checkFirstWepItems[4] = true;
                    }
                }
                // rare : 1star
                else if (info.weaponGrade == WeaponGrade.RARE_PLUS)
                {
                    if (!checkFirstWepItems[5])
                    {
                        Social_ReportProgress(AchienmentsType.First_Get_Legendry_rare, 100);

                        checkFirstWepItems[5] = true;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Counts SUPER_RARE_PLUS and SUPER_RARE weapons in the list given and sends each count as one
    /// increment. A list with 3 and 2 of them sends steps of 3 and 2.
    /// </summary>
    private void AutoGetWeponCollectInc(List<Weapon> weponInfoList)
	{
        if (DevSetting.isUseFaceBookLogin)
            return;
        if(!LoginMoudle.Instance.isSingIn())
        {
            if (DevSetting.isONDebug)
                Debug.Log("No Logined");
            return;
        }

        // Only these two grades feed counters; RARE_PLUS and any other grade are not counted here.
        var SuperRareCount = 0;
        var RareCount = 0;
        
        foreach (Weapon info in weponInfoList)
		{
			if (info.weaponGrade == WeaponGrade.SUPER_RARE_PLUS)
			{
                SuperRareCount++;
			}
			else if (info.weaponGrade == WeaponGrade.SUPER_RARE)
			{
                RareCount++;
            }
		}

        // Zero counts send nothing, so no increment with a step of 0 reaches the service.
        if(SuperRareCount > 0)
        {
            Social_IncrementAchievement(AchienmentsType.Get_superrareplus_5_inc, SuperRareCount);
        }

        if(RareCount > 0)
        {
            Social_IncrementAchievement(AchienmentsType.Get_rareplus_10_inc, RareCount);
        }
    }

    static bool isFirst_UpgradeWep = false;
    /// <summary>
    /// Each upgrade sends the first-upgrade unlock, then one step to each tier from 10 to 500;
    /// every tier is gated by the tier below it being complete.
    /// </summary>
    public void UpgreadeCount()
    {
        if (DevSetting.isUseFaceBookLogin)
            return;

        Social_ReportProgress(AchienmentsType.First_UpgradeWep, 100);
        // The leads run 10 to 100 to 200 to 500, so one upgrade can advance only the tiers whose
        // lower tier is already complete in the cache.
        Social_IncrementAchievement(AchienmentsType.UpgreadeWep_10_inc, 1, AchienmentsType.First_UpgradeWep);
        Social_IncrementAchievement(AchienmentsType.UpgreadeWep_100_inc, 1, AchienmentsType.UpgreadeWep_10_inc);
        Social_IncrementAchievement(AchienmentsType.UpgreadeWep_200_inc, 1, AchienmentsType.UpgreadeWep_100_inc);
        Social_IncrementAchievement(AchienmentsType.UpgreadeWep_500_inc, 1, AchienmentsType.UpgreadeWep_200_inc);
    }

    /// <summary>
    /// Same pattern as UpgreadeCount for exploration runs, with tiers 100, 500, 1000 and 5000 gated
    /// in that order behind the first-run unlock.
    /// </summary>
    public void ExploreRun()
    {
        if (DevSetting.isUseFaceBookLogin)
            return;

        Social_ReportProgress(AchienmentsType.First_Explore_Run, 100);

        Social_IncrementAchievement(AchienmentsType.Explore_Run_100_inc, 1, AchienmentsType.First_Explore_Run);
        Social_IncrementAchievement(AchienmentsType.Explore_Run_500_inc, 1, AchienmentsType.Explore_Run_100_inc);
        Social_IncrementAchievement(AchienmentsType.Explore_Run_1000_inc, 1, AchienmentsType.Explore_Run_500_inc);
        Social_IncrementAchievement(AchienmentsType.Explore_Run_5000_inc, 1, AchienmentsType.Explore_Run_1000_inc);
    }

    /// <summary>
    /// Once-per-run flags so that each first-attack unlock is sent at most once per process.
    /// </summary>
    static bool isAll_First_AttMon = false;
    static bool isFirst_rebon_AttMon = false;
    static bool isFirst_Trans_AttMon = false;
    /// <summary>
    /// Every call counts toward the all-monster chain, and awakened or transcendent monster types
    /// also count toward their own chain; any other type adds nothing more.
    /// </summary>
    public void AtkMon( MonsterType type )
    {
        if (DevSetting.isUseFaceBookLogin)
            return;

        if (!isAll_First_AttMon)
        {
            Social_ReportProgress(AchienmentsType.All_First_AttMon, 100);
            isAll_First_AttMon = true;
        }
        
        // The 100 tier has no lead, so it gains a step on every attack; the 1000, 5000 and 10000
        // tiers wait for the tier below them.
        Social_IncrementAchievement(AchienmentsType.All_AttMon_100_inc, 1);
        Social_IncrementAchievement(AchienmentsType.All_AttMon_1000_inc, 1, AchienmentsType.All_AttMon_100_inc);
        Social_IncrementAchievement(AchienmentsType.All_AttMon_5000_inc, 1, AchienmentsType.All_AttMon_1000_inc);
        Social_IncrementAchievement(AchienmentsType.All_AttMon_10000_inc, 1, AchienmentsType.All_AttMon_5000_inc);
        // Both awakened kinds share one chain, and so do both transcendent kinds; the else-if
        // means a type can feed at most one of the two chains.
        if (type == MonsterType.ArousalBeast || 
            type == MonsterType.Arousal_Human)
        {
            if (!isFirst_rebon_AttMon)
            {
                Social_ReportProgress(AchienmentsType.First_rebon_AttMon, 100);
                isFirst_rebon_AttMon = true;
            }

            Social_IncrementAchievement(AchienmentsType.rebon_AttMon_10_inc, 1);
            Social_IncrementAchievement(AchienmentsType.rebon_AttMon_100_inc, 1, AchienmentsType.rebon_AttMon_10_inc);
            Social_IncrementAchievement(AchienmentsType.rebon_AttMon_1000_inc, 1, AchienmentsType.rebon_AttMon_100_inc);
            Social_IncrementAchievement(AchienmentsType.rebon_AttMon_5000_inc, 1, AchienmentsType.rebon_AttMon_1000_inc);
        }
        else if (type == MonsterType.Transcendence_Beast ||
                 type == MonsterType.Transcendence_Human)
        {
            if (!isFirst_Trans_AttMon)
            {
                Social_ReportProgress(AchienmentsType.First_Trans_AttMon, 100);
                isFirst_Trans_AttMon = true;
            }

            Social_IncrementAchievement(AchienmentsType.Trans_AttMon_10_inc, 1);
            Social_IncrementAchievement(AchienmentsType.Trans_AttMon_100_inc, 1, AchienmentsType.Trans_AttMon_10_inc);
            Social_IncrementAchievement(AchienmentsType.Trans_AttMon_1000_inc, 1, AchienmentsType.Trans_AttMon_100_inc);
            Social_IncrementAchievement(AchienmentsType.Trans_AttMon_5000_inc, 1, AchienmentsType.Trans_AttMon_1000_inc);
        }
    }

    /// <summary>
    /// Only the indexes 30000, 40000 and 50000 map to character unlocks; any other index reports
    /// nothing.
    /// </summary>
    public void getPlayChar( CharacterInfoSheet charinfo )
    {
        if (DevSetting.isUseFaceBookLogin)
            return;

        if (charinfo.index == 30000)
        {
            Social_ReportProgress(AchienmentsType.Char_Get_Maharite, 100);
        }
        else if (charinfo.index == 40000)
        {
            Social_ReportProgress(AchienmentsType.Char_Get_Asmo, 100);
        }
        else if (charinfo.index == 50000)
        {
            Social_ReportProgress(AchienmentsType.Char_Get_Delpine, 100);
        }
    }

    /// <summary>
    /// The unlock is re-sent on every use, unlike the flag-guarded first unlocks, and the ten-use
    /// counter has no lead tier.
    /// </summary>
    public void UseFreeTicket()
    {
        if (DevSetting.isUseFaceBookLogin)
            return;

        Social_ReportProgress(AchienmentsType.First_Use_Free_Ticket, 100);
        Social_IncrementAchievement(AchienmentsType.Use_Free_Ticket_10_inc, 1);
    }

    /// <summary>
    /// Single ungated counter, one step per item use.
    /// </summary>
    public void UseSoulItem()
    {
        if (DevSetting.isUseFaceBookLogin)
            return;

        Social_IncrementAchievement(AchienmentsType.Use_SoulItem_10_inc, 1);
    }

    public void UseStaminaItem()
    {
        if (DevSetting.isUseFaceBookLogin)
            return;

        Social_IncrementAchievement(AchienmentsType.Use_StminaItem_10_inc, 1);
    }

    /// <summary>
    /// The 10 tier counts from the first join; the 100 tier starts counting only once the 10 tier
    /// is complete.
    /// </summary>
    public void GreateBattleJoin()
    {
        if (DevSetting.isUseFaceBookLogin)
            return;

        Social_ReportProgress(AchienmentsType.First_Greate_Battle_Join, 100);

        Social_IncrementAchievement(AchienmentsType.Greate_Battle_Join_10_inc, 1);
        Social_IncrementAchievement(AchienmentsType.Greate_Battle_Join_100_inc, 1, AchienmentsType.Greate_Battle_Join_10_inc);
    }

    /// <summary>
    /// The creation unlock is always sent; the damage unlock needs a wepDmg of at least 5000, so
    /// 5000 qualifies and 4999 does not.
    /// </summary>
    public void MakeGreateWeapon( int wepDmg)
    {
        if (DevSetting.isUseFaceBookLogin)
            return;

        Social_ReportProgress(AchienmentsType.First_Greate_Battle_MakeWeapon, 100);

        if (wepDmg >= 5000)
        {
            Social_ReportProgress(AchienmentsType.Greate_Battle_MakeWepon_5000_Dmg_Over, 100);
        }
    }

    /// <summary>
    /// Sends the first-clear unlock, then adds one step to the 100-clear counter, which has no
    /// lead.
    /// </summary>
    public void DailyQuestClear()
    {
        if (DevSetting.isUseFaceBookLogin)
            return;

        Social_ReportProgress(AchienmentsType.Fist_Daily_Quest_Clear, 100);
        Social_IncrementAchievement(AchienmentsType.Daily_Quest_100_inc, 1);
    }

    /// <summary>
    /// Reports the level achievement for the player's current level, if that level is a key in
    /// LevelAchievementList. At level 25 the id for 25 is reported; at level 26 nothing is.
    /// </summary>
    public void AutoUnLockLevelAchievement()
    {
        if (DevSetting.isUseFaceBookLogin)
            return;

        // Editor runs stop here.
        if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.OSXEditor)
            return;

        if (!LoginMoudle.Instance.isSingIn())
        {
            if (DevSetting.isONDebug)
                Debug.Log("No Logined");
            return;
        }
        
        // Android goes through Unity's Social.ReportProgress with 100 percent, and its callback
        // only logs. The other branch uses the increment path with a step of 100.
        if (Application.platform == RuntimePlatform.Android)
        {
            LevelAchievementList.ToList().ForEach(obj =>
            {
                // Equality match over all entries, so at most one entry fires, since the keys are
                // unique.
                if (obj.Key == GPlayer.CurrentLevel)
                {
                    Social.ReportProgress(obj.Value, 100, (success) => {
                        if (DevSetting.isONDebug)
                        {
                            if (success)
                                Debug.Log("LevelUp Achievement Success! : " + obj.Value + " key : " + obj.Value);
                            else
                                Debug.Log("Failed LevelUp Achievement : " + obj.Value + " key : " + obj.Value);
                        }
                    });
                }
            });
        }
        else
        {
            // Google
            foreach (int key in LevelAchievementList.Keys.ToList())
            {
                // Goes through ReportAchievementProgress, so the step is queued and sent only when
                // signed in and not already complete in the cache.
                if(key == GPlayer.CurrentLevel)
                {
                    ReportAchievementProgress(LevelAchievementList[key], 100.0f);
                }
            }
        }
    }

    /// <summary>
    /// Login callback for ShowAchievementsUI; it opens the Unity Social achievement screen whatever
    /// status it receives.
    /// </summary>
    void onLoginGameCenterForAchievement(LoginStatus status)
    {
        Social.ShowAchievementsUI();
    }

    /// <summary>
    /// Editor runs and the Facebook login mode show nothing.
    /// </summary>
    public void ShowAchievementsUI()
	{
        if (DevSetting.isUseFaceBookLogin)
            return;

        if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.OSXEditor)
            return;

        // The sign-out flow mirrors ShowLeaderboardUI: iPhone tries a Game Center login, and every
        // other platform only logs.
        if (!LoginMoudle.Instance.isSingIn())
        {
            if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                //then try to login                    
                LoginMoudle.Instance.LoginGameCenter(new LoginMoudle.OnCallBackEventHandler(onLoginGameCenterForAchievement));
            }
            else
            {
                if (DevSetting.isONDebug)
                    Debug.Log("Need Login!!!");
            }
            return;
        }

        PlayGameServices.showAchievements();                			
	}

	/// <summary>
	/// Resolves the type to its id and forwards the step count. The float step is truncated to an
	/// int in ReportAchievementProgress.
	/// </summary>
	public bool AddAchievementProgress(AchienmentsType type, float stepsToAdd)
	{
        if (DevSetting.isUseFaceBookLogin)
            return false;

        var achievementID = getAchievementKeyString(type);
        if (DevSetting.isONDebug)
            Debug.Log("AddAchievementProgress stepsToAdd : " + stepsToAdd);
        return ReportAchievementProgress(achievementID, stepsToAdd);
    }

    //---------------------------------------------------------------------
    // Func: Social_ReportAchievementProgress
    //---------------------------------------------------------------------
    public bool ReportAchievementProgress(string achievementID, float progressCompleted)
    {
        if (DevSetting.isUseFaceBookLogin)
            return false;

        // This check uses PlayGameServices sign-in directly, not LoginMoudle as the event methods
        // do.
        if (PlayGameServices.isSignedIn())
        {
            // Skipping ids that already read complete in the cached metadata keeps finished
            // achievements from being incremented again, and that case returns true.
            if (!IsAchievementComplete(achievementID))
            {
                // Truncates toward zero and caps at 100; a value of 150.7 is sent as 100, and 3.9
                // as 3.
                int sendProgressRate = (int)progressCompleted;

                if (sendProgressRate >= 100)
                    sendProgressRate = 100;
                if (DevSetting.isONDebug)
                    Debug.Log("new change progressCompleteds : " + sendProgressRate);

                // The step is queued before the request is sent, so the reply handler can find it;
                // without a queue entry the cache would get 0 steps, which UpDateMyAchievements
                // ignores.
                if (achievementID != null)
                {
                    if (!pendingIncrementSteps.ContainsKey(achievementID))
                        pendingIncrementSteps[achievementID] = new Queue<int>();
                    pendingIncrementSteps[achievementID].Enqueue(sendProgressRate);
                }
                // The increment handlers are attached once, on the first report made while signed
                // in.
                if (!isIncrementEventHooked)
                {
                    isIncrementEventHooked = true;
                    // On success, the oldest pending step for that id is added to the cache, so
                    // later IsAchievementComplete checks, and the chained tiers, see the new
                    // total.
                    GPGManager.incrementAchievementSucceededEvent += (param, result) => { 
                        string reportedID = "" + param;
                        UpDateMyAchievements(reportedID, TakePendingSteps(reportedID));
                        if (DevSetting.isONDebug)
                            Debug.Log("Successfully reported progress : " + reportedID + " param" + param);
                    };
                    // On failure, the pending step is still dequeued, so it cannot be paired with
                    // a later success for the same id.
                    GPGManager.incrementAchievementFailedEvent += (param, resultFail) => { 
                        TakePendingSteps("" + param);
                        if (DevSetting.isONDebug)
                            Debug.Log("Failed to report progress : " + param + " resultFail: " + resultFail);

                    };
                }
                // The request goes out with the truncated and capped step.
                PlayGameServices.incrementAchievement(achievementID, sendProgressRate);
                // The service answers later through the events above, so this call reports false.
                return false;
            }
            else
            {
                return true;
            }
        }
        else
        {
            if (DevSetting.isONDebug)
                Debug.Log("ERROR: user not authenticated");
            return false;
        }
	}

    /// <summary>
    /// Returns 0 when the id is null, unknown, or has no queued steps; otherwise it removes and
    /// returns the oldest queued step.
    /// </summary>
    private static int TakePendingSteps(string achievementID)
    {
        Queue<int> steps;
        if (achievementID == null || !pendingIncrementSteps.TryGetValue(achievementID, out steps) || steps.Count == 0)
            return 0;
        return steps.Dequeue();
    }

    public void ResetAchievements()
    {
    }

    //---------------------------------------------------------------------
    // Func: UpDateMyAchievements
    //---------------------------------------------------------------------
    public void UpDateMyAchievements(string achievementID, float progressCompleted)
    {
        // Null ids, the "none" id from the parameterless LoadAchievements, and amounts of zero or
        // less change nothing.
        if (achievementID == null ||
		    achievementID.Equals ("none") ||
		    progressCompleted <= 0.0f) {
            return;
        }
        // Walks the whole cache, so every entry whose id matches gets the same update.
        GoogleAchievements.ForEach(obj =>
        {
            if(obj.achievementId == achievementID)
            {
                // The amount is truncated to an int and added. With numberOfSteps 10 and
                // completedSteps 9, adding 1 makes 10 and marks the entry done.
                obj.completedSteps += (int)progressCompleted;
                // Entries with zero steps are never marked done by step count here.
                if(obj.completedSteps >= obj.numberOfSteps
                   && obj.numberOfSteps != 0)
                {
                    obj.progress = 1;
                }
            }
        });
    }

    //---------------------------------------------------------------------
    // Func: LoadAchievements
    //---------------------------------------------------------------------
    public void LoadAchievements()
    {
        // The Facebook login mode skips the fetch, leaving GoogleAchievements as it was, which is
        // null if it was never loaded.
        if (DevSetting.isUseFaceBookLogin)
            return;

        // Its two arguments are passed but never read by the overload below.
        LoadAchievements("none", 0);
    }

    //---------------------------------------------------------------------
    // Func: LoadAchievements
    //---------------------------------------------------------------------
    public void LoadAchievements(string achievementID, float progressCompleted)
	{
        // Replaces the whole cache with the service's current metadata, dropping any local step
        // updates made since the last load.
        GoogleAchievements = PlayGameServices.getAllAchievementMetadata();
    }

    /// <summary>
    /// Resolves the type through getAchievementKeyString and checks the resulting id against the
    /// cache.
    /// </summary>
    bool IsAchievementComplete(AchienmentsType achievementTypeID )
	{
		bool bRet = false;

		string achievementID = getAchievementKeyString(achievementTypeID);
		bRet = IsAchievementComplete (achievementID);
		return bRet;
	}

    bool IsAchievementComplete(string achievementID)
    {
        bool bRet = false;
        if (DevSetting.isONDebug)
            Debug.Log("GoogleAchievements count : " + GoogleAchievements.Count);
        // Every entry with a matching id is checked, and a single complete match makes the result
        // true.
        GoogleAchievements.ForEach(obj =>
        {
            if (obj.achievementId == achievementID)
            {
                // Either the step target is reached or the progress is already 1, as set by
                // UpDateMyAchievements or loaded from the service. As there, an entry with zero
                // steps is never done by its steps alone.
                if ((obj.completedSteps >= obj.numberOfSteps && obj.numberOfSteps != 0) || obj.progress == 1.0)
                {
                    bRet = true;
                }
            }
        });

        if (DevSetting.isONDebug)
            Debug.Log("IsAchievementComplete: " + bRet);

        return bRet;
    }

    //---------------------------------------------------------------------
    // Func: _GetAchievement
    //---------------------------------------------------------------------
    IAchievement GetAchievement(string achievementID)
    {
        // Linear search of the Social API achievement array; it returns null when the array was
        // never set or has no entry with that id.
        if (MyAchievements != null)
        {
            foreach (IAchievement achievement in MyAchievements)
            {
                if (achievement.id == achievementID)
                {
                    return achievement;
                }
            }
        }

        return null;
    }

    //---------------------------------------------------------------------
    // Func: ResetAchievementsHandler
    //---------------------------------------------------------------------
    private void ResetAchievementsHandler(bool status)
    {
        // On success, the local Social cache is dropped and the metadata is fetched again. These
        // logs are not gated by the debug setting.
        if (status == true)
        {
            //Reset local cache
            if (MyAchievements != null)
            {
                // Clearing the array makes GetAchievement return null until it is filled again.
                MyAchievements = null;
            }

            // Reload
            LoadAchievements();

            // Printed after LoadAchievements returns.
            Debug.Log("Achievements successfully resetted!");
        }
        else
        {
            Debug.Log("Achievements reset failure!");
        }
    }
}
