// Stand-in for Google Mobile Ads' CustomNativeEventArgs: the event data of a loaded native ad
// (empty: no ads are loaded).
using System;

namespace GoogleMobileAds.Api
{
	public class CustomNativeEventArgs : EventArgs
	{
	}
}
