/*
 * Two named tab values, Welcome and AdsSettings.
 */
namespace AppAdvisory
{
    public enum VSTab
    {
        Welcome,
        AdsSettings,
    }
}
