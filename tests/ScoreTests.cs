/*
 * Checks ScoreManager's saved progress: level locks, scores and purchases stored in PlayerPrefs
 * under the Free prefix. GlobalManager.isLoadAdvanceLevel chooses between the basic and advance
 * lock keys, so the same call can read or write different entries.
 */
using UnityEngine;
using Xunit;

public class ScoreTests
{
	const string Free = "Delux_FREE_RobotBrothers_";

	[Fact]
	public void L10_SaveDataUnderFreeBuildKeysPerMode()
	{
		World.Reset();
		ScoreManager.UnlockLevel(1, 4);
		GlobalManager.curSmallLevel = 2;
		ScoreManager.SaveCurLevelScore(3);
		Assert.Equal(1, PlayerPrefs.GetInt(Free + "BasicLevelLocking_1_4"));
		Assert.Equal(3, PlayerPrefs.GetInt(Free + "Score_1_2"));
		Assert.False(ScoreManager.IsLevelLocked(1, 4));
		Assert.Equal(2, ScoreManager.GetCurUnlockBigLevel());
		Assert.Equal(5, ScoreManager.GetCurUnlockSmallLevel());
		// The total for big level 1 over 12 small levels is just the 3 saved for 1_2.
		Assert.Equal(3, ScoreManager.GetBigLevelTotalScore(1, 12));

		GlobalManager.isLoadAdvanceLevel = true;
		Assert.True(ScoreManager.IsLevelLocked(1, 4));
		ScoreManager.UnlockLevel(1, 4);
		Assert.Equal(1, PlayerPrefs.GetInt(Free + "AdvLevelLocking_1_4"));
		// In advance mode the basic scores are not counted, so the total is 0.
		Assert.Equal(0, ScoreManager.GetBigLevelTotalScore(1, 12));
	}

	[Fact]
	public void CurUnlockBigLevelGates()
	{
		World.Reset();
		Assert.Equal(1, ScoreManager.GetCurUnlockBigLevel());
		ScoreManager.UnlockLevel(1, 9);
		ScoreManager.UnlockLevel(3, 9);
		// Big level 3's unlock is ignored while big level 2 has none. Unlocking 2_4 then lets the
		// count reach 3.
		Assert.Equal(1, ScoreManager.GetCurUnlockBigLevel());
		ScoreManager.UnlockLevel(2, 4);
		Assert.Equal(3, ScoreManager.GetCurUnlockBigLevel());
		ScoreManager.BuyFullVersion();
		Assert.Equal(4, ScoreManager.GetCurUnlockBigLevel());
	}

	[Fact]
	public void PurchaseCheckNeedsARealPurchase()
	{
		World.Reset();
		Assert.True(AppVersion.IsFreeVersionOrUnpurchased());
		PlayerPrefs.SetString("Delux_FREE_RobotBros_Full_Version_2012_", "1");
		// Neither this old-style key nor an IAP value of 2 counts as a purchase; only
		// BuyFullVersion does.
		PlayerPrefs.SetInt(ScoreManager.IAPUnlockBasicLevelsKey, 2);
		ScoreManager.UnlockLevel(1, 4);
		Assert.False(ScoreManager.HasBuyFullVersion());
		Assert.True(AppVersion.IsFreeVersionOrUnpurchased());
		ScoreManager.BuyFullVersion();
		Assert.True(ScoreManager.HasBuyFullVersion());
		Assert.False(AppVersion.IsFreeVersionOrUnpurchased());

		World.Reset();
		ScoreManager.UnlockAllBasicLevels();
		Assert.False(AppVersion.IsFreeVersionOrUnpurchased());
		Assert.Equal(6, ScoreManager.GetCurUnlockBigLevel());
		Assert.False(ScoreManager.HasBuyFullVersion());
		ScoreManager.UnlockAdvanceLevel();
		Assert.True(GlobalManager.isLoadAdvanceLevel);
		Assert.False(ScoreManager.IsLevelLocked(6, 6));
		Assert.Equal(1, ScoreManager.GetHasBuyIAP(ScoreManager.IAPUnlockAdvLevelsKey));
	}

	[Fact]
	public void L11_MigrateOldUnlocksOnce()
	{
		World.Reset();
		ScoreManager.SaveCurUnlockBigLevel(2);
		ScoreManager.SaveCurUnlockSmallLevel(3);
		ScoreManager.UnlockAdvalceLevelByIdx(1, 2);
		GlobalManager.isLoadAdvanceLevel = false;
		// Loading the Menu turns the old saved unlock point, big 2 small 3, into per-level locks,
		// and advance index (1, 2) opens only advance 1_1.
		Host.Load("Menu");
		Host.Frame();
		Assert.False(ScoreManager.IsLevelLocked(1, 8));
		Assert.False(ScoreManager.IsLevelLocked(2, 2));
		Assert.True(ScoreManager.IsLevelLocked(2, 3));
		GlobalManager.isLoadAdvanceLevel = true;
		Assert.False(ScoreManager.IsLevelLocked(1, 1));
		Assert.True(ScoreManager.IsLevelLocked(1, 2));

		ScoreManager.SaveCurUnlockBigLevel(4);
		GlobalManager.isLoadAdvanceLevel = false;
		// A second load does not migrate again, so the later big level 4 leaves 3_0 locked.
		Host.Load("Menu");
		Host.Frame();
		Assert.True(ScoreManager.IsLevelLocked(3, 0));
	}
}
