// Stand-in for the Google Mobile Ads plug-in (see README.md): only the namespace that the scripts import; nothing in it is called.
namespace GoogleMobileAds.Api
{
    internal static class AdsPluginStandIn
    {
    }
}
