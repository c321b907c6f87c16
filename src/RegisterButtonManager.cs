/*
 * Holds references to a button image and a text label, plus normal and pressed colors for each,
 * with handlers for press and release.
 */
using UnityEngine;
using UnityEngine.UI;

public class RegisterButtonManager : MonoBehaviour
{

    public Image button;

    public Text text;
    public Color normalText;
    public Color pressedText;


    public Color normalButton;
    public Color pressedButton;


    public void BotonPulsado()
    {
	}

    public void BotonDesPulsado()
    {
	}
}
