/*
 * Shows the intro panel for a special match rule. Set stores the continuation callback and turns
 * on the logo, title and description for the rule. For NONE it instead runs the callback and
 * destroys the panel at once. Done waits timeToShow seconds, then OnClose plays the Animator state
 * "fullOut". A rule value that matches no case leaves the panel unchanged.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class SpecialGameIntro : MonoBehaviour {

    public Image background;
    public GameObject fastTitulo;
    public GameObject blockTitulo;
	public GameObject bonusTitulo;
    public GameObject fastLogo;
	public GameObject blockLogo;
	public GameObject bonusLogo;
	public Text descripcion;

	private Action callback;
	private const int timeToShow = 3;

	/// <summary>
	/// The callback is stored before the switch because the NONE case invokes it straight away.
	/// </summary>
	public void Set(SpecialRule rule, Action cb) {
		callback = cb;

        switch (rule) {
            case SpecialRule.NONE:
				CloseAndContinue();
				break;
			case SpecialRule.FAST_MATCH:
                fastLogo.SetActive(true);
                fastTitulo.SetActive(true);
				// The "$$$" marker in the localized text is replaced with the configured
				// fast-match turn time.
				descripcion.text = I18NDictionary.Get ("special_rules_fast_info",null,null).Replace("$$$",Config.specialMatchConfig.fastMatchTurnTime.ToString ());
                break;
			case SpecialRule.BLOCK_MATCH:
                blockLogo.SetActive(true);
                blockTitulo.SetActive(true);
				descripcion.text =  I18NDictionary.Get ("special_rules_block_info",null,null);
                break;
			case SpecialRule.BONUS_MATCH:
				bonusLogo.SetActive(true);
				bonusTitulo.SetActive(true);
				descripcion.text =  I18NDictionary.Get ("special_rules_bonus_info",null,null) ;
				break;
        }
	}

	public void Done()
	{
		// Invoke looks the method up by its string name, so renaming OnClose would silently stop
		// the close.
		Invoke ("OnClose", timeToShow);
	}

	private void OnClose()
	{
		GetComponent<Animator> ().Play ("fullOut");
	}

	private void CloseAndContinue() {
		callback.Invoke ();
		Destroy (gameObject);
	}

}
