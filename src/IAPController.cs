/*
 * Runs the in-app purchase flow for four non-consumable products. Start initialises the IAP plugin
 * with a key and requests product data. Each DoBuy method shows the connecting panel, records
 * currentIAPProduct, reports the product and price through KM3rdSDKManager, and starts the
 * purchase, whose callback goes to PurchaseSucceed or PurchaseFailed. When not on mobile,
 * FakePurchase also runs and grants the product after 2 s. PurchaseSucceed applies the unlock
 * through ScoreManager, shows the success panel and reloads the Menu scene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Prime31;
using com.syderex.utils;

public class IAPController : MonoBehaviour {
	
	private const string PANEL_CONNECT_NAME =	"MenuIAPConnecting";
	private const string PANEL_IAPMAIN_NAME = 	"MenuIAPBuy";
	private const string PANEL_SUCCEED_NAME = 	"MenuIAPSucceed";
	private const string PANEL_FAILED_NAME = 	"MenuIAPFailed";

	/// <summary>
	/// Panel indices passed to menuCtrl.BringInIAP.
	/// </summary>
	private const int PNL_BUY_SUCC_IDX 		= 	1;
	private const int PNL_BUY_FAIL_IDX 		= 	0;
	private const int PNL_CONNECT_IDX 		= 	2;
	private const int PNL_RESTORE_SUCC_IDX 	= 	3;
	private const int PNL_RESTORE_FAIL_IDX 	= 	4;
	private const int PNL_IAP_MAIN 			=	5;

	//目前正在操作的iap道具
	private string currentIAPProduct;
	
	/// <summary>
	/// Found once with FindObjectOfType and cached; an error is logged if none exists.
	/// </summary>
	private static IAPController	instance = null;
	public static IAPController Instance
	{
		get
		{
			if(instance == null)
			{
				instance = (IAPController) FindObjectOfType (typeof(IAPController));
			}
			if(!instance)
			{
				Debug.LogError("IAPController could not find himself!");
			}
			return instance;
		}
	}
	public MenuCtrl	menuCtrl;
	
	void Start () {
		IAP.init(KMGlobalVar.ANDROID_PUB_KEY);	
		GetAllProductsData();
	}

	public void GetAllProductsData () 
	{
		string[] androidSkus = {"com.prilabex.robotbrosdeluxefree.unlockbasiclevels", "com.prilabex.robotbrosdeluxefree.unlockadvancelevels", 
				"com.prilabex.robobrosdeluxefree.removeads", "com.prilabex.robotbrosdeluxefree.fulllevelpackage"};
		string[] appleSkus = {"com.prilabex.robotbrosdeluxefree.unlockbasiclevels", "com.prilabex.robotbrosdeluxefree.unlockadvancelevels", 
				"com.prilabex.robobrosdeluxefree.removeads", "com.prilabex.robotbrosdeluxefree.fulllevelpackage"};	
		string[] windowsPhoneSkus = {"com.prilabex.robotbrosdeluxefree.unlockbasiclevels", "com.prilabex.robotbrosdeluxefree.unlockadvancelevels", 
				"com.prilabex.robobrosdeluxefree.removeads", "com.prilabex.robotbrosdeluxefree.fulllevelpackage"};	

		// The callback only logs the received list.
		IAP.requestProductData( windowsPhoneSkus, appleSkus, ( List<IAPProduct> productList ) =>
		{
			Debug.Log("Product list received");
			Utils.logObject( productList );
		});
	}


	public void DoBuyUnlockBasic()
	{
		ShowConnectingiTunesPanel();

		currentIAPProduct = IAPItems.IAP_PROD_UnlockBasic;
		// Price values are passed as fixed arguments here, not read from the store.
		KM3rdSDKManager.Instance.GAChargeRequest(currentIAPProduct, 1.99f, 1.99f);
		if(KMGlobalVar.isMobile == false)
		{
			StartCoroutine(FakePurchase(currentIAPProduct));
		}
		IAP.purchaseNonconsumableProduct(IAPItems.IAP_PROD_UnlockBasic, (didSucceed, error ) =>
		{
				Debug.Log("purchasing product com.prilabex.robotbrosdeluxefree.unlockbasiclevels result: " + didSucceed);
				if(!didSucceed)
				{
					Debug.Log("purchase error: " + error);
					PurchaseFailed();
				}
				
				if(didSucceed)
				{
					PurchaseSucceed(IAPItems.IAP_PROD_UnlockBasic);
				}
		});
	}

	public void DoBuyUnlockAdvance()
	{
		ShowConnectingiTunesPanel();
		
		currentIAPProduct = IAPItems.IAP_PROD_UnlockAdvance;
		KM3rdSDKManager.Instance.GAChargeRequest(currentIAPProduct, 1.99f, 1.99f);
		if(KMGlobalVar.isMobile == false)
		{
			StartCoroutine(FakePurchase(currentIAPProduct));
		}
		IAP.purchaseNonconsumableProduct(IAPItems.IAP_PROD_UnlockAdvance, (didSucceed, error ) =>
		{
				Debug.Log("purchasing product com.prilabex.robotbrosdeluxefree.unlockadvancelevels result: " + didSucceed);
				if(!didSucceed)
				{
					Debug.Log("purchase error: " + error);
					PurchaseFailed();
				}
				
				if(didSucceed)
				{
					PurchaseSucceed(IAPItems.IAP_PROD_UnlockAdvance);
				}
		});
	}


	public void DoBuyRemoveADs()
	{		
		ShowConnectingiTunesPanel();
		
		currentIAPProduct = IAPItems.IAP_PROD_RemoveADs;
		KM3rdSDKManager.Instance.GAChargeRequest(currentIAPProduct, 0.99f, 0.99f);
		if(KMGlobalVar.isMobile == false)
		{
			StartCoroutine(FakePurchase(currentIAPProduct));
		}
		IAP.purchaseNonconsumableProduct(IAPItems.IAP_PROD_RemoveADs, (didSucceed, error ) =>
		{
				Debug.Log("purchasing product com.prilabex.robobrosdeluxefree.removeads result: " + didSucceed);
				if(!didSucceed)
				{
					Debug.Log("purchase error: " + error);
					PurchaseFailed();
				}
				
				if(didSucceed)
				{
					PurchaseSucceed(IAPItems.IAP_PROD_RemoveADs);
				}
		});
	}

	public void DoBuyFullVersion () 
	{
		ShowConnectingiTunesPanel();
		
		currentIAPProduct = IAPItems.IAP_PROD_BuyFullVersion;
		KM3rdSDKManager.Instance.GAChargeRequest(currentIAPProduct, 1.99f, 1.99f);
		if(KMGlobalVar.isMobile == false)
		{
			StartCoroutine(FakePurchase(currentIAPProduct));
		}
		IAP.purchaseNonconsumableProduct(IAPItems.IAP_PROD_BuyFullVersion, (didSucceed, error ) =>
		{
				Debug.Log("purchasing product com.prilabex.robotbrosdeluxefree.fulllevelpackage result: " + didSucceed);
				if(!didSucceed)
				{
					Debug.Log("purchase error: " + error);
					PurchaseFailed();
				}
				
				if(didSucceed)
				{
					PurchaseSucceed(IAPItems.IAP_PROD_BuyFullVersion);
				}
		});
	}

	public void DoIAPRestore () 
	{
		ShowConnectingiTunesPanel();
		
		//这里的实现是回调我们，正常的是在当前场景显示我们的popup model，
		//但它是在旧的场景中回调的，所以到时候，跳转到Menu的时候，就是我们这个时候了
		IAP.restoreCompletedTransactions( ( productId ) => 
		{
				Debug.Log("restored purchased product: " + productId);
				Application.LoadLevel("Menu");
		});
	}
	
	public void checkIsPurchased(string prodID)
	{
	}
	
	/*
	 * fake
	 */
	IEnumerator FakePurchase(string productIdentifier)
	{
		Debug.Log("=========== fake purchase....");

		menuCtrl.BringInIAP(PNL_CONNECT_IDX, true);
		
		// WaitForSeconds uses scaled time, so a timeScale of 0 from a paused game would make the
		// wait never finish.
		Time.timeScale = 1;
		
		yield return new WaitForSeconds(2);
		
		
		menuCtrl.BringInIAP(PNL_CONNECT_IDX, false);
		
		PurchaseSucceed(productIdentifier);
		Debug.Log("=========== fake purchase....succ！ ");

	}	

	/*
	 * Purchase succeed
	 */
	public void PurchaseSucceed(string productIdentifier)
	{
		// An unknown id matches no case but still counts as success and shows the success panel.
		switch(productIdentifier)
		{
			case IAPItems.IAP_PROD_UnlockBasic:

				ScoreManager.UnlockAllBasicLevels();
				break;
			case IAPItems.IAP_PROD_UnlockAdvance:

				ScoreManager.UnlockAdvanceLevel();
				break;
			case IAPItems.IAP_PROD_RemoveADs:

				ScoreManager.BuyRemoveADs();
				break;
			case IAPItems.IAP_PROD_BuyFullVersion:

				ScoreManager.BuyFullVersion();
				break;
		}

		KM3rdSDKManager.Instance.GAChargeSuccess();

		menuCtrl.BringInIAP(PNL_BUY_SUCC_IDX, true);

		StartCoroutine(WaitAndReloadMenu());
	}

	IEnumerator WaitAndReloadMenu()
	{
		// The one-second delay keeps the success panel visible before the scene reloads.
		yield return new WaitForSeconds( 1f);
		Application.LoadLevel("Menu");	
	}


	/*
	 * Purchase failed
	 */
	public void PurchaseFailed()
	{
		menuCtrl.BringInIAP(PNL_BUY_FAIL_IDX, true);
	}
	
	public void PurchaseCancled() 
	{
		// A cancelled purchase returns to the main IAP panel.
		menuCtrl.BringInIAP(PNL_IAP_MAIN, true);
	}

	public void ShowIAPMainPanel() 
	{
		menuCtrl.BringInIAP(PNL_CONNECT_IDX, true);
	}

	/* inner method
	 */
	private void ShowConnectingiTunesPanel()
	{
		menuCtrl.BringInIAP(PNL_CONNECT_IDX, true);
	}
}
