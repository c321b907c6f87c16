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
    static int claimedGroup;

    public static void ReceiveReward(int id)
    {

        UIOverlayManager.CreateTimedSpinner(0);
        WWWForm form = new WWWForm();
        form.AddField("group", id);
        claimedGroup = id;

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
        else
        {
            Services.SetBalances(response);
            for (int i = 0; i < AchievementsController.lastResponseData.Count; i++)
                if (AchievementsController.lastResponseData[i]["group"].AsInt == claimedGroup)
                    AchievementsController.lastResponseData[i]["status"] = ((int)AchievementStatus.Claimed).ToString();
        }

        AchievementsController controller = AchievementsController.instance;
        controller.ClearList();
        // Init rebuilds from lastResponseData, where a successful claim has marked the group
        // Claimed, and does nothing if that value is null.
        controller.Init();
    }
}
