/*
 * Game manager for the scripted tutorial match. Start prepares the bot, user data and board, and
 * in place of a coin flip sets turn 1 and starts the first tutorial sequence. The sequences then
 * drive play through three flags, which GetTutorialSequence turns into a single step. The local
 * turn check does nothing, and the bot takes turns only after SetAsSequencesFinished. At the end
 * the user is marked as having finished the tutorial before the reward screen shows, and a restart
 * loads the Home scene.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

public class TutorialGameManager : GameManager
{
    public GameObject endMatchDarkPanel;
    public GameObject packRewardScreen;
    public TMP_Text textFreePackGiven;
    public TutorialSequenceManager tutorialSequenceManager;
    [HideInInspector]
    public bool isDragDropSequence;
    [HideInInspector]
    public bool isFlipSequence;
    [HideInInspector]
    public bool isBotSecondPlaySequence;
    /// <summary>
    /// Stays false until SetAsSequencesFinished, which keeps CheckBotTurn from preparing bot hands
    /// during the scripted steps.
    /// </summary>
    bool sequencesFinished;

    public GameObject BGHand;
    public GameObject BGHandIpad;

    // Use this for initialization
    void Start()
    {
        SceneManager.SetActiveScene(SceneManager.GetSceneByName("Tutorial"));

        foreach (KeyValuePair<int, CardData> c in CardRepository.Instance.botLineUp)
        {
            c.Value.CheckBotValues();
        }

        PreloadFaces();

        // Runs before FlipInitialCoin so the bot and its AI are set up when the first sequence
        // starts.
        remotePlayer.StartBot();

        SetUserLocalData();

        FlipInitialCoin();

        board.SetInitialBorder(true);

        //Funnel Tracking
        if (Facebook.Unity.FB.IsLoggedIn)
        {
            AnalyticsFTB.Event_Begin_Tutorial("Fb", "Not_Refered");
        }
        else
        {
            AnalyticsFTB.Event_Begin_Tutorial("Anonimous", "Not_Refered");
        }

        bool isIpadRatio = false;

        if (isIpadRatio)
        {
            BGHand.SetActive(false);
            BGHandIpad.SetActive(true);
        }
        else
        {
            BGHand.SetActive(true);
            BGHandIpad.SetActive(false);
        }

    }

    private void PreloadFaces()
    {
        int[] faceOptions = {82 , 120, 152, 170, 183,197, 201, 209, 213, 215, 216, 217, 
            222, 223, 225, 227, 228, 231, 232, 233, 235, 236, 237, 238, 239, 241, 242, 244, 245, 246, 247, 248 };

        FaceLoader fl = FaceLoader.instance;
        foreach (int i in faceOptions)
        {
        }
    }


    protected override bool CanProcessBackButton()
    {
        return false;
    }

    protected override void FlipInitialCoin()
    {
        headerManager.SetHeaderInfo(userPlayer, remotePlayer);

        turnTimeStartedAt = Time.time;
        turn = 1;

        tutorialSequenceManager.StartFirstSequence();
    }

    public void StartMatchTutorial()
    {
        headerManager.ActiveTutorialHeader();
        InitializeMatch();
    }

    protected override void InitializeMatch()
    {
        SetupColoresToken();
    }

    /// <summary>
    /// Overrides the base and does nothing, so playing a card goes through no game-manager logic
    /// here.
    /// </summary>
    public override void PlayCard(CardUI card, Cell cell)
    {
    }

    public override void PlayPlayAnimations(int flips, int rarity = 1)
    {
        // During the flip step the play animation is skipped, but the flip sound still plays when
        // any token flipped.
        if (!isFlipSequence)
        {
            playsAnimationManager.PlayAnimation(flips, rarity);
        }
        

        if (flips > 0)
        {
            StartCoroutine(PlayTokenFlippedSound());
        }
    }

    public override void RestartGame()
    {
        User.instance.SetHasTutorialFinish();
        Services.instance.ReloadRepository();
        // Stops Photon from dispatching incoming messages while the Home scene loads.
        PhotonNetwork.isMessageQueueRunning = false;
        UIOverlayManager.CreateTimedSpinner(5f);
        SceneManager.LoadScene("Home");
    }

    public override void ShowFinalScreen()
    {
        gameEnded = true;
        StartCoroutine(ShowFinalScreenRoutine());
    }

    IEnumerator ShowFinalScreenRoutine()
    {
        //mientras que esto llega, ya puede ir al menu home
        User.instance.SetHasTutorialFinish();
        Services.instance.ReloadRepository();

        yield return new WaitForSeconds(3f);
        // display animation for the end match tutorial
        endMatchDarkPanel.SetActive(true);
        User myUser = User.instance;

        // With no packs waiting, the free-pack text is hidden.
        if (myUser.pendingPacks == 0)
        {
            textFreePackGiven.gameObject.SetActive(false);
            myUser.SetHasTutorialFinish();
        }

        blurCamera.enabled = true;
        packRewardScreen.SetActive(true);

        //Funnel Tracking
        AnalyticsFTB.Event_Finish_Tutorial_Step("Fase 7 - Se le da sobre", 0, 0);

        //Facebook Analytics
        AnalyticsFTB.EventTutorialGameFinished(userPlayer.getScore(), remotePlayer.getScore());

        //Apps Flyer
        AppsFlyerFTB.first_game_finished();

    }

    public override bool IsTutorial()
    {
        return true;
    }

    /// <summary>
    /// Checks run in a fixed order, so if several flags are up FLIP wins over DRAG_DROP, which wins
    /// over BOT_SECOND_PLAY. With none set the answer is NONE.
    /// </summary>
    public override TutorialSequenceManager.TutorialSequences GetTutorialSequence()
    {
        if (isFlipSequence)
        {
            return TutorialSequenceManager.TutorialSequences.FLIP;
        }

        if (isDragDropSequence)
        {
            return TutorialSequenceManager.TutorialSequences.DRAG_DROP;
        }

        if (isBotSecondPlaySequence)
        {
            return TutorialSequenceManager.TutorialSequences.BOT_SECOND_PLAY;
        }

        return TutorialSequenceManager.TutorialSequences.NONE;
    }

    protected override void CheckLocalUserTurn()
    {
        return;
    }

    protected override void CheckBotTurn()
    {
        if (!remotePlayer.IsBot() || !IsPlayerTurn(remotePlayer) || !sequencesFinished)
        {
            return;
        }

        remotePlayer.PrepareNextHandToPlay();
    }

    public void SetAsSequencesFinished()
    {
        sequencesFinished = true;
    }
}
