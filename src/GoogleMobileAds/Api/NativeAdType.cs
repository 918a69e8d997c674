namespace GoogleMobileAds.Api
{
    // Defines types of Native ad formats.
    public enum NativeAdType
    {
        // The CustomTemplate ad type, which lets you completely determine the style that
        // your native ads are displayed with in your app.
        CustomTemplate,
    }
}
