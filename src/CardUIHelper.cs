using System;
using Facebook.Unity;
using UnityEngine;

/// <summary>
/// Static lookup of card art by rarity, team and skill; every static getter reads the field set in
/// Awake, so it must run before any getter is called.
/// </summary>
public class CardUIHelper : MonoBehaviour
{

    public static CardUIHelper instance;

    public Sprite[] marcos, // coge los marcos dependiendo de la rareza
        buttons, // coge los botones de juego dependiendo de la rareza
        rewardIcons, // iconos que rodean monedas y gemas.
        teamIcons, // iconos que indican la camiseta de equipo que lleva cada carta
        commonTribus, // imagenes tribus cartas comunes
        rareTribus, // imagenes tribus cartas raras
        epicTribus, // imagenes tribus cartas epicas
        legendaryTribus, // imagenes tribus cartas legendarias
        superlegendaryTribus, // imagenes tribus cartas superlegendarias
        commonBgs, // cogemos fondos dependiento de la rareza y el equipo
        rareBgs, // cogemos fondos dependiento de la rareza y el equipo
        epicBgs, // cogemos fondos dependiento de la rareza y el equipo
        legendaryBgs, // cogemos fondos dependiento de la rareza y el equipo
        superlegendaryBgs, // cogemos fondos dependiento de la rareza y el equipo
        skillImages, // imagenes de habilidades pequeñas
        skillImagesBig; // imagenes de habilidades grandessssssssssss
    public Sprite bordeTribu;
    public Sprite[] bordesVesta; // imagenes fondos personaje

    public Material brilloMaterial; // material para que brille el marco
    public Material foilMaterial; // material que brilla los marcos de las cartas
    public Material brilloSkill; // material que reluce detrás de las skills

    public Color[] tribesColors; // distintos colores dependiendo del equipo
    public Color[] RarityColors; // distintos colores dependiendo de la rareza

    public Color[] infoButtonsColor; 
    public Sprite[] infoButtonImages;

    public static CardUIHelper Instance
    {
        get
        {
            // Creating a MonoBehaviour with new gives an instance whose serialized sprite arrays
            // are not assigned, so lookups through it still fail.
            if (instance == null)
            {
                Debug.LogError("OJO!");
                instance = new CardUIHelper();
            }
            return instance;
        }
    }

    void Awake()
    {
        instance = this; 
    }

    public static Sprite GetTeamIcon(CardData cd)
    {
        try
        {
            // Team ids are 1-based: team 1 maps to index 0. An empty Teams list or an out-of-range
            // id falls to the catch.
            return instance.teamIcons[cd.Teams[0] - 1];
        }
        catch (Exception)
        {
            // The fallback is a reward icon, not a team icon.
            return instance.rewardIcons[0];
        }
    }
    //Obtener el icono de la carta segun el equipo de origen de la carta
    public static Sprite GetRewardIcon(CardData cd)
    {
        try
        {
            return instance.rewardIcons[cd.Teams[0] - 1];
        }
        catch (Exception)
        {
            return instance.rewardIcons[0];
        }
    }

    //obtiene el boton de los botones de las cartas segun su rareza
    public static Sprite GetButtonSprite(CardData cd)
    {
        try
        {
            // Rarity is 1-based, so rarity 1 reads buttons[0]; any rarity outside the array falls
            // back to the first button.
            return instance.buttons[cd.Rarity - 1];
        }
        catch (Exception)
        {
            return instance.buttons[0];
        }
    }

    //Obtiene el background de la carta segun su rareza y equipo
    public static Sprite getBgSprite(CardData cd)
    {
        Sprite[] array = null;

        // Rarities 1 to 5 each have their own background array; any other value logs and uses the
        // common set.
        switch (cd.Rarity)
        {
            case 1:
                array = instance.commonBgs;
                break;
            case 2:
                array = instance.rareBgs;
                break;
            case 3:
                array = instance.epicBgs;
                break;
            case 4:
                array = instance.legendaryBgs;
                break;
            case 5:
                array = instance.superlegendaryBgs;
                break;
            default:
                Debug.Log("Rareza " + cd.Rarity + " no existe! Usando rareza por defecto.");
                array = instance.commonBgs;
                break;
        }

        try
        {
            // Indexed by the card's first team only, 1-based.
            return array[cd.Teams[0] - 1];
        }
        catch (Exception)
        {
            Debug.LogError("ERROR: EL equipo " + string.Join(",", cd.Teams) + " no existe.");
            return array[0];
        }

    }

    /// <summary>
    /// team is 0-based here. Each tribe takes two slots: 2*team holds the sprite for a card outside
    /// the tribe and 2*team+1 the one for a card in it (team 1 uses slots 2 and 3).
    /// </summary>
    public static Sprite getTribuIcons(CardData cd, int team)
    {
        Sprite ret;
        Sprite[] array = null;
        switch (cd.Rarity)
        {
            case 1:
                array = instance.commonTribus;
                break;
            case 2:
                array = instance.rareTribus;
                break;
            case 3:
                array = instance.epicTribus;
                break;
            case 4:
                array = instance.legendaryTribus;
                break;
            case 5:
                array = instance.superlegendaryTribus;
                break;
            default:
                array = instance.commonTribus;
                break;
        }

        // Teams stores 1-based ids, hence team + 1.
        if (cd.Teams.Contains(team + 1))
        {
            ret = array[2 * team + 1];
        }
        else
        {
            ret = array[2 * team];
        }
        return ret;

    }

    // Obtiene el marco de la carta segun su rareza.
    public static Sprite getMarcoSprite(CardData cd)
    {
        try
        {

            return instance.marcos[cd.Rarity - 1];
        }
        catch (Exception)
        {
            return instance.marcos[0];
        }

    }

    //Obtener marcos Vesta
    public static Sprite getVestaLogo(CardData cd)
    {
        foreach (Sprite s in instance.bordesVesta)
        {
            // The match goes both ways, so a sprite name that is a substring of the card name
            // matches too, and the first sprite in array order wins.
            if (s.name.Contains(cd.Name) || cd.Name.Contains(s.name))
            {
                return s;
            }
        }

        // Falls back to the first border when no name matches.
        return instance.bordesVesta[0];
    }

    //Obtener imagen pequeña de las skills
    public static Sprite GetSkillImage(SkillType skill)
    {
        // The order of skillImages must follow these cases; unknown skills reuse index 0.
        switch (skill)
        {
            case SkillType.BlackHole:
                return instance.skillImages[0];
            case SkillType.BoostFlip:
                return instance.skillImages[1];
            case SkillType.ComboFlip:
                return instance.skillImages[2];
            case SkillType.Equals:
                return instance.skillImages[3];
            case SkillType.HideNumbers:
                return instance.skillImages[4];
            case SkillType.ProtectFlip:
                return instance.skillImages[5];
            case SkillType.ShieldBreak:
                return instance.skillImages[6];
            default:
                return instance.skillImages[0];
        }
    }

    //Obtener imagen grande de las skills
    public static Sprite GetSkillImageBig(SkillType skill)
    {
        // Same index order as GetSkillImage.
        switch (skill)
        {
            case SkillType.BlackHole:
                return instance.skillImagesBig[0];
            case SkillType.BoostFlip:
                return instance.skillImagesBig[1];
            case SkillType.ComboFlip:
                return instance.skillImagesBig[2];
            case SkillType.Equals:
                return instance.skillImagesBig[3];
            case SkillType.HideNumbers:
                return instance.skillImagesBig[4];
            case SkillType.ProtectFlip:
                return instance.skillImagesBig[5];
            case SkillType.ShieldBreak:
                return instance.skillImagesBig[6];
            default:
                return instance.skillImagesBig[0];
        }
    }

}
