using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using TMPro;

/// <summary>
/// One skill on the lineup screen. It shows name, image, cooldown timer and buy cost, and opens the
/// shared SkillOverlay for info, equip, unequip or buy.
/// </summary>
public class SkillCard : MonoBehaviour 
{
	public SkillOverlay skillOverlay;

	public GameObject infoButton;

	public GameObject equiparButton;

    public GameObject desequiparButton;

	public Image skillImage;

	public SkillData data;

	public GameObject timeParent;

	public TextMeshProUGUI nombre;

	public TextMeshProUGUI tiempo;

    public TextMeshProUGUI costeCompra;

    public bool cuentaAtras;

    public Sprite[] skillsImages;
    
    Sequence sequence;
    
	/// <summary>
	/// While in cooldown the timer text is refreshed every frame. ComprobarTiempo clears
	/// cuentaAtras once the status leaves Cooldown.
	/// </summary>
	void Update()
	{
		if(cuentaAtras)
		{
			tiempo.SetText(data.GetTimer());

			ComprobarTiempo();
		}
	}

    /// <summary>
    /// A null sd is logged and stops initialisation, leaving the UI unset.
    /// </summary>
    public void Init(SkillData sd)
	{
		data = sd;

        //Clave para empezar.
        if(data == null) { 
			Debug.LogError("ERROR: Skill data null"); 
			return; 
		}

        //Variables importantes para el prefab de la skill.
		nombre.SetText(data.name);

        // The sprite is picked by skill id, so skillsImages must have an entry for every id it may
        // receive.
        skillImage.sprite = skillsImages[sd.id];

        UpdateUI();

        CloseDialog();

        AnimarBrillo();

        //Ocultar el botón 'i' de información en la selección de skills para el duelo.
        if (this.gameObject.transform.parent.gameObject.name == "selected_card_holder")
        {
           
            infoButton.SetActive(false);
        }
    }

	public void CloseDialog()
	{
		equiparButton.SetActive(false);

        desequiparButton.SetActive(false);

        UpdateUI();
	}
    
    //Función que comprueba todas las cartas, si alguna de ellas tienen equipada una equipada, las oculta.
	public void OcultarCartasConSkill()
    {
        for (int i = 0; i < LineupController.instance.lineupSection.transform.childCount; i++)
        {
            //Si en la una carta tiene skill, ocultar el botón de equiparse cuando le demos a una skill sin cooldown.
            if ( LineupController.instance.lineupSection.transform.GetChild(i).GetComponent<LineupCardController>().data.skill > 0 || LineupController.instance.lineupSection.transform.GetChild(i).GetComponent<LineupCardController>().data.level < data.lvlmin)
            {
                LineupController.instance.lineupSection.transform.GetChild(i).GetComponent<LineupCardController>().CloseDialog();
                LineupController.instance.lineupSection.transform.GetChild(i).GetComponent<LineupCardController>().darkBG.gameObject.SetActive(true);
                
            }
        }
    }

	//Botón 'i' de información.
	public void Info()
	{
		if(skillOverlay==null)
		{
			skillOverlay = LineupController.instance.skillOverlay;
		}

		if(skillOverlay!=null)
		{
			skillOverlay.gameObject.SetActive(true);
			skillOverlay.Init(this,true);
		}

		CloseDialog();
	}

	//Botón de equiparse.
	public void Usar()
	{
		if(skillOverlay==null)
		{
			skillOverlay = LineupController.instance.skillOverlay;
		}

		if(skillOverlay!=null)
		{
			skillOverlay.gameObject.SetActive(true);
			skillOverlay.Init(this, false);
		}

		CloseDialog();
	}

	public void OnClickCard()
	{
		LineupController.instance.CloseSkillDialog();

		// A card in cooldown opens the buy dialog instead of equip.
		if(data.status == SkillStatus.Cooldown) 
		{
			equiparButton.SetActive(false);

			OpenBuy();     
			return;
		}

		// Skills the user cannot line up get no button at all.
		if(!User.instance.HasLineableSkill(data)) 
		{
			return;
		}

		if(data.status == SkillStatus.Available)
		{
			equiparButton.SetActive(true);
		}
		else
		{
			equiparButton.SetActive(false);

		}
	}

    public void DesequiparSkill()
    {
        LineupController.instance.skillOverlay.DesequiparInit(this.data, CardRepository.Instance.GetCardData(data.cardEquippedId));  
        CloseDialog();
    }

    public void UpdateUI()
	{
		if(data == null) { return; }

        if (!User.instance.HasLineableSkill(data))
		{
			skillImage.color = Color.grey;
		}
		else
		{
			skillImage.color = Color.white;
		}

		ComprobarTiempo();
	}

	public void ComprobarTiempo()
	{
		if(data.status == SkillStatus.Cooldown)
		{
			timeParent.SetActive(true);
			equiparButton.SetActive(false);
			cuentaAtras = true;

			costeCompra.SetText(data.getCost());
		}
		else
		{
			timeParent.SetActive(false);
			cuentaAtras = false;
		}
	}

	/// <summary>
	/// Looks skillOverlay up as Info and Usar do when it is not set yet.
	/// </summary>
	public void OpenBuy()
	{
		if(skillOverlay==null)
		{
			skillOverlay = LineupController.instance.skillOverlay;
		}

		skillOverlay.TiempoInit(this);
	}

    //Animación del brillo de las mejoras.
    public void AnimarBrillo()
    {
        // A new material instance per card keeps each card's flash animation separate from the
        // shared source material.
        DOTween.Init();

        // A card initialised again first drops the flash and material of its previous Init.
        OnDestroy();

        //Aquí llamaremos a la función de materials.
        Material brillo1 = new Material(CardUIHelper.instance.brilloSkill);

        skillImage.material = brillo1;

        skillImage.material.SetFloat("_FlashPosition", 1.5f);

        skillImage.material.SetFloat("_FlashRange", 0.111f);

        // The flash sweeps _FlashPosition from 1.5 to -0.5 over 3 s, waits 3 s, and loops forever
        // (-1), giving a 6 s cycle.
        sequence = DOTween.Sequence();
        sequence.Append(skillImage.material.DOFloat(-0.5f, "_FlashPosition", 3f));
        sequence.AppendInterval(3f);
        sequence.SetLoops(-1);

    }

    /// <summary>
    /// Kills the endless flash and destroys the card's own material, when AnimarBrillo made them.
    /// </summary>
    void OnDestroy()
    {
        if (sequence != null)
        {
            sequence.Kill();
            Destroy(skillImage.material);
        }
    }
}
