/*
 * On Start, sends GetAllProductsData to the assigned controller object with the product id for the
 * chosen item type; other item types send nothing.
 */
using UnityEngine;

public class IAPItemsRequest : MonoBehaviour {

	public GameObject	iapController;
	public IAPItemType	iapItemType;

	// Use this for initialization
	void Start () {
		switch(iapItemType)
		{
			case IAPItemType.IAP_PROD_UnlockBasic:

				iapController.SendMessage("GetAllProductsData", IAPItems.IAP_PROD_UnlockBasic);
				break;
			case IAPItemType.IAP_PROD_UnlockAdvance:

				iapController.SendMessage("GetAllProductsData", IAPItems.IAP_PROD_UnlockAdvance);
				break;
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
