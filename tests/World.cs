using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts each test from an empty world: the host reset, no saved data, the game's statics as at launch.</summary>
public static class World
{
	public static void Reset()
	{
		Host.Reset();
		PlayerPrefs.DeleteAll();
		GlobalManager.isRunFromMenu = false;
		GlobalManager.isRunFromGameScene = false;
		GlobalManager.isLoadAdvanceLevel = false;
		GlobalManager.isGameOver = false;
		GlobalManager.isWin = false;
		GlobalManager.isPlaying = false;
		GlobalManager.isPopedNotification = false;
		GlobalManager.isOppositeFlying = false;
		GlobalManager.curBigLevel = 1;
		GlobalManager.curSmallLevel = 1;
		GlobalManager.curLevelName = string.Empty;
		GlobalManager.curSmallLevelScore = 0;
		GlobalManager.curDirection = 0;
		GlobalManager.curEffectDirection = 0;
		GlobalManager.canPlayerJump = 0;
		GlobalManager.curTarget = null;
		GlobalManager.gameTimePaused = false;
		GlobalManager.underShield = false;
		GlobalManager.isRobotsReachDestination.Clear();
		Scenes.Register();
	}

	/// <summary>Loads a level as when it is run on its own and plays past its setup (0.5 s) and the hand-over of control (3 s).</summary>
	public static void Level(string name = "level_1_1", float seconds = 4)
	{
		Host.Load(name);
		Host.Run(seconds);
	}

	public static T Find<T>(string name) where T : class
	{
		return GameObject.Find(name).GetComponent<T>();
	}
}
