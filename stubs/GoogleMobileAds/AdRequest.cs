// Stand-in for Google Mobile Ads' AdRequest: a request for an ad, with nothing in it (no network).
namespace GoogleMobileAds.Api
{
	public class AdRequest
	{
	}
}
