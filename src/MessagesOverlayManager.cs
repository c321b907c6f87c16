/*
 * Turns JSON message entries into Message data and shows them in MessageUI rows. Init builds the
 * Message and fills in the title, the body and an image for the message type from
 * MessagesOverlayManager. GoTo then follows the message to a URL, or switches to a tab section and
 * closes the overlay.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using FTBSchema;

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
