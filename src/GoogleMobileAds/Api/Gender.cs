/*
 * Gender values with fixed numbers 0 to 2, where Unknown is 0.
 */
namespace GoogleMobileAds.Api
{
    public enum Gender
    {
        Unknown = 0,
        Male = 1,
        Female = 2
    }
}
