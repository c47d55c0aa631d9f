/*
 * Drives whole levels through the HUD's button messages, simulated keys and robot positions, then
 * checks GlobalManager flags, Time.timeScale, saved scores and which HUD children are active. Each
 * test starts from World.Reset, and Play sets the level globals and loads the scene. Enter moves a
 * robot and advances one frame so the level can react. Send and Shown report the active state of a
 * parent's direct children in transform order. SendMessage runs a handler at once, so most results
 * are asserted without advancing time.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class LevelTests
{
	/// <summary>
	/// Looked up by name on every use, so after a scene reload it finds the newly loaded HUD rather
	/// than one held from before.
	/// </summary>
	static GameObject Hud { get { return GameObject.Find("HUD"); } }
	static InputController In { get { return RelationManager<InputController>.GetInstance(); } }
	static Controller2D Robot(string name) { return World.Find<Controller2D>(name); }
	/// <summary>
	/// True when any captured log line contains the text, so an event can be matched by a fragment
	/// such as its level name.
	/// </summary>
	static bool Logged(string s) { return Host.Log.Any(l => l.Contains(s)); }
	/// <summary>
	/// Only direct children are listed, in transform order, using activeSelf, so a child reads as
	/// shown even while its parent is hidden.
	/// </summary>
	static bool[] Shown(GameObject parent) { return parent.transform.Cast<Transform>().Select(t => t.gameObject.activeSelf).ToArray(); }
	static bool[] Shown(string parent) { return Shown(GameObject.Find(parent)); }

	// Plays level b-s; from the menu, with the managers' object the menu scene keeps.
	static void Play(int b, int s, bool menu = false, float seconds = 4)
	{
		// Only the menu case creates this object; together with isRunFromMenu it makes the level
		// start as if it were reached from the menu.
		if (menu) new GameObject("KMDontDestroy").AddComponent<KMDontDestroy>();
		GlobalManager.isRunFromMenu = menu;
		GlobalManager.curBigLevel = b;
		GlobalManager.curSmallLevel = s;
		// This helper only builds basic level names, so Play(1, 2) loads level_1_2.
		GlobalManager.curLevelName = "level_" + b + "_" + s;
		// With the default 4 seconds the opening sequence has finished; L1 passes 3 so it can
		// check the state before control is handed over.
		World.Level(GlobalManager.curLevelName, seconds);
	}

	static void Enter(string robot, float x = 8)
	{
		// Height 1 with the default x of 8 puts the robot inside the destination in these levels.
		// The single frame lets the level notice the robot entering or leaving.
		GameObject.Find(robot).transform.position = new Vector3(x, 1, 0);
		Host.Frame();
	}

	// Sends the HUD a button message with the panel's children shown; returns the children shown after it.
	static bool[] Send(string handler, GameObject panel)
	{
		// Every child is switched on first, so the returned array shows only what the handler
		// turned off.
		foreach (Transform c in panel.transform) c.gameObject.SetActive(true);
		Hud.SendMessage(handler);
		return Shown(panel);
	}

	[Fact]
	public void L1_SetupFollowsAndHandsControlToFirstRobot()
	{
		World.Reset();
		// Time is paused before loading to show that starting a level sets timeScale back to 1.
		GlobalManager.PauseGameTime();
		Play(1, 1, false, 3);
		Assert.Equal(1, Time.timeScale);
		Assert.Equal(2, GlobalManager.curLevelRobotsNum);
		Assert.False(Robot("FireRobot").canControl);
		// After one more second, four in all, control passes to the first robot. The icon arrays
		// then show two robot icons and only the first skill.
		Host.Run(1);
		Assert.True(Robot("FireRobot").canControl);
		Assert.False(Robot("IceRobot").canControl);
		Assert.Equal(new[] { true, true, false }, Shown("RobotIcons"));
		Assert.Equal(new[] { true, false, false }, Shown("SkillIcons"));

		// A menu start with isLoadAdvanceLevel set and level 2-3 in the globals is expected to end
		// in level_adv_2_3, even though level_1_1 is the scene loaded.
		World.Reset();
		new GameObject("KMDontDestroy").AddComponent<KMDontDestroy>();
		GlobalManager.isRunFromMenu = GlobalManager.isLoadAdvanceLevel = true;
		GlobalManager.curBigLevel = 2;
		GlobalManager.curSmallLevel = 3;
		Host.Load("level_1_1");
		Host.Run(1);
		Assert.Equal("level_adv_2_3", Application.loadedLevelName);
		Assert.True(GlobalManager.isPlaying);
	}

	[Fact]
	public void L2_HudStartsWithPanelsHiddenAndLabels()
	{
		World.Reset();
		Play(1, 1);
		// new bool[5] is five false values, so all five panels start hidden. The star toggler
		// child shown is the one whose index equals the current score.
		Assert.Equal(new bool[5], In.uiPanels.Select(p => p.activeSelf));
		Assert.Equal(new[] { true, false, false, false }, In.starsToggler.Select(p => p.activeSelf));
		Assert.Equal("Basic 1-1", In.levelInfos[0].text);
		// With a score of 2, ToggleStars shows only the child at index 2.
		GlobalManager.curSmallLevelScore = 2;
		Hud.SendMessage("ToggleStars");
		Assert.Equal(new[] { false, false, true, false }, In.starsToggler.Select(p => p.activeSelf));
		In.SetSkillNum(0, 4);
		Assert.Equal("4", In.skillNums[0].text);
		// ShowPauseDialog rebuilds the label from the current globals, giving the Advance prefix
		// for advance levels.
		GlobalManager.isLoadAdvanceLevel = true;
		GlobalManager.curSmallLevel = 5;
		In.ShowPauseDialog(1);
		Assert.Equal("Advance 1-5", In.levelInfos[0].text);
	}

	[Fact]
	public void L3_WinWhenBothRobotsAreIn()
	{
		World.Reset();
		Play(1, 2, true);
		// A saved score of 1 against a current score of 2 checks that winning keeps the higher
		// one; GetLevelScore reads 2 afterwards.
		ScoreManager.SaveCurLevelScore(1);
		GlobalManager.curSmallLevelScore = 2;
		// Both x 7 and x 9 count as inside. With both robots in, children 1 and 3 of Destination
		// are shown and children 0 and 2 are hidden.
		Enter("FireRobot", 7);
		Enter("IceRobot", 9);
		Assert.True(GlobalManager.isWin);
		Assert.Equal(new[] { false, true, false, true }, Shown("Destination"));
		// Just over a second after the win, panel 0 opens and time stops. Level 1-2 is unlocked
		// with score 2, and both the ad and the finish events are logged.
		Host.Run(1.1f);
		Assert.True(In.uiPanels[0].activeSelf);
		Assert.Equal(0, Time.timeScale);
		Assert.False(ScoreManager.IsLevelLocked(1, 2));
		Assert.Equal(2, ScoreManager.GetLevelScore(1, 2));
		Assert.True(Logged("AdsManager.Show"));
		Assert.True(Logged("FinishLevel level_1_2"));
	}

	[Fact]
	public void L4_LeavingTurnsLightOffAndWinNeedsAllRobotsIn()
	{
		World.Reset();
		Play(1, 1);
		ScoreManager.SaveCurLevelScore(3);
		GlobalManager.curSmallLevelScore = 1;
		Enter("FireRobot");
		Enter("FireRobot", 0);
		// Entering and then leaving returns the lights to their starting pattern, with children 0
		// and 2 shown.
		Assert.Equal(new[] { true, false, true, false }, Shown("Destination"));
		Enter("IceRobot");
		// IceRobot alone is no win because FireRobot has left; the win needs every robot inside at
		// the same time.
		Assert.False(GlobalManager.isWin);
		Enter("FireRobot", 7);
		Assert.True(GlobalManager.isWin);
		Host.Run(1.1f);
		// The saved 3 survives the lower current score of 1.
		Assert.Equal(3, ScoreManager.GetLevelScore(1, 1));
	}

	[Fact]
	public void L5_NAfterWinLoadsNextLevel()
	{
		World.Reset();
		Play(1, 2, true);
		// Holding O for one frame puts both robots near x 8 (see L9), so the level is won without
		// calling Enter.
		Host.Key(KeyCode.O, true);
		Host.Frame();
		Host.Key(KeyCode.O, false);
		Host.Run(1.1f);
		Assert.Equal(0, Time.timeScale);
		// N after the win moves to the next small level at once, restores time and clears isWin.
		Host.Key(KeyCode.N, true);
		Host.Frame();
		Assert.Equal(3, GlobalManager.curSmallLevel);
		Assert.Equal("level_1_3", Application.loadedLevelName);
		Assert.Equal(1, Time.timeScale);
		Assert.False(GlobalManager.isWin);
	}

	[Fact]
	public void NextLevelEndOfGroup()
	{
		World.Reset();
		Play(1, 8);
		GlobalManager.isWin = true;
		// From 1-8, NextLevel shows the first two unlock panel children, clears isWin and makes
		// big level 2 the current unlocked one.
		Assert.Equal(new[] { true, true, false }, Send("NextLevel", In.unlockPanel));
		Assert.False(GlobalManager.isWin);
		Assert.Equal(2, ScoreManager.__old_GetCurUnlockBigLevel());
		// Unlocking 1-4 and 2-4 still leaves the unlocked big level at 2.
		ScoreManager.UnlockLevel(1, 4);
		ScoreManager.UnlockLevel(2, 4);
		Send("NextLevel", In.unlockPanel);
		Assert.Equal(2, ScoreManager.__old_GetCurUnlockBigLevel());
		GlobalManager.curBigLevel = 4;
		// From big level 4 only the first child stays shown and big level 4 becomes current. The
		// advance case at 1-5 shows the same single child.
		Assert.Equal(new[] { true, false, false }, Send("NextLevel", In.unlockPanel));
		Assert.Equal(4, ScoreManager.__old_GetCurUnlockBigLevel());
		GlobalManager.curBigLevel = 1;
		GlobalManager.curSmallLevel = 5;
		GlobalManager.isLoadAdvanceLevel = true;
		Assert.Equal(new[] { true, false, false }, Send("NextLevel", In.unlockPanel));
	}

	[Fact]
	public void L6_LoadNextReachesNextLevelWhichCanBeWon()
	{
		World.Reset();
		Play(1, 1, true);
		Enter("FireRobot");
		Enter("IceRobot");
		Host.Run(1.1f);
		Assert.Equal(0, Time.timeScale);
		// LoadNext after the win switches the globals to 1-2 and restores time at once; the scene
		// itself is only checked after the 4.1 second run.
		Hud.SendMessage("LoadNext");
		Assert.Equal(2, GlobalManager.curSmallLevel);
		Assert.Equal("level_1_2", GlobalManager.curLevelName);
		Assert.Equal(1, Time.timeScale);
		Host.Run(4.1f);
		Assert.Equal("level_1_2", Application.loadedLevelName);
		Assert.Contains("Umeng GA.StartLevel level_1_2", Host.Log);
		Enter("FireRobot");
		Enter("IceRobot");
		Host.Run(1.1f);
		Assert.True(In.uiPanels[0].activeSelf);
		Assert.False(ScoreManager.IsLevelLocked(1, 2));
	}

	[Fact]
	public void LoadNextRatePromptAndDeadlines()
	{
		World.Reset();
		Play(1, 3);
		// From 1-3 without a rating, LoadNext opens panel 4 and pauses instead of moving on. Each
		// later call comes after setting one more flag and advances the name by one, using the
		// adv_ prefix once isLoadAdvanceLevel is set.
		Hud.SendMessage("LoadNext");
		Assert.True(In.uiPanels[4].activeSelf);
		Assert.Equal(3, GlobalManager.curSmallLevel);
		Assert.Equal(0, Time.timeScale);
		ScoreManager.SetHasRated(1);
		Hud.SendMessage("LoadNext");
		Assert.Equal("level_1_4", GlobalManager.curLevelName);
		ScoreManager.SetHasBuyIAP(ScoreManager.IAPUnlockBasicLevelsKey);
		Hud.SendMessage("LoadNext");
		Assert.Equal("level_1_5", GlobalManager.curLevelName);
		GlobalManager.isLoadAdvanceLevel = true;
		Hud.SendMessage("LoadNext");
		Assert.Equal("level_adv_1_6", GlobalManager.curLevelName);
	}

	[Fact]
	public void LoadNextGroupEnd()
	{
		World.Reset();
		Play(1, 4);
		ScoreManager.SaveCurLevelScore(2);
		GameObject end = In.uiPanels[3];
		GlobalManager.isWin = true;
		// At 1-4 with a win, LoadNext shows the end panel instead of panel 0, clears isWin and
		// unlocks big level 2. The label reads saved stars over a total: 2/12 here.
		Assert.Equal(new[] { true, true, false }, Send("LoadNext", end));
		Assert.True(end.activeSelf);
		Assert.False(In.uiPanels[0].activeSelf);
		Assert.False(GlobalManager.isWin);
		UILabel info = end.GetComponentInChildren<UILabel>();
		Assert.Equal("2/12", info.text);
		Assert.Equal(2, ScoreManager.__old_GetCurUnlockBigLevel());

		// With every score filled and the full version bought, the end of 4-9 shows 27/27 and the
		// third child. The advance case at 4-6 reads 0/18 and shows only the first child.
		ScoreManager.SetBigLevelTotalFullScore();
		ScoreManager.BuyFullVersion();
		GlobalManager.curBigLevel = 4;
		GlobalManager.curSmallLevel = 9;
		ScoreManager.SetHasRated(1);
		Assert.Equal(new[] { true, false, true }, Send("LoadNext", end));
		Assert.Equal("27/27", info.text);

		GlobalManager.isLoadAdvanceLevel = true;
		GlobalManager.curSmallLevel = 6;
		Assert.Equal(new[] { true, false, false }, Send("LoadNext", end));
		Assert.Equal("0/18", info.text);
	}

	[Fact]
	public void L7_PauseAndGameOver()
	{
		World.Reset();
		Play(1, 2, true, 3);
		// Pausing before the level has fully started, or while isWin is set, leaves time running.
		// Only after the intro and without a win does it stop time and set gameTimePaused.
		Hud.SendMessage("ShowPauseMenu");
		Assert.Equal(1, Time.timeScale);
		Host.Run(1.1f);
		GlobalManager.isWin = true;
		Hud.SendMessage("ShowPauseMenu");
		Assert.Equal(1, Time.timeScale);
		GlobalManager.isWin = false;
		Hud.SendMessage("ShowPauseMenu");
		Assert.True(GlobalManager.gameTimePaused);
		Assert.Equal(0, Time.timeScale);
		Hud.SendMessage("DismissPauseDialog");
		Assert.Equal(1, Time.timeScale);

		Host.Log.Clear();
		// The PauseGame message ends the game: it sets isGameOver and logs the failure at once,
		// while panel 4 appears only after the 1.1 second run.
		Hud.SendMessage("PauseGame");
		Assert.True(GlobalManager.isGameOver);
		Assert.True(Logged("FailLevel level_1_2"));
		Assert.False(In.uiPanels[4].activeSelf);
		Host.Run(1.1f);
		Assert.True(In.uiPanels[4].activeSelf);
		Assert.Equal(0, Time.timeScale);
		Assert.True(Logged("AdsManager.Show"));
		SoundController sound = RelationManager<SoundController>.GetInstance();
		// GAMEOVER (1) is played first; the panel's own sound (17) follows in the same frame.
		Assert.Same(sound.gameSounds[17], sound.GetComponent<AudioSource>().lastPlayed);
	}

	[Fact]
	public void L8_LeaveRestartRefreshAndRate()
	{
		World.Reset();
		Play(1, 1, true);
		GameObject loader = GameObject.Find("GameLoader");
		Hud.SendMessage("RefreshLevel");
		Host.Frame();
		// The comparison uses Unity's overloaded equality, which is true for a destroyed object,
		// so the loader is gone one frame after RefreshLevel.
		Assert.True(loader == null);
		Assert.False(GlobalManager.isGameOver);
		Host.Run(0.6f);
		Assert.True(GlobalManager.isPlaying);

		GameObject hud = Hud;
		GlobalManager.PauseGameTime();
		GlobalManager.isWin = true;
		// RestartLevel restores time and clears isWin at once. The old HUD is destroyed and
		// level_1_1 loaded again within 0.1 seconds.
		Hud.SendMessage("RestartLevel");
		Assert.Equal(1, Time.timeScale);
		Host.Run(0.1f);
		Assert.True(hud == null);
		Assert.Equal("level_1_1", Application.loadedLevelName);
		Assert.False(GlobalManager.isWin);

		// curLevelName is emptied to see which call sets it. Showing the rate menu alone does not;
		// pressing rate records the rating and sets Menu; once rated, showing the menu sets Menu
		// as well.
		GlobalManager.curLevelName = "";
		Hud.SendMessage("ShowRateGameMenu");
		Assert.Equal("", GlobalManager.curLevelName);
		Hud.SendMessage("btnRateGame");
		Assert.Equal(1, ScoreManager.GetHasRated());
		Assert.True(Logged("OpenURL: " + KMGlobalVar.rateURL));
		Assert.Equal("Menu", GlobalManager.curLevelName);
		GlobalManager.curLevelName = "";
		Hud.SendMessage("ShowRateGameMenu");
		Assert.Equal("Menu", GlobalManager.curLevelName);

		GlobalManager.PauseGameTime();
		GlobalManager.isWin = true;
		// BackToMenu marks isRunFromGameScene, restores time and clears isWin. The Menu scene with
		// its controller is loaded within 0.1 seconds.
		Hud.SendMessage("BackToMenu");
		Assert.True(GlobalManager.isRunFromGameScene);
		Assert.Equal(1, Time.timeScale);
		Assert.False(GlobalManager.isWin);
		Host.Run(0.1f);
		Assert.Equal("Menu", Application.loadedLevelName);
		Assert.NotNull(GameObject.Find("GameMenuController"));
	}

	// Both robots put on x (the two push each other apart by up to their width).
	static void Near(float x)
	{
		foreach (Transform r in GameObject.Find("Robots").transform) Assert.InRange(r.position.x, x - 0.8f, x + 0.8f);
	}

	/// <summary>
	/// Receives the FireEffect messages sent to the robot, so n counts the shots fired.
	/// </summary>
	class Shots : MonoBehaviour { public int n; void FireEffect() { n++; } }

	[Fact]
	public void L9_Controls()
	{
		World.Reset();
		Play(1, 1);
		Transform fire = GameObject.Find("FireRobot").transform;
		float x = fire.position.x;
		// The pad message is repeated every frame for 30 frames; only the direction of travel is
		// checked, not the distance.
		for (int i = 0; i < 30; i++) { Hud.SendMessage("RightTouchPadPressed"); Host.Frame(); }
		Assert.True(fire.position.x > x);
		x = fire.position.x;
		for (int i = 0; i < 30; i++) { Hud.SendMessage("LeftTouchPadPressed"); Host.Frame(); }
		Assert.True(fire.position.x < x);
		float y = fire.position.y;
		Hud.SendMessage("JumpTouchPadPressed");
		Host.Run(0.2f);
		Assert.True(fire.position.y > y);
		Host.Run(2);

		Shots shots = fire.gameObject.AddComponent<Shots>();
		// Holding Return for one second is expected to fire exactly twice, not once per frame.
		Host.Key(KeyCode.Return, true);
		Host.Run(1);
		Host.Key(KeyCode.Return, false);
		Assert.Equal(2, shots.n);
		// The two Skill messages together add one shot. While the first is running, a jump leaves
		// canPlayerJump at 0.
		Hud.SendMessage("Skill");
		Hud.SendMessage("JumpTouchPadPressed");
		Assert.Equal(0, GlobalManager.canPlayerJump);
		Host.Run(0.6f);
		Hud.SendMessage("Skill");
		Assert.Equal(3, shots.n);

		// Tab hands control to IceRobot, and SetFireRobotTarget gives it back to FireRobot.
		Host.Key(KeyCode.Tab, true);
		Host.Frame();
		Host.Key(KeyCode.Tab, false);
		Assert.Equal("IceRobot", GlobalManager.curTarget.name);
		Assert.True(Robot("IceRobot").canControl);
		Hud.SendMessage("SetFireRobotTarget");
		Assert.Equal("FireRobot", GlobalManager.curTarget.name);

		// U gathers both robots near x 4 and O near x 8, each within a single frame.
		Host.Key(KeyCode.U, true);
		Host.Frame();
		Near(4);
		Host.Key(KeyCode.U, false);
		Host.Key(KeyCode.O, true);
		Host.Frame();
		Near(8);
	}
}
