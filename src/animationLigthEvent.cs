/*
 * Holds the pack-screen animation hooks. Private methods, callable by name, show the leaving-cards
 * object, swap the central logo with the door logos, and re-enable the Packs buttons. The public
 * methods play the pack, explosion and door sounds.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class animationLigthEvent : MonoBehaviour {

	public GameObject _Fichas_Saliendo;

	public Animator logoCentral;
	public GameObject logosPuertaI;
	public GameObject logosPuertaD;

	public  AudioSource openPackSound;
	public  AudioSource detonationSound;
	public  AudioSource activeDoorSound;

	private void go()
	{
		_Fichas_Saliendo.SetActive (true);
	}

	private void activa()
	{
		Packs.instance.ActivarBotones ();

	}

	private void OcultarLogo()
	{
		logoCentral.SetBool ("Hidden", true);
		logosPuertaI.SetActive (true);
		logosPuertaD.SetActive (true);
	}

	private void activarLogo()
	{
		logoCentral.SetBool ("Hidden", false);
		logoCentral.SetBool ("HasPacks", User.instance.pendingPacks > 0);
		logosPuertaI.SetActive (false);
		logosPuertaD.SetActive (false);
	}
	public  void ReproducirSonido()
	{
		// Each sound plays only when SoundManager reports that effects are switched on.
		if (!SoundManager.IsEffectsActive()) return;

		openPackSound.Play();
	}
	public  void ReproducirExplosion()
	{
		if (!SoundManager.IsEffectsActive()) return;

		detonationSound.Play();
	}

	public void PlayDoorSound()
	{
		if (!SoundManager.IsEffectsActive()) return;

		activeDoorSound.Play();
	}

        
}
