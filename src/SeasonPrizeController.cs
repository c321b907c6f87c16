/*
 * Shows the player's last-season division prize screen and forwards the claim to the reward
 * service. The static instance lets the service callback close this screen through Hide once the
 * server returns a good status.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class SeasonPrizeController : MonoBehaviour
{
    public static SeasonPrizeController instance;
    public Image profile;
    public Image smudge;
    public Sprite legendSmudge;
    public GameObject legendText;
    public GameObject divText;
    public GameObject divNumber;

    void Awake()
    {
        instance = this; 
    }

    void Start()
    {
        SetupFacebookImage();  
        // League 0 is shown as the legend variant: legend smudge and legend text, with the
        // division label and number hidden.
        if (Home.lastSeasonLeague==0)
        {
            smudge.sprite = legendSmudge;
            legendText.SetActive(true);
            divText.SetActive(false);
            divNumber.SetActive(false);
        }
        else
        {
            divNumber.GetComponent<TextMeshProUGUI>().SetText(Home.lastSeasonLeague.ToString());
        }
    }


    void SetupFacebookImage() 
    { 
        // The default profile image stays unless a matching Facebook user has a picture loaded.
        if (!FacebookFacade.IsCorrectFacebookUser())
            return;  

        Sprite picture = FacebookFacade.instance.GetImage(FacebookFacade.userFBId);

        if (picture == null)
            return; 

        profile.sprite = picture;
    }
     
    public void ClaimReward() 
    { 
        ServicesSeasonReward.ReceiveReward();
    }

    public void Hide()
    {
        Destroy(gameObject);
    }
}
