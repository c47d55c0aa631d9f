/// <summary>
/// Interstitial network choices: Admob, Chartboost, or NULL.
/// </summary>
public enum InterstitialNetwork
{
    Admob,
    Chartboost,
    NULL,
}
