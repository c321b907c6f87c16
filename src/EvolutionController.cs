/*
 * Plays the card-evolution sequence. OnEnable resets both face materials and the Animator, and
 * shows the card one level back beside the new card's hidden face. Signal starts AnimateShadow,
 * which flashes the old face three times, cross-fades to the new face, starts sparks near the end,
 * then dims the new face's flash and enables the screen and the continue button. The continuar
 * flag, cleared by SkipNewCardAnimation, makes every loop in that coroutine end early, so it falls
 * straight through to the same final state. FinishEvolution then locks the buttons again and calls
 * the overlay's StartAnimDestello.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;
using TMPro;

public class EvolutionController : MonoBehaviour
{
    public Image characterFrom;
    public Image characterTo;
    public Image teamIcon;
    public TMP_Text name;
    public TMP_Text description;
    public Animator animator;
    public ParticleSystem sparks;
    public ParticleSystem smoke;
    public Button screenButton;
    public Button continueBtn;
    public GameObject skipper;
    public RectTransform buttonFinalPos;

    public float firstFlashTime;
    public float secondFlashTime;
    public float lastFlashTime;
    public float transitionTime;
    public float deflashTime;
    public float fadeInBtnTime;

    /// <summary>
    /// True while the sequence may keep animating; it is cleared only by SkipNewCardAnimation and
    /// set again in OnEnable so a reopened screen plays in full.
    /// </summary>
    private bool continuar = true;

    /// <summary>
    /// Sets all images and variables to show the card's data before it was evolved
    /// </summary>
    public void OnEnable()
    {
        continuar = true;
        skipper.SetActive(true);
        smoke.gameObject.SetActive(true);
        sparks.gameObject.SetActive(true);

        SetMaterials();
        continueBtn.interactable = false;
        screenButton.enabled = false;
        animator.enabled = true;
        // Rebind puts the Animator back in its default state, so each time the screen opens the
        // animation starts from the beginning.
        animator.Rebind();

        // The level is lowered on a new instance filled by CopyValues, not on the object
        // GetCardData returns; a level 3 card, for example, shows its level 2 face, team icon and
        // texts here.
        CardData existingcard = new CardData();
        existingcard.CopyValues(CollectionOverlayController.instance.GetCardData());
        existingcard.level -=1;

        teamIcon.sprite = CardUIHelper.GetTeamIcon(existingcard);

        characterFrom.sprite = FaceLoader.instance.GetPlayerface(existingcard);
        characterTo.sprite = FaceLoader.instance.GetPlayerface(CollectionOverlayController.instance.newCardData);

        name.text = existingcard.Name;
        description.text = existingcard.Description;
    }

    public void Init()
    {}

    /// <summary>
    /// Sets the evolution screen usable and stops the animations behind it
    /// </summary>
    public void EvolutionFinished()
    {
        screenButton.enabled = true;
        // Stops the overlay's whiteScreen from catching UI raycasts, so clicks can reach the
        // buttons underneath.
        CollectionOverlayController.instance.whiteScreen.raycastTarget = false;
        animator.enabled = false;
    }

    /// <summary>
    /// Disables the btn and screen usage right after the user clicks it
    /// </summary>
    public void FinishEvolution()
    {
        continueBtn.interactable = false;
        screenButton.enabled = false;
        CollectionOverlayController.instance.StartAnimDestello();
    }

    public void Signal()
    {
        StartCoroutine(AnimateShadow());
    }

    /// <summary>
    /// Runs a sequence of fade and flash transitions for transitioning from the original character image to the new one
    /// </summary>
    public IEnumerator AnimateShadow()
    {
        smoke.Play();
        double elapsedTime = 0;
        
        // Each stage ramps _FlashIntensity linearly over its duration; on the last frame
        // elapsedTime / duration can pass 1, but Mathf.Lerp clamps t, so the value ends exactly at
        // the target, e.g. 1 after 0.5 s when firstFlashTime is 0.5.
        while (elapsedTime < firstFlashTime && continuar)
        {
            elapsedTime += Time.deltaTime;
            characterFrom.material.SetFloat("_FlashIntensity", Mathf.Lerp(0f, 1f, (float)(elapsedTime / firstFlashTime)));
            yield return null;
        }

        elapsedTime = 0;

        while (elapsedTime < firstFlashTime && continuar)
        {
            elapsedTime += Time.deltaTime;
            characterFrom.material.SetFloat("_FlashIntensity", Mathf.Lerp(1f, 0f, (float)(elapsedTime / firstFlashTime)));
            yield return null;
        }

        elapsedTime = 0;

        while (elapsedTime < secondFlashTime && continuar)
        {
            elapsedTime += Time.deltaTime;
            characterFrom.material.SetFloat("_FlashIntensity", Mathf.Lerp(0f, 1f, (float)(elapsedTime / secondFlashTime)));
            yield return null;
        }

        elapsedTime = 0;

        while (elapsedTime < secondFlashTime && continuar)
        {
            elapsedTime += Time.deltaTime;
            characterFrom.material.SetFloat("_FlashIntensity", Mathf.Lerp(1f, 0f, (float)(elapsedTime/ secondFlashTime)));
            yield return null;
        }

        elapsedTime = 0;

        // The third flash only rises, leaving the old face fully flashed while it fades out.
        while (elapsedTime < lastFlashTime && continuar)
        {
            elapsedTime += Time.deltaTime;
            characterFrom.material.SetFloat("_FlashIntensity", Mathf.Lerp(0f, 1f, (float)(elapsedTime / lastFlashTime)));
            yield return null;
        }

        Color newColorFrom = characterFrom.material.GetColor("_Color");
        Color newColorTo = characterTo.material.GetColor("_Color");
        float alphaValue = 0;

        elapsedTime = 0;
        // The old face's alpha runs 1 to 0 while the new face's runs 0 to 1 over the same t, so
        // the two always add up to 1.
        while (elapsedTime < transitionTime && continuar)
        {
            elapsedTime += Time.deltaTime;

            alphaValue = Mathf.Lerp(1f, 0f, (float)(elapsedTime / transitionTime));
            newColorFrom.a = alphaValue;
            characterFrom.material.SetColor("_Color", newColorFrom);

            alphaValue = Mathf.Lerp(0f, 1f, (float)(elapsedTime / transitionTime));
            newColorTo.a = alphaValue;
            characterTo.material.SetColor("_Color", newColorTo);

            // Sparks start once elapsedTime passes transitionTime / 1.1, about 91% of the way;
            // with transitionTime 1.1 that is after 1.0 s. The isPlaying check keeps later frames
            // from restarting them.
            if(elapsedTime > transitionTime / 1.1 && !sparks.isPlaying)
            {
                sparks.Play();
            }

            yield return null;
        }

        if (continuar)
        {
            // This pause is skipped after SkipNewCardAnimation, so a skip reaches the end with no
            // delay.
            yield return new WaitForSeconds(deflashTime / 1.1f);
        }

        elapsedTime = 0;

        // Restores full opacity before the last stage, which lowers the new face's flash from the
        // 1 set in SetMaterials to 0.2.
        characterTo.material.SetColor("_Color", Color.white);
        while (elapsedTime < deflashTime && continuar)
        {
            elapsedTime += Time.deltaTime;
            characterTo.material.SetFloat("_FlashIntensity", Mathf.Lerp(1f, 0.2f, (float)(elapsedTime / deflashTime)));
            yield return null;
        }

        // Both a full run and a skipped one end here.
        smoke.Stop();
        sparks.Stop();
        skipper.SetActive(false);
        characterTo.material.SetFloat("_FlashIntensity", 0.1f);
        smoke.Stop();
        sparks.Stop();
        EvolutionFinished();
        EnableContinueBtn();

        newColorFrom.a = 0;
        newColorTo.a = 0;
    }

    public void EnableContinueBtn()
    {
        continueBtn.interactable = true;
    }

    /// <summary>
    /// sets shader variables
    /// </summary>
    public void SetMaterials()
    {
        characterFrom.material.SetFloat("_FlashIntensity", 0f);
        characterFrom.material.SetColor("_Color", Color.white);

        // The new face starts fully flashed, and the zero alpha on the next line keeps it hidden
        // until the cross-fade.
        characterTo.material.SetFloat("_FlashIntensity", 1f);
        characterTo.material.SetColor("_Color", new Color(1, 1, 1, 0));
    }

    /// <summary>
    /// Activates to disable the evolution screen if the user wants to skip super fast
    /// </summary>
    public void SkipNewCardAnimation() {
        continuar = false;
        skipper.SetActive(false);
        smoke.gameObject.SetActive(false);
        sparks.gameObject.SetActive(false);
        animator.StopPlayback();
        int clipHashCode = Animator.StringToHash("EvolutionAnimation");
        // A normalized time of 1 jumps the EvolutionAnimation state on layer 0 to its final frame.
        animator.Play(clipHashCode, 0, 1f);
        characterTo.material.SetFloat("_FlashIntensity", 0.1f);
        // Places the continue button where the animation would have left it.
        continueBtn.gameObject.GetComponent<RectTransform>().anchoredPosition = buttonFinalPos.anchoredPosition;
        EnableContinueBtn();
    }
}
