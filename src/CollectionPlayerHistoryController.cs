/*
 * Popup showing a card's player history. Init fills name, surname, description, face and team icon
 * from a CardData and keeps it, so that closing by Escape or Close hides the popup and reopens the
 * card overlay for that same card. Enabling and disabling the popup flag it as active for
 * back-button handling.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class CollectionPlayerHistoryController : MonoBehaviour
{
    public TMP_Text name;
    public TMP_Text surname;
    public TMP_Text text;
    public TMP_Text counter;
    public Image charImage;
    public Image teamImage;
    private CardData cd;
    public BackgroundAnimation cardOverlay;

    private void Update()
    {
        // Escape is acted on only when the back control manager allows it.
        if (UnityEngine.Input.GetKeyDown(KeyCode.Escape) && BackControlManager.CanProcessEscapeButton())
        {
            gameObject.SetActive(false);
            UIManager.instance.OpenCardOverlay(cd, false);
        }
    }

    public void OnDisable()
    {
        BackControlManager.SetPopupActive(false);
    }

    public void OnEnable()
    {
        BackControlManager.SetPopupActive(true);
    }

    public void Init(CardData data)
    {
        cd = data;
        name.text = data.Name;
        surname.text = data.surname;
        // Multi-team cards use the shared slot 4 of the colour and icon tables, while single-team
        // cards index by Team minus one.
        if (data.Teams.Count > 1)
        {
            surname.color = CardUIHelper.instance.tribesColors[4];
        }
        else
        {
            surname.color = CardUIHelper.instance.tribesColors[(int)data.Team - 1];
        }
        text.text = data.description;
        counter.text = string.Empty;

        charImage.sprite = FaceLoader.instance.GetPlayerface(cd);

        if (data.Teams.Count > 1)
        {
            teamImage.sprite = CardUIHelper.instance.teamIcons[4];
        }
        else
        {
            teamImage.sprite = CardUIHelper.GetTeamIcon(cd);
        }
    }

    public void Close() {
        gameObject.SetActive(false);
        // Overlay animation is switched off while the card overlay reopens, then restored.
        cardOverlay.animate = false;
        UIManager.instance.OpenCardOverlay(cd, false);
        cardOverlay.animate = true;
    }
}
