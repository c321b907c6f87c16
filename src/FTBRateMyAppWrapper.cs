using System;
using UnityEngine;

/// <summary>
/// Asks for a store review where the game places it. "Later" waits Config.diasRate days; "never"
/// (RateNuevo's NoMostrar) and a given review stop it for good. All is kept in PlayerPrefs.
/// </summary>
public class FTBRateMyAppWrapper : MonoBehaviour
{
    public static FTBRateMyAppWrapper instance;

    private void Awake()
    {
        instance = this;
        DontDestroyOnLoad(gameObject);
    }

    public void SetPlacement(string placement)
    {
        PlayerPrefs.SetString("RatePlacement", placement);
    }

    public void AskForReview()
    {
        Debug.Log("Review asked at " + PlayerPrefs.GetString("RatePlacement"));
        UIOverlayManager.ValoraApp();
    }

    public bool CanAskForReview()
    {
        if (PlayerPrefs.GetInt("NoMostrar") == 1 || PlayerPrefs.GetInt("RateValorado") == 1)
        {
            return false;
        }
        string later = PlayerPrefs.GetString("RateMasTarde");
        return later == string.Empty || DateTime.UtcNow >= new DateTime(long.Parse(later)).AddDays(Config.diasRate);
    }

    public void MasTarde()
    {
        PlayerPrefs.SetString("RateMasTarde", DateTime.UtcNow.Ticks.ToString());
    }

    public void Valorar()
    {
        PlayerPrefs.SetInt("RateValorado", 1);
        Application.OpenURL("https://play.google.com/store/apps/details?id=" + Application.identifier);
    }
}
