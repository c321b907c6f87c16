/*
 * Introduces the hand. It fades a dark image to transparent and hides and locks every card. It
 * then shows an overlay and lays the cards out at tutorial positions before revealing them with a
 * glow and swapping one caption for another. It finishes by restoring normal time, moving the glow
 * to the number on slot 4 and showing a pass image. Closing the overlay sends the cards back to
 * their usual hand positions, removes the glow and ends the sequence a second later.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class HandSequence : SequenceBase
{

    public TutorialHandManager handManager;
    public GameObject handOverlayObject;
    public GameObject darkBackground;
    public GameObject marcador;
    public GameObject text1;
    public GameObject text2;
    public GameObject oscuro;
    public GameObject imagePass;

    public override void StartSequence()
    {
        Debug.Log("Im the Hand Sequence");
        StartCoroutine(StartHandAnimation());
    }

    public void ClosedOverlay()
    {
        handOverlayObject.SetActive(false);
        darkBackground.SetActive(false);
        StartCoroutine(FinishHandAnimation());
    }

    private IEnumerator StartHandAnimation()
    {
        // Disminuyendo oscuro
        oscuro.GetComponent<Image>()
            .DOColor(new Color(0, 0, 0, 0), 2f);

        // Ocultamos las cartas
        handManager.HideCards();
        // Bloquear todas las cartas
        handManager.BlockSelectionExceptCard(-1);
        activarMarcador();

        yield return new WaitForSeconds(1.5f);

        // Mostrando el Overlay
        handOverlayObject.SetActive(true);
        darkBackground.SetActive(true);
        yield return new WaitForSeconds(0.5f);

        // Cards start moving one slot every 0.3 seconds and stay hidden until ShowCards below.
        handManager.MoveCardsToTutorialPosition();
        yield return new WaitForSeconds(2.6f);

        handManager.GlowCardsInHand();
        // Mostramos las cartas
        handManager.ShowCards();

        TextMeshProUGUI fadingOutText = text1.GetComponent<TextMeshProUGUI>();
        TextMeshProUGUI fadingInText = text2.GetComponent<TextMeshProUGUI>();
        fadingOutText.DOColor(new Color(1, 1, 1, 0), .8f);
        fadingInText.DOColor(new Color(0, 0, 0, 1), 1f).SetDelay(1f);

        yield return new WaitForSeconds(2);
        // Volviendo a recuperar el tiempo
        Time.timeScale = 1f;

        handManager.DisableGlowCardsInHand();
        // Slot 4 must exist in the hand's card list, since GlowCardSkill indexes it directly.
        handManager.GlowCardSkill(4);

        imagePass.SetActive(true);
    }

    private IEnumerator FinishHandAnimation()
    {
        yield return new WaitForSeconds(0.5f);
        handManager.MoveCardsToHand();
        handManager.DisableGlowCardsInHand();
        handManager.DisableGlowCardSkill(4);

        yield return new WaitForSeconds(0.5f);
        EndSequence();
    }

    public void activarMarcador()
    {
        marcador.SetActive(true);
    }
}
