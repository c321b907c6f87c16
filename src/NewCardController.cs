/*
 * Panel shown when a new card comes out of the gacha. OnEnable resets the animator, effects and
 * buttons and fills in the card picked at GachaProgressView's selected position. Signal then runs
 * AnimateShadow, which flashes the portrait, fades the flash down while InfoAppear fades in the
 * text, and finally enables the continue button. SkipNewCardAnimation clears continuar, which ends
 * those loops early and jumps the animator to its last frame, so both paths end in the same state.
 * FinishEvolution hands control back by setting the gacha view's signal flag.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

//Clase que representa el panel de información mostrado cuando sale una carta nueva
public class NewCardController : MonoBehaviour
{
    public Image characterTo, teamIcon;
    public TMP_Text name, description;
    public CanvasGroup warriorInfo;

    public Animator animator;
    public ParticleSystem sparks,smoke;

    public Button screenButton, continueBtn;
    public GameObject skipper;

    public float deflashTime, afterTime;

    public RectTransform buttonFinalPos;

    /// <summary>
    /// Cleared only by a skip; every wait and loop in the coroutines checks it.
    /// </summary>
    private bool continuar = true;

    public void OnEnable()
    {
        sparks.gameObject.SetActive(true);
        smoke.gameObject.SetActive(true);
        skipper.SetActive(true);
        continuar = true;
        animator.speed = 2;
        SetMaterials();
		
        continueBtn.interactable = false;
        screenButton.enabled = false;
		
        animator.enabled = true;
        // Rebind resets the animator so each showing starts from the beginning, played at double
        // speed until EvolutionFinished sets it back to 1.
        animator.Rebind();

        CardData card = CardRepository.Instance.GetCardData(GachaProgressView.instance.data.picked[GachaProgressView.instance.posSelected]);
        teamIcon.sprite = CardUIHelper.GetTeamIcon(card);
        characterTo.sprite = FaceLoader.instance.GetPlayerface(card);

        //Rellenamos el texto
        name.text = card.Name;
        description.text = card.Description;

        // Hidden here and faded in later by InfoAppear.
        warriorInfo.alpha = 0;

    }

    public void EvolutionFinished()
    {
        screenButton.enabled = true;
        animator.enabled = false;
        animator.speed = 1;
    }

    public void FinishEvolution()
    {
        continueBtn.interactable = false;
        screenButton.enabled = false;

        GachaProgressView.instance.signal = true;
    }

 
    public void Signal()
    {
		
        StartCoroutine(AnimateShadow());
    }
    
    public IEnumerator AnimateShadow()
    {
        smoke.Play();
        
        
        double elapsedTime = 0;

        characterTo.material.SetFloat("_FlashIntensity", 1);
        sparks.Play();
        // The 1.5 second pause is left out if the animation was already skipped.
        if (continuar)
            yield return new WaitForSeconds(1.5f);
            
        while (elapsedTime < deflashTime && continuar)
        {
            elapsedTime += Time.deltaTime;
            // The flash goes from 1 to 0.1 over deflashTime; with deflashTime 2, after 1 second it
            // is Lerp(1, 0.1, 0.5) = 0.55.
            characterTo.material.SetFloat("_FlashIntensity", Mathf.Lerp(1.0f, 0.1f, (float)(elapsedTime / deflashTime)));
            yield return null;
        }
        
        StartCoroutine(InfoAppear());

        elapsedTime = 0;
        while (elapsedTime < afterTime && continuar)
        {
            elapsedTime += Time.deltaTime;
            yield return null;
        }
        

        // Runs after a normal finish and after a skip alike, setting the final flash, info and
        // button state.
        skipper.SetActive(false);
        characterTo.material.SetFloat("_FlashIntensity", 0.1f);

        warriorInfo.alpha = 1;

        smoke.Stop();
        sparks.Stop();

        EvolutionFinished();
        EnableContinueBtn();
    }

    public IEnumerator InfoAppear()
    {
        double timeElapsed = 0f;
        while (timeElapsed < 1f && continuar)
        {
            timeElapsed += Time.deltaTime;
            warriorInfo.alpha = Mathf.Lerp(0f, 1f, (float)(timeElapsed / 1f));
            yield return null;
        }
    }

    public void EnableContinueBtn()
    {
        continueBtn.interactable = true;
    }

    public void SetMaterials()
    {
        characterTo.material.SetFloat("_FlashIntensity", 1);
        characterTo.material.SetColor("_Color", new Color(1, 1, 1, 1));
    }

    public void SkipNewCardAnimation()
    {
        continuar = false;
        skipper.SetActive(false);
        smoke.gameObject.SetActive(false);
        sparks.gameObject.SetActive(false);
        animator.StopPlayback();
        int state = Animator.StringToHash("EvolutionAnimation");
        // Plays the state at normalized time 1 on layer 0, which is its end.
        animator.Play(state, 0, 1);

        characterTo.material.SetFloat("_FlashIntensity", 0.1f);

        warriorInfo.alpha = 1;
        // Places the continue button at buttonFinalPos directly.
        continueBtn.gameObject.GetComponent<RectTransform>().anchoredPosition = buttonFinalPos.anchoredPosition;
        EnableContinueBtn();
    }
}
