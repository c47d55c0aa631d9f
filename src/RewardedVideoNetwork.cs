/// <summary>
/// Rewarded video network choices: Admob, Chartboost, or NULL.
/// </summary>
public enum RewardedVideoNetwork
{
    Admob,
    Chartboost,
    NULL,
}
