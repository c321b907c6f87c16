/*
 * Redeems a friend code with the server. RedeemCode shows a spinner and posts the code to the
 * RedeemCode service, and RedeemCodeCB removes that spinner and shows the invalid-code overlay
 * when the returned status is not accepted.
 */
using UnityEngine;
using SimpleJSON;

public static class FriendCodeServices
{
	static string service = "ADS";

    public static void RedeemCode(string code)
    {
        UIOverlayManager.CreateTimedSpinner(0f);
        WWWForm wwwf = new WWWForm();
		wwwf.AddField("code", code);
        
		Services.instance.GetService(service, "RedeemCode", wwwf, RedeemCodeCB);
    }
    
    public static void RedeemCodeCB(JSONNode response)
    {
        UIOverlayManager.DestroySpinner();

		if(!Services.IsCorrectStatus(response["status"].AsInt))
		{
            UIOverlayManager.CreateInvalidCodeOverlay();
            return;
		}
    }
}
