using UnityEngine;

public class IAPItemsRequest : MonoBehaviour {

	public GameObject	iapController;
	public IAPItemType	iapItemType;

	// Use this for initialization
	void Start () {
		switch(iapItemType)
		{
			case IAPItemType.IAP_PROD_UnlockBasic:

				iapController.SendMessage("RequestIAPProductData", StoreManager.GE_IAP_BUY_UNLOCK_BASIC_LEVEL);
				break;
			case IAPItemType.IAP_PROD_UnlockAdvance:

				iapController.SendMessage("RequestIAPProductData", StoreManager.GE_IAP_BUY_UNLOCK_ADVANCE_LEVEL);
				break;
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
