/*
 * Gender values a publisher can set; Unknown is 0, the default.
 */
namespace GoogleMobileAds.Api
{
    // Specifies a publisher-set gender.
    public enum Gender
    {
        Unknown,
        Male,
        Female,
    }
}
