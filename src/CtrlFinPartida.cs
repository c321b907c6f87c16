using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// Clase CtrlFinPartida: Encargada de cargar la pantalla final de partida en función del tipo de partida realizada
/// </summary>
public class CtrlFinPartida : MonoBehaviour {

	/// <summary>
	/// LoadNormal: Función que carga la pantalla del final de una partida normal
	/// </summary>
	public static void LoadNormal(int result, int flips, bool disconnection, Transform canvasOverlay, int gems, int cardsExp, DivisionChange change = DivisionChange.Remain){

        // A normal final screen that already exists stops a second one from being created, so a
        // repeated call does nothing.
        FinalScreenNormal finalNormal = UnityEngine.Object.FindObjectOfType<FinalScreenNormal>();
        if (finalNormal != null)
        {
            return;
        }
        // The prefab path must exist under a Resources folder; otherwise the load returns null and
        // the cast and Instantiate fail.
        GameObject panelScreen = (GameObject)Instantiate(Resources.Load("UI/Prefabs/FinalGame/FinalScreenNormal"));
		// Passing false keeps the prefab's local layout instead of preserving its world position
		// under the canvas.
		panelScreen.transform.SetParent(canvasOverlay, false);

		panelScreen.GetComponent<FinalScreenNormal>().SetData(result, flips, disconnection, cardsExp, gems, change);
	}

	/// <summary>
	/// LoadWin: Función que carga la pantalla de final de una partida de victoria
	/// </summary>
	public static void LoadWin(int result, int flips, bool disconnection, Transform canvasOverlay, int gems, int cardsExp, DivisionChange change = DivisionChange.Remain){

		// Unlike LoadNormal, this has no duplicate check, and the win prefab is expected to carry
		// a FinalScreenNormal component.
		GameObject panelScreen = (GameObject)Instantiate(Resources.Load("UI/Prefabs/FinalGame/FinalScreenWin"));
		panelScreen.transform.SetParent(canvasOverlay, false);

		panelScreen.GetComponent<FinalScreenNormal>().SetData(result, flips, disconnection, cardsExp, gems, change);
	}

	/// <summary>
	/// LoadFriend: Función que carga la pantalla del final de una partida contra un amigo
	/// </summary>
	public static void LoadFriend(int result, int flips, int userDiv, int friendDiv, bool disconnection, Transform canvasOverlay){

		GameObject panelScreen = (GameObject)Instantiate(Resources.Load("UI/Prefabs/FinalGame/FinalScreenFriends"));
		panelScreen.transform.SetParent(canvasOverlay, false);

		panelScreen.GetComponent<FinalScreenFriends>().SetData(result, flips, userDiv, friendDiv, disconnection);
	}

	/// <summary>
	/// LoadTournament: Función que carga la pantalla del final de una partida de torneo
	/// </summary>
	public static void LoadTournament(int result, int flips, TournamentRound round, bool disconnection, Transform canvasOverlay){

		GameObject panelScreen = (GameObject)Instantiate(Resources.Load("UI/Prefabs/FinalGame/FinalScreenTournament"));
		panelScreen.transform.SetParent(canvasOverlay, false);

		panelScreen.GetComponent<FinalScreenTournament>().SetData(result, flips, round, disconnection);
	}

	public static void LoadLegend(int result, int flips, int rankVar, bool disconnection, Transform canvasOverlay, int gems = 0, int cardsExp = 0){
		GameObject panelScreen = (GameObject)Instantiate(Resources.Load("UI/Prefabs/FinalGame/FinalScreenLegend"));
		panelScreen.transform.SetParent(canvasOverlay, false);
		panelScreen.GetComponent<FinalScreenLegend>().SetData(result, flips, rankVar, disconnection, cardsExp, gems);
	}
}
