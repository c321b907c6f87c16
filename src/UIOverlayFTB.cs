/*
 * Holds a simple message overlay. Callers set its title, message and an optional callback. Close
 * runs the callback if one is set, reloads packs through Home when the object is the coins-error
 * overlay, and then destroys the overlay.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
 
public class UIOverlayFTB : MonoBehaviour
{
    public delegate void    Object();

    public static UIOverlayFTB      instance;

    public TMP_Text      message;
    public TMP_Text      title;
    public Button        btnAccept;

    public Action        CallBackFunction;

    private void Awake()
    {
        instance = this;
    }

    public void Close()
    {
        if (CallBackFunction != null)
        {
            CallBackFunction.Invoke();
        }

        // Instantiated copies carry the prefab name with "(Clone)" appended, so Contains matches
        // overlays created from the ErrorCoinsOverlay prefab.
        if (this.gameObject.name.Contains("ErrorCoinsOverlay"))
        {
            Home.instance.LoadPacks();
        }
       
        Destroy(this.gameObject);
    }

    public void    SetTitle(string tit)
    {
        title.text = tit;
    }

    public void    SetMessage(string msg)
    {
        message.text = msg;
    }

    public void    SetCallBack(Action newCallback)
    {
        CallBackFunction = newCallback;
    }
}
