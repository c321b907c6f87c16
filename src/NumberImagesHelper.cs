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
        Sprite[] numbers = null;

        switch (cd.Rarity)
        {
            case 1:
                numbers = instance.commonNumbers;
                break;
            case 2:
                numbers = instance.rareNumbers;
                break;
            case 3:
                numbers = instance.epicNumbers;
                break;
            case 4:
                numbers = instance.legendaryNumbers;
                break;
            case 5:
                numbers = instance.superlegendaryNumbers;
                break;
            default:
                numbers = instance.commonNumbers;
                break;

        }
        try
        {
            return numbers[number - 1];
        }
        catch (Exception )
        {

            return numbers[0];
        }



    }

    internal static Sprite GetNumber(int v)
    {
        Sprite[] numbers = instance.whiteNumbers;
      
        try
        {
            // Unlike GetNumber with a card, this one is 0-based, and on a bad value it falls back
            // to index 1.
            return numbers[v];
        }
        catch (Exception )
        {
            Debug.LogError("ERROR en NumberImagesHelper.GetNumber(int v): El valor " + v + " no es un valor válido."); 
            return numbers[1];
        }

    }

}
