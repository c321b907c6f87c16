/*
 * Lazily created singleton that asks the server for news and fills the messages overlay from the
 * reply. GetMessages shows a spinner and sends the request with GetMessagesCB as the callback. The
 * callback removes the spinner, stops on a bad status, and otherwise shows the overlay with either
 * the empty view or one entry per news item.
 */
using UnityEngine;
using SimpleJSON;

public class MessagesServices
{
    private static MessagesServices instance;
    public static MessagesServices Instance
    {
        get
        {
            if(instance == null)
            {
                instance = new MessagesServices();
            }
            return instance;
        }
    }
    public void GetMessages()
    {
        UIOverlayManager.CreateTimedSpinner(0f);

        WWWForm parameters = new WWWForm();
        string serviceType = "News";
        string serviceName = "getNews";

        // The reply arrives later through GetMessagesCB, so the spinner stays up until then.
        Services.instance.GetService(serviceType, serviceName, parameters, GetMessagesCB);

    }
    
    public void GetMessagesCB(JSONNode response)
    {
        UIOverlayManager.DestroySpinner();

        // The same "News" node is read both as an integer status and as the message list. On a bad
        // status the overlay is never shown.
        if (!Services.IsCorrectStatus(response["News"].AsInt))
        {
            Debug.LogError("ERROR: GetMessages service has failed");
            return;
        }

        MessagesOverlayManager.Instance.Show();

        // Show runs before either setup call, so the overlay is open even when it only shows the
        // empty view.
        if (response["News"].Count == 0)
        {
            MessagesOverlayManager.Instance.SetOverlayWithoutMessages();
        }
        else
        {
            MessagesOverlayManager.Instance.SetOverlayWithMessages();

            foreach (JSONNode news in response["News"].Childs)
            {
                MessagesOverlayManager.Instance.AddMessage(news);
            }
        }
    }
}
