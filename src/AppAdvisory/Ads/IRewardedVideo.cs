/*
 * Contract for a rewarded video source: check readiness, cache, then show with a result callback.
 */
using System;

namespace AppAdvisory.Ads
{
    public interface IRewardedVideo : IIBase
    {
        bool IsReadyRewardedVideo();

        void CacheRewardedVideo();

        void ShowRewardedVideo(Action<bool> success);
    }
}
