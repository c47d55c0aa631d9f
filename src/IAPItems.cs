/// <summary>
/// Holds four constant in-app purchase product identifiers as compile-time strings for purchase
/// code to reference.
/// </summary>
public class IAPItems
{
    public const string IAP_PROD_UnlockBasic = "com.prilabex.robotbrosdeluxefree.unlockbasiclevels";
    public const string IAP_PROD_UnlockAdvance = "com.prilabex.robotbrosdeluxefree.unlockadvancelevels";
    public const string IAP_PROD_BuyFullVersion = "com.prilabex.robotbrosdeluxefree.fulllevelpackage";
    public const string IAP_PROD_RemoveADs = "com.prilabex.robobrosdeluxefree.removeads";
}
