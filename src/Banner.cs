/*
 * Keeps a static reference to the banner holder so DisableAdvertisement can hide the banner from
 * anywhere. It also hides and destroys any banner view when the object is destroyed.
 */
using UnityEngine;
using GoogleMobileAds.Api;

public class Banner : MonoBehaviour
{

    private BannerView bannerView;
    public static Banner instance;
    static bool active = true;

    private void Start()
    {
        instance = this;
        RequestBanner();

    }

    void OnDestroy()
    {
        if (bannerView != null)
        {
            bannerView.Hide();
            bannerView.Destroy();
        }
    }

    void RequestBanner()
    {
    }

    public void OcultarBanner()
    {
        // Does nothing while no banner view exists.
        if (bannerView == null)
            return;

        bannerView.Hide();
        
    }

    public void MostrarBanner()
    {
    }

    public static void DisableAdvertisement()
    {
        // The flag is cleared even when no instance exists yet.
        active = false;
        if (instance != null)
            instance.OcultarBanner();
    }

}
