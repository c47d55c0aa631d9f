/*
 * Shows a one-time dialog that promotes another app, with an icon, a message and a store link.
 * Update first fills the promotion config through GetRemoteParams, then calls ShowAppInfo once.
 * ShowAppInfo sets the icon from a bundled texture, or starts the GetRemoteImages coroutine to
 * download it. It then decides from saved PlayerPrefs values whether to pop the dialog.
 * GotoAppLink records the click, which keeps the dialog hidden for the next three days.
 */
using System;
using System.Collections;
using UnityEngine;


public enum KMADType { Chartboost = 0, AdMob = 1 };

public struct KMConfigParams
{
   public string startedAt, endedAt, message, appName, appLink;
};



public class KMPushManager : MonoBehaviour 
{   
	#region config
	#endregion
	
	#region constants
	/// <summary>
	/// Days after a click before the dialog may show again.
	/// </summary>
	private const int PUSH_DATE_INTERVAL = 3;
	private const string PUSH_PANEL_NAME = "MenuNotificationPush"; 
	private const string UMENG_EVENT_ID_SHOW = "PushNotificationShow";
	private const string UMENG_EVENT_ID_CLICK = "PushNotificationClick";
	#endregion 
	
	
	#region public fields
	public MenuCtrl pushPanelManager;    // The panel's MenuCtrl script
	public GameObject KMPushControllerObj;
	public GameObject appIcon; 
	public GameObject appMessage; 
	#endregion
	
	#region private fields
	private string clickedTime = string.Empty;
	private string textureUrl = "http://app.studio.example/public/images/product_icons/TractorHero_114x114.png";
	private int isFreeDownload;
	private int isClicked;	
	private bool isJailBroken ;	
	private KMConfigParams config;
	private bool isParamsLoaded, isImageLoaded, isFetchingData;
	#endregion
	


	
	#region MonoBehaviour
	
	void Awake () 
	{
		config = new KMConfigParams();
		isParamsLoaded = false;
		isImageLoaded = false;
	}
	
	
	void Start () 
	{

	}

	
	public void ShowNotificationPushDialog ()
	{
		pushPanelManager.TogglePushPanel(true);
	}
	
	
	private void HideNotificationPushDialog ()
	{
		pushPanelManager.TogglePushPanel(false);
	}
	
	/// <summary>
	/// The flags run loading in order: params first, then one ShowAppInfo call. isFetchingData
	/// stops a second call while the download coroutine is still running.
	/// </summary>
	void Update () 
	{      
		if (!isParamsLoaded)
		{
			GetRemoteParams(); 
		}

		if (isParamsLoaded && !isFetchingData && !isImageLoaded)
		{
			isFetchingData = true ; 
			ShowAppInfo();
		}
	}
	#endregion
	
	
	
	
	#region public method
	/// <summary>
	/// The click flag and time saved here are read back by ShowAppInfo to hold off the next popup.
	/// </summary>
	public void GotoAppLink()
	{
		PlayerPrefs.SetInt("isClicked", 1);
		PlayerPrefs.SetString("clickedTime", System.DateTime.Now.ToString());
		Application.OpenURL(config.appLink);
		Debug.Log(config.appLink);
		pushPanelManager.TogglePushPanel(false); 
	}
	#endregion
	
	
	
	#region private methods
	private void ShowAppInfo()
	{
		Texture backTex = (Texture)Resources.Load("KMPushNotification/Textures/" + config.appName + "Texture");
		
		Debug.Log("App Name Is : " + config.appName);
		if (backTex)
		{
			UISprite appIconSP = appIcon.GetComponent<UISprite>();
			// This replaces the atlas material's texture, so every sprite drawn from that atlas
			// shows the new image.
			appIconSP.atlas.spriteMaterial.mainTexture = backTex;
			Debug.Log(" local Texture");
			isFetchingData = false;
			isImageLoaded = true;
		}
		else
		{
			textureUrl = "http://app.studio.example/public/KMPushTextures/" + config.appName + "Texture.png";
			StartCoroutine(GetRemoteImages());
		}
		
		UILabel labelMessage = appMessage.GetComponent<UILabel>();
		labelMessage.text = config.message;
		Debug.Log("config.message: " + config.message);
		
		isFreeDownload = PlayerPrefs.GetInt("isFreeDownload");
		isClicked = PlayerPrefs.GetInt("isClicked");
		
		clickedTime = PlayerPrefs.GetString("clickedTime");  
		// With no saved click, this early default date plus three days is already past, so the
		// interval counts as expired.
		DateTime clickedTime_datetime = new DateTime(2012, 1, 1);
		
		if (clickedTime != string.Empty)
		{
			clickedTime_datetime = Convert.ToDateTime(clickedTime);
		}
		
		clickedTime_datetime = clickedTime_datetime.AddDays(PUSH_DATE_INTERVAL);
		DateTime now = System.DateTime.Now;
		// The result is below zero once three days have passed since the click. A click at noon on
		// day 1 allows the dialog again from noon on day 4.
		int t_clickedTimeExpired = System.DateTime.Compare(clickedTime_datetime, now) ;
		
		Debug.Log("=== isFreeDownload: " + isFreeDownload);
		Debug.Log("=== t_clickedTimeExpired: " + t_clickedTimeExpired);
		
		if (isJailBroken ||  (isFreeDownload == 1 && t_clickedTimeExpired < 0))
		{
			// The shared flag limits the popup to one per run, however often ShowAppInfo runs.
			if (! GlobalManager.isPopedNotification) 
			{
				GlobalManager.isPopedNotification = true;
				// Invoke finds the method by its name string, so renaming
				// ShowNotificationPushDialog would silently stop the popup.
				Invoke("ShowNotificationPushDialog", 1f);
			}
		}
	}
	#endregion
	
	
	#region corountine
	private IEnumerator GetRemoteImages()
	{
		WWW www = new WWW(textureUrl);
		
		// Control returns here when the download finishes. The icon flags are set only after that.
		yield return www;
		Texture tex = www.texture;
		tex.filterMode = FilterMode.Trilinear ;
		
		UISprite appIconSP = appIcon.GetComponent<UISprite>();
		appIconSP.atlas.spriteMaterial.mainTexture = tex;
		isFetchingData = false;
		isImageLoaded = true;
	}
	#endregion
	
	
	
	
	
	
	#region test
	/// <summary>
	/// Fills the config with fixed values and sets isParamsLoaded, so Update calls this only once.
	/// </summary>
	private void GetRemoteParams()
	{
		config.startedAt = "2012-10-14";
		config.endedAt = "2013-12-24";
		config.message = "AI Crisis, Free for challenge!!!";
		config.appName = "AICrisisFree";
		config.appLink = "http://itunes.apple.com/app/tractor-hero-free/id517210150?mt=8";
		
		
		isParamsLoaded = true;
		 
		string firstLaunchTime = PlayerPrefs.GetString("firstLaunchTime");
		Debug.Log("=============  firstLaunchTime: " + firstLaunchTime);
		// Runs only on the first launch, because the launch time is saved right away. That run
		// alone sets isFreeDownload.
		if (string.IsNullOrEmpty(firstLaunchTime) && isParamsLoaded)
		{  
			firstLaunchTime = System.DateTime.Now.ToString();
			PlayerPrefs.SetString("firstLaunchTime" , firstLaunchTime);
			// The yyyy-MM-dd pattern is used only for the config dates. The launch time is parsed
			// back in the current culture's default format.
			System.Globalization.DateTimeFormatInfo dtFormat = new System.Globalization.DateTimeFormatInfo();
			dtFormat.ShortDatePattern = "yyyy-MM-dd";
			
			DateTime _startedAt = Convert.ToDateTime(config.startedAt, dtFormat);
			DateTime ended_at = Convert.ToDateTime(config.endedAt, dtFormat);
			DateTime ft = Convert.ToDateTime(firstLaunchTime);
			// Both ends are inclusive: a first launch on startedAt or endedAt still counts as a
			// free download.
			if (System.DateTime.Compare(ft, _startedAt) >= 0 
				&& System.DateTime.Compare(ft, ended_at) <= 0)
			{
				PlayerPrefs.SetInt("isFreeDownload" , 1);
			}
			else
			{
				PlayerPrefs.SetInt("isFreeDownload" , 0);
			}
			Debug.Log("============= _startedAt, ended_at, ft " + _startedAt + ", " + ended_at + ", " + ft);
			Debug.Log("=============  is Free download: " + PlayerPrefs.GetInt("isFreeDownload"));
		}	 
  
	}
	#endregion
}
