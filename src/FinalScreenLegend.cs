using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Clase donde se determina todo el contendio de la pantalla de final de partida de la liga Leyenda
/// </summary>
public class FinalScreenLegend : MonoBehaviour {


    #region VARIABLES

    // Se usan los objetos correspondientes a cada pantalla
    public GameObject NormalScreen;
    public GameObject CardScreen;

	public Text victoryText;
	public Text newRanking;

	public Text rewardCoinsFlips;
	public Text rewardCoinsWin;
	public Text rewardWinText;
	public Text rewardCoinsTotal;
	public Text rewardGemsTotal;

    public GameObject btn_Continuar;
    public GameObject btn_Compuesto;
    public GameObject btn_2XCoins;

	private int rewardCoins;

    // Array que contiene las cartas que se usarán en la pantalla de reparto de cartas del final de partida
	public CollectionCardController[] cards;

	private bool goToHome = false;
    #endregion

    /// <summary>
    /// SetData: Función que se encarga de recibir y transmitir a la escena los datos del fin de partida
    /// </summary>
	public void SetData(int result, int flips, int rankVar, bool disconnection, int cardsExp, int gems){

        var doubleCoin = DoubleCoin.instance;

		User user = User.instance;
        if (user.coinsLimitJustReached)
        {
            UIOverlayManager.CreatePopuLimiteCoins();
        }

        int flipCoins = 0;
        if (!user.coinsLimitReached)
        {
            flipCoins = flips * Config.coinsFlip;
        }

        if (gems == 0){
			rewardGemsTotal.gameObject.SetActive(false);
		}
		else{
			rewardGemsTotal.text = gems.ToString();
		}

		if (cardsExp == 0){
			// With no card experience the card screen is skipped, and Continue goes straight home.
			goToHome = true;
		}

		if (result == 0){
			victoryText.text = I18NDictionary.Get("game", "game_draw", "Draw");
			rewardWinText.text = I18NDictionary.Get("game", "game_draw_bonus", "Bonus");
            if (!user.coinsLimitReached)
            {
                // When the coin limit has been reached, rewardCoins keeps its previous field
                // value, which is zero on a fresh screen.
                this.rewardCoins = Config.coinsDraw;
            }
            // The double-coin chance grows by result: a win adds 2x the configured value, a draw
            // 10x and a loss 20x, so losses raise it most.
            doubleCoin.AñadirProbabilidad2x(Config.probabilidadDobleCoins*10);
		}
		else if (result == 1){
			victoryText.text = I18NDictionary.Get("game", "game_victory", "VICTORY!");
            rewardWinText.text = I18NDictionary.Get("game", "game_win_bonus", "Bonus");
            if (!user.coinsLimitReached)
            {
                this.rewardCoins = Config.coinsWin;
            }
            doubleCoin.AñadirProbabilidad2x(Config.probabilidadDobleCoins*2);
		}
		else{
			victoryText.text = I18NDictionary.Get("game", "game_defeat", "You Lose");
			rewardWinText.text = I18NDictionary.Get("game", "game_defeat", null);
			rewardCoins = 0;
            doubleCoin.AñadirProbabilidad2x(Config.probabilidadDobleCoins * 20);

            // The double-coin offer is checked only after a loss that paid flip coins, so doubling
            // a zero reward is never offered.
            if (flipCoins > 0)
            {
                if (doubleCoin.RandomDoubleCoin())
                {
                    btn_2XCoins.SetActive(true);
                    Text textToChange = btn_Continuar.GetComponentInChildren<Text>();
                    var i18N = btn_Continuar.GetComponentInChildren<I18N>();
                    // The I18N key is changed along with the text so a later language refresh
                    // keeps the reward wording.
                    i18N.key = "game_lost_reward";
                    textToChange.text = I18NDictionary.Get("game", "game_lost_reward", "Bonus");
                }
            }           
		}

        ActivarBoton(result);

		victoryText.gameObject.SetActive(true);

		rewardCoinsFlips.text = flipCoins.ToString();
		rewardCoinsWin.text = rewardCoins.ToString();
		rewardCoinsTotal.text = (flipCoins + rewardCoins).ToString();
		// The balance is credited right away; the 2x button only resets the chance and adds no
		// coins here.
		user.coins += flipCoins + rewardCoins;

		if (!disconnection){
			StartCoroutine(ShowRanking(rankVar));
		}
		else{
			StartCoroutine(ShowRankingDisconnection());
		}
	}

	IEnumerator ShowRankingDisconnection(){

		yield return new WaitForSeconds(1);
		newRanking.text = User.instance.legendRank.ToString();
	}

    /// <summary>
    /// ShowRanking: Función que muestra la evolución del ranking
    /// </summary>
    /// <param name="rankvar"></param>
    /// <returns></returns>
	IEnumerator ShowRanking(int rankvar){

		yield return new WaitForSeconds(1);
		newRanking.gameObject.SetActive(true);

		int previousRank = User.instance.previousLegendRank;
		// The rank counts from previousLegendRank toward previousLegendRank plus rankvar; for
		// example, 500 with rankvar -40 counts down from 500 to 460.
		int actualrank = previousRank + rankvar;
        int step = 0;
        int change = Mathf.Abs(rankvar);
        // maxFrames caps the animation at 90 frames, after which the value jumps to the final
        // rank.
        int maxFrames = 90;

        // Si el incremento del top en la ultima partida es
        // muy pequeño se incrementa de 1 en 1
        if (change < 30)
        {
            step = 1;
        }
        // Si el incremento y/o decremento del top es medio
        // se incremnta de 2 en 2
        else if (change >= 30 && change < 120)
        {
            step = 2;
        }
        // Si el incremento y/o decremento del top es alto
        // se incremnta de 4 en 4
        else if (change >= 120 && change < 250)
        {
            step = 4;
        } 
        // Si el incremento y/o decremento del top es bastante alto
        // se incremnta de 7 en 7
        else if (change >= 250 && change < 500)
        {
            step = 7;
        }
        // Si el incremento y/o decremento del top es muy alto
        // se incremnta de 10 en 10
        else {
            step = 10;
        }

        if (rankvar > 0) {

			// A positive rankvar makes actualrank greater than previousRank, so this branch adds.
			while(actualrank != previousRank){

				yield return new WaitForEndOfFrame();
                previousRank += step;
                maxFrames--;
                // The clamp stops the count from overshooting the target and makes the loop exit
                // on the next check.
                if (previousRank > actualrank || maxFrames <= 0)
                {
                    previousRank = actualrank;
                }
			}
		}
		else if (rankvar < 0) {

			while(actualrank != previousRank){

				yield return new WaitForEndOfFrame();
                previousRank -= step;
                maxFrames--;
                if (previousRank < actualrank || maxFrames <= 0)
                {
                    previousRank = actualrank;
                }
            }
		}

		// With rankvar 0 neither loop runs, and the previous rank is shown unchanged.
		newRanking.text = previousRank.ToString();
	}

    /// <summary>
    /// BackHome: Función que realiza las acciones para volver al home, como cerrar la sala de red y reiniciar la partida
    /// </summary>
	public void BackHome(){

        Home.OpenLegendReachedWhenAtHome();
        NetworkManager.instance.LeaveRoom();
		GameManager.instance.RestartGame();
    }

    /// <summary>
    /// ContinueToCardScreen: Función que activa y desactiva ejectua la visualización 
    /// de la pantalla de reparto cartas una vez el usuario ha seleccionado el botón de continuar
    /// </summary>
    public void ContinueToCardScreen()
    {
        if (goToHome)
        {
            // After BackHome the screen still hides itself, and CardScreen stays off because
            // goToHome is true.
            BackHome();
        }
        NormalScreen.SetActive(false);
        CardScreen.SetActive(!goToHome);
    }

    private void ActivarBoton(int resultado)
    {
        if (resultado == 1)
        {
            // A win shows the combined button, while a draw or loss shows Continue, whose label
            // may already have been changed for the bonus.
            btn_Compuesto.SetActive(true);
        }
        else
            btn_Continuar.SetActive(true);
    }

    public void boton_dobleCoins()
    {
        DoubleCoin.instance.Btn_2x();
    }


}
