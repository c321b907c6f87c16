// Stand-in for Google Mobile Ads' BannerView: a banner that is never shown.
namespace GoogleMobileAds.Api
{
    public class BannerView
    {
        public void Hide()
        {
        }

        public void Destroy()
        {
        }
    }
}
