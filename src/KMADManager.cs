/*
 * Drives the game's ads through one AdsManager: Awake fills an ADIDS with the Admob and Chartboost
 * ids from KMGlobalVar, then builds or finds the AdsManager. Every show call first passes
 * CanShowAD, which blocks ads below KMGlobalVar.showAdFromLevel or once RemoveAD has stored its
 * PlayerPrefs flag. A full-screen request falls back to the banner when no interstitial is ready,
 * and Update hides a shown banner after 15 seconds. The hasDisplayedADBanner flag is shared by the
 * show, hide and timer paths.
 */
using UnityEngine;
using System.Collections.Generic;
using System;


using GoogleMobileAds.Api;
using AppAdvisory.Ads;
using AppAdvisory;

public class KMADManager : MonoBehaviour {

	/// <summary>
	/// Seconds a banner stays up before Update hides it.
	/// </summary>
	private const float TIME_FOR_AD_BANNER = 15f;
	/// <summary>
	/// Seconds the current banner has been up; only the Update timeout resets it to 0, HideADBanner
	/// leaves it as it is.
	/// </summary>
	private float adBannerTimeCount = 0f;
	private float mLastBtnShowVideoAt = 0;
	public const string PKEY_LAST_BTN_SHOW_VIDEO_AT = "LAST_BTN_SHOW_VIDEO_AT";
	public const string PKEY_BTN_SHOW_VIDEO_TIMES = "BTN_SHOW_VIDEO_TIMES";
	public const int VIDEO_AD_INTERVAL_SEC = 300; /* Minimum amount of secs to wait before showing another video */


	/// <summary>
	/// Cached singleton that Instance fills on demand.
	/// </summary>
	private static KMADManager instance;
    
	/// <summary>
	/// Searches the scene with FindObjectOfType when the cache is null or its object was destroyed;
	/// logs an error and returns null when no KMADManager exists.
	/// </summary>
	public static KMADManager Instance {
        get {
            if (instance == null) {
                instance = (KMADManager)FindObjectOfType(typeof(KMADManager));
            }
            if (!instance) {
                Debug.LogError("KMADManager could not find himself!");
            }
            return instance;
        }
    }   
    
    /// <summary>
    /// The AdsManager that every ad call goes through; CreateAdsManager sets it.
    /// </summary>
    public AdsManager adsManager;
    
    /// <summary>
    /// True while a banner is up; stops ShowADBanner from showing it again and lets Update run the
    /// timer.
    /// </summary>
    private bool hasDisplayedADBanner = false;
    private bool hasCachedMoreApps = false;
    private bool hasCachedVideos = false;
    
	
	/// <summary>
	/// Ad ids and flags built in Awake and handed to a newly created AdsManager.
	/// </summary>
	private ADIDS thisADIDS;
	
	/// <summary>
	/// new BannerNetwork() yields the enum's default 0, which is Admob.
	/// </summary>
	private BannerNetwork bannerNetwork = new BannerNetwork();
	
	
	/// <summary>
	/// Interstitial networks handed to AdsManager: four Admob entries and one Chartboost.
	/// </summary>
	private List<InterstitialNetwork> interstitialNetworks = new List<InterstitialNetwork>(new InterstitialNetwork[]{
		InterstitialNetwork.Admob,
		InterstitialNetwork.Chartboost,
		InterstitialNetwork.Admob,
		InterstitialNetwork.Admob,
		InterstitialNetwork.Admob,
	});

	/// <summary>
	/// The only video network entry is NULL.
	/// </summary>
	private List<VideoNetwork> videoNetworks = new List<VideoNetwork>(new VideoNetwork[]{
		VideoNetwork.NULL
	});

    /// <summary>
    /// The ids must be filled before CreateAdsManager, because a new AdsManager receives thisADIDS
    /// and is started right away.
    /// </summary>
    void Awake()
    {
	    
		thisADIDS = new ADIDS();
// AdmobManually
		thisADIDS.AdmobBannerIdIOS = KMGlobalVar.ADMOB_BANNER_ID;
        thisADIDS.AdmobInterstitialIdIOS = KMGlobalVar.ADMOB_FULLSCREEN_ID;
        thisADIDS.AdmobBannerIdANDROID = KMGlobalVar.ADMOB_BANNER_ID_Android;
        thisADIDS.AdmobInterstitialIdANDROID = KMGlobalVar.ADMOB_FULLSCREEN_ID_Android;
// ChartboostManually
        thisADIDS.ChartboostAppIdIOS = KMGlobalVar.CHARTBOOST_APP_ID;
        thisADIDS.ChartboostAppSignatureIOS = KMGlobalVar.CHARTBOOST_APP_SIGN;
        thisADIDS.ChartboostAppIdAndroid = KMGlobalVar.CHARTBOOST_APP_ID_Android;
        thisADIDS.ChartboostAppSignatureAndroid = KMGlobalVar.CHARTBOOST_APP_SIGN_Android;

		// The Android rewarded video id and all Amazon ids are left empty.
		thisADIDS.AdmobRewardedVideoIdANDROID = "";
		thisADIDS.AdmobBannerIdAMAZON = "";
		thisADIDS.AdmobInterstitialIdAMAZON = "";
		thisADIDS.AdmobRewardedVideoIdAMAZON = "";
		thisADIDS.ChartboostAppIdAmazon = "";
		thisADIDS.ChartboostAppSignatureAmazon = "";
    	// RandomizeNetworks is also copied to AdsManager.randomize in CreateAdsManager.
    	thisADIDS.RandomizeNetworks = true;
        thisADIDS.LoadNextSceneWhenAdLoaded = false;
        thisADIDS.ShowIntertitialAtStart = false;
        CreateAdsManager();

    }
    
	
	private void CreateAdsManager()
	{
		// Builds an AdsManager only when none exists in the scene. If another one already exists,
		// the adsManager field takes it.
		if(FindObjectOfType<AdsManager>()==null)
		{
			// Unity runs no Awake or OnEnable on a component of an inactive object, so every field
			// below is set before the AdsManager activates; DOAwake and DOStart then run its setup
			// by hand.
			GameObject EDM = new GameObject();
            EDM.SetActive(false);
            adsManager = EDM.AddComponent<AdsManager>();
            adsManager.enabled = false;
			EDM.name = "_AdsManager";
			adsManager.adIds = thisADIDS;
			adsManager.randomize = thisADIDS.RandomizeNetworks;
			adsManager.bannerNetwork = bannerNetwork;
			adsManager.interstitialNetworks = interstitialNetworks;
			adsManager.videoNetworks = videoNetworks;
			adsManager.AdmobBannerSize = AdSize.SmartBanner;
			adsManager.AdmobBannerPosition = GoogleMobileAds.Api.AdPosition.Bottom;
			adsManager.enabled = true;
			EDM.SetActive(true);
			adsManager.DOAwake();
            adsManager.DOStart();

		}
		else adsManager = FindObjectOfType<AdsManager>();
		
	}

    // Use this for initialization
	public  void InitAD () {
		HideADBanner();

	}
	

	/// <summary>
	/// Returns early when CanShowAD refuses, builds or finds the AdsManager if the field is null,
	/// and shows the banner only once until a hide clears the flag.
	/// </summary>
	public void ShowADBanner()
	{
        if( !CanShowAD() ) return;

        if(adsManager == null)
            CreateAdsManager();
		if (!hasDisplayedADBanner)
		{
			adsManager.ShowBanner();
			hasDisplayedADBanner = true;
		}
	}

    /// <summary>
    /// Random.Range(0, 100) returns 0 to 99, so 0 to 20 (21 chances in 100) try the banner and 21
    /// to 99 (79 in 100) try the full-screen ad.
    /// </summary>
    public void ShowAD()
    {
        int randomNum = UnityEngine.Random.Range(0, 100);
        if (randomNum <= 20)
        {
            ShowADBanner();
        }
        else
        {
            ShowFullScreen();
        }
    }

	/// <summary>
	/// adsManager must already be set here, since this method uses it without the null check the
	/// show methods do.
	/// </summary>
	public  void HideADBanner()
	{
		hasDisplayedADBanner = false;
		adsManager.HideBanner();
	}
	
	
	
	/// <summary>
	/// Shows an interstitial when AdsManager reports one ready; otherwise it falls back to
	/// ShowADBanner, which checks CanShowAD again.
	/// </summary>
	public  void ShowFullScreen()
	{
        if( !CanShowAD() ) return;

        if(adsManager == null)
            CreateAdsManager();
		
        if (adsManager.IsReadyInterstitial() )
        {
            adsManager.ShowInterstitial();
        }
        else
        {
            ShowADBanner();
        }

	}

    /// <summary>
    /// Both conditions must pass: with showAdFromLevel at 2, level 1 gets no ads and level 2 does,
    /// unless the remove-ads flag is stored.
    /// </summary>
    private bool CanShowAD()
    {
        bool canShow = true;
        if (GlobalManager.curSmallLevel < KMGlobalVar.showAdFromLevel)
        {
            canShow = false;
        }
            
        if (IsADRemoved())
        {
            canShow = false;
        }

        return canShow;
    }

    /// <summary>
    /// The flag stays in PlayerPrefs, so IsADRemoved keeps reading it on later runs.
    /// </summary>
    public void RemoveAD()
    {
        PlayerPrefs.SetInt(KMGlobalVar.REMOVE_PREFS_KEY, 1);
    }

    /// <summary>
    /// Only a stored 1 counts; a missing key reads as 0, so ads are on by default.
    /// </summary>
    public bool IsADRemoved()
    {
        if(PlayerPrefs.GetInt(KMGlobalVar.REMOVE_PREFS_KEY,0) == 1)
        {
            return true;
        }

        return false;
    }

    public void ShowMoreGames()
    {
        print("Show More Games..");
        Application.OpenURL(KMGlobalVar.more108kmGamesUrl);
    }
	// Update is called once per frame
	public void Update () {
        // Nothing runs until an AdsManager exists.
        if (adsManager == null) return;

        if (hasDisplayedADBanner)
        {
            // At 60 frames per second, about 900 frames of deltaTime add up to the 15-second
            // limit.
            adBannerTimeCount += Time.deltaTime;
            if (adBannerTimeCount >= TIME_FOR_AD_BANNER)
            {
                HideADBanner();
				adBannerTimeCount = 0;
		        hasDisplayedADBanner = false;
            }
     
        }
	}
}
