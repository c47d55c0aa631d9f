/*
 * Stores progress in PlayerPrefs: per-level locks, star scores, unlock counters, a rating flag and
 * purchase flags. The static constructor picks one of two key sets from AppVersion.IsFreeVersion,
 * so free and paid builds keep separate saves. Lock, score and unlocked-count keys also switch
 * between basic and advanced sets on GlobalManager.isLoadAdvanceLevel, so callers must set that
 * flag before reading or writing. Level keys are built as prefix, group, "_", level.
 */
using System;
using UnityEngine;

public partial class ScoreManager : MonoBehaviour
{
	/// <summary>
	/// Filled in by the static constructor; callers pass these as the key to GetHasBuyIAP and
	/// SetHasBuyIAP.
	/// </summary>
	public static string IAPUnlockBasicLevelsKey = string.Empty;
	public static string IAPUnlockAdvLevelsKey = string.Empty;

    private static string unduerScore = "_";

    /// <summary>
    /// Nine levels per group; GetBigLevelTotalScore sums exactly this many.
    /// </summary>
    private static int totalSmallLevel = 9;
    private static int totalBigLevel = 6;
    private static int totalAdvLevel = 6;
    
	private static string basicLevelLockingPrefix = string.Empty;
	private static string advLevelLockingPrefix = string.Empty;
    private static string fullVersionKey = string.Empty;

    private static string scoreKeyPrefix = string.Empty;
    private static string advanceScoreKeyPrefix = string.Empty;
    private static string unlockBigLevelKey = string.Empty;
    private static string unlockSmallLevelKey = string.Empty;
    private static string unlockedLevelKeyPrefix = string.Empty;
    private static string advanceUnlockedLevelKeyPrefix = string.Empty;
    private static string hasRatedKey = string.Empty;

    /// <summary>
    /// A static constructor runs once before ScoreManager is first used, so the key set cannot
    /// change during a run.
    /// </summary>
    static ScoreManager()
    {
        if (AppVersion.IsFreeVersion)
        {
            basicLevelLockingPrefix = "Delux_FREE_RobotBrothers_BasicLevelLocking" + unduerScore;
            advLevelLockingPrefix = "Delux_FREE_RobotBrothers_AdvLevelLocking" + unduerScore;
            fullVersionKey = "Delux_FREE_RobotBros_Full_Version_2012_";

            scoreKeyPrefix = "Delux_FREE_RobotBrothers_Score" + unduerScore;
            advanceScoreKeyPrefix = "AdvanceDelux_FREE_RobotBrothers_Score" + unduerScore;

            unlockBigLevelKey = "Delux_FREE_RobotBrothers_UnlockBigLevel";
            unlockSmallLevelKey = "Delux_FREE_RobotBrothers_UnlockSmallLevel";

            unlockedLevelKeyPrefix = "Delux_FREE_RobotBrothers_UnlockLevel" + unduerScore;
            advanceUnlockedLevelKeyPrefix = "AdvanceDelux_FREE_RobotBrothers_UnlockLevel" + unduerScore;

            hasRatedKey = "Delux_FREE_RobotBrothers_HasRatedGame";
			IAPUnlockBasicLevelsKey = "Delux_Free_com.prilabex.RobotBros.UnlockBasicLevels";
			IAPUnlockAdvLevelsKey = "Delux_FREE_rb_unlock_advance";
        }
        else
        {
            basicLevelLockingPrefix = "Delux_RobotBrothers_BasicLevelLocking" + unduerScore;
            advLevelLockingPrefix = "Delux_RobotBrothers_AdvLevelLocking" + unduerScore;
            fullVersionKey = "Delux_RobotBros_Full_Version_2012_";

            scoreKeyPrefix = "Delux_RobotBrothers_Score" + unduerScore;
            advanceScoreKeyPrefix = "AdvanceDelux_RobotBrothers_Score" + unduerScore;

            unlockBigLevelKey = "Delux_RobotBrothers_UnlockBigLevel";
            unlockSmallLevelKey = "Delux_RobotBrothers_UnlockSmallLevel";

            unlockedLevelKeyPrefix = "Delux_RobotBrothers_UnlockLevel" + unduerScore;
            advanceUnlockedLevelKeyPrefix = "AdvanceDelux_RobotBrothers_UnlockLevel" + unduerScore;

            hasRatedKey = "Delux_RobotBrothers_HasRatedGame";
			IAPUnlockBasicLevelsKey = "com.prilabex.RobotBros.UnlockBasicLevels";
			IAPUnlockAdvLevelsKey = "Delux_rb_unlock_advance";
        }

    }

    public static string LevelLockedName(int bigLevel, int smallLevel)
    {
        if (GlobalManager.isLoadAdvanceLevel) {
            // Example: group 2, level 5 in advanced mode gives advLevelLockingPrefix followed by
            // "2_5".
            return advLevelLockingPrefix + bigLevel + unduerScore + smallLevel;
        } else {
            return basicLevelLockingPrefix + bigLevel + unduerScore + smallLevel;
        }
    }

    public static bool IsLevelLocked(int bigLevel, int smallLevel)
    {
        // A missing key reads as 0, so a level counts as locked until UnlockLevel stores 1.
        return 0 == PlayerPrefs.GetInt(LevelLockedName(bigLevel, smallLevel), 0);
    }

    public static void UnlockLevel(int bigLevel, int smallLevel)
    {
        PlayerPrefs.SetInt(LevelLockedName(bigLevel, smallLevel), 1);
    }

    public static int GetCurUnlockBigLevel()
    {
        // Tests the last playable level of each group: 4 in free or unpurchased builds, otherwise
        // 9.
        int smallLevel = AppVersion.IsFreeVersionOrUnpurchased() ? 4 : 9;
        int result = 1;
        for (int bigLevel = 1; bigLevel <= totalBigLevel; bigLevel++) {
            // The result is one past the highest qualifying group, and gaps do not stop the scan:
            // if groups 1 and 3 qualify, the result is 4; if none do, it stays 1.
            if (!IsLevelLocked(bigLevel, smallLevel))
                result = bigLevel + 1;
        }
        return result;
    }

    public static int GetCurUnlockSmallLevel()
    {
        int result = 0;

        // Scans levels 0 to 8 of the current group; level 5 as the highest unlocked gives 6, and
        // none unlocked gives 0.
        for (int smallLevel = 0; smallLevel < totalSmallLevel; smallLevel++) {
            if (!IsLevelLocked(GlobalManager.curBigLevel, smallLevel))
                result = smallLevel + 1;
        }
        return result;
    }

    public static void SaveCurLevelScore(int score)
    {
        // Writes to the current group and level from GlobalManager, in the current mode.
        PlayerPrefs.SetInt(GetCurLevelScoreKey(), score);
    }

    public static int GetLevelScore(int bigLevel, int smallLevel)
    {
        // A score never saved reads as 0.
        return PlayerPrefs.GetInt(GetScoreName(bigLevel, smallLevel));
    }

    public static string GetScoreName(int bigLevel, int smallLevel)
    {
        if (GlobalManager.isLoadAdvanceLevel) {
            return advanceScoreKeyPrefix + bigLevel + unduerScore + smallLevel;
        } else {
            return scoreKeyPrefix + bigLevel + unduerScore + smallLevel;
        }
    }

    public static string GetUnlockedLevelName(int bigLevel)
    {
        if (GlobalManager.isLoadAdvanceLevel) {
            return advanceUnlockedLevelKeyPrefix + bigLevel;
        } else {
            return unlockedLevelKeyPrefix + bigLevel;
        }
    }

    public static int GetCurLevelScore()
    {
        return GetLevelScore(GlobalManager.curBigLevel, GlobalManager.curSmallLevel);
    }

    private static string GetCurLevelScoreKey()
    {
        return GetScoreName(GlobalManager.curBigLevel, GlobalManager.curSmallLevel);
    }

    public static int GetBigLevelTotalScore(int bigLevel, int totalLevel)
    {
        int result = 0;
        // Adds levels 1 to 9 in the current mode; three stars on each gives 27.
        for (int l = 1; l <= totalSmallLevel; l++) {
            result += GetLevelScore(bigLevel, l);
        }
        return result;
    }

    public static void SetBigLevelTotalFullScore()
    {
        // Writes 3 to groups 0 to 7, levels 0 to 10, and leaves curBigLevel at 7 and curSmallLevel
        // at 10.
        for (int i = 0; i <= totalBigLevel + 1; i++) {
            GlobalManager.curBigLevel = i;
            for (int j = 0; j <= totalSmallLevel + 1; j++) {
                GlobalManager.curSmallLevel = j;
                SaveCurLevelScore(3);
            }
        }
    }

    public static void SetBigLevelTotalFullScore(int l)
    {
        GlobalManager.curBigLevel = l;
        // Writes 3 to levels 0 to 8 of group l, leaving curSmallLevel at 8.
        for (int j = 0; j < totalSmallLevel; j++) {
            GlobalManager.curSmallLevel = j;
            SaveCurLevelScore(3);
        }
    }

    public static void SaveCurUnlockSmallLevel(int level)
    {
        PlayerPrefs.SetInt(unlockSmallLevelKey, level);
    }

    // 选关界面小关可解锁
    public static void SaveUnlockLevel(int bigLevel, int smallLevel)
    {
        // Stores a count under a per-group key, apart from the lock keys that IsLevelLocked reads.
        PlayerPrefs.SetInt(GetUnlockedLevelName(bigLevel), smallLevel);
    }

    public static int GetUnlockLevel(int bigLevel)
    {
        return PlayerPrefs.GetInt(GetUnlockedLevelName(bigLevel));
    }

    public static void SaveCurUnlockBigLevel(int level)
    {
        PlayerPrefs.SetInt(unlockBigLevelKey, level);
    }

    public static void UnlockAdvalceLevelByIdx(int bl, int sl)
    {
        // Stays on after this returns.
        GlobalManager.isLoadAdvanceLevel = true;
        SaveUnlockLevel(bl, sl);
    }

    public static void BuyRemoveADs()
    {
		KMADManager.Instance.RemoveAD();
    }

    public static void BuyFullVersion()
    {
        // The stored value is GOUtil.Md5Sum of the key itself; HasBuyFullVersion recomputes it, so
        // any other stored string reads as not bought.
        PlayerPrefs.SetString(fullVersionKey, GOUtil.Md5Sum(fullVersionKey));
    }

    public static bool HasBuyFullVersion()
    {
        string hasBuy = PlayerPrefs.GetString(fullVersionKey);
        return hasBuy == GOUtil.Md5Sum(fullVersionKey);
    }

    [System.Obsolete]
    public static int __old_GetUnlockLevel(int bigLevel)
    {
        // Reads the advanced unlocked-count key whatever the current mode.
        return PlayerPrefs.GetInt(advanceUnlockedLevelKeyPrefix + bigLevel);
    }

    [System.Obsolete]
    public static int __old_GetCurUnlockBigLevel()
    {
        return PlayerPrefs.GetInt(unlockBigLevelKey);
    }

    [System.Obsolete]
    public static int __old_GetCurUnlockSmallLevel()
    {
        return PlayerPrefs.GetInt(unlockSmallLevelKey);
    }
}
