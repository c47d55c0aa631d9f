/*
 * Loads the Menu scene and checks the menu controller's sound switch, help panels, level panels,
 * level loading, outside links and toggle button against PlayerPrefs and ScoreManager state. Each
 * test resets the world and often saves scores before opening. It then sends messages to
 * GameMenuController by name and asserts right after, since SendMessage runs the handler at once.
 * Level items and stars are found and compared by their numeric object names.
 */
using System.Linq;
using Prime31;
using UnityEngine;
using Xunit;

public class MenuTests
{
	static GameMenuController Open()
	{
		// One frame is run after loading so the menu's start-up code has taken effect before the
		// test reads anything.
		Host.Load("Menu");
		Host.Frame();
		return World.Find<GameMenuController>("GameMenuController");
	}

	static SoundController Sound { get { return RelationManager<SoundController>.GetInstance(); } }
	static AudioSource Audio { get { return Sound.GetComponent<AudioSource>(); } }
	static UIToggleButton Toggler { get { return World.Find<UIToggleButton>("SoundToggler"); } }
	/// <summary>
	/// v goes as the message argument, for handlers such as SelectSmallLevel that take the chosen
	/// object.
	/// </summary>
	static void Send(string m, object v = null) { GameObject.Find("GameMenuController").SendMessage(m, v); }

	static void AssertStars(params int[] scores)
	{
		// Items are named by level number and stars by count. Star k must be active exactly when k
		// is at most that level's score, so a score of 2 shows stars 1 and 2 and hides 3.
		foreach (Transform item in GameObject.Find("SmallLevels").transform)
			foreach (Transform star in item.Find("LevelStartScores"))
				Assert.Equal(int.Parse(star.name) <= scores[int.Parse(item.name) - 1], star.gameObject.activeSelf);
	}

	static void AssertOffered(GameMenuController menu, int upTo)
	{
		// Item n must be active exactly when n is at most upTo, so upTo 3 offers the first three
		// small levels.
		Assert.Equal(menu.smallLevels.Select(g => int.Parse(g.name) <= upTo), menu.smallLevels.Select(g => g.activeSelf));
	}

	static void SaveScores(int big, params int[] scores)
	{
		// Writes straight to the keys ScoreManager names, scores[0] being small level 1. Which
		// keys are used can depend on isLoadAdvanceLevel, as the advance test shows.
		for (int i = 0; i < scores.Length; i++) PlayerPrefs.SetInt(ScoreManager.GetScoreName(big, i + 1), scores[i]);
	}

	[Fact]
	public void M1_MenuOpensWithMusicAndSoundOn()
	{
		World.Reset();
		Open();
		Assert.True(GlobalManager.isRunFromMenu);
		// The menu music is clip 0, playing on loop.
		Assert.Same(Sound.gameSounds[0], Audio.clip);
		Assert.True(Audio.isPlaying && Audio.loop);
		Assert.Equal("sound_on", Toggler.child.spriteName);
	}

	[Fact]
	public void M2_ToggleSoundTurnsItOff()
	{
		World.Reset();
		Open();
		Send("ToggleSound");
		// The click sound, clip 1, plays as sound goes off. The setting is saved as 0 and NGUI's
		// sound volume drops to 0.
		Assert.Same(Sound.gameSounds[1], Audio.lastPlayed);
		Assert.Equal(0, PlayerPrefs.GetInt("sound_effect_toogle", 1));
		Assert.False(Audio.isPlaying);
		Assert.Equal(0, NGUITools.soundVolume);
		Assert.Equal("sound_off", Toggler.child.spriteName);
	}

	[Fact]
	public void SoundSavedOffOpensSilentAndTogglesBackOn()
	{
		World.Reset();
		// Saving 0 before opening shows the stored setting is read at start-up.
		PlayerPrefs.SetInt("sound_effect_toogle", 0);
		Open();
		Assert.False(Audio.isPlaying);
		Assert.Equal("sound_off", Toggler.child.spriteName);
		Send("ToggleSound");
		Assert.Equal(1, PlayerPrefs.GetInt("sound_effect_toogle", 0));
		Assert.True(Audio.isPlaying);
		Assert.Same(Sound.gameSounds[0], Audio.clip);
		Assert.Equal(1, NGUITools.soundVolume);
		Assert.Equal("sound_on", Toggler.child.spriteName);
	}

	[Fact]
	public void M3_HelpFromSmallLevelHidesStarsAboveScore()
	{
		World.Reset();
		GlobalManager.curBigLevel = 2;
		SaveScores(2, 3, 1, 2, 0, 3, 1, 0, 2, 3);
		Open();
		// Hiding help that was opened from the small level panel refreshes the stars from these
		// saved scores.
		Send("ShowHelpFromSmallLevel");
		Send("HideHelp");
		AssertStars(3, 1, 2, 0, 3, 1, 0, 2, 3);
	}

	[Fact]
	public void HelpFromBigLevelPanelRefreshesNoStars()
	{
		World.Reset();
		GlobalManager.curBigLevel = 1;
		// All scores are 1, yet hiding help opened from the big level panel leaves every star
		// shown, so no refresh takes place.
		SaveScores(1, 1, 1, 1, 1, 1, 1, 1, 1, 1);
		Open();
		Send("ShowHelpFromMenuBigLevel");
		Send("HideHelp");
		AssertStars(3, 3, 3, 3, 3, 3, 3, 3, 3);
	}

	[Fact]
	public void M4_LevelPanelsFollowSavedProgress()
	{
		World.Reset();
		GameMenuController menu = Open();
		// Without progress only big level 1 and small level 1 are offered. Each unlock offers the
		// following level, so unlocking 1 and 2 offers 3.
		Send("InitBigLevelMenuData");
		Assert.Equal(new[] { true, false, false, false }, menu.bigLevelItems.Select(g => g.activeSelf));
		menu.DoInitSmallLevelMenuData(1);
		AssertOffered(menu, 1);
		ScoreManager.UnlockLevel(1, 1);
		ScoreManager.UnlockLevel(1, 2);
		menu.BackToSmallLevelMenu();
		AssertOffered(menu, 3);
		// Unlocking 3 to 8 still offers only four small levels without a purchase, while big level
		// 2 becomes available.
		for (int s = 3; s <= 8; s++) ScoreManager.UnlockLevel(1, s);
		menu.DoInitSmallLevelMenuData(1);
		AssertOffered(menu, 4);
		Send("InitBigLevelMenuData");
		Assert.Equal(new[] { true, true, false, false }, menu.bigLevelItems.Select(g => g.activeSelf));
		IAP.purchasesSucceed = true;
		try {
			IAPController.Instance.DoBuyFullVersion();
		} finally {
			// Resetting in finally keeps a failing purchase call from leaving later tests with
			// successful purchases.
			IAP.purchasesSucceed = false;
		}
		Host.Run(1.1f);
		menu = World.Find<GameMenuController>("GameMenuController");
		menu.DoInitSmallLevelMenuData(1);
		// After the full version purchase and the 1.1 second run, all nine small levels are
		// offered.
		AssertOffered(menu, 9);

		// Stars for groups 3 and 4 follow the saved scores, with unsaved levels at 0. The advance
		// panel stays locked, showing its help and hiding every level.
		SaveScores(3, 2, 1, 3);
		SaveScores(4, 3, 3, 3);
		menu.DoInitSmallLevelMenuData(3);
		AssertStars(2, 1, 3, 0, 0, 0, 0, 0, 0);
		menu.DoInitSmallLevelMenuData(4);
		AssertStars(3, 3, 3, 0, 0, 0, 0, 0, 0);
		menu.InitAdvanceLevelMenuData();
		Assert.True(menu.advLevelHelp.activeSelf);
		Assert.All(menu.advanceLevels, g => Assert.False(g.activeSelf));
	}

	[Fact]
	public void AdvancedLevelsNeed27BasicStarsOrPurchase()
	{
		World.Reset();
		// isLoadAdvanceLevel is switched around SaveScores so the first call writes advance scores
		// and the second basic scores. Basic group 3 then totals 8 × 3 + 2 = 26 stars, one short
		// of 27.
		GlobalManager.isLoadAdvanceLevel = true;
		SaveScores(3, 3, 3, 3, 3, 3, 3, 3, 3, 3);
		GlobalManager.isLoadAdvanceLevel = false;
		SaveScores(3, 3, 3, 3, 3, 3, 3, 3, 3, 2);
		GlobalManager.isLoadAdvanceLevel = true;
		GameMenuController menu = Open();
		menu.DoInitAdvanceLevelMenuData(3);
		Assert.True(menu.advLevelHelp.activeSelf);
		Assert.False(menu.advanceLevels[0].activeSelf);
		GlobalManager.isLoadAdvanceLevel = false;
		// Raising the last basic score to 3 gives 27 stars. Opening advance group 3 then sets
		// isLoadAdvanceLevel and curBigLevel and shows every level.
		SaveScores(3, 3, 3, 3, 3, 3, 3, 3, 3, 3);
		menu.DoInitAdvanceLevelMenuData(3);
		Assert.True(GlobalManager.isLoadAdvanceLevel);
		Assert.Equal(3, GlobalManager.curBigLevel);
		Assert.False(menu.advLevelHelp.activeSelf);
		Assert.All(menu.advanceLevels, g => Assert.True(g.activeSelf));
		// Group 4 has no basic stars and stays locked until the advance purchase flag is set.
		menu.DoInitAdvanceLevelMenuData(4);
		Assert.True(menu.advLevelHelp.activeSelf);
		ScoreManager.SetHasBuyIAP(ScoreManager.IAPUnlockAdvLevelsKey);
		menu.DoInitAdvanceLevelMenuData(4);
		Assert.False(menu.advLevelHelp.activeSelf);
		Assert.True(menu.advanceLevels[5].activeSelf);
	}

	[Fact]
	public void M5_ChooseLevelAndItsLoadingPanelLoadsIt()
	{
		World.Reset();
		GameMenuController menu = Open();
		// Selecting the item named 3 chooses small level 3. ShowProgressBar then shows the loading
		// panel, and the scene loads within a second and logs its start event.
		Send("SelectSmallLevel", GameObject.Find("SmallLevels").transform.Find("3").gameObject);
		Assert.Equal(3, GlobalManager.curSmallLevel);
		Send("ShowProgressBar");
		Assert.True(menu.loadingPanel.activeSelf);
		Host.Run(1);
		Assert.Equal("level_1_3", Application.loadedLevelName);
		Assert.Equal("level_1_3", GlobalManager.curLevelName);
		Assert.Contains("Umeng GA.StartLevel level_1_3", Host.Log);

		// Same path with LoadAdvanceLevel after the selection loads the adv_ scene of level 1-2.
		World.Reset();
		Open();
		Send("SelectSmallLevel", GameObject.Find("SmallLevels").transform.Find("2").gameObject);
		Send("LoadAdvanceLevel");
		Host.Run(1);
		Assert.True(GlobalManager.isLoadAdvanceLevel);
		Assert.Equal("level_adv_1_2", Application.loadedLevelName);
		Assert.Equal("level_adv_1_2", GlobalManager.curLevelName);
	}

	[Fact]
	public void M6_LinksRateAboutAndReload()
	{
		World.Reset();
		GameMenuController menu = Open();
		// Each message opens one link. Links are compared in send order, so the rate button comes
		// last and also records the rating.
		string[] msgs = { "ShowMoreGame", "VisitSite", "btnDevilGolf", "btnDevilGolfHD", "btnGameRobotFactory", "btnGameFightDesert", "btnGameRobotBros", "btnRateGame" };
		foreach (string m in msgs) Send(m);
		string[] urls = { "http://app.prilabex.example/public/MoreGamesiOS.html", "http://www.prilabex.example",
			"http://itunes.apple.com/en/app/devil-golf/id411667682?mt=8", "http://itunes.apple.com/en/app/devil-golf-hd/id416150237?mt=8",
			"http://itunes.apple.com/us/app/robot-factory/id395138057?mt=8", "http://itunes.apple.com/us/app/fight-desert/id331009606?mt=8",
			"http://itunes.apple.com/us/app/robot-bros/id455055887?mt=8",
			"itms-apps://ax.itunes.apple.com/WebObjects/MZStore.woa/wa/viewContentsUserReviews?type=Purple+Software&id=455055887" };
		// Only log lines starting with OpenURL are compared, so other logging between them does
		// not matter.
		Assert.Equal(urls.Select(u => "OpenURL: " + u), Host.Log.Where(l => l.StartsWith("OpenURL")));
		Assert.Equal(1, ScoreManager.GetHasRated());
		Send("ShowAboutUs");
		Assert.Same(Sound.gameSounds[1], Audio.lastPlayed);
		// ReloadMainMenu destroys the old controller within a frame, and a new one is present in
		// the reloaded Menu scene.
		Send("ReloadMainMenu");
		Host.Frame();
		Assert.True(menu == null);
		Assert.Equal("Menu", Application.loadedLevelName);
		Assert.NotNull(GameObject.Find("GameMenuController"));
	}

	[Fact]
	public void M7_ToggleButtonRestoresFlipsAndSaves()
	{
		World.Reset();
		Open();
		UIToggleButton t = Toggler;
		t.gameObject.SetActive(false);
		PlayerPrefs.SetString("SoundToggler", "sound_off");
		// The button is reactivated after saving so that its start-up reads the new saved value.
		t.gameObject.SetActive(true);
		Assert.Equal("sound_off", t.child.spriteName);
		// Right after restoring, isToggleOn is false in both toggle tests, whichever sprite is
		// shown; one click makes it true here.
		Assert.False(t.isToggleOn());
		t.SendMessage("OnClick");
		Assert.True(t.isToggleOn());
		Assert.Equal("sound_on", t.child.spriteName);
		Assert.Equal("sound_on", PlayerPrefs.GetString("SoundToggler"));
		// With isSave off, a click flips the sprite without saving, while SetToggleOnOff(false)
		// still writes sound_off.
		t.isSave = false;
		t.SendMessage("OnClick");
		Assert.Equal("sound_off", t.child.spriteName);
		Assert.Equal("sound_on", PlayerPrefs.GetString("SoundToggler"));
		t.SetToggleOnOff(false);
		Assert.Equal("sound_off", PlayerPrefs.GetString("SoundToggler"));
	}

	[Fact]
	public void ToggleButtonIgnoresUnknownSavedSprite()
	{
		World.Reset();
		Open();
		UIToggleButton t = Toggler;
		t.gameObject.SetActive(false);
		PlayerPrefs.SetString("SoundToggler", "other");
		t.gameObject.SetActive(true);
		// An unknown saved value leaves the sound_on sprite, and a click flips it to sound_off.
		Assert.Equal("sound_on", t.child.spriteName);
		Assert.False(t.isToggleOn());
		t.SendMessage("OnClick");
		Assert.Equal("sound_off", t.child.spriteName);
	}

	[Fact]
	public void M8_SoundManagerSharesSoundControllerSetting()
	{
		World.Reset();
		Open();
		// SoundManager and SoundController share one setting: a toggle through one is seen by the
		// other, and turning sound back on restarts the music.
		SoundManager.ToggleSound();
		Assert.False(Sound.IsSoundOn());
		Sound.ToggleSound();
		Assert.True(SoundManager.IsSoundOn());
		Assert.True(Sound.bgmAudio.isPlaying);
	}
}
