/*
 * Menu button handlers that show or hide level items from saved progress, set GlobalManager's
 * current group, level and advanced-mode flag, and play click sounds. The advanced flag has to be
 * set before each ScoreManager call, because ScoreManager picks basic or advanced PlayerPrefs keys
 * from it. Small-level items are tied to saved data by parsing each object's name as its level
 * number, so those names are part of the contract.
 */
using UnityEngine;

public partial class GameMenuController : MonoBehaviour
{
    private void RunFromGameScene()
    {
    }

    private void BackToBigLevelFromGameScene()
    {
        InitBigLevelMenuData();
    }

    private void InitBigLevelMenuData()
    {
        // Must come before the unlock query, which reads basic or advanced keys according to this
        // flag.
        GlobalManager.isLoadAdvanceLevel = false;
        int curUnlockBigLevel = ScoreManager.GetCurUnlockBigLevel();
        for (int i = 0; i < bigLevelItems.Length; i++) {
            // Item i shows when i is below the unlock count: with a count of 3, items 0 to 2 show
            // and the rest hide.
            NGUITools.SetActive(bigLevelItems[i], i < curUnlockBigLevel);
        }
    }

    public void BackToSmallLevelMenu()
    {
        PlayClickSound();
        DoInitSmallLevelMenuData(GlobalManager.curBigLevel);
    }

    public void DoInitSmallLevelMenuData(int bigLevelNumber)
    {
        GlobalManager.curBigLevel = bigLevelNumber;
        GlobalManager.isLoadAdvanceLevel = false;
        int curUnlockSmallLevel = ScoreManager.GetCurUnlockSmallLevel();
        // Free or unpurchased builds cap each group at level 4.
        int maxSmallLevel = (AppVersion.IsFreeVersionOrUnpurchased()) ? 4 : 9;
        foreach (GameObject smallLevel in smallLevels) {
            // Item names are their level numbers; a non-numeric name throws here.
            int n = int.Parse(smallLevel.name);
            // Level 1 shows even with nothing unlocked; the others need both the cap and the
            // unlock count. Example: cap 4 with count 6 shows 1 to 4; cap 9 with count 2 shows 1
            // and 2.
            NGUITools.SetActive(smallLevel, n <= maxSmallLevel && (n == 1 || n <= curUnlockSmallLevel));
        }
        // Runs after the group and flag are set, because SetupStars reads both.
        SetupStars();
    }

    public void InitAdvanceLevelMenuData()
    {
        DoInitAdvanceLevelMenuData(GlobalManager.curBigLevel);
    }

    /// <summary>
    /// The group's basic stars are read before the switch to advanced mode, whose keys differ.
    /// </summary>
    public void DoInitAdvanceLevelMenuData(int bigLevelNumber)
    {
        GlobalManager.curBigLevel = bigLevelNumber;
        GlobalManager.isLoadAdvanceLevel = false;
        // Sums the basic-mode scores of levels 1 to 9 of this group.
        int basicStars = ScoreManager.GetBigLevelTotalScore(bigLevelNumber, 12);
        // From here on, ScoreManager reads and writes advanced keys, and the flag is left on.
        GlobalManager.isLoadAdvanceLevel = true;

        // Unlocked by reaching the star threshold or by a recorded advanced-unlock purchase; 27
        // basic stars at the default threshold unlock without buying.
        bool isUnlocked = basicStars >= starNumForUnlockAdvLevel
            || ScoreManager.GetHasBuyIAP(ScoreManager.IAPUnlockAdvLevelsKey) == 1;
        foreach (GameObject advanceLevel in advanceLevels) {
            NGUITools.SetActive(advanceLevel, isUnlocked);
        }
        // The help item takes the levels' place while they are locked.
        NGUITools.SetActive(advLevelHelp, !isUnlocked);
    }

    private void LoadAdvanceLevel()
    {
        // Set before the loading panel appears, so later ScoreManager lookups use advanced keys.
        GlobalManager.isLoadAdvanceLevel = true;

        ActiveLoadingPanel();
    }

    private void ActiveLoadingPanel()
    {
        loadingPanel.SetActiveRecursively(true);
    }

    private void ShowProgressBar()
    {
        ActiveLoadingPanel();
    }

    public void ShowAboutUs()
    {
        PlayClickSound();
    }

    public void ShowMoreGame()
    {
        PlayClickSound();
        Application.OpenURL("http://app.prilabex.example/public/MoreGamesiOS.html");
    }

    private void PlayClickSound()
    {
        // PlayMenuSound checks only the sound setting, so clicks play in the menu, where
        // PlaySound's isPlaying check would drop them.
        RelationManager<SoundController>.GetInstance().PlayMenuSound(1);
    }

    /// <summary>
    /// NGUI button messages pass the button's object; items are named by their number.
    /// </summary>
    private void SelectSmallLevel(GameObject go)
    {
        // Later score lookups read the level from curSmallLevel.
        GlobalManager.curSmallLevel = int.Parse(go.name);
    }

    private void ToggleSound()
    {
        PlayClickSound();
        RelationManager<SoundController>.GetInstance().ToggleBGMusic();
        // Resyncs the toggle with the setting ToggleBGMusic just flipped.
        SetupSoundBtnState();
    }

    private void SetupSoundBtnState()
    {
        // Nothing is pushed while the toggler is inactive.
        if (!soundToggler.active) {
            return;
        }

        if (RelationManager<SoundController>.GetInstance().IsSoundOn()) {
            // IsSoundOn also sets NGUITools.soundVolume to match the saved flag.
            soundToggler.SendMessage("SetToggleOnOff", true);
        } else {
            soundToggler.SendMessage("SetToggleOnOff", false);
        }
    }

    private void ShowHelpFromMenuBigLevel()
    {
        RelationManager<SoundController>.GetInstance().PlaySound((int) SoundType.OPEN_RATE_PANEL);
        GlobalManager.SetFullScreen(false);
        // HideHelp checks this to decide whether stars need redrawing.
        helpBackToPrePanel = "MenuBigLevel";
    }

    private void ShowHelpFromSmallLevel()
    {
        RelationManager<SoundController>.GetInstance().PlaySound((int) SoundType.OPEN_RATE_PANEL);
        GlobalManager.SetFullScreen(false);
        // Tells HideHelp to redraw the small-level stars on return.
        helpBackToPrePanel = "MenuSmallLevel";
    }
    
    /// <summary>
    /// Child names under SmallLevels and LevelStartScores must parse as integers, or int.Parse
    /// throws. A star icon shows when its number is at most the saved score and hides above it.
    /// Example: with a score of 2, icons "1" and "2" show and "3" is hidden.
    /// </summary>
    private void SetupStars()
    {
        // Needs an active object named SmallLevels; GameObject.Find returns null otherwise.
        Transform slview = GameObject.Find("SmallLevels").transform;
        foreach (Transform child in slview) {
            // Scores come from whichever mode isLoadAdvanceLevel currently selects.
            int levelScore = ScoreManager.GetLevelScore(GlobalManager.curBigLevel, int.Parse(child.gameObject.name));
            foreach (Transform starIconChild in child.transform.Find("LevelStartScores")) {
                starIconChild.gameObject.active = int.Parse(starIconChild.gameObject.name) <= levelScore;
            }
        }
    }
    
    private void HideHelp() {
        RelationManager<SoundController>.GetInstance().PlaySound((int) SoundType.OPEN_RATE_PANEL);

        // Only the small-level panel shows stars, so returning to the big-level panel skips the
        // refresh.
        if ("MenuSmallLevel" == helpBackToPrePanel) {
            SetupStars();
        }
    }

    private void ReloadMainMenu()
    {
        // Reloading the scene runs Awake and Start again, re-marking the run as from the menu and
        // restarting menu music.
        Application.LoadLevel("Menu");
    }
    
    private void VisitSite()
    {
        PlayClickSound();
        Application.OpenURL("http://www.prilabex.example");
    }

    private void btnDevilGolf()
    {
        Application.OpenURL(
            "http://itunes.apple.com/en/app/devil-golf/id411667682?mt=8");
    }

    private void btnDevilGolfHD()
    {
        Application.OpenURL(
            "http://itunes.apple.com/en/app/devil-golf-hd/id416150237?mt=8");
    }

    private void btnGameRobotFactory()
    {
        Application.OpenURL("http://itunes.apple.com/us/app/robot-factory/id395138057?mt=8");
    }

    private void btnGameFightDesert()
    {
        Application.OpenURL("http://itunes.apple.com/us/app/fight-desert/id331009606?mt=8");
    }

    private void btnGameRobotBros()
    {
        Application.OpenURL("http://itunes.apple.com/us/app/robot-bros/id455055887?mt=8");
    }

    private void btnRateGame()
    {
        // The rated flag is saved as soon as the button is pressed.
        ScoreManager.SetHasRated(1);

        // Non-mobile platforms open a web page; iPhone and Android open the review link instead.
        if (Application.platform != RuntimePlatform.IPhonePlayer && Application.platform != RuntimePlatform.Android) {
            Application.OpenURL("http://itunes.apple.com/us/app/robot-bros/id469766079?ls=1&mt=12");
        } else {
            Application.OpenURL("itms-apps://ax.itunes.apple.com/WebObjects/MZStore.woa/wa/viewContentsUserReviews?type=Purple+Software&id=455055887");
        }
    }
}
