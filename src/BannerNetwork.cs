/// <summary>
/// Banner network choices: Admob or NULL, with Admob as the default 0 value.
/// </summary>
public enum BannerNetwork
{
    Admob,
    NULL,
}
