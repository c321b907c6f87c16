/*
 * Drives a single skill dialog that is shown in one of three modes. Init shows info or equip mode,
 * TiempoInit shows the cooldown purchase mode, and DesequiparInit asks the player to confirm
 * unequipping. Init decides which mode to show from the skill's status. The fields sc, cd and sd
 * keep the current selection so the button handlers can act on it later. AsignarSkill and
 * PagarDesbloqueo use sc, and DesequiparSkill uses cd and sd.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using DG.Tweening;

public class SkillOverlay : MonoBehaviour 
{
	/// <summary>
	/// Only Init's equip path and TiempoInit set this field, and DesequiparInit leaves it
	/// untouched.
	/// </summary>
	public SkillCard sc;

    public CardData cd;

    public SkillData sd;

    public Image skillImage;

    public Image background;

    public Image background2;

    public TextMeshProUGUI titulo;

	public TextMeshProUGUI descripcion;

	public TextMeshProUGUI descripcion2;

	public TextMeshProUGUI nivelMinimo;

	public GameObject timeObj;

	public TextMeshProUGUI tiempo;

	public GameObject aceptarBoton;

	public GameObject pagarBoton;

    public GameObject cancelarBoton;

	public TextMeshProUGUI descripcionPagar;

	public TextMeshProUGUI precio;

    public GameObject desequipar;



    public void Init(SkillCard skill, bool info=false)
	{
        //Desequiparse
        if (skill.data.status == SkillStatus.Equipped && !info)
        {
            // An equipped skill opens the unequip confirmation unless it was opened through the
            // info button. The card the skill is equipped to is looked up by its stored id.
            DesequiparInit(skill.data, CardRepository.Instance.GetCardData(skill.data.cardEquippedId));
            return;
        }


        //Tiempo
        if (skill.data.status == SkillStatus.Cooldown)
        {

            // Cooldown wins even when info is true, so the info button on a cooling skill shows
            // the purchase view.
            TiempoInit(skill);
            return;
        }


        sc = skill;

        desequipar.SetActive(false);

		aceptarBoton.SetActive(true);

		// The accept button stays visible but is disabled when the user cannot line up this skill.
		// AsignarSkill checks the same condition again.
		if(User.instance.HasLineableSkill(sc.data))
		{
			aceptarBoton.GetComponent<Button>().interactable = true;
		}
		else
		{
			aceptarBoton.GetComponent<Button>().interactable = false;
		}

        cancelarBoton.SetActive(true);

        timeObj.SetActive(false);

		pagarBoton.SetActive(false);

		titulo.SetText(skill.data.name);

		descripcion.SetText(skill.data.desc);

		descripcionPagar.gameObject.SetActive(false);

        descripcion2.gameObject.SetActive(false);

        skillImage.sprite = skill.skillImage.sprite;

        // With the fallback texts and a minimum level of 5, this reads "Guerreros de nivel 5 o
        // superior".
        nivelMinimo.text = I18NDictionary.Get("skills", "nivel_minimo", "Guerreros de nivel") + " " + skill.data.lvlmin.ToString() + " " + I18NDictionary.Get("skills", "nivel_superior", "o superior");

        // Init hides background and shows background2, while the other two modes do the reverse.
        background.enabled = false;

        background2.gameObject.SetActive(true);

        // The text is reset to white here and in TiempoInit because DesequiparInit turns it red.
        descripcion.color = Color.white;
    }

    public void TiempoInit(SkillCard skill)
	{
		sc = skill;

		titulo.SetText(skill.data.name);

		descripcion.SetText(skill.data.desc);

        precio.SetText(skill.data.getCost());

        tiempo.SetText(skill.data.GetTimer());

		aceptarBoton.SetActive(false);

        cancelarBoton.SetActive(true);

        desequipar.SetActive(false);

        timeObj.SetActive(true);

		pagarBoton.SetActive(true);

		descripcionPagar.gameObject.SetActive(true);

        descripcion2.gameObject.SetActive(false);

        skillImage.sprite = skill.skillImage.sprite;

        // Unlike Init, which depends on SkillCard.Info or Usar having activated the overlay first,
        // this mode activates itself because SkillCard.OpenBuy calls it directly.
        gameObject.SetActive(true);

        background.enabled = true;

        background2.gameObject.SetActive(false);

        descripcion.color = Color.white;

    }

    public void DesequiparInit(SkillData skill, CardData carddata)
    {
        sd = skill;

        cd = carddata;

        aceptarBoton.SetActive(false);

        cancelarBoton.SetActive(true);

        timeObj.SetActive(false);

        pagarBoton.SetActive(false);

        titulo.SetText(sd.name);

        descripcion.SetText(I18NDictionary.Get("skills", "dessequipar_desc", "¿Estás seguro de que deseas desequipar esta habilidad?"));

        descripcion.color = Color.red;

        descripcion2.SetText(I18NDictionary.Get("skills", "dessequipar_warning", "Ten en cuenta que no podrás equiparla a otra carta hasta pasadas 24 horas"));

        descripcion2.gameObject.SetActive(true);

        descripcionPagar.gameObject.SetActive(false);

        desequipar.SetActive(true);

        skillImage.sprite = CardUIHelper.GetSkillImageBig(sd.skillType);

        gameObject.SetActive(true);

        background.enabled = true;

        background2.gameObject.SetActive(false);
    }

    /// <summary>
    /// Equips only if the skill is still lineable, but it closes the overlay in every case.
    /// </summary>
    public void AsignarSkill()
	{
        if (User.instance.HasLineableSkill(sc.data))
        {
            sc.OcultarCartasConSkill();

            LineupController.SelectSkill(sc);
        }
          
		gameObject.SetActive(false);
	}

    public void DesequiparSkill()
    {

        LineupController.instance.DesequipSkill(cd, sd);

        gameObject.SetActive(false);
    }

    public void Cerrar()
	{
		gameObject.SetActive(false);
	}

	public void PagarDesbloqueo()
	{
		// Requests the cooldown purchase for the held skill, and the overlay stays open.
		Services.instance.BuySkillCooldown(sc.data.id);
	}
}
