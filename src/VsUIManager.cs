/*
 * Runs the versus intro before a match. Show fills both players' pictures and division labels,
 * activates the panel and starts a coroutine that waits for startAnimation before playing both
 * name animations. ShowVsUI then enables the canvas animator for two seconds, tells GameManager
 * the overlay is done and hides the panel. Non-bot pictures arrive asynchronously through a
 * Facebook image observer that calls LoadPicture.
 */
using System;
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class VsUIManager : MonoBehaviour
{
    [Header("Home User")]
    public TMP_Text userName;
    public Image maskUser;
    public TMP_Text userDivisionText;
    public Animator userAnimator;
    
    [Header("Away User")]
    public TMP_Text remoteName;
    public Image maskRival;
    public TMP_Text rivalDivisionText;
    public Animator remoteAnimator;
    
    public Animator canvasGroupAnimator;

    public Image blackOverlay;

    public bool			startAnimation;

    Player userPlayer;
    Player remotePlayer;

    public void Show(Player userPlayer, Player remotePlayer)
    {
        // The panel's active state acts as a busy flag: a second Show during the intro is ignored,
        // and ShowVsUI deactivates the panel at the end.
        if (gameObject.GetActive()) return;
        
        this.userPlayer = userPlayer;
        this.remotePlayer = remotePlayer;
        
        ConfigureUIPlayer(userPlayer,maskUser);
        ConfigureUIPlayer(remotePlayer,maskRival);
        
        gameObject.SetActive(true);
        StartCoroutine(StartVsAnimation());
        
        // Top-division players get the localized legend label instead of a number.
        if(!DivisionManager.instance.IsMaxDivision(User.instance.league))
            userDivisionText.text = userPlayer.GetDivision().ToString();
        else
            userDivisionText.text = I18NDictionary.Get("Game", "legend", "LEGEND");
        
        if(!remotePlayer.IsBot())
        {
            if (!DivisionManager.instance.IsMaxDivision(remotePlayer.GetDivision()))
                rivalDivisionText.text = remotePlayer.GetDivision().ToString();
            else
                rivalDivisionText.text = I18NDictionary.Get("Game", "legend", "LEGEND");
        }
        else
        {
            // Against a bot, the rival label repeats the local user's division.
            if (!DivisionManager.instance.IsMaxDivision(User.instance.league))
                rivalDivisionText.text = userPlayer.GetDivision().ToString();
            else
                rivalDivisionText.text = I18NDictionary.Get("Game", "legend", "LEGEND");
        }
    }
    
    IEnumerator StartVsAnimation()
    {
        while (!startAnimation) yield return null;
        // The flag is reset so the next Show waits for it to be set again.
        startAnimation = false;

        blackOverlay.gameObject.SetActive(true);
        userName.text = userPlayer.GetUsername().ToUpper();
        remoteName.text = remotePlayer.GetUsername().ToUpper();
        
        // The names appear with the overlay, and the animations start 0.25 s later. ShowVsUI then
        // finishes 5 s after that, so the intro ends 5.25 s after the flag.
        yield return new WaitForSeconds(0.25f);
        userAnimator.Play("homeUser", -1, 0);
        remoteAnimator.Play("remoteUser", -1, 0);
        StartCoroutine(ShowVsUI());
    }
    
    void ConfigureUIPlayer(Player player, Image maskUser)
    {
        // This checks GameManager's remote player, not the argument. In bot matches both calls
        // just set the rival picture to the header's profile photo and return before the mask
        // tint.
        if (GameManager.instance.remotePlayer.IsBot())
        {
            maskRival.transform.Find("UserPicture").GetComponent<Image>().sprite = HeaderInfoManager.instance.fotoPerfil;
            return;
        }
        else
        {
            if(player.GetFacebookID() != String.Empty)
            {
                // Each call registers LoadPicture as an observer and requests that player's image
                // by ID.
                FacebookFacade.instance.AddObserver(FacebookFacade.Events.LoadImage, LoadPicture, player.GetFacebookID());
                FacebookFacade.instance.LoadRivalImage(player.GetFacebookID());
            }
        }
        
        // Reached only in non-bot matches; it tints the given mask with the team's principal
        // color.
        maskUser.color = TeamsUtil.GetColorPrincipalTeam(true);

    }

    void LoadImage(string userFBID, Image imageTarget)
    {
        Sprite imageFB = FacebookFacade.instance.GetImage(userFBID);
        // A missing image leaves the current sprite in place.
        if (imageFB == null) return; 
        else imageTarget.sprite = imageFB;
    }

    void ConfiguratePlayerDivision(int userDivision, Image divisionContainer)
    {
        DivisionManager divisionManager = DivisionManager.instance;
        Text divisionText = divisionContainer.transform.Find("DivisionText").GetComponent<Text>();
        // For the top division, the container and its text are hidden and the sibling TopDivision
        // object is shown. Otherwise the container takes the division's color and number.
        if (divisionManager.IsMaxDivision(userDivision))
        {
            divisionContainer.gameObject.SetActive(false);
            divisionText.gameObject.SetActive(false);
            var topDivisionObject = divisionContainer.transform.parent.Find("TopDivision").gameObject;
            topDivisionObject.gameObject.SetActive(true);
        } else
        {
            var color = divisionManager.GetColor(userDivision);
            divisionContainer.color = color;
            
            divisionText.text = userDivision.ToString();
        }
    }

    IEnumerator ShowVsUI()
    {
        // The canvas animator is enabled only during these two seconds, between the 3 s and 5 s
        // marks.
        yield return new WaitForSeconds(3.0f);
        canvasGroupAnimator.enabled = true;
        yield return new WaitForSeconds(2.0f);
        canvasGroupAnimator.enabled = false;
        GameManager.instance.FinishVSOverlay();
        gameObject.SetActive(false);
    }
    
    void LoadPicture()
	{		
		// Both pictures are refreshed from whatever FacebookFacade has cached, and either one can
		// stay unchanged if its image is missing.
		Image rivalImage = maskRival.transform.Find("UserPicture").GetComponent<Image>();
		LoadImage(remotePlayer.GetFacebookID(),rivalImage);

		Image	l_userImg = maskUser.transform.Find("UserPicture").GetComponent<Image>();
		LoadImage(userPlayer.GetFacebookID(),l_userImg);		
	}
}
