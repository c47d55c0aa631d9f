/// <summary>
/// In-app product identifiers for the basic and advanced unlocks.
/// </summary>
public enum IAPItemType
{
    IAP_PROD_UnlockBasic,
    IAP_PROD_UnlockAdvance,
}
