using System; 
using UnityEngine;

public class NumberImagesHelper : MonoBehaviour {


    public static NumberImagesHelper instance;

    public Sprite[] commonNumbers, // imagenes con los numeros para cartas comunes
        rareNumbers, // imagenes con los numeros para cartas raras
        epicNumbers, // imagenes con los numeros para cartas epicas
        legendaryNumbers, // imagenes con los numeros para cartas legendarias
        superlegendaryNumbers, // imagenes con los numeros para cartas superlegendary
        whiteNumbers; // imagenes con número blanco que se utilizan en los paneles de informacion

    void Awake()
    {
        instance = this;
        
    }

    // Use this for initialization
    void Start()
    {
        instance = this;

    }

    /// <summary>
    /// number is 1-based: 1 reads index 0; an out-of-range number returns the sprite for 1.
    /// </summary>
    public static Sprite GetNumber(int number, CardData cd)
    {
        Sprite[] array = null;

        switch ((int)cd.Rarity)
        {
            case 1:
                array = instance.commonNumbers;
                break;
            case 2:
                array = instance.rareNumbers;
                break;
            case 3:
                array = instance.epicNumbers;
                break;
            case 4:
                array = instance.legendaryNumbers;
                break;
            case 5:
                array = instance.superlegendaryNumbers;
                break;
            default:
                array = instance.commonNumbers;
                break;

        }
        try
        {
            return array[number - 1];
        }
        catch (Exception )
        {

            return array[0];
        }



    }

    internal static Sprite GetNumber(int v)
    {
        Sprite[] array = null;

        array = instance.whiteNumbers;
      
        try
        {
            // Unlike GetNumber with a card, this one is 0-based, and on a bad value it falls back
            // to index 1.
            return array[v];
        }
        catch (Exception )
        {
            Debug.LogError("ERROR en NumberImagesHelper.GetNumber(int v): El valor " + v + " no es un valor válido."); 
            return array[1];
        }

    }

}
