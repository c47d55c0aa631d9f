/*
 * Contract for a banner ad source that can show, hide or destroy its banner.
 */
namespace AppAdvisory.Ads
{
    public interface IBanner : IIBase
    {
        void ShowBanner();

        void HideBanner();

        void DestroyBanner();
    }
}
