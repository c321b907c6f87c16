using UnityEngine;

/// <summary>
/// Panels of the arena section: the inscription popup (PopupOverlay) for a player not registered
/// in the tournament, and the entry to the tournament for one who is. HideAll hides both, and the
/// arena shows the one that fits on its next frame.
/// </summary>
public class ArenaInscriptionController : MonoBehaviour
{
    public static ArenaInscriptionController instance;

    public GameObject inscriptionPopup;
    public GameObject tournamentEntry;

    void Awake()
    {
        instance = this;
    }

    public void HideAll()
    {
        inscriptionPopup.SetActive(false);
        tournamentEntry.SetActive(false);
        ArenaController.initializedUI = false;
    }
}
