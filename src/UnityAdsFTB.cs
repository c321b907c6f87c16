using UnityEngine;
using UnityEngine.Advertisements;

/// <summary>
/// Shows a rewarded video. With no video ready nothing is shown and the caller's screen stays as
/// it is; a mission's reward is collected once its video has been watched to the end.
/// </summary>
public class UnityAdsFTB : MonoBehaviour
{
    public static UnityAdsFTB instance;

    private void Awake()
    {
        instance = this;
        DontDestroyOnLoad(gameObject);
    }

    public void ShowAd(string placement, UnityAdsType type)
    {
        if (!Advertisement.IsReady(placement))
        {
            Debug.Log("No video ready for " + type);
            return;
        }
        ShowOptions options = new ShowOptions();
        options.resultCallback = result => OnAdResult(result, type);
        Advertisement.Show(placement, options);
    }

    private void OnAdResult(ShowResult result, UnityAdsType type)
    {
        Debug.Log("Video " + type + ": " + result);
        if (result == ShowResult.Finished && type == UnityAdsType.MISSIONS && DailyRewardOverlayController.instance != null)
        {
            DailyRewardOverlayController.instance.recogerRecompensa();
        }
    }
}
