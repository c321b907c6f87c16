/*
 * Drives the tournament screen. On Start it copies and sorts the player's collection and lineup,
 * then either plays the welcome animation or fills the lineup slots directly, and draws the
 * three-match path from Tournament.round and Tournament.roundStatus. Each round has its own status
 * method that swaps sprites from imagesContainer, toggles a tick or cross, drives one rewardUIList
 * entry and sets the opacity of the player and rival photos. When the tournament ends, the play
 * button is replaced by the reward button, which asks servicesTournament for the reward; rival
 * photos are requested through FacebookFacade and placed by their index in Tournament.rivalImages.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;
using System;
using ExitGames.Client.Photon;
using DG.Tweening;

public class TournamentController : MonoBehaviour
{

    //Singleton instance
    public static TournamentController instance;

    public Transform mainCanvasOverlay;
    public ImagenesTorneo imagesContainer;
    public LineUpCardUI[] lineUpCards;
    public Text phaseText;
    public ServicesTournament servicesTournament;
    public Transform rewardsParent;

    public WelcomeToTheTournament welcomeAnimationRoot;
    public List<RewardUIController> rewardUIList;

    [Header("Rivals on Path")]
    public Image MatchPathIzquierda;
    public Image MatchIzquierda;
    public Image PathIzquierda;
    public Image MatchPathCentral;
    public Image MatchCentral;
    public Image MatchPathDerecha;
    public Image MatchDerecha;
    public Image PathDerecha;

    [Header("Matches Status")]
    public GameObject ticDerecho;
    public GameObject crossDerecho;
    public GameObject ticCentral;
    public GameObject crossCentral;
    public GameObject ticIzquierdo;
    public GameObject crossIzquierdo;

    [Header("Image Path")]
    public Image matchPathIzqPhoto;
    public Image matchPathCenPhoto;
    public Image matchPathDerPhoto;
    public Image matchIzqPhoto;
    public Image matchCenPhoto;
    public Image matchDerPhoto;

    [Header("Buttons")]
    public Button jugarPartido;
    public Button recogerRecompensa;


    /// <summary>
    /// Becomes true only when the final is won; isTournamentWon exposes it.
    /// </summary>
    private bool torneoGanado = false;

    private List<KeyValuePair<int, CardData>> localLineUp;
    private List<KeyValuePair<int, CardData>> localCollection;

    /*pickedCards almacena las cartas en el orden en el que el jugador las ha elegido;
    * pickIterator se refiere al próximo lugar vacío de pickedCards. Se utilizan para mostrar las cartas en el orden correcto
    */
    private List<KeyValuePair<int, CardData>> pickedCards;
    private int pickIterator;

    public LineUpCardUI pickLeftCard;
    public LineUpCardUI pickRightCard;

    private void Awake()
    {
        instance = this;
        // Registering the overlay canvas in Awake puts it in place before any Start method runs in
        // the scene.
        UIOverlayManager.SetMainCanvasOverlay(mainCanvasOverlay.transform);
    }

    private void ShowPickPhase()
    {
        if (Tournament.status != TournamentStatus.picking)
        {
            return;
        }
    }

    private void ShowNextPick()
    {
    }

    public void PickCard(CardData cd)
    {
        ShowNextPick();
    } 

    // Use this for initialization
    void Start()
    {
        localCollection = new List<KeyValuePair<int, CardData>>(User.instance.collection.ToList());
        localLineUp = new List<KeyValuePair<int, CardData>>(Tournament.lineup);
        // Besides sorting, SortLists decides whether the welcome animation or FillLineUp shows the
        // lineup, so it must run after both lists have been copied.
        SortLists();

        // Draws the path from the round and status stored in Tournament; a finished tournament
        // also swaps in the reward button here.
        CambiarEstadoMatch(Tournament.round, Tournament.roundStatus);

        // Overwrites whatever instance was assigned in the inspector.
        servicesTournament = ServicesTournament.GetInstance();

        // The three match photos start with the player's own picture; rival pictures go into the
        // matchPath photos through SetEnemyPhoto.
        LoadImage(FacebookFacade.userFBId, matchIzqPhoto);
        LoadImage(FacebookFacade.userFBId, matchCenPhoto);
        LoadImage(FacebookFacade.userFBId, matchDerPhoto);
        LoadImgEnemyTorneos();
        
        SetupRewards();
        
    }

    void Update()
    {
        //Handle back button on android device
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // The back key first rejects a pending challenge overlay if one exists, and only
            // leaves the screen when there is none.
            if (UIOverlayHasSidoRetado.instance != null)
                UIOverlayHasSidoRetado.instance.RechazarReto();
            else
                GoHome();
        }
    }

    private void SetupRewards()
    {
    }

	public void FillLineUp()
    {
        for (int i = 0; i < lineUpCards.Count(); i++)
        {
            // Slots past the end of the lineup are initialised with null; for example, 5 slots and
            // 3 cards leave slots 3 and 4 empty.
            if (i < localLineUp.Count)
                lineUpCards[i].Init(localLineUp.ElementAt(i).Value);
            else
                lineUpCards[i].Init(null);

            lineUpCards[i].UpdateInterfaceData();
        }
    }

    public void FillSpecificLineUp(int i)
    {
        // i must be below localLineUp.Count, because ElementAt throws for an index out of range.
        lineUpCards[i].GetComponent<Animator>().enabled = true;
        lineUpCards[i].Init(localLineUp.ElementAt(i).Value);
    }

    //Ordenamos la lista de mayor a menor por rareza, luego por power y por último por nombre
    private void SortLists()
    {
        localCollection = localCollection.OrderByDescending(x => x.Value.Rarity)
            .ThenByDescending(x => x.Value.Power)
            .ThenBy(x => x.Value.Name).ToList();
        localLineUp = localLineUp.OrderByDescending(x => x.Value.Rarity)
            .ThenByDescending(x => x.Value.Power)
            .ThenBy(x => x.Value.Name).ToList();

        // The key acts as a one-shot flag: deleting it means the welcome animation plays only on
        // the first visit after it is set, and later visits fill the lineup directly.
        if (PlayerPrefs.HasKey("startTournament"))
        {
            welcomeAnimationRoot.gameObject.SetActive(true);
            welcomeAnimationRoot.Init(localLineUp);
            PlayerPrefs.DeleteKey("startTournament");
        }
        else
            FillLineUp();
    }

    public void GoHome()
    {
        // Stops Photon from dispatching incoming messages while the home scene loads.
        PhotonNetwork.isMessageQueueRunning = false;
        SceneLoadingManager.instance.LoadHomeAsync();
    }

	public void CambiarEstadoMatch(TournamentRound partido, TournamentRoundStatus resultado)
	{
		SetPhaseText(partido);
		if (partido == TournamentRound.quarterFinals)		//Estamos en el primer enfrentamiento
		{
            // For the quarterfinal, only notPlayed and lost change the left slot; a won status
            // leaves it as the scene set it.
            switch (resultado)
            {
                case TournamentRoundStatus.notPlayed:
                    SetQuarterFinalsStatus(TournamentRoundStatus.notPlayed);
                    break;
                //Equis en Path 1 
                case TournamentRoundStatus.lost:
                    SetButtonGetReward();
                    SetQuarterFinalsStatus(TournamentRoundStatus.lost);
                    //Mandar evento ya que perdiste torneo
                    MandarEventoFinish(TournamentRound.quarterFinals);
                    break;
            } 
        }
		else if (partido == TournamentRound.semiFinals)		//Estamos en la semifinal
		{
            // Being in the semifinal means the quarterfinal was won, so that slot is drawn as won
            // before the current round.
            SetQuarterFinalsStatus(TournamentRoundStatus.won);
            switch (resultado)
            {
                case TournamentRoundStatus.notPlayed:
                    SetSemifinalStatus(TournamentRoundStatus.notPlayed);
                    break;
                case TournamentRoundStatus.lost:
                    SetButtonGetReward();
                    SetSemifinalStatus(TournamentRoundStatus.lost);
                    MandarEventoFinish(TournamentRound.semiFinals);
                    break;
            }
        }
		else if (partido == TournamentRound.final)		//Estamos en la final
		{
            // Reaching the final implies both earlier rounds were won, so both are drawn as won
            // first.
            SetQuarterFinalsStatus(TournamentRoundStatus.won);
            SetSemifinalStatus(TournamentRoundStatus.won);
            switch (resultado)
            {
                case TournamentRoundStatus.won:
                    SetButtonGetReward();
                    SetFinalStatus(TournamentRoundStatus.won);
                    torneoGanado = true;
                    //mandar evento
                    MandarEventoFinish(TournamentRound.final, TournamentRoundStatus.won);
                    break;
                case TournamentRoundStatus.lost:
                    SetFinalStatus(TournamentRoundStatus.lost);
                    SetButtonGetReward();
                    //mandar evento
                    MandarEventoFinish(TournamentRound.final);
                    break;
                case TournamentRoundStatus.notPlayed:
                    SetFinalStatus(TournamentRoundStatus.notPlayed);
                    break;
            }
        }
    }

    public bool isTournamentWon()
    {
        return torneoGanado;
    }

    public void SetButtonGetReward()
    {
        jugarPartido.gameObject.SetActive(false);

        // A player knocked out in the quarterfinal has earned nothing, so the button is relabelled
        // with the continue key instead.
        if (!HasWonAnyReward())
            recogerRecompensa.GetComponentInChildren<I18N>().key = "bt_continue";

        recogerRecompensa.gameObject.SetActive(true);
    }

    private bool HasWonAnyReward()
    {
        // Based only on the round reached: any elimination in the semifinal or later, or a final
        // win, counts as having a reward.
        return Tournament.round != TournamentRound.quarterFinals;
    }

    public void SetQuarterFinalsStatus(TournamentRoundStatus status)
    {
        // rewardUIList must hold at least three entries, one per round: index 0 quarterfinal, 1
        // semifinal, 2 final.
        RewardUIController padlockAnimation = rewardUIList[0];

        if (status == TournamentRoundStatus.notPlayed)
        {
            MatchIzquierda.sprite = imagesContainer.path_current;
            MatchPathIzquierda.sprite = imagesContainer.match_current;

            padlockAnimation.ActivatePadlockAnimation();

            matchIzqPhoto.color = new Color(1f, 1f, 1f, 1f);
        }

        if (status == TournamentRoundStatus.won)
        {
            MatchIzquierda.sprite = imagesContainer.path_won;
            MatchPathIzquierda.sprite = imagesContainer.match_won;

            padlockAnimation.SetAsWon();
            ticIzquierdo.SetActive(true);

            // A win makes the player's photo fully transparent and shows the rival's path photo,
            // while a loss keeps both photos fully visible.
            matchIzqPhoto.color = new Color(1f, 1f, 1f, 0f);
            matchPathIzqPhoto.color = new Color(1f, 1f, 1f, 1f);
        }

        if (status == TournamentRoundStatus.lost)
        {
            MatchIzquierda.sprite = imagesContainer.path_current;
            MatchPathIzquierda.sprite = imagesContainer.match_lost;

            padlockAnimation.SetAsLost();
            crossIzquierdo.SetActive(true);

            matchIzqPhoto.color = new Color(1f, 1f, 1f, 1f);
            matchPathIzqPhoto.color = new Color(1f, 1f, 1f, 1f);
        }
    }

    public void SetSemifinalStatus(TournamentRoundStatus status)
    {
        RewardUIController padlockAnimation = rewardUIList[1];

        if (status == TournamentRoundStatus.notPlayed)
        {
            MatchCentral.sprite = imagesContainer.path_current;
            MatchPathCentral.sprite = imagesContainer.match_current;

            padlockAnimation.ActivatePadlockAnimation();

            // The semifinal also repaints the dotted connector PathIzquierda, which leads from the
            // left match toward the centre.
            PathIzquierda.sprite = imagesContainer.dot_path_current;

            matchCenPhoto.color = new Color(1f, 1f, 1f, 1f);
        }

        if (status == TournamentRoundStatus.won)
        {
            MatchCentral.sprite = imagesContainer.path_won;
            MatchPathCentral.sprite = imagesContainer.match_won;

            padlockAnimation.SetAsWon();

            PathIzquierda.sprite = imagesContainer.dot_path_won;
            ticCentral.SetActive(true);

            matchCenPhoto.color = new Color(1f, 1f, 1f, 0f);
            matchPathCenPhoto.color = new Color(1f, 1f, 1f, 1f);
        }

        if (status == TournamentRoundStatus.lost)
        {
            MatchCentral.sprite = imagesContainer.path_current;
            MatchPathCentral.sprite = imagesContainer.match_lost;

            padlockAnimation.SetAsLost();

            PathIzquierda.sprite = imagesContainer.dot_path_current;
            crossCentral.SetActive(true);

            matchCenPhoto.color = new Color(1f, 1f, 1f, 1f);
            matchPathCenPhoto.color = new Color(1f, 1f, 1f, 1f);
        }
    }

    public void SetFinalStatus(TournamentRoundStatus status)
    {
        RewardUIController padlockAnimation = rewardUIList[2];

        if (status == TournamentRoundStatus.notPlayed)
        {
            MatchDerecha.sprite = imagesContainer.path_current;
            MatchPathDerecha.sprite = imagesContainer.match_current;

            padlockAnimation.ActivatePadlockAnimation();

            // The final repaints the connector PathDerecha in the same way the semifinal repaints
            // PathIzquierda.
            PathDerecha.sprite = imagesContainer.dot_path_current;

            matchDerPhoto.color = new Color(1f, 1f, 1f, 1f);
        }

        if (status == TournamentRoundStatus.won)
        {
            MatchDerecha.sprite = imagesContainer.path_won;
            MatchPathDerecha.sprite = imagesContainer.match_won;

            padlockAnimation.SetAsWon();

            PathDerecha.sprite = imagesContainer.dot_path_won;
            ticDerecho.SetActive(true);

            matchDerPhoto.color = new Color(1f, 1f, 1f, 0f);
            matchPathDerPhoto.color = new Color(1f, 1f, 1f, 1f);
        }

        if (status == TournamentRoundStatus.lost)
        {
            MatchDerecha.sprite = imagesContainer.path_current;
            MatchPathDerecha.sprite = imagesContainer.match_lost;

            padlockAnimation.SetAsLost();

            PathDerecha.sprite = imagesContainer.dot_path_current;
            crossDerecho.SetActive(true);

            matchDerPhoto.color = new Color(1f, 1f, 1f, 1f);
            matchPathDerPhoto.color = new Color(1f, 1f, 1f, 1f);
        }
    }

    public void PlayMatch()
    {
        PhotonManager.instance.StartTournamentMatch();
    }

    public void SetPhaseText(TournamentRound round)
    {
        // Any round other than quarterfinals or semifinals falls back to the final's text key.
        string key = "text_Final";
        if (round == TournamentRound.quarterFinals) {
            key = "text_cuartos";
        } else if (round == TournamentRound.semiFinals) {
            key = "text_SemiFinal";
        }
        phaseText.text = I18NDictionary.Get("tournament", key, null);
    }

    public void GetReward()
    {
        servicesTournament.ReceiveReward();
    }

    public void RewardOverlay(RewardPRINOTRA reward)
    {
        // The win count from GetNumWins goes to the end-of-tournament overlay together with the
        // reward, which is placed under rewardsParent.
        UIOverlayManager.CrearOverlayFinTorneo(GetNumWins(), reward, rewardsParent);
    }

    public int GetNumWins()
    {
        // The round's enum value plus one is the number of matches played up to and including it.
        // For example, if round's value is 2 and that round is not won, wins is 2.
        int wins = (int)Tournament.round + 1;
        // A notPlayed status also subtracts one, the same as lost, because only a won round counts
        // toward the total.
        if (Tournament.roundStatus != TournamentRoundStatus.won)
        {
            wins--;
        }
        return wins;
    }

    //Comprobamos el indice de cada enemigo, para asignar la foto correcta
    public void SetEnemyPhoto(string enemyID)
    {
        int i = 0;
        // The position in rivalImages chooses the slot: 0 left, 1 centre, 2 right. Empty entries
        // still advance i, and positions above 2 set nothing; an id that appears twice fills both
        // of its slots.
        foreach (string rivalFBId in Tournament.rivalImages)
        {
            if (rivalFBId == enemyID)
            {
                switch (i)
                {
                    case 0:
                        LoadImage(rivalFBId, matchPathIzqPhoto.GetComponentInChildren<Image>());
                        break;
                    case 1:
                        LoadImage(rivalFBId, matchPathCenPhoto.GetComponentInChildren<Image>());
                        break;
                    case 2:
                        LoadImage(rivalFBId, matchPathDerPhoto.GetComponentInChildren<Image>());
                        break;
                }
            }
            i++;
        }
    }

    public void MandarEventoFinish(TournamentRound round, TournamentRoundStatus resultadoFinal = TournamentRoundStatus.lost)
    {
        int currentDivision;

        // Players in the top division report their legendRank instead of their league number.
        if (DivisionManager.instance.IsMaxDivision(User.instance.league))
        {
            currentDivision = User.instance.legendRank;
        }
        else
        {
            currentDivision = User.instance.league;
        }
    }

    private void LoadImgEnemyTorneos()
    {
        foreach (string rivalFBId in Tournament.rivalImages)
        {
            // Empty ids and "0" are skipped, so no observer or image request is made for them.
            if (string.IsNullOrEmpty(rivalFBId) || rivalFBId == "0")
            {
                continue;
            }

            //Damos de alta al observador del mensaje.
            FacebookFacade.instance.AddObserver(FacebookFacade.Events.LoadImage, LoadRivalPicture, rivalFBId);

            //Cargamos la imagen del rival.
            FacebookFacade.instance.LoadRivalImage(rivalFBId);
        }
    }
    private void LoadRivalPicture()
    {
        // Each call goes through every rival, not only the one just loaded, places its photo and
        // then removes the picture from FacebookFacade.
        foreach (string rivalFBId in Tournament.rivalImages)
        {
            if (string.IsNullOrEmpty(rivalFBId) || rivalFBId == "0")
                continue;

            SetEnemyPhoto(rivalFBId);
            FacebookFacade.instance.RemovePicture(rivalFBId);
        }
    }

    private void LoadImage(string userFBID, Image imageTarget)
    {
        Sprite picture = FacebookFacade.instance.GetImage(userFBID);

        //No tiene imagen en el diccionario.
        if (picture == null)
            return;

        imageTarget.sprite = picture;
    }
}
