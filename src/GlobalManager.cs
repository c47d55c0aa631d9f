/*
 * Holds the game's shared state as static fields that any script reads and writes directly: level
 * indices, win, game-over and playing flags, movement and jump input, the current camera target,
 * and lookup tables built once when the class is first used. PauseGameTime and ResumeGameTime
 * change Unity's time scale and the gameTimePaused flag together. SetFullScreen stores a display
 * choice, and the remaining helpers classify the screen by its aspect ratio.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using com.syderex.utils;

public class GlobalManager : MonoBehaviour {
		/// <summary>
		/// Evaluated once, when the class is first initialized, so later reads do not query the
		/// platform again.
		/// </summary>
		public static bool isPortable = Application.platform == RuntimePlatform.Android 
			|| Application.platform == RuntimePlatform.IPhonePlayer;
		
		public static int TOTAL_BIG_LEVEL_NUM = 4;
		
		public const string isFullScreenKey = "isFullScreen";
		
		public static bool isRunFromMenu = false;
		public static bool isRunFromGameScene = false;
		public static bool isLoadAdvanceLevel = false;
		public static bool isGameOver = false;
		public static bool isWin = false;
		public static bool isPlaying = false;
		
		public static float cameraDistanceMax = 20;
		
		public static bool isPopedNotification = false;
		public static bool isSkillButtonTaped = false;
		
		public static bool canTrackFly = false;
		public static bool isOppositeFlying = false;
	
		public static int curBigLevel = 0;
		public static int curSmallLevel = 0;
		public static string curLevelName = string.Empty;
		public static int curUnlockedBigLevel = 0;
		public static int curUnlockedLevel = 0;
		public static int curSmallLevelScore = 0;
		public static int curDirection = 0;
		public static float curEffectDirection = 0;
		public static int curFlyDirection = 0;
		
		public static int canPlayerJump = 0;
		
		public static Transform curTarget = null;
		public static bool isCurTargetOnMovingPlatform = false;
		public static bool isCurTargetOnButton = false;
		
		public static bool gameTimePaused = false;
		
		public static int curLevelRobotsNum = 0;
		
		public static bool underShield = false;
		
		public static Hashtable isRobotsReachDestination = new Hashtable();
		
		public static Dictionary<string, Type> methodsHolder = new Dictionary<string, Type>();
		/// <summary>
		/// Static field initializers run in textual order, so classHolder and robotInfo are both
		/// filled by their setup methods during the same one-time class initialization.
		/// </summary>
		public static Dictionary<string, Type> classHolder = SetupClassInfo();
		
		public static Dictionary<int, int> advanceLevelNumbers = new Dictionary<int, int>(){
				{0, 2}, {1, 2}, {2, 2}, {3, 2}, {4, 2}, {5, 2}
		};
		
		public static Hashtable robotInfo = SetupRobotInfo();
		
		public static string DetectDevice () {
			// Width/height and height/width are both compared, so orientation does not matter. For
			// example, 960 by 640 gives 1.5 and returns the first label. Any size that matches
			// none of the listed ratios falls through to the last branch.
			if (Screen.width * 1.0 / Screen.height == 3.0/2.0 || 
				Screen.height * 1.0 / Screen.width == 3.0/2.0) {
				return "iPhone";
			} else if (Screen.width * 1.0 / (Screen.height * 1.0) == 1.775 
					|| Screen.height * 1.0 / (Screen.width * 1.0) == 0.5633802816901409) {
				return "iPhone";
			} else {
				return "iPad";
			}
		}
		
		public static void ShowDeviceInfo () {
			if (Screen.width * 1.0 / Screen.height == 3.0/2.0 || 
				Screen.height * 1.0 / Screen.width == 3.0/2.0) {
				Debug.Log("iphone 4 and before");
			} else if (Screen.width * 1.0 / (Screen.height * 1.0) == 1.775 
					|| Screen.height * 1.0 / (Screen.width * 1.0) == 0.5633802816901409) {
				Debug.Log("iphone 5");
			} else {
				Debug.Log("ipad");
			}
		}
		
		public static Hashtable SetupRobotInfo () {
			Hashtable robotInfo = new Hashtable();
			robotInfo.Add(0, "FireBall");
			robotInfo.Add(1, "IceBlock");
			robotInfo.Add(2, "Transform");
			robotInfo.Add(3, "Shield");
			robotInfo.Add(4, "Portal");
			robotInfo.Add(5, "Stealth");
			
			return robotInfo;
		}
		
		public static Dictionary<string, Type> SetupClassInfo () {
				Dictionary<string, Type> classHolder = new Dictionary<string, Type>();
				classHolder.Add("InputController", typeof(InputController));
				
				return classHolder;
		}
	
		public static void ResumeGameTime () {
			Time.timeScale = 1;
			gameTimePaused = false;
		}
		
		public static void PauseGameTime () {
			// A time scale of 0 freezes scaled time, so physics, Invoke and WaitForSeconds
			// coroutines stop until ResumeGameTime restores 1. Callers such as ShowPauseMenu check
			// gameTimePaused to see the paused state.
			Time.timeScale = 0;
			gameTimePaused = true;
		}
		
		public static void DisableIphoneAutoRotateFeatures () {
		}
		
		/// <summary>
		/// Stores the requested state as 1 or 0 under isFullScreenKey.
		/// </summary>
		public static void SetFullScreen (bool isFull) {
			// On the Android and iOS players nothing happens at all: the screen is left alone and
			// no preference is written.
			if (!isPortable) {
				Screen.fullScreen = isFull;
				PlayerPrefs.SetInt(isFullScreenKey, (isFull) ? 1 : 0);
				PlayerPrefs.Save();
			}
		}
}
