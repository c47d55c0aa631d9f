/*
 * Contract for an interstitial ad source with two separate slots, regular and startup, each with
 * its own ready check, cache call and show call that reports through a bool callback.
 */
using System;

namespace AppAdvisory.Ads
{
    public interface IInterstitial : IIBase
    {
        bool IsReadyInterstitial();
        bool IsReadyInterstitialStartup();
        void CacheInterstitial();
        void CacheInterstitialStartup();
        void ShowInterstitial(Action<bool> succes);
        void ShowInterstitialStartup(Action<bool> succes);
        void NotifyInterstitialOpened();
        void NotifyInterstitialClosed();
    }
}
