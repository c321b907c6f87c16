/*
 * Shows the signed-in Facebook user's profile picture on this overlay when one is available, and
 * removes the overlay from the scene when Hide is called.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class LegendReachedOverlay : MonoBehaviour
{
	public Image profile;

	// Use this for initialization
	void Start()
	{
		SetupFacebookImage();
	}

	void SetupFacebookImage()
	{
		if(!FacebookFacade.IsCorrectFacebookUser())
		{
			return;
		}
		
		Sprite profilePicture = FacebookFacade.instance.GetImage(FacebookFacade.userFBId);
		
		if(profilePicture == null)
		{
			return;
		}
		
		profile.sprite = profilePicture;
	}

	public void Hide()
	{
		Destroy(gameObject);
	}
}
