/*
 * Turns JSON message entries into Message data and shows them in MessageUI rows. Init builds the
 * Message and fills in the title, the body and an image for the message type from
 * MessagesOverlayManager. GoTo then follows the message to a URL, or switches to a tab section and
 * closes the overlay.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class Message {
	public enum MessageType {
		news = 0,
		newCards = 1,
		offer = 2,
		newEvent = 3
	};

	public string title;
	public string body;
	public string link;
	public MessageType type;

	public Section section;
	public NavigationType navType;

	/// <summary>
	/// Reads the text, the type and an optional link or section. If both keys are present, section
	/// is assigned last and so decides navType. Titles come from I18NDictionary under the messages
	/// group, with a fixed fallback for each type.
	/// </summary>
	public void Init(SimpleJSON.JSONNode node)
	{
		body = node ["text"]; 
		type = (MessageType)node ["type"].AsInt;
		if (node ["link"] != null) {
			link = node ["link"];
			navType = NavigationType.link;
		}
		if (node ["section"] != null) {
			section = (Section)node ["section"].AsInt;
			navType = NavigationType.section;
		}
		switch (type) {
		case MessageType.news:
			title = I18NDictionary.Get ("messages", "news", "NOTICIAS");
			break;
		case MessageType.newCards:
			title = I18NDictionary.Get ("messages", "new_cards", "NUEVAS CARTAS");
			break;
		case MessageType.offer:
			title = I18NDictionary.Get ("messages", "special_offer", "OFERTA ESPECIAL");
			break;
		case MessageType.newEvent:
			title = I18NDictionary.Get ("messages", "new_event", "NUEVO EVENTO");
			break;
		}
	}
}

public class MessageUI : MonoBehaviour
{
	public TMP_Text titleUI;
	public TMP_Text bodyUI;
	public Image image;
	public Button gotoBtn;

	public Message message;

	public void Init(SimpleJSON.JSONNode node)
	{
		message = new Message ();
		message.Init (node);
		titleUI.text = message.title;
		bodyUI.text = message.body;
		image.sprite = MessagesOverlayManager.Instance.GetImageByMessageType((int)message.type);
		
		// News messages never show the go-to button, whatever link or section they carry.
		if(message.type == Message.MessageType.news)
			gotoBtn.gameObject.SetActive(false);	
	}

	public void GoTo()
	{
		if (message.navType == NavigationType.link) {
			Application.OpenURL (message.link);
		} else if (message.navType == NavigationType.section) {
			TabBarManager.instance.ChangeScreen ((int)message.section);
			MessagesOverlayManager.instance.Hide ();
		}
	}
}

/// <summary>
/// The messages overlay: Show/Hide open and close it; it then shows either the empty view or one
/// MessageUI row per message added, with the image of the message's type.
/// </summary>
public class MessagesOverlayManager : MonoBehaviour
{
    public static MessagesOverlayManager instance;

    public static MessagesOverlayManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<MessagesOverlayManager>();
            }
            return instance;
        }
    }

    public GameObject mainHolder;
    public GameObject withMessagesSection;
    public GameObject withoutMessagesSection;
    public Transform messagesHolder;
    public GameObject messagePrefab;

    public Sprite newsImage;
    public Sprite newCardsImage;
    public Sprite offerImage;
    public Sprite newEventImage;

    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// Opening the list counts the messages as read, so the Home badge goes.
    /// </summary>
    public void Show()
    {
        ClearMessages();
        BackControlManager.SetPopupActive(true);
        mainHolder.SetActive(true);
        Home.pendingMessages = 0;
        Home.UpdateBadges();
    }

    public void Hide()
    {
        mainHolder.SetActive(false);
        ClearMessages();
        BackControlManager.SetPopupActive(false);
    }

    public void SetOverlayWithMessages()
    {
        withMessagesSection.SetActive(true);
        withoutMessagesSection.SetActive(false);
    }

    public void SetOverlayWithoutMessages()
    {
        withMessagesSection.SetActive(false);
        withoutMessagesSection.SetActive(true);
    }

    public void AddMessage(SimpleJSON.JSONNode node)
    {
        GameObject row = Instantiate(messagePrefab, messagesHolder);
        row.GetComponent<MessageUI>().Init(node);
    }

    public Sprite GetImageByMessageType(int type)
    {
        switch ((Message.MessageType)type)
        {
            case Message.MessageType.newCards:
                return newCardsImage;
            case Message.MessageType.offer:
                return offerImage;
            case Message.MessageType.newEvent:
                return newEventImage;
            default:
                return newsImage;
        }
    }

    void ClearMessages()
    {
        for (int i = 0; i < messagesHolder.childCount; i++)
        {
            Destroy(messagesHolder.GetChild(i).gameObject);
        }
    }
}
