/*
 * Drives the chest's Animator and sounds. Start uses a PlayerPrefs flag to choose between the
 * parent's one-time drop and opening straight away, then starts a coroutine that closes and
 * reopens the chest in a loop.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CofreAS : MonoBehaviour
{
    public GameObject particleObj;
    public Animator cofreAn;

    public Animator padre;
    SoundManager soundManager;


    bool animCaidaOnEnabled;

    private void Awake()
    {
        soundManager = SoundManager.instance;
    }

	private void Start()
	{
        // A missing key reads as 0, so the drop plays only until RealizarInitialAnim stores 1.
        // Later runs open the chest instead.
        if (PlayerPrefs.GetInt("initiateAnimCofre") == 0)
        {
            animCaidaOnEnabled = true;
        }
		else
		{
            animCaidaOnEnabled = false;
		}

        RealizarInitialAnim();
        StartCoroutine("AnimationOvertime");
    }

    public void ActivateParticles()
    {
        soundManager.PlayFx("Sounds/Offer/glitter_chest");
        particleObj.SetActive(true);
    }

    public void DesactivateParticles()
    {
        particleObj.SetActive(false);
    }

    public void AnimacionAbrirCofre()
    {
        cofreAn.Play("Abrir Cofre");
        soundManager.PlayFx("Sounds/Offer/open_chest");
    }

    public void AnimacionCerrarCofre()
    {
        soundManager.PlayFx("Sounds/Offer/open_chest");
        cofreAn.Play("Cerrar cofre");
    }

    public void AnimacionClic()
    {
        soundManager.PlayFx("Sounds/Offer/tap_chest");
        cofreAn.Play("click ");
    }

    void RealizarInitialAnim()
    {
        // Only an object named exactly "Cofre prefab" plays an initial animation, but every
        // instance still gets the timed loop from Start.
        if(this.gameObject.name == "Cofre prefab")
		{
            if (animCaidaOnEnabled == true)
            {
                padre.Play("Cofre caida");
                PlayerPrefs.SetInt("initiateAnimCofre", 1);
            }
            else
            {
                AnimacionAbrirCofre();
            }
        }
        
    }

    IEnumerator AnimationOvertime()
    {
        // Each cycle is 20 s open, then 2 s closed (22 s total). The coroutine restarts itself by
        // name instead of looping.
        yield return new WaitForSeconds(20);
        AnimacionCerrarCofre();
        yield return new WaitForSeconds(2);
        AnimacionAbrirCofre();

        StartCoroutine("AnimationOvertime");
    }

    public void TellParentChestHasOpen()
    {
        OfferManager offerManager =  padre.GetComponent<OfferManager>(); //NOTIFICA AL OFERTA MANAGER DEL SCRIPT PADRE QUE EL COFRE HA SIDO ABIERTO
        // If padre's object has no OfferManager, the items are never shown.
        if (offerManager)
        {
            offerManager.ShowItems();
        }
    }

}
