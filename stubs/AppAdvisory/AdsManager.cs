// Stand-in for AppAdvisory's AdsManager (ad service): it shows nothing. It keeps the settings
// KMADManager gives it, logs each call, and keeps one interstitial "cached", taken from its
// networks in order, or at random when randomize is set.
// The network enums (BannerNetwork, InterstitialNetwork, VideoNetwork) and AdPosition are the
// game's own types, which this assembly cannot see: their fields hold them as object and IList.
using System.Collections;
using GoogleMobileAds.Api;
using UnityEngine;

namespace AppAdvisory.Ads
{
	public class AdsManager : MonoBehaviour
	{
		public ADIDS adIds;
		public bool randomize;
		/// <summary>A BannerNetwork value.</summary>
		public object bannerNetwork;
		/// <summary>A list of InterstitialNetwork values.</summary>
		public IList interstitialNetworks;
		/// <summary>A list of VideoNetwork values.</summary>
		public IList videoNetworks;
		public AdSize AdmobBannerSize;
		/// <summary>An AdPosition value.</summary>
		public object AdmobBannerPosition;

		private int nextInterstitial;
		private object cachedInterstitial;
		private bool bannerShown;

		/// <summary>Sets the service up once its fields are set.</summary>
		public void DOAwake()
		{
			int count = interstitialNetworks == null ? 0 : interstitialNetworks.Count;
			Debug.Log("AdsManager.DOAwake: banner network " + Describe(bannerNetwork) + ", " + count
				+ " interstitial network(s), randomize " + randomize);
		}

		/// <summary>Starts the service: caches the first interstitial.</summary>
		public void DOStart()
		{
			Debug.Log("AdsManager.DOStart");
			CacheInterstitial();
		}

		public void ShowBanner()
		{
			bannerShown = true;
			Debug.Log("AdsManager.ShowBanner: " + Describe(bannerNetwork) + " " + Describe(AdmobBannerSize)
				+ " banner at " + Describe(AdmobBannerPosition) + " (stand-in: nothing shown)");
		}

		public void HideBanner()
		{
			Debug.Log("AdsManager.HideBanner" + (bannerShown ? "" : " (no banner up)"));
			bannerShown = false;
		}

		/// <summary>True while an interstitial is cached.</summary>
		public bool IsReadyInterstitial()
		{
			return cachedInterstitial != null;
		}

		/// <summary>"Shows" the cached interstitial (logs its network), then caches the next.</summary>
		public void ShowInterstitial()
		{
			if (cachedInterstitial == null)
			{
				Debug.Log("AdsManager.ShowInterstitial: no interstitial ready");
				return;
			}
			Debug.Log("AdsManager.ShowInterstitial: " + Describe(cachedInterstitial) + " (stand-in: nothing shown)");
			cachedInterstitial = null;
			CacheInterstitial();
		}

		private void CacheInterstitial()
		{
			if (interstitialNetworks == null || interstitialNetworks.Count == 0)
			{
				Debug.Log("AdsManager: no interstitial network to cache from");
				return;
			}
			int index;
			if (randomize)
			{
				index = UnityEngine.Random.Range(0, interstitialNetworks.Count);
			}
			else
			{
				index = nextInterstitial % interstitialNetworks.Count;
				nextInterstitial = index + 1;
			}
			cachedInterstitial = interstitialNetworks[index];
			Debug.Log("AdsManager: interstitial cached from " + Describe(cachedInterstitial));
		}

		private static string Describe(object value)
		{
			return value == null ? "none" : value.ToString();
		}
	}
}
