/*
 * Bulk unlock helpers that write per-level lock keys and record purchases, plus accessors for the
 * rating flag and purchase flags. A purchase flag is stored under the key string passed in, with 1
 * meaning bought.
 */
using UnityEngine;

partial class ScoreManager : MonoBehaviour
{
	public static void UnlockAllBasicLevels()
	{
		// Keys follow whatever isLoadAdvanceLevel is when called; unlocks groups 0 to 5, levels 0
		// to 9.
		for (int bl = 0; bl < totalBigLevel; bl++) {
			int sl = 0;
			// 从0开始算关卡  如果数据表从1开始存的数据 那么要将for中的 sl < totalSmallLevel 改成 sl <= totalSmallLevel
			for (sl = 0; sl <= totalSmallLevel; sl++) {
				UnlockLevel(bl, sl);
			}
		}
		SetHasBuyIAP(ScoreManager.IAPUnlockBasicLevelsKey);
	}

    public static void UnlockAdvanceLevel()
    {
        UnlockAdvalceLevel();
        SetHasBuyIAP(ScoreManager.IAPUnlockAdvLevelsKey);
    }

    public static void UnlockAdvalceLevel()
    {
        // Switches to advanced keys and leaves them on; unlocks groups 1 to 6, levels 1 to 6.
        GlobalManager.isLoadAdvanceLevel = true;
        for (int bl = 1; bl <= totalBigLevel; bl++) {
            int sl = 0;
            // 从0开始算关卡  如果数据表从1开始存的数据 那么要将for中的 sl < totalSmallLevel 改成 sl <= totalSmallLevel
            for (sl = 1; sl <= totalAdvLevel; sl++) {
                UnlockLevel(bl, sl);
            }
        }
    }

    public static void Dev_UnlockAdvanceLevel()
    {
        UnlockAdvalceLevel();
    }
    
    public static void __TMP_UnlockAdvLevel(int bigLevel, int smallLevel)
    {
        // Writes the advanced lock key whatever the current mode.
        PlayerPrefs.SetInt(advLevelLockingPrefix + bigLevel + unduerScore + smallLevel, 1);
    }
    
    [System.Obsolete]
    public static void __old_TestData()
    {
        // big level = 3, small level = 7
        PlayerPrefs.SetInt(unlockBigLevelKey, 3);
        PlayerPrefs.SetInt(unlockSmallLevelKey, 7);

        SetBigLevelTotalFullScore(0);
        SetBigLevelTotalFullScore(1);

        for (int i = 0; i < 4; i++) {
            PlayerPrefs.SetInt(advanceUnlockedLevelKeyPrefix + i, 3);
        }
    }

    public static int GetHasRated()
    {
        return PlayerPrefs.GetInt(hasRatedKey, 0);
    }

    public static void SetHasRated(int rating)
    {
        PlayerPrefs.SetInt(hasRatedKey, rating);
    }

    public static int GetHasBuyIAP(string IAPType)
    {
        // A key never set returns 0.
        return PlayerPrefs.GetInt(IAPType, 0);
    }

    public static void SetHasBuyIAP(string IAPType)
    {
        PlayerPrefs.SetInt(IAPType, 1);
    }
}
