/*
 * Static client for the "Gachas" server service. Each call posts a form through
 * Services.instance.GetService with a function name and a callback. updateGachas and openGacha
 * show a spinner that their callbacks remove. A correct updateGachas reply feeds the list to
 * RecruitController and refreshes it. A correct openGacha reply clears the offer's first-free
 * flag, opens the progress view and marks the recruit tutorial done. pickWarrior marks
 * GachaProgressView as waiting until its reply arrives.
 */
using UnityEngine;
using UnityEngine.Networking;

public static class ServicesRecruit
{

    static string service = "Gachas";
    
    //----------------------------------------------------GACHAS
    public static void UpdateGachas()
    {
        string function = "updateGachas";

        UIOverlayManager.CreateTimedSpinner(0);
        Services.instance.GetService(service, function, new WWWForm(), UpdateGachasCB);
    }

    public static void UpdateGachasCB(SimpleJSON.JSONNode response)
    {
        // The spinner is removed after 0.2 s whatever the status, and a bad status leaves the
        // current list as it is.
        RecruitController.instance.DestroySpinnerDelayed(0.2f);
        if (Services.IsCorrectStatus(response["status"].AsInt))
        {
            RecruitController.SetLastResponseData(response["Gachas"]);
            RecruitController.Refresh();
        }
    }

    public static void OpenGacha(int id)
    {
        UIOverlayManager.CreateTimedSpinner(0f);
        WWWForm form = new WWWForm();
        form.AddField("idGacha", id.ToString());
        string function = "openGacha";
        Services.instance.GetService(service, function, form, OpenGachaCB);
    }

    private static void OpenGachaCB(SimpleJSON.JSONNode response)
    {

        UIOverlayManager.DestroySpinner();
        if (Services.IsCorrectStatus(response["status"].AsInt))
        {
            int idGacha = response["Gachas"]["id_gacha"].AsInt;

			RecruitController.instance.SetGachaFirstPullFreeFalse(idGacha);
			// Clears both the list entry with the returned id and the currently selected offer.
			RecruitController.instance.selectedGacha.isFirstPullFree = false;
			RecruitController.instance.OpenGachaView(new GachaProgressData(response["Gachas"]));
			HomeTutorialsManager.instance.TutorialHecho(HomeTutorialEnum.Recruit);
		}
        else
        {
            Debug.LogError("ERROR: response status incorrecto en OpenGacha");
        }
        // The confirmation panel closes whatever the status was.
        RecruitController.instance.confirmationPanel.SetActive(false);
    }

    public static void PickWarrior(int id, int pos)
    {
        // Set before the request so the progress view knows a pick is pending.
        GachaProgressView.instance.isPickRequestActive = true;



        WWWForm form = new WWWForm();
        form.AddField("idGacha", id.ToString());
        form.AddField("pos", pos.ToString());
        string function = "pickWarrior";
        Services.instance.GetService(service, function, form, PickWarriorCB);
    }

    public static void PickWarriorCB(SimpleJSON.JSONNode response)
    {
        // Cleared on any reply, before the status is checked.
        GachaProgressView.instance.isPickRequestActive = false;



        if (Services.IsCorrectStatus(response["status"].AsInt))
        {
            GachaProgressView.instance.isPicking = false;
            GachaProgressView.instance.StartAnimation(response);
        }
        else
        {
            // On a bad status the warrior selection section is hidden and no animation starts.
            GachaProgressView.instance.SelectWarriorSection.SetActive(false);
            return;
        }
    }

    public static void CloseGacha(int id)
    {
        string function = "closeGacha";
        WWWForm form = new WWWForm();

        form.AddField("idGacha", id.ToString());

        Services.instance.GetService(service, function, form, CloseGachaCB);
    }

    public static void CloseGachaCB(SimpleJSON.JSONNode response)
    {
    }
}
