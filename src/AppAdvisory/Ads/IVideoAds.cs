/*
 * Contract for a video ad source that caches and shows ads and takes open and close notices.
 */
namespace AppAdvisory.Ads
{
    public interface IVideoAds : IIBase
    {
        bool IsReadyVideoAds();
        void CacheVideoAds();
        void ShowVideoAds();
        void NotifyVideoInterstitialOpened();
        void NotifyVideoInterstitialClosed();
    }
}
