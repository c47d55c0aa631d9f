/*
 * Drives in-game input and the pause, game-over and level-complete screens. Start hides every
 * panel, registers this instance with RelationManager under its type name, and locks the pause
 * menu for four seconds. Update then polls the keyboard each frame for firing, target switching,
 * advancing after a win and two robot-teleport keys. Level progress is read from and written to
 * GlobalManager's static fields and ScoreManager.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using com.syderex.utils;

public class InputController : MonoBehaviour {
	
	public GameObject[] uiPanels;
	public GameObject[] starsToggler;
	public UILabel[] levelInfos;
	public UILabel[] skillNums;
	
	public GameObject loadingPanel;
	public GameObject unlockPanel;
	public GameObject soundToggler;
	public GameObject levelInfo;
	
	public TextAsset gameFont = null;
	
	public Material fontMaterial = null;
	
	private Camera camera;
	private bool isFiring = false;
	private bool canResponseInput = false;
	private bool hasGeneratedLevelInfo = false;
	private bool isTabFroze = false;
	private bool hasTapNtoNextNevel = false;
	private float firingTime = 0.5f;
	private float freezeTabTime = 0.5f;
	
	void Awake () {
		
	}
	
	/// <summary>
	/// Activates the chosen entry before deactivating all the others. The index must be within the
	/// array, so for the star toggles curSmallLevelScore must be less than starsToggler.Length.
	/// </summary>
	private void ActivateMenuIntoList (GameObject[] panels, int index) {
		NGUITools.SetActive(panels[index], true);
		for (int i = 0; i < panels.Length; i++) {
			if (i == index) {
				continue;
			}
			NGUITools.SetActive(panels[i], false);
		}
	}
	void Start () {
		HideAllPanel(uiPanels);
		// DelayPuaseGame later looks the controller up by the name "InputController", which is
		// what GetType().ToString() yields for this class.
		RelationManager<InputController>.Register(this.GetType().ToString(), this);
		Invoke("ResetFlag", 4.0f);
		ActivateMenuIntoList(starsToggler, 0);
		GenerateLevelInfo();
	}
	
	void ResetFlag () {
		canResponseInput = true;
	}
	void Update () {
		// isFiring stays true until ResetIsFiring has waited 0.5 seconds of scaled time, so
		// holding return fires at most once per interval. FireEffect uses SendMessage's default,
		// which requires a receiver; the key-up message does not.
		if (GlobalManager.isPlaying && !isFiring && Input.GetKey("return") && !GlobalManager.isGameOver) {
			isFiring = true;
			StartCoroutine(ResetIsFiring());
			RelationManager<CameraScrolling>.GetInstance().GetTarget().SendMessage("FireEffect");
		}
		
		if (GlobalManager.isPlaying && Input.GetKeyUp("return")) {
			RelationManager<CameraScrolling>.GetInstance().GetTarget().SendMessage("FireEffectUp", SendMessageOptions.DontRequireReceiver);
		}
		
		// Holding Tab switches target once, then again every freezeTabTime seconds, because
		// ResetFroze is scheduled with Invoke.
		if (Input.GetKey(KeyCode.Tab) && !isTabFroze) {
				isTabFroze = true;
				Invoke("ResetFroze", freezeTabTime);
				RelationManager<CameraFocus>.GetInstance().SwitchTargetByTab();
		}
		
		// Nothing in this class clears hasTapNtoNextNevel, so N advances at most once per
		// controller instance.
		if (GlobalManager.isWin && Input.GetKey(KeyCode.N) && !hasTapNtoNextNevel) {
				hasTapNtoNextNevel = true;
				NextLevel();
		}
		
		
		// Both keys move every child of the object named "Robots" onto a marker found by name. O
		// places them 0.4 units above "Destination" and U places them on "Star"; each key relies
		// on those objects existing in the scene.
		if (Input.GetKey(KeyCode.O)) {
			GameObject star = GameObject.Find("Destination");
			foreach (Transform robot in GameObject.Find("Robots").transform) {
				robot.position = star.transform.position + (new Vector3(0, 0.4f, 0));
			}
		}
		
		if (Input.GetKey(KeyCode.U)) {
			GameObject star = GameObject.Find("Star");
			Vector3 starPos = star.transform.position;
			foreach (Transform robot in GameObject.Find("Robots").transform) {
				robot.position = starPos;
			}
		}	
	}
	
	private void ResetFroze () {
			isTabFroze = false;
	}
	
	void Setup () {
	}
	
	private void Skill () {
		
		Transform target = RelationManager<CameraScrolling>.GetInstance().GetTarget();
		if (target && !isFiring) {
				isFiring = true;
				StartCoroutine(ResetIsFiring());
				target.SendMessage("FireEffect");
		}
	}
	
	public void ShowPauseDialog (int index) {
		RelationManager<SoundController>.GetInstance().PlaySound((int) SoundType.OPEN_RATE_PANEL);
		GlobalManager.PauseGameTime();
		NGUITools.SetActive(uiPanels[index], true);
		GenerateLevelInfo();
	}
	
	private void ShowPauseMenu () {
		// Refuses to pause during the four-second start lock, after a win or game over, or when
		// already paused. It only pauses time and plays a sound; no panel is shown.
		if (!canResponseInput || GlobalManager.isWin || GlobalManager.isGameOver || GlobalManager.gameTimePaused) {
			return;
		}

		GlobalManager.PauseGameTime();
		RelationManager<SoundController>.GetInstance().PlaySound((int) SoundType.OPEN_RATE_PANEL);
	}
	
	private void DismissPauseDialog () {
		RelationManager<SoundController>.GetInstance().PlaySound((int) SoundType.OPEN_RATE_PANEL);
		GlobalManager.ResumeGameTime();
	}
	
	
	private void btnRateGame () {
			ScoreManager.SetHasRated(1);
			if (Application.platform != RuntimePlatform.IPhonePlayer &&
				Application.platform != RuntimePlatform.Android) {
				Application.OpenURL(KMGlobalVar.appURL);
			} else {
				Application.OpenURL(KMGlobalVar.rateURL);
			}
			BackToMenu();
	}
	
	private void ShowRateGameMenu () {
			if (ScoreManager.GetHasRated() != 0) {
				BackToMenu();	
			}
	}
	
	private void BackToMenu () {
			GlobalManager.isRunFromGameScene = true;
			// Time is resumed before the scene load because Time.timeScale persists across scenes.
			GlobalManager.ResumeGameTime();
			GlobalManager.curLevelName = "Menu";
			Application.LoadLevel("Loading");
			GlobalManager.isWin = false;
	}
	
	private void Pause () {
		
	}
	
	private void ActiveLoadingPanel () {

	}
	
	public void RightTouchPadPressed () {
		GlobalManager.curDirection = 1;
	}
	
	public void LeftTouchPadPressed () {
		GlobalManager.curDirection = - 1;
	}
	
	private void JumpTouchPadPressed () {
		if (isFiring) {
			return;
		}
		GlobalManager.canPlayerJump = 1;
	}
	
	private IEnumerator ResetIsFiring () {
		yield return new WaitForSeconds(firingTime);
		isFiring = false;
	}
	
	private void SetFireRobotTarget () {
		Camera.main.SendMessage("SetTargetByName", "FireRobot");
	}

	
	private void DoLoadNext () {
		// The index is incremented before the name is built. With curBigLevel 1 and curSmallLevel
		// 2, the name is "level_1_3", or "level_adv_1_3" for advanced levels.
		GlobalManager.curSmallLevel++;
		string levelName = "";
		if (GlobalManager.isLoadAdvanceLevel) {
			levelName = "level_adv_" + GlobalManager.curBigLevel + "_" + GlobalManager.curSmallLevel;
		} else {
			levelName = "level_" + GlobalManager.curBigLevel + "_" + GlobalManager.curSmallLevel;
		}
		GlobalManager.curLevelName = levelName;
		GlobalManager.ResumeGameTime();
		Application.LoadLevel("Loading");
	}
	
	private void LoadNext () {
		int limit = (AppVersion.IsFreeVersion)? ((int) KMGlobalVar.pauseAdMax.FREE) 
			: ((int) KMGlobalVar.pauseAdMax.PAID);
		// Reaching the limit level without having rated shows panel 4 and stops here, so this call
		// loads nothing.
		if (GlobalManager.curSmallLevel == limit
			&& ScoreManager.GetHasRated() == 0)
		{
			ShowPauseDialog(4);
			return;
		}
		
		// Basic levels keep loading while curSmallLevel is below 4 for free or unpurchased builds
		// and below 9 otherwise; advanced levels load while it is below 6. For example, a free
		// build at level 3 loads level 4, and a call at level 4 shows the completion panel
		// instead.
		int deadLine = (AppVersion.IsFreeVersionOrUnpurchased())? 4 : 9;
		if (((!GlobalManager.isLoadAdvanceLevel) && GlobalManager.curSmallLevel < deadLine) || 
			(GlobalManager.isLoadAdvanceLevel && GlobalManager.curSmallLevel < 6)) {
				DoLoadNext();
		} else if (GlobalManager.isLoadAdvanceLevel) {
				// The advanced branch swaps panel 0 for panel 3, shows the big level's score out
				// of 18 and hides both follow-up buttons.
				GlobalManager.isWin = false;
				NGUITools.SetActive(uiPanels[3], true);
				NGUITools.SetActive(uiPanels[0], false);
				foreach (Transform child in uiPanels[3].transform) {
						if (child.gameObject.name == "ScoreInfo") {
								UILabel info = child.gameObject.GetComponent<UILabel>();
								info.text = string.Empty 
									+ ScoreManager.GetBigLevelTotalScore(GlobalManager.curBigLevel, 12) + "/" 
									+ 18;
						} else if (child.gameObject.name == "NextSection") {
							NGUITools.SetActive(child.gameObject, false);
						} else if (child.gameObject.name == "ExpertLevels") {
							NGUITools.SetActive(child.gameObject, false);
						}
				}
		} else {
				NGUITools.SetActive(uiPanels[3], true);
				NGUITools.SetActive(uiPanels[0], false);
			int curUnlockBigLevel = ScoreManager.GetCurUnlockBigLevel();
			
			// Unlocks the next big level only when the one just finished is the highest unlocked,
			// so replaying an earlier section leaves saved progress as it is. The small-level
			// unlock restarts at 0.
			if (GlobalManager.curBigLevel >= curUnlockBigLevel) {
				ScoreManager.SaveCurUnlockBigLevel(curUnlockBigLevel + 1);
				ScoreManager.SaveCurUnlockSmallLevel(0);
			}
			
				
				GlobalManager.isWin = false;
				foreach (Transform child in uiPanels[3].transform) {
						if (child.gameObject.name == "ScoreInfo") {
								UILabel info = child.gameObject.GetComponent<UILabel>();
								int maxScore = (AppVersion.IsFreeVersionOrUnpurchased())? 
									12
									: 27;
								info.text = string.Empty + ScoreManager.GetBigLevelTotalScore(GlobalManager.curBigLevel, 12) 
									+ "/" + maxScore;
						} else if (child.gameObject.name == "NextSection") {
							// NextSection stays visible until curBigLevel reaches
							// TOTAL_BIG_LEVEL_NUM. ExpertLevels stays visible only when the score
							// is at least 27.
							if (GlobalManager.curBigLevel >= GlobalManager.TOTAL_BIG_LEVEL_NUM) {
								NGUITools.SetActive(child.gameObject, false);
							}
						} else if (child.gameObject.name == "ExpertLevels") {
							if (ScoreManager.GetBigLevelTotalScore(GlobalManager.curBigLevel, 12) < 
									27) {
										NGUITools.SetActive(child.gameObject, false);
									}
						}
				}
		}
	}
	
	private void NextLevel () {
		// Uses bounds of 8 and 5 and reloads through GameLoader rather than loading the "Loading"
		// scene. curSmallLevel is incremented before LoadNextLevel is called.
		if (((!GlobalManager.isLoadAdvanceLevel) && GlobalManager.curSmallLevel < 8) || 
			(GlobalManager.isLoadAdvanceLevel && GlobalManager.curSmallLevel < 5)) {
				GlobalManager.curSmallLevel++;
				ActiveLoadingPanel();
				RelationManager<GameLoader>.GetInstance("GameLoader").LoadNextLevel();
				GlobalManager.isWin = false;
				GlobalManager.ResumeGameTime();
				DismissPauseDialog();
		} else if (GlobalManager.isLoadAdvanceLevel) {
				GlobalManager.isWin = false;
				foreach (Transform child in unlockPanel.transform) {
						if (child.gameObject.name == "ScoreInfo") {
								
						} else if (child.gameObject.name == "NextSection") {
							child.gameObject.active = false;
						} else if (child.gameObject.name == "ExpertLevels") {
							child.gameObject.active = false;
						}
				}
		} else {
			int curUnlockBigLevel = ScoreManager.GetCurUnlockBigLevel();
			
			if (GlobalManager.curBigLevel >= curUnlockBigLevel) {
				ScoreManager.SaveCurUnlockBigLevel(curUnlockBigLevel + 1);
				ScoreManager.SaveCurUnlockSmallLevel(0);
			}
				GlobalManager.isWin = false;
				foreach (Transform child in unlockPanel.transform) {
						if (child.gameObject.name == "ScoreInfo") {
								
						} else if (child.gameObject.name == "NextSection") {
							if (GlobalManager.curBigLevel >= GlobalManager.TOTAL_BIG_LEVEL_NUM) {
								child.gameObject.active = false;
							}
						} else if (child.gameObject.name == "ExpertLevels") {
							child.gameObject.active = false;
						}
				}
		}
		
	}
	
	private void GenerateLevelInfo () {
			for (int i = 0; i < levelInfos.Length; i++) {
				string prefix = (GlobalManager.isLoadAdvanceLevel)? "Advance " : "Basic ";
				levelInfos[i].text = prefix + GlobalManager.curBigLevel + "-" + GlobalManager.curSmallLevel;
			}
	}
	
	public void SetSkillNum (int idx, int num) {
		skillNums[idx].text = string.Empty + num;
	}
	
	private void RestartLevel () {
		Application.LoadLevel("Loading");
		GlobalManager.ResumeGameTime();
	}
	
	private void RefreshLevel () {
		// Marks the game over and reloads through GameLoader without incrementing curSmallLevel,
		// unlike NextLevel.
		GlobalManager.isGameOver = true;
		GlobalManager.isWin = false;
		RelationManager<GameLoader>.GetInstance("GameLoader").LoadNextLevel();
		GlobalManager.ResumeGameTime();
	}
	
	private void ToggleSound () {
		RelationManager<SoundController>.GetInstance().ToggleSound();
	}
	
	public void ToggleStars () {
		ActivateMenuIntoList(starsToggler, GlobalManager.curSmallLevelScore);
	}
	
	public void PauseGame () {
		// The failure is reported to the SDK only for levels started from the menu. isGameOver is
		// set at once, so Update stops return-key firing while the dialog waits one second.
		if (GlobalManager.isRunFromMenu) {
			com.syderex.utils.KM3rdSDKManager.Instance.GALevelFailed(GlobalManager.curLevelName);
		}
		GlobalManager.isGameOver = true;
		StartCoroutine(DelayPuaseGame());
	}
	
	IEnumerator DelayPuaseGame () {
		yield return new WaitForSeconds(1.0f);
		RelationManager<SoundController>.GetInstance().PlaySound((int) SoundType.GAMEOVER);
		// Looks up the registered controller by name instead of using this, then shows the
		// game-over panel; ShowPauseDialog also pauses time.
		RelationManager<InputController>.GetInstance("InputController").ShowPauseDialog((int) KMGlobalVar.pauseGameMenu.GAME_OVER);
		// An ad is shown only for menu-started runs at or beyond showAdFromLevel.
		if (GlobalManager.isRunFromMenu && GlobalManager.curSmallLevel >= KMGlobalVar.showAdFromLevel) {
			KMADManager.Instance.ShowAD();
		}
	}
	
	private void HideAllPanel (GameObject[] panels) {
		for (int i = 0; i < panels.Length; i++) {
			NGUITools.SetActive(panels[i], false);
		}
	}
}
