using GoogleMobileAds.Common;

namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Represents the Gender of the user for the ad request.
    /// </summary>
    public enum Gender
    {
        Unknown,

        Male,

        Female
    };

    /// <summary>
    /// Represents the position of a AdView.
    /// </summary>
    public enum AdPosition
    {
        /// <summary>
        /// KMADManager places its banner at Bottom.
        /// </summary>
        Top,

        Bottom,

        TopLeft,

        TopRight,

        BottomLeft,

        BottomRight,

        Center
    };

    /// <summary>
    /// Represents the type of native ad.
    /// </summary>
    public enum NativeAdType
    {
        /// <summary>
        /// CustomTemplate is the only native ad type, and IAdLoaderClient reports it through
        /// OnCustomNativeTemplateAdLoaded.
        /// </summary>
        CustomTemplate,
    };
}
