/*
 * Runs a rating prompt with three panels: an opening question, a go-to-rate panel and a dislike
 * panel. Start publishes the instance and opens the first panel. Each final choice destroys the
 * prompt after one of these steps: deferring, opting out through the "NoMostrar" PlayerPrefs flag,
 * opening the rating through FTBRateMyAppWrapper, or opening the support page.
 */
using UnityEngine;
using UnityEngine.UI;

public class RateNuevo : MonoBehaviour {

	public GameObject enhorabuenaVotanos;
	public GameObject votar;
	public GameObject noMeGusta;

	public static RateNuevo instance;

	public Image[] ElementosTintables;

	// Use this for initialization
	void Start () {
		instance = this;
		enhorabuenaVotanos.SetActive (true);
	}

	public void Votar(){
		enhorabuenaVotanos.SetActive (false);
		votar.SetActive (true);
	}

	public void NoMeGusta(){
		enhorabuenaVotanos.SetActive (false);
		noMeGusta.SetActive (true);
	}

	public void MasTarde(){
		FTBRateMyAppWrapper.instance.MasTarde ();
		Destroy (gameObject);
	}

	public void NoMostrarMas() {
		PlayerPrefs.SetInt ("NoMostrar", 1);
		Destroy (gameObject);
	}

	public void IrARate() {
		FTBRateMyAppWrapper.instance.Valorar ();
		Destroy (gameObject);
	}

	public void Soporte() {
		Application.OpenURL ("https://jalnovia.zendesk.com/hc/en-us/requests/new");
		Destroy (gameObject);
	}

	private void ApplyColores(){

		Color principal = TeamsUtil.GetColorPrincipalTeam(false);

		foreach (Image e in ElementosTintables) {
			// Uses the team's primary colour with alpha forced to 1.
			Color newColor = new Color (principal.r, principal.g, principal.b, 1);
			e.color = newColor;
		}
			
	}
}
