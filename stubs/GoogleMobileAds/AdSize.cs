// Stand-in for Google Mobile Ads' AdSize: a banner size, named only (no ads are shown).
namespace GoogleMobileAds.Api
{
	public class AdSize
	{
		/// <summary>A banner as wide as the screen, its height fitted to the device.</summary>
		public static readonly AdSize SmartBanner = new AdSize("SmartBanner");

		private readonly string name;

		private AdSize(string name)
		{
			this.name = name;
		}

		public override string ToString()
		{
			return name;
		}
	}
}
