/*
 * Drives the ads, store, analytics, persistent-manager and push-popup code through the Menu and
 * level scenes, and checks the lines these services write to Host.Log. Menu loads the menu scene
 * and returns the ad manager singleton. FromMenu sets the globals a menu pick would set, loads
 * that level and runs four seconds. Count matches log lines by prefix, so a short prefix such as
 * "AdsManager.Show" counts banners and interstitials together.
 */
using System;
using AppAdvisory.Ads;
using com.syderex.utils;
using Prime31;
using UnityEngine;
using Xunit;

public class ServiceTests
{
	static KMADManager Menu()
	{
		Host.Load("Menu");
		Host.Frame();
		return KMADManager.Instance;
	}

	static int Count(string start) { return Host.Log.FindAll(l => l.StartsWith(start)).Count; }

	static void FromMenu(int small)
	{
		GlobalManager.isRunFromMenu = true;
		GlobalManager.curSmallLevel = small;
		GlobalManager.curLevelName = "level_1_" + small;
		Host.Load(GlobalManager.curLevelName);
		Host.Run(4);
	}

	static GameObject[] Panels() { return IAPController.Instance.menuCtrl.iapPanels; }

	static GameObject PushPanel() { return UnityEngine.Object.FindObjectOfType<MenuCtrl>().pushPanel; }

	[Fact]
	public void V1_GameOverFromLevel2ShowsAnAdAndMoreGamesOpens()
	{
		World.Reset();
		Menu();
		FromMenu(2);
		// Ads are counted before pausing; the one extra ad expected afterwards may be either kind.
		int ads = Count("AdsManager.ShowBanner") + Count("AdsManager.ShowInterstitial: ");
		GameObject.Find("HUD").SendMessage("PauseGame");
		Host.Run(1.1f);
		Assert.Equal(ads + 1, Count("AdsManager.ShowBanner") + Count("AdsManager.ShowInterstitial: "));
		// The pause also logs a fail-level analytics event for level_1_2.
		Assert.Contains("Umeng GA.FailLevel level_1_2", Host.Log);
		KMDontDestroy.instance.SendMessage("ShowMoreGames");
		Assert.Contains("OpenURL: http://app.example/public/MoreGamesAndroid.html", Host.Log);
	}

	[Fact]
	public void V2_ProductsListedAndUnpaidPurchaseUnlocksNothing()
	{
		World.Reset();
		Menu();
		Assert.Equal(3, Count("Product list received"));
		Assert.Contains("<IAPProduct> productId: " + IAPItems.IAP_PROD_RemoveADs + ", title: " + IAPItems.IAP_PROD_RemoveADs + ", price: , description: ", Host.Log);
		IAPController store = IAPController.Instance;
		// Without IAP.purchasesSucceed set, the purchase fails: nothing is saved and the app still
		// counts as free or unpurchased.
		store.SendMessage("DoBuyUnlockBasic", store.gameObject);
		Assert.True(Panels()[2].activeSelf);
		Assert.True(Panels()[0].activeSelf);
		Assert.False(Panels()[1].activeSelf);
		Assert.Equal(0, ScoreManager.GetHasBuyIAP(ScoreManager.IAPUnlockBasicLevelsKey));
		Assert.True(AppVersion.IsFreeVersionOrUnpurchased());
		// A restore with nothing bought leaves the store object in place after 2 s.
		store.SendMessage("DoIAPRestore", store.gameObject);
		Host.Run(2);
		Assert.True(store);
		Assert.Contains("IAP.restoreCompletedTransactions: nothing to restore", Host.Log);
	}

	[Fact]
	public void V3_EachAnalyticsCallLogsItsUmengCall()
	{
		World.Reset();
		Menu();
		Assert.Contains("Umeng Analytics.StartWithAppKeyAndChannelId YOUR_UMENG_APP_KEY GooglePlay", Host.Log);
		KM3rdSDKManager ga = KM3rdSDKManager.Instance;
		// Clearing the log first leaves only the analytics lines from the calls below, which are
		// checked in order.
		Host.Log.Clear();
		ga.GALevelStart("a");
		ga.GALevelCompleted("b");
		ga.GALevelFailed("c");
		ga.GASetUserLevel(3);
		ga.GAChargeRequest("p", 1.99f, 0.99f);
		ga.GABuyGold(5, 2.5f);
		ga.GABuyCoins(7);
		ga.GAExchangeGodJades(4);
		ga.GAShareToSocial();
		ga.GASendALiveMessage();
		ga.GABonousGold(3);
		ga.GABonousGodJade(2);
		Assert.Equal(new[] { "Umeng GA.StartLevel a", "Umeng GA.FinishLevel b", "Umeng GA.FailLevel c", "Umeng GA.SetUserLevel 3",
			"Umeng GA.Pay 1.99 AppStore p 1 0.99", "Umeng GA.Buy Gold 5 2.5", "Umeng GA.Use Gold 7 7", "Umeng GA.Use Gold 4 4",
			"Umeng GA.Buy GodJade 5 4", "Umeng Analytics.Event ShareToSocial", "Umeng Analytics.Event SendALiveMessage",
			"Umeng GA.Bonus 3 Source2", "Umeng GA.Bonus GodJade 2 1 Source2" }, Host.Log.FindAll(l => l.StartsWith("Umeng")));
	}

	[Fact]
	public void V4_ManagersSurviveLoadsAndGameCtrlStartsAdsAndAnalytics()
	{
		World.Reset();
		Menu();
		KMDontDestroy managers = KMDontDestroy.instance;
		FromMenu(1);
		Assert.NotNull(GameObject.Find("GamePrefab_uni(Clone)"));
		Assert.Contains("Umeng GA.StartLevel level_1_1", Host.Log);
		Assert.Contains("AdsManager.HideBanner (no banner up)", Host.Log);
		Menu();
		Host.Frame();
		// Returning to the Menu keeps the first managers object, and none of the three manager
		// types is duplicated.
		Assert.Same(managers, KMDontDestroy.instance);
		Assert.True(managers);
		Assert.Single(UnityEngine.Object.FindObjectsOfType<KMDontDestroy>());
		Assert.Single(UnityEngine.Object.FindObjectsOfType<KMADManager>());
		Assert.Single(UnityEngine.Object.FindObjectsOfType<KM3rdSDKManager>());
	}

	[Fact]
	public void V5_PushPopupOpensOnceAndLinkRecordsTheClick()
	{
		World.Reset();
		PlayerPrefs.SetString("firstLaunchTime", DateTime.Now.AddYears(-12).ToString());
		PlayerPrefs.SetInt("isFreeDownload", 1);
		Menu();
		// With a first launch long ago and isFreeDownload set, the popup opens between 0.9 and 1.1
		// s after the Menu loads.
		Host.Run(0.9f);
		Assert.False(PushPanel().activeSelf);
		Host.Run(0.2f);
		Assert.True(PushPanel().activeSelf);
		Assert.Equal("AI Crisis, Free for challenge!!!", GameObject.Find("AppMessage").GetComponent<UILabel>().text);
		Assert.Equal("AICrisisFreeTexture", GameObject.Find("AppIcon").GetComponent<UISprite>().atlas.spriteMaterial.mainTexture.name);
		// Following the link closes the popup and records the click flag and time, which the
		// three-day wait test sets up by hand.
		GameObject.Find("KMPushManager").SendMessage("GotoAppLink");
		Assert.False(PushPanel().activeSelf);
		Assert.Equal(1, PlayerPrefs.GetInt("isClicked"));
		Assert.NotEqual("", PlayerPrefs.GetString("clickedTime"));
		Assert.Contains("OpenURL: http://itunes.apple.com/app/tractor-hero-free/id517210150?mt=8", Host.Log);
	}

	[Fact]
	public void AdsNeedLevel2AndNoRemoval()
	{
		World.Reset();
		KMADManager ads = Menu();
		GlobalManager.curSmallLevel = 1;
		ads.ShowADBanner();
		ads.ShowFullScreen();
		ads.ShowAD();
		GlobalManager.curSmallLevel = 2;
		// RemoveAD blocks all three shows even at level 2, and level 1 blocks them anyway, so no
		// show line appears.
		ads.RemoveAD();
		ads.ShowADBanner();
		ads.ShowFullScreen();
		ads.ShowAD();
		Assert.Equal(0, Count("AdsManager.Show"));
		// Setting the removal pref back to 0 brings ads back, so the removal state comes from
		// PlayerPrefs.
		PlayerPrefs.SetInt(KMGlobalVar.REMOVE_PREFS_KEY, 0);
		ads.ShowFullScreen();
		Assert.Equal(1, Count("AdsManager.ShowInterstitial: "));
	}

	[Fact]
	public void AdsUseAnAdsManagerAlreadyInTheScene()
	{
		World.Reset();
		// An AdsManager already kept across loads is in place before the menu's ad manager starts.
		UnityEngine.Object.DontDestroyOnLoad(Scenes.Obj("ExistingAds").AddComponent<AdsManager>().gameObject);
		KMADManager ads = Menu();
		GlobalManager.curSmallLevel = 2;
		ads.ShowADBanner();
		Assert.Equal(1, Count("AdsManager.ShowBanner"));
	}

	[Fact]
	public void BannerShowsOnceAndHidesAfter15SecondsOfGameTime()
	{
		World.Reset();
		KMADManager ads = Menu();
		GlobalManager.curSmallLevel = 2;
		ads.ShowADBanner();
		// A second call while the banner is up shows nothing new.
		ads.ShowADBanner();
		Assert.Equal(1, Count("AdsManager.ShowBanner"));
		// Twenty seconds at timeScale 0 do not count. The banner hides only once 15 s of scaled
		// time pass, between 14.9 and 15.1.
		Time.timeScale = 0;
		Host.Run(20);
		Time.timeScale = 1;
		Host.Run(14.9f);
		Assert.Equal(0, Count("AdsManager.HideBanner"));
		Host.Run(0.2f);
		Assert.Equal(1, Count("AdsManager.HideBanner"));
		ads.ShowADBanner();
		Assert.Equal(2, Count("AdsManager.ShowBanner"));
	}

	[Fact]
	public void InterstitialFallsBackToBannerAndShowAdSplitsAboutOneInFive()
	{
		World.Reset();
		KMADManager ads = Menu();
		GlobalManager.curSmallLevel = 2;
		AdsManager service = ads.adsManager;
		// A fresh AdsManager has no interstitial ready, so ShowFullScreen falls back to a banner.
		// The real manager is put back afterwards.
		ads.adsManager = Scenes.Obj("NoInterstitial").AddComponent<AdsManager>();
		ads.ShowFullScreen();
		Assert.Equal(1, Count("AdsManager.ShowBanner"));
		Assert.Equal(0, Count("AdsManager.ShowInterstitial"));
		ads.HideADBanner();
		ads.adsManager = service;
		for (int i = 0; i < 400; i++) { ads.ShowAD(); ads.HideADBanner(); }
		// This subtracts the one fallback banner. Each ShowAD gives either a banner or an
		// interstitial, and at about one in five banners 400 calls expect around 80, allowed 60 to
		// 110.
		int banners = Count("AdsManager.ShowBanner") - 1;
		Assert.Equal(400 - banners, Count("AdsManager.ShowInterstitial: "));
		Assert.InRange(banners, 60, 110);
	}

	[Fact]
	public void EachProductUnlocksItsPartOnlyWhenTheStoreSucceeds()
	{
		string[] buys = { "DoBuyUnlockBasic", "DoBuyUnlockAdvance", "DoBuyRemoveADs", "DoBuyFullVersion" };
		// Entries line up with buys by index, so a successful buy must make exactly its own entry
		// true.
		Func<bool>[] parts = {
			() => ScoreManager.GetHasBuyIAP(ScoreManager.IAPUnlockBasicLevelsKey) == 1 && !ScoreManager.IsLevelLocked(5, 9) && !AppVersion.IsFreeVersionOrUnpurchased(),
			() => ScoreManager.GetHasBuyIAP(ScoreManager.IAPUnlockAdvLevelsKey) == 1 && GlobalManager.isLoadAdvanceLevel && !ScoreManager.IsLevelLocked(6, 6),
			() => KMADManager.Instance.IsADRemoved(),
			() => ScoreManager.HasBuyFullVersion() && !AppVersion.IsFreeVersionOrUnpurchased() };
		try {
			for (int i = 0; i < buys.Length; i++) {
				World.Reset();
				Menu();
				IAPController store = IAPController.Instance;
				store.SendMessage(buys[i], store.gameObject);
				Host.Run(2);
				Assert.True(store);
				Assert.True(Panels()[0].activeSelf);
				Assert.False(Panels()[1].activeSelf);
				for (int p = 0; p < parts.Length; p++) Assert.False(parts[p]());
				// Success is switched on for one call only and switched back off before any
				// assertion can throw.
				IAP.purchasesSucceed = true;
				store.SendMessage(buys[i], store.gameObject);
				IAP.purchasesSucceed = false;
				Assert.True(Panels()[1].activeSelf);
				for (int p = 0; p < parts.Length; p++) Assert.Equal(p == i, parts[p]());
				// After a success the store object is destroyed between 0.9 and 1.1 s, and the
				// Menu is loaded again.
				Host.Run(0.9f);
				Assert.True(store);
				Host.Run(0.2f);
				Assert.False(store);
				Assert.Equal("Menu", Application.loadedLevelName);
			}
		} finally {
			// The flag is static, so it is reset even when an assertion fails partway through the
			// loop.
			IAP.purchasesSucceed = false;
		}
	}

	[Fact]
	public void PushWaitsThreeDaysAfterAClickAndShowsOncePerSession()
	{
		foreach (int days in new[] { 2, 4 }) {
			World.Reset();
			PlayerPrefs.SetString("firstLaunchTime", DateTime.Now.AddYears(-12).ToString());
			PlayerPrefs.SetInt("isFreeDownload", 1);
			PlayerPrefs.SetInt("isClicked", 1);
			PlayerPrefs.SetString("clickedTime", DateTime.Now.AddDays(-days).ToString());
			Menu();
			Host.Run(2);
			// A click 2 days ago keeps the popup hidden, while 4 days, past the three-day wait,
			// shows it.
			Assert.Equal(days > 3, PushPanel().activeSelf);
		}
		// There is no reset here, so loading the Menu again in the same session does not show the
		// popup a second time.
		Menu();
		Host.Run(2);
		Assert.False(PushPanel().activeSelf);
	}

	[Fact]
	public void FreeDownloadIsDecidedOnlyOnTheFirstLaunch()
	{
		World.Reset();
		Menu();
		Host.Run(2);
		string first = PlayerPrefs.GetString("firstLaunchTime");
		Assert.NotEqual("", first);
		// The first launch saves a launch time and isFreeDownload 0, so no popup appears.
		Assert.Equal(0, PlayerPrefs.GetInt("isFreeDownload", -1));
		Assert.False(PushPanel().activeSelf);
		PlayerPrefs.SetInt("isFreeDownload", 1);
		Menu();
		Host.Run(2);
		// Later loads keep the first launch time, and setting isFreeDownload by hand makes the
		// popup show.
		Assert.Equal(first, PlayerPrefs.GetString("firstLaunchTime"));
		Assert.Equal(1, PlayerPrefs.GetInt("isFreeDownload"));
		Assert.True(PushPanel().activeSelf);
	}
}
