using UnityEngine;

/// <summary>
/// Arena (tournament) section of Home. The first time it opens after Home loads it asks for the
/// tournament data, whose reply shows the arena again through Home.LoadTorneo; it then shows the
/// inscription for a player not registered, or the way into the tournament. Home clears both flags
/// on each load.
/// </summary>
public class ArenaController : MonoBehaviour
{
    public static bool alreadyLoaded = false;
    public static bool initializedUI = false;

    void OnEnable()
    {
        initializedUI = false;
        if (!alreadyLoaded)
        {
            alreadyLoaded = true;
            ServicesTournament.GetInstance().GetTournamentData();
        }
    }

    void Update()
    {
        if (!initializedUI)
        {
            initializedUI = true;
            InitUI();
        }
    }

    void InitUI()
    {
        ArenaInscriptionController inscription = ArenaInscriptionController.instance;
        bool registered = Tournament.status != TournamentStatus.unregistered;
        inscription.inscriptionPopup.SetActive(!registered);
        inscription.tournamentEntry.SetActive(registered);
    }

    /// <summary>
    /// Button of the tournament entry.
    /// </summary>
    public void EnterTournament()
    {
        Home.instance.LoadTorneoScene();
    }
}
