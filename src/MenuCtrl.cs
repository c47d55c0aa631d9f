using UnityEngine;

/// <summary>
/// Shows and hides the menu's IAP panels, indexed as IAPController's PNL_ constants, and the push
/// panel.
/// </summary>
public class MenuCtrl : MonoBehaviour
{
	public GameObject[] iapPanels;
	public GameObject pushPanel;

	public void BringInIAP(int index, bool show)
	{
		NGUITools.SetActive(iapPanels[index], show);
	}

	public void TogglePushPanel(bool show)
	{
		NGUITools.SetActive(pushPanel, show);
	}
}
