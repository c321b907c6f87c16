/*
 * Drives the end-of-match screen for regular matches. SetData starts the flow: it applies coin,
 * gem and card experience rewards, updates the user's stars and league through WinMatch, LoseMatch
 * or DrawMatch, and then lays out the division badge. Those calls start timed coroutines. One
 * builds the star row after seven seconds, one animates a division change, and on a loss one
 * offers a short window to recover the star through a rewarded ad. ContinueToCardScreen opens the
 * card page, where AnimarExpBars fills each played card's experience bar from its pre-match value.
 * It pages to a second card section when more than six cards were played.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class FinalScreenNormal : MonoBehaviour
{
    /// <summary>
    /// While true, each frame of the fill loop in AnimarExpBars stops after index 5, so only the
    /// first six slots animate. AnimarExpBars clears it when its fill loop ends, so a later run for
    /// the second card section covers every slot.
    /// </summary>
    public bool isFirstPage = true;
    /// <summary>
    /// Overwritten from AdsConfig at the start of SetData; LoseMatch offers the star recovery ad
    /// only while it is true.
    /// </summary>
    public bool recoverStar = true;

    #region EditorFields
    public GameObject NormalScreen;
    public GameObject CardScreen;
    public TMP_Text victoryText;
    public TMP_Text warriorsText;
    public GameObject starParent;
    public GameObject divUpStarsParent;
    public TMP_Text rewardCoinsFlips;
    public TMP_Text rewardCoinsWin;
    public Text rewardWinText;
    public TMP_Text rewardCoinsTotal;
    public Text starsNeededText;
    public Text rewardGemsTotal;
    public Image topDivisionImage;
    public Image normalDivisionImage;
    public TMP_Text divisionText;
    public TMP_Text divText;
    public GameObject btn_Continuar;
    public GameObject btn_Compuesto;
    public GameObject btn_2XCoins;
    /// <summary>
    /// Result bonus for the match, kept apart from flip coins. It is set in SetData and added to
    /// the user's coins there, and ContinueToCardScreen passes it to Home.AddRewards when the card
    /// page opens.
    /// </summary>
    private int rewardCoins;
    public GameObject fullStarPrefab;
    public GameObject emptyStarPrefab;
    public GameObject winStarPrefab;
    public GameObject loseStarPrefab;
    public GameObject buttonHolder;
    public GameObject smudgeParent;
    public TMP_Text divisionUpText;

    public Image facebookFace;

    private GameManager gm;

    /// <summary>
    /// Card slots on the card page, filled in play order by SetData. SetData hides the slots after
    /// the last filled one up to index 5, so the array needs at least six entries.
    /// </summary>
    public CollectionCardController[] cards;
    /// <summary>
    /// Set when the match gave no card experience; ContinueToCardScreen then goes home instead of
    /// showing the card page.
    /// </summary>
    private bool goToHome = false;

    [Header("Ads")]
    public GameObject videoButton;
    public TMP_Text time;
    public TMP_Text perderEstrella;
    public GameObject relojArena;
    public Sprite fullBar;
    public Sprite noFullBar;
    #endregion

    #region FillingExpBarsAnimation
    [Header("FillingExpBarsAnimation")]
    public double fillTime;
    /// <summary>
    /// Experience added to each played card. AnimarExpBars subtracts it from each card's counter to
    /// recover the value the card had before the match.
    /// </summary>
    private int expGained;
    #endregion

    #region DivisionChange
    /// <summary>
    /// Division change passed to SetData; it picks the star row SetStarsCoroutine builds and the
    /// animation SetupDivision starts.
    /// </summary>
    private DivisionChange divChange;
    private GameObject newStar;
    /// <summary>
    /// True from the start of AnimatePromotion or AnimateDemotion until ChangeText finishes;
    /// ContinueToCardScreen does nothing while it is set.
    /// </summary>
    private bool changingDivision;
    #endregion

    #region Card Sections
    public GameObject firstCardSection;
    public GameObject secondCardSection;
    #endregion Card Sections

    public GameObject winMatchesText;
    public GameObject divImage;
    public GameObject stars;
    public GameObject divUpStars;

    /// <summary>
    /// result is 0 for a draw, 1 for a win and any other value for a loss. The Win, Lose or Draw
    /// call updates the user's league and stars before SetupDivision runs, so the division badge
    /// reads the post-match league.
    /// </summary>
    public void SetData(int result, int flips, bool disconnection, int cardsExp, int gems, DivisionChange change = DivisionChange.Remain)
    {
        recoverStar = AdsConfig.recoveredStarActive;
        divChange = change;
        divUpStarsParent.SetActive(false);
        CardScreen.SetActive(false);
        // Tournament matches show no league progress, so those widgets are hidden; any exception
        // while hiding them is ignored.
        if (PhotonManager.isTournamentMatch)
        {
            try
            {
                winMatchesText.SetActive(false);
                divImage.SetActive(false);
                stars.SetActive(false);
                divUpStars.SetActive(false);
            }
            catch { }
        }

        gm = GameManager.instance;
        DoubleCoin doubleCoin = DoubleCoin.instance;

        // coinsLimitJustReached raises the coin limit popup, and once coinsLimitReached is set
        // flips earn nothing.
        if (User.instance.coinsLimitJustReached)
        {
            UIOverlayManager.CreatePopuLimiteCoins();
        }

        int iFlipsCoins = 0;

        if (!User.instance.coinsLimitReached)
        {
            // For example, 4 flips with a coinsFlip of 5 give 20 coins.
            iFlipsCoins = flips * Config.coinsFlip;
        }
        // A zero gem reward hides the gem label instead of showing 0.
        if (gems == 0)
        {
            rewardGemsTotal.gameObject.SetActive(false);
        }
        else
        {
            rewardGemsTotal.text = gems.ToString();
        }

        expGained = cardsExp;

        // With no experience the card slots are left as they are, and Continue goes straight home.
        if (cardsExp == 0)
        {
            Debug.Log("NO ENTRA a CARDSExp");
            goToHome = true;
        }
        else
        {
            // These five ids are taken out of the shared GameManager list, which also changes what
            // SetCardsThatExped and AnimarExpBars see later; List.Remove drops only the first
            // occurrence of each.
            if (GameManager.instance.cartasJugadas.Contains(1601))
            {
                GameManager.instance.cartasJugadas.Remove(1601);
            }

            if (GameManager.instance.cartasJugadas.Contains(2601))
            {
                GameManager.instance.cartasJugadas.Remove(2601);
            }

            if (GameManager.instance.cartasJugadas.Contains(3601))
            {
                GameManager.instance.cartasJugadas.Remove(3601);
            }

            if (GameManager.instance.cartasJugadas.Contains(4601))
            {
                GameManager.instance.cartasJugadas.Remove(4601);
            }
            if (GameManager.instance.cartasJugadas.Contains(5601))
            {
                GameManager.instance.cartasJugadas.Remove(5601);
            }
            int p = 0;
            // p counts foreach positions, so cartasJugadas[p] is the same card as carta. Once p
            // reaches cards.Length the loop stops before AddExpToCardOfUser, so cards beyond the
            // slot count get no experience either.
            foreach (int carta in GameManager.instance.cartasJugadas)
            {
                if (p >= cards.Length)
                {
                    break;
                }
                cards[p].Init(User.instance.GetCard(GameManager.instance.cartasJugadas[p]));
                cards[p].cardUI.transform.localPosition = new Vector3(0, 90, 0);
                cards[p].plusExpText.SetText(" +" + cardsExp);

                // Add card exp
                User.instance.AddExpToCardOfUser(carta, cardsExp);

                p++;
            }
            // Hides unused slots up to index 5; with 3 played cards, slots 3, 4 and 5 are hidden.
            for (; p < 6; p++)
            {
                cards[p].gameObject.SetActive(false);
            }
        }

        if (result == 0)
        {
            victoryText.SetText(I18NDictionary.Get("game", "game_draw", "EMPATE"));
            // When the coin limit is reached rewardCoins is not assigned and keeps its current
            // value, 0 on a fresh instance.
            if (!User.instance.coinsLimitReached)
            {
                rewardCoins = Config.coinsDraw;
            }
            DrawMatch();
        }
        else if (result == 1)
        {
            victoryText.SetText(I18NDictionary.Get("game", "game_victory", "VICTORIA!"));
            if (!User.instance.coinsLimitReached)
            {
                rewardCoins = Config.coinsWin;
            }
            WinMatch();
        }
        else
        {
            victoryText.SetText(I18NDictionary.Get("game", "game_defeat", "DERROTA"));
            // A loss never pays a bonus, whatever the coin limit.
            rewardCoins = 0;
            LoseMatch(disconnection);

            // Only a loss that earned flip coins can roll the double-coin offer. A hit switches
            // the Continue button's I18N key to the lost-reward label.
            if (iFlipsCoins > 0 && doubleCoin.RandomDoubleCoin())
            {
                Text text = btn_Continuar.GetComponentInChildren<Text>();
                I18N i = btn_Continuar.GetComponentInChildren<I18N>();
                i.key = "game_lost_reward";
            }

        }

        if (!PhotonManager.isTournamentMatch)
        {
            SetupDivision(User.instance.league);
        }

        victoryText.gameObject.SetActive(true);

        // Unity names instantiated copies with a (Clone) suffix. That copy shows a single total,
        // so 20 flip coins and a 0 bonus give x 20, while the scene instance lists flips and bonus
        // separately.
        if (gameObject.name != "FinalScreenNormal(Clone)")
        {
            rewardCoinsFlips.text = "+" + iFlipsCoins.ToString() + " " + I18NDictionary.Get("game", "game_puntuacion", "PUNTUACIÓN");
            rewardCoinsWin.text = "+" + rewardCoins.ToString() + " " + I18NDictionary.Get("game", "game_bonusPorVictoria", "BONUS POR VICTORIA");
        }
        else
        {
            rewardCoinsTotal.text = "x " + (iFlipsCoins + rewardCoins).ToString();
        }

        // Coins are credited here at setup, not when Continue is pressed.
        User.instance.coins += (iFlipsCoins + rewardCoins);
        SetupFacebookImage();
    }

    /// <summary>
    /// Only waits, 8.25 seconds plus 0.1 seconds per tournament loss, and changes no state.
    /// </summary>
    public IEnumerator SetupLosses()
    {
        yield return new WaitForSeconds(8.25f);
        for (int i = 0; i < Tournament.numLosses; ++i)
        {
            yield return new WaitForSeconds(0.1f);
        }
        yield return null;
    }

    /// <summary>
    /// Counts the list after SetData removed the five ids. With seven or more cards left, the
    /// second section starts fading in three seconds after the card page opens.
    /// </summary>
    private IEnumerator SetCardsThatExped()
    {
        if (GameManager.instance.cartasJugadas.Count > 6)
        {
            yield return new WaitForSeconds(3f);

            //Fade to the next two cards
            StartCoroutine(FadeToSecondCardSection());
        }
    }

    /// <summary>
    /// Fades the first section out over one second, swaps which section is active and fades the
    /// second in over one second. It then runs the bar animation again for the newly visible slots.
    /// </summary>
    public IEnumerator FadeToSecondCardSection()
    {
        CanvasGroup firstCg = firstCardSection.GetComponent<CanvasGroup>();
        CanvasGroup secondCg = secondCardSection.GetComponent<CanvasGroup>();
        float effectTime = 1f;
        float time = 0f;
        float percent = 0f;
        do
        {
            time += Time.deltaTime;
            // Clamp01 makes the last frame land exactly on full transparency even when deltaTime
            // overshoots the effect time.
            percent = Mathf.Clamp01(time / effectTime);
            firstCg.alpha = 1 - percent;
            yield return null;
        } while (percent < 1f);
        firstCardSection.SetActive(false);
        secondCardSection.SetActive(true);
        time = 0f;
        percent = 0f;
        do
        {
            time += Time.deltaTime;
            percent = Mathf.Clamp01(time / effectTime);
            secondCg.alpha = percent;
            yield return null;
        } while (percent < 1f);
        
        StartCoroutine(AnimarExpBars());
           
        yield return null;
    }

    public void BackHome()
    {
        NetworkManager.instance.LeaveRoom();

        // Stops Photon from dispatching incoming messages while the scene changes, so none reach
        // objects that are being unloaded.
        PhotonNetwork.isMessageQueueRunning = false;

        GameManager.instance.GoBackScene();
    }

    /// <summary>
    /// Tournament matches and matches without card experience skip the card page. During a division
    /// animation a press is ignored, not queued, so the player has to press again.
    /// </summary>
    public void ContinueToCardScreen()
    {
        if (PhotonManager.isTournamentMatch || goToHome)
        {
            BackHome();
            return;
        }

        if (!changingDivision)
        {
            Home.AddRewards(rewardCoins, 0, 0);
            NormalScreen.SetActive(false);
            victoryText.gameObject.SetActive(false);

            CardScreen.SetActive(true);
            buttonHolder.SetActive(true);

            warriorsText.GetComponent<Flier>().StartMoving();
            // Both coroutines start together: the bars animate the first six slots while
            // SetCardsThatExped decides whether a second page follows.
            StartCoroutine(AnimarExpBars());
            StartCoroutine(SetCardsThatExped());

        }

    }

    private void ActivarBoton(int resultado)
    {
        if (resultado == 1)
        {
        }
        else
        {
            btn_Continuar.SetActive(true);
        }
    }

    public void boton_dobleCoins()
    {
    }

    private void SetStars(int stars)
    {
        // League 0 shows no star row.
        if (User.instance.league == 0)
        {
            return;
        }
        StartCoroutine(SetStarsCoroutine(stars));
    }

    /// <summary>
    /// Waits seven seconds, the same delay as AnimatePromotion and AnimateDemotion. When
    /// SetupDivision started one of those, starParent is already hidden, so the promotion and
    /// demotion rows built here stay out of view.
    /// </summary>
    private IEnumerator SetStarsCoroutine(int stars)
    {
        yield return new WaitForSeconds(7);
        // Tournament and private matches have no star row.
        if (PhotonManager.isTournamentMatch || PhotonManager.isPrivateMatch)
        {
            starParent.SetActive(false);
            yield break;
        }

        if (divChange == DivisionChange.Promotion)
        {
            // Promoted to a higher division. Full stars
            gm.sound.PlayFx("llenarEstrella", 1);
            // Promotion and demotion rows take their size from the adjacent league's star count
            // rather than the current one.
            for (int i = 0; i < DivisionData.GetNumStarsInLeague(User.instance.league + 1); ++i)
            {
                GameObject fullStar = Instantiate(fullStarPrefab);
                fullStar.transform.SetParent(starParent.transform, false);
            }
        }
        else if (divChange == DivisionChange.Demotion)
        {
            // Demoted to a lower division. Empty stars
            for (int i = 0; i < DivisionData.GetNumStarsInLeague(User.instance.league - 1); ++i)
            {
                GameObject emptyStar = Instantiate(emptyStarPrefab);
                emptyStar.transform.SetParent(starParent.transform, false);
            }
        }
        else if (stars > 0)
        {
            // Won a match. Win star
            gm.sound.PlayFx("llenarEstrella", 1);
            // The last earned star is drawn as the win star. For example, 3 stars in a 5-star
            // league give full, full, win, empty, empty.
            for (int i = 0; i < User.instance.stars; ++i)
            {
                if (i < User.instance.stars - 1)
                {
                    GameObject fullStar = Instantiate(fullStarPrefab);
                    fullStar.transform.SetParent(starParent.transform, false);
                }
                else
                {
                    GameObject winStar = Instantiate(winStarPrefab);
                    winStar.transform.SetParent(starParent.transform, false);
                }
            }
            for (int i = User.instance.stars; i < DivisionData.GetNumStarsInLeague(User.instance.league); ++i)
            {
                GameObject emptyStar = Instantiate(emptyStarPrefab);
                emptyStar.transform.SetParent(starParent.transform, false);
            }
        }
        else if (stars < 0)
        {
            // Lost a match. Lose star
            for (int i = 0; i < User.instance.stars; ++i)
            {
                GameObject fullStar = Instantiate(fullStarPrefab);
                fullStar.transform.SetParent(starParent.transform, false);
            }
            GameObject loseStar = Instantiate(loseStarPrefab);
            loseStar.transform.SetParent(starParent.transform, false);
            // The lose star takes the slot of the star just removed. For example, 2 stars in a
            // 5-star league give full, full, lose, empty, empty.
            for (int i = User.instance.stars + 1; i < DivisionData.GetNumStarsInLeague(User.instance.league); ++i)
            {
                GameObject emptyStar = Instantiate(emptyStarPrefab);
                emptyStar.transform.SetParent(starParent.transform, false);
            }
        }
        else if (stars == 0)
        {
            // Draw
            for (int i = 0; i < User.instance.stars; ++i)
            {
                GameObject fullStar = Instantiate(fullStarPrefab);
                fullStar.transform.SetParent(starParent.transform, false);
            }
            // A draw shows the current stars unchanged, padded with empty stars up to the league's
            // count.
            for (int i = User.instance.stars; i < DivisionData.GetNumStarsInLeague(User.instance.league); ++i)
            {
                GameObject emptyStar = Instantiate(emptyStarPrefab);
                emptyStar.transform.SetParent(starParent.transform, false);
            }
        }
    }
    /// <summary>
    /// Tournament matches leave stars untouched. IncreaseStars may move the user into another
    /// league, and comparing with oldLeague detects that.
    /// </summary>
    public void WinMatch()
    {
        if (!PhotonManager.isTournamentMatch)
        {
            AnalyticsFTB.Log_Win_Star();

            int oldLeague = User.instance.league;
            User.instance.IncreaseStars();
            if (User.instance.league != oldLeague)
            {
                // League 0 gets no division-up event or achievement, and its shared event reports
                // legendRank instead of the league.
                if (User.instance.league > 0)
                {
                    AnalyticsFTB.Event_Division_up(User.instance.league, User.instance.stars);
                    if (User.instance.league == 15)
                        GPGServices.ReportAchievement(GPGServices.GPGAchievement.Division15);
                    if (User.instance.league == 5)
                        GPGServices.ReportAchievement(GPGServices.GPGAchievement.Division5);
                }
                ActivarBoton(1);
                if (User.instance.league > 0)
                    AnalyticsFTB.Event_Shared_division_up(User.instance.league);
                else
                    AnalyticsFTB.Event_Shared_division_up(User.instance.legendRank);
            }
            else
            {
                ActivarBoton(0);
            }
            // Always passes 1, even after a league change. divChange is checked first in
            // SetStarsCoroutine, so it then selects the promotion layout.
            SetStars(1);
            AnalyticsFTB.Event_Finish_Game_Won(User.instance.league, User.instance.stars);
        }
    }
    public void LoseMatch(bool abandoned)
    {
        if (!PhotonManager.isTournamentMatch)
        {
            bool demotion = false;
            int oldLeague = User.instance.league;
            User user = User.instance;
            // ReduceStars returns whether a star was actually lost; when it returns false no star
            // row is started at all.
            if (user.ReduceStars())
            {
                //	There was no demotion but the star was lost.
                demotion = user.league != oldLeague;
                if (!demotion)
                {
                    //	Intent to keep a star if there is still one
                    SetStars(-1);
                }
                else
                {
                    //	If this happens there is a 0 (empty star) but the Division Changes
                    SetStars(0);
                }
            }
            ActivarBoton(0);
            if (abandoned)
                AnalyticsFTB.Event_Finish_Game_Lost(user.league, user.stars, "Abandoned");
            else
                AnalyticsFTB.Event_Finish_Game_Lost(user.league, user.stars, "NotAbandoned");
            if (demotion)
                AnalyticsFTB.Event_Division_down(user.league, user.stars);
        }
        // Checked outside the tournament block, whether or not a star was lost. The recovery offer
        // is skipped in the max division.
        if (recoverStar && !PhotonManager.isTournamentMatch && !DivisionManager.instance.IsMaxDivision(User.instance.league))
        {
            ActivaRecuperaEstrella();
        }
    }
    public void DrawMatch()
    {
        if (!PhotonManager.isTournamentMatch)
        {
            ActivarBoton(0);
            AnalyticsFTB.Event_Finish_Game_Draw(User.instance.league, User.instance.stars);
            SetStars(0);
        }
    }

    /// <summary>
    /// division is the user's post-match league, passed from SetData.
    /// </summary>
    private void SetupDivision(int division)
    {
        if (PhotonManager.isTournamentMatch)
            return;

        DivisionManager divManager = DivisionManager.instance;
        // The max division shows neither badge nor number.
        if (divManager.IsMaxDivision(division))
        {
            topDivisionImage.gameObject.SetActive(false);
            normalDivisionImage.gameObject.SetActive(false);
            divisionText.gameObject.SetActive(false);
            divText.gameObject.SetActive(false);
        }
        else
        {
            topDivisionImage.gameObject.SetActive(false);
            normalDivisionImage.gameObject.SetActive(true);

            // Division colors
            Color col = divManager.GetColor(division);
            normalDivisionImage.color = col;

            if (divChange == DivisionChange.Promotion)
            {
                // For a new league of 4, promotion shows 5 in divisionText and 4 in
                // divisionUpText, while demotion shows 3 and 4.
                divisionText.text = (division + 1).ToString();
                divisionUpText.text = division.ToString();
                StartCoroutine(AnimatePromotion());
            }
            else if (divChange == DivisionChange.Demotion)
            {
                divisionText.text = (division - 1).ToString();
                divisionUpText.text = division.ToString();
                StartCoroutine(AnimateDemotion());
            }
            else
            {
                divisionText.text = division.ToString();
                // Only the unchanged case resets the text colour to white.
                divisionText.color = Color.white;
            }
        }
    }


    /// <summary>
    /// After seven seconds it builds a separate row in divUpStarsParent: one win star plus one
    /// empty star fewer than the league's count. Two seconds later it fades the title out and in
    /// and reveals the row 0.1 seconds into that fade, so the card page stays blocked for at least
    /// 9.6 seconds.
    /// </summary>
    public IEnumerator AnimatePromotion()
    {
        starParent.SetActive(false);
        changingDivision = true;
        yield return new WaitForSeconds(7f);

        // create the new star
        newStar = Instantiate(winStarPrefab);
        newStar.transform.SetParent(divUpStarsParent.transform, false);

        GameObject star1 = null;
        // create the stars
        for (int i = 0; i < DivisionData.GetNumStarsInLeague(User.instance.league) - 1; ++i)
        {
            star1 = Instantiate(emptyStarPrefab);
            star1.transform.SetParent(divUpStarsParent.transform, false);
        }
        yield return new WaitForSeconds(2f);
        StartCoroutine(ChangeText());
        yield return new WaitForSeconds(0.1f);
        divUpStarsParent.SetActive(true);

        yield return null;
    }

    /// <summary>
    /// Same timing as AnimatePromotion, but the full stars come first and the lose star last. A
    /// 5-star league gives four full stars and a lose star.
    /// </summary>
    public IEnumerator AnimateDemotion()
    {
        starParent.SetActive(false);
        changingDivision = true;
        yield return new WaitForSeconds(7f);

        // create the stars
        GameObject star1 = null;
        for (int i = 0; i < DivisionData.GetNumStarsInLeague(User.instance.league) - 1; ++i)
        {
            star1 = Instantiate(fullStarPrefab);
            star1.transform.SetParent(divUpStarsParent.transform, false);
        }

        // create the new star
        newStar = Instantiate(loseStarPrefab);
        newStar.transform.SetParent(divUpStarsParent.transform, false);


        yield return new WaitForSeconds(2f);
        StartCoroutine(ChangeText());
        yield return new WaitForSeconds(0.1f);
        divUpStarsParent.SetActive(true);

        yield return null;
    }

    /// <summary>
    /// Fades victoryText alpha to 0 over 0.3 seconds and back to 1 over 0.3 seconds, keeping its
    /// colour. Clearing changingDivision at the end is what re-enables ContinueToCardScreen.
    /// </summary>
    public IEnumerator ChangeText()
    {
        float time = 0;
        float effectTime = 0.3f;
        float percent = 0;

        Color col = victoryText.color;
        // disappear
        do
        {
            time += Time.deltaTime;
            percent = Mathf.Clamp01(time / effectTime);
            col.a = 1 - percent;
            victoryText.color = col;
            yield return null;
        } while (percent < 1f);

        //reset
        time = 0;
        percent = 0;
        // appear
        do
        {
            time += Time.deltaTime;
            percent = Mathf.Clamp01(time / effectTime);
            col.a = percent;
            victoryText.color = col;
            yield return null;
        } while (percent < 1f);

        changingDivision = false;
        yield return null;
    }

    /// <summary>
    /// The current sprite stays when the Facebook user check fails or no image is available for the
    /// id.
    /// </summary>
    private void SetupFacebookImage()
    {
        if (!FacebookFacade.IsCorrectFacebookUser())
        {
            return;
        }

        Sprite sprite = FacebookFacade.instance.GetImage(FacebookFacade.userFBId);
        if (sprite == null)
        {
            return;
        }
        facebookFace.sprite = sprite;
    }

    /// <summary>
    /// Waits for ShowExperienceGained, which returns after one second without waiting for its
    /// fades, then waits 0.3 seconds more. A first pass sets each active bar to its pre-match
    /// value, and the fill loop then moves it to the current value over fillTime.
    /// </summary>
    public IEnumerator AnimarExpBars()
    {
        yield return StartCoroutine(ShowExperienceGained());

        List<int> cartasJugadas = GameManager.instance.cartasJugadas;

        yield return new WaitForSeconds(0.3f);

        CardData currentCD = null;
        TMP_Text expText = null;
        TMP_Text levelText = null;
        Image currentBar = null;


        for (int i = 0; i < cards.Length; ++i)
        {
            if (cards[i] == null || cards[i].data == null)
            {
                cards[i].gameObject.SetActive(false);
            }
            else if (cards[i].data.Id == 1601 || cards[i].data.Id == 2601 || cards[i].data.Id == 3601 || cards[i].data.Id == 4601 || cards[i].data.Id == 5601)
            {
                // Da igual lo que haga ya que es carta del juego que no le toca animacion y que esta repetida.
                cards[i].gameObject.SetActive(false);
            }

            else if (cards[i].gameObject.activeInHierarchy)
            {
                // Reads the user's stored copy of the card, which already includes the experience
                // added in SetData.
                currentCD = User.instance.GetCard(cards[i].data.Id);
                expText = cards[i].amountText;
                currentBar = cards[i].progressBar;
                levelText = cards[i].levelText;

                if (currentCD == null)
                {
                    continue;
                }

                // Level 14 and above counts as complete and shows a full bar with no count.
                if (currentCD.level >= 14)
                {
                    levelText.text = I18NDictionary.Get("lineup", "level", "Level") + " " + 14;
                    expText.text = I18NDictionary.Get("collection", "completed", "Completada");
                    currentBar.sprite = fullBar;
                    currentBar.fillAmount = 1;
                }
                else
                {
                    levelText.text = I18NDictionary.Get("card", "level", "Nivel") + " " + currentCD.level;
                    // For example, counter 30, expGained 10 and neededToUpgrade 40 show 20/40 with
                    // fillAmount 0.5.
                    expText.text = (currentCD.counter - expGained) + "/" + currentCD.neededToUpgrade;
                    // A bar already full at its pre-match value keeps the full sprite, and the
                    // fill loop then leaves its fill untouched.
                    if (currentCD.counter - expGained >= currentCD.neededToUpgrade)
                    {
                        currentBar.sprite = fullBar;
                        currentBar.fillAmount = 1;
                    }
                    else
                    {
                        currentBar.sprite = noFullBar;
                        currentBar.fillAmount = (float)(currentCD.counter - expGained) / currentCD.neededToUpgrade;
                    }
                }
            }
        }

        // Bars Filling Animation
        float timeElapsed = 0;
        while (timeElapsed < fillTime)
        {
            timeElapsed += Time.deltaTime;
            for (int i = 0; i < cards.Length; ++i)
            {
                if (cards[i] == null || cards[i].data == null)
                {
                    continue;
                }

                if (cards[i].data.Id == 1601 || cards[i].data.Id == 2601 || cards[i].data.Id == 3601 || cards[i].data.Id == 4601 || cards[i].data.Id == 5601)
                {
                    continue;
                }

                if (cards[i].gameObject.activeInHierarchy)
                {
                    currentCD = cards[i].data;
                    expText = cards[i].amountText;
                    currentBar = cards[i].progressBar;
                    levelText = cards[i].levelText;
                    if (currentCD.level >= 14)
                    {
                        levelText.text = I18NDictionary.Get("lineup", "level", "Level") + " " + 14;
                        expText.text = I18NDictionary.Get("collection", "completed", "Completada");
                        currentBar.sprite = fullBar;
                        currentBar.fillAmount = 1;
                        continue;
                    }
                    // The end value works out to counter. With the example above the text runs
                    // from 20/40 to 30/40, and the int cast truncates, so an interpolated 23.7
                    // shows 23.
                    int curValue = (int)Mathf.Lerp((currentCD.counter - expGained), (currentCD.counter - expGained + expGained), (float)(timeElapsed / fillTime));
                    expText.text = curValue + "/" + currentCD.neededToUpgrade;
                    // Only bars that started below full are filled. Once fillAmount reaches 1 the
                    // sprite switches to fullBar and later frames stop changing the fill, though
                    // the text keeps counting.
                    if (currentBar.sprite == noFullBar)
                    {
                        currentBar.fillAmount = (float)curValue / currentCD.neededToUpgrade;
                        if (currentBar.fillAmount >= 1)
                        {
                            currentBar.sprite = fullBar;
                        }
                    }
                }
                // On the first page only indices 0 to 5 are updated each frame.
                if (isFirstPage && i >= 5)
                {
                    break;
                }
            }
            yield return null;
        }
        // Cleared only after the whole fill time, so a run started before then still sees the
        // first-page limit.
        isFirstPage = false;
    }

    public IEnumerator ShowExperienceGained()
    {
        yield return new WaitForSeconds(1f);
        // Starts one FadeOutText per active slot and does not wait for them; inactive slots are
        // skipped.
        for (int j = 0; j < cards.Length; ++j)
        {
            if (!cards[j].gameObject.activeInHierarchy) continue;
            StartCoroutine(FadeOutText(cards[j]));
        }

        yield return null;
    }

    public IEnumerator FadeOutText(CollectionCardController card)
    {
        float time = 0;
        float effectTime = 0.3f;
        float percent = 0;

        // Both sections need a CanvasGroup. The exp label fades out over 0.3 seconds, the active
        // states swap, and the bar fades in over 0.3 seconds.
        CanvasGroup expSection = card.expGainedSection.GetComponent<CanvasGroup>();
        CanvasGroup barSection = card.barSection.GetComponent<CanvasGroup>();

        do
        {
            time += Time.deltaTime;
            percent = Mathf.Clamp01(time / effectTime);
            expSection.alpha = 1 - percent;
            yield return null;
        } while (percent < 1f);

        time = 0f;
        percent = 0f;
        card.expGainedSection.gameObject.SetActive(false);
        card.barSection.gameObject.SetActive(true);
        do
        {
            time += Time.deltaTime;
            percent = Mathf.Clamp01(time / effectTime);
            barSection.alpha = percent;
            yield return null;
        } while (percent < 1f);
        yield return null;
    }

    public void PlayVictorySound()
    {
        GameManager.instance.sound.PlayFx("FinalVictoria");
    }
    public void ActivaRecuperaEstrella()
    {
        // Replaces Continue with the video button until CuentaEstrella restores it.
        videoButton.SetActive(true);
        btn_Continuar.SetActive(false);
        perderEstrella.gameObject.SetActive(true);
        perderEstrella.SetText(I18NDictionary.Get("ads", "can_lost_star", "¡NO PIERDAS TU ESTRELLA!"));
        StartCoroutine(CuentaEstrella());
    }

    /// <summary>
    /// Shows 4, 3, 2, 1 and 0 at one-second steps, starting two seconds in. About 7.5 seconds in
    /// total, it restores Continue and shows the lost-star message.
    /// </summary>
    private IEnumerator CuentaEstrella()
    {
        yield return new WaitForSeconds(1);
        int cuenta = 5;
        while(cuenta>0)
        {
            yield return new WaitForSeconds(1);
            cuenta -= 1;
            time.SetText("" + cuenta);
        }
        yield return new WaitForSeconds(1.5f);
        videoButton.SetActive(false);
        btn_Continuar.SetActive(true);
        perderEstrella.SetText(I18NDictionary.Get("ads", "lost_star", "NO HAS PODIDO RECUPERAR TU ESTRELLA"));
    }

    public void verVideo()
    {
        // Requests a rewarded video tagged RECOVER_STAR; nothing in this class reacts to its
        // result.
        UnityAdsFTB.instance.ShowAd("rewardedVideo", UnityAdsType.RECOVER_STAR);
    }
}
