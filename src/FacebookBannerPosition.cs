/// <summary>
/// Top or Bottom placement choice for a Facebook banner.
/// </summary>
public enum FacebookBannerPosition
{
    Top,
    Bottom,
}
