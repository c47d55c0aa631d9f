// Stand-in for AppAdvisory's ADIDS: the ad networks' ids and switches that KMADManager sets.
using System;

namespace AppAdvisory.Ads
{
	[Serializable]
	public class ADIDS
	{
		public string AdmobBannerIdIOS;
		public string AdmobInterstitialIdIOS;
		public string AdmobBannerIdANDROID;
		public string AdmobInterstitialIdANDROID;
		public string AdmobRewardedVideoIdANDROID;
		public string AdmobBannerIdAMAZON;
		public string AdmobInterstitialIdAMAZON;
		public string AdmobRewardedVideoIdAMAZON;

		public string ChartboostAppIdIOS;
		public string ChartboostAppSignatureIOS;
		public string ChartboostAppIdAndroid;
		public string ChartboostAppSignatureAndroid;
		public string ChartboostAppIdAmazon;
		public string ChartboostAppSignatureAmazon;

		public bool RandomizeNetworks;
		public bool LoadNextSceneWhenAdLoaded;
		public bool ShowIntertitialAtStart;
	}
}
