/*
 * Sends a reward claim for an achievement group to the achievements service while a spinner covers
 * the screen, then rebuilds the popup.
 */
using System;
using UnityEngine;
using SimpleJSON;

public static class ServicesAchievements
{
    static string service = "Logros";
    static Action<JSONNode> acg = null;

    public static void ReceiveReward(int id)
    {

        UIOverlayManager.CreateTimedSpinner(0);
        WWWForm form = new WWWForm();
        form.AddField("group", id);

        string function = "collectReward";
        Services.instance.GetService(service, function, form, ReceiveRewardCB);
    }

    public static void ReceiveRewardCB(JSONNode response)
    {

        UIOverlayManager.DestroySpinner();
        //Recibir la lista de nuevo
        if (!Services.IsCorrectStatus(response["status"].AsInt))
        {
            // A failed status is only logged. The list is still cleared and rebuilt below.
            Debug.Log("ReceiveRewardCB  en ServicesAchievement.cs no ha recibido una respuesta correcta. Este mensaje esta mientras no vaya en backend");
        }

        AchievementsController controller = AchievementsController.instance;
        controller.ClearList();
        // Init rebuilds from lastResponseData, which this callback does not update, and does
        // nothing if that value is null.
        controller.Init();
    }
}
