/*
 * Static app-wide settings: build flags, version, store and page addresses, keys for analytics,
 * licensing and the ad networks, plus the ad gating values that KMADManager reads.
 */
using UnityEngine;

public class KMGlobalVar
{
	public const bool IS_PROD_VERSION = true;

	public static readonly bool isFreeVersion = true;

	public static readonly string versionNum = "1.21";
    /// <summary>
    /// Set once when the class is first used: true only on iPhone or Android players, so editor and
    /// desktop runs get false and KM3rdSDKManager skips most analytics calls.
    /// </summary>
    public static readonly bool isMobile = Application.platform == RuntimePlatform.IPhonePlayer 
                                            || Application.platform == RuntimePlatform.Android;
	public static string talkingDataID = "YOUR_TALKINGDATA_APP_ID";
	public static readonly string UMengID = "YOUR_UMENG_APP_KEY";

	public static string platform = "Android";
	public static string appID =	"com.syderex.free.RobotBrosDeluxeFree";
	public static string appURL = "http://play.google.com/store/apps/details?id=com.syderex.RobotBrosDeluxe";
	/// <summary>
	/// UMengID and channelID are the two values that KM3rdSDKManager.GAStart passes to Umeng.
	/// </summary>
	public static string channelID = "GooglePlay";

	/// <summary>
	/// The page that KMADManager.ShowMoreGames opens.
	/// </summary>
	public static string more108kmGamesUrl = "http://app.example/public/MoreGamesAndroid.html";

	public static string rateURL = "market://details?id=com.syderex.RobotBrosDeluxe";


	//GameUrl
	public static string gameUrl_RobotBrosFree = "https://play.google.com/store/apps/details?id=com.syderex.free.RobotBrosFree";
	public static string gameUrl_RobotBrosDeluxe = "https://play.google.com/store/apps/details?id=com.syderex.RobotBrosDeluxe";
	public static string gameUrl_RobotBrosSpace = "https://play.google.com/store/apps/details?id=com.syderex.free.RobotBrosSpace";
	public static string gameUrl_RobotBrosGravity = "https://play.google.com/store/apps/details?id=com.syderex.RobotBrosGravity";
	public static string gameUrl_RobotBrosAllStars = "https://play.google.com/store/apps/details?id=com.syderex.RobotBrosAllStars";

	public static string ANDROID_PUB_KEY =	"YOUR_GOOGLE_PLAY_LICENSE_PUBLIC_KEY";

	/// <summary>
	/// KMADManager.Awake copies these Chartboost and Admob ids into ADIDS; names without a suffix
	/// go to the iOS fields and the _Android names go to the Android fields.
	/// </summary>
	public static string CHARTBOOST_APP_ID = "YOUR_CHARTBOOST_APP_ID_IOS"; 
	public static string CHARTBOOST_APP_SIGN = "YOUR_CHARTBOOST_APP_SIGNATURE_IOS";
	public static string CHARTBOOST_APP_ID_Android = "YOUR_CHARTBOOST_APP_ID_ANDROID";
	public static string CHARTBOOST_APP_SIGN_Android = "YOUR_CHARTBOOST_APP_SIGNATURE_ANDROID";

	public static string ADMOB_BANNER_ID = "YOUR_ADMOB_BANNER_ID_IOS";
	public static string ADMOB_FULLSCREEN_ID = "YOUR_ADMOB_INTERSTITIAL_ID_IOS";
	public static string ADMOB_BANNER_ID_Android = "YOUR_ADMOB_BANNER_ID_ANDROID";
	public static string ADMOB_FULLSCREEN_ID_Android = "YOUR_ADMOB_INTERSTITIAL_ID_ANDROID";

	public static string ADMOB_TEST_DEVICE_ID_Android = "YOUR_ADMOB_TEST_DEVICE_ID_ANDROID";
	public static string ADMOB_TEST_DEVICE_ID = "YOUR_ADMOB_TEST_DEVICE_ID_IOS";

	/// <summary>
	/// PlayerPrefs key whose value 1 marks ads as removed; KMADManager.RemoveAD writes it and
	/// IsADRemoved reads it.
	/// </summary>
	public const string REMOVE_PREFS_KEY = "isRemoveAd";
	/// <summary>
	/// Lowest GlobalManager.curSmallLevel at which KMADManager.CanShowAD allows ads.
	/// </summary>
	public static readonly int showAdFromLevel = 2;

	public enum pauseGameMenu { GAME_OVER = 4 }

	/// <summary>
	/// The rate prompt comes one level before a group ends: free groups end at 4, paid at 9.
	/// </summary>
	public enum pauseAdMax { FREE = 3, PAID = 8 }

}
