using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Message overlay with accept and cancel buttons: accept runs the accept callback (Close),
/// cancel runs the cancel callback; either way the overlay goes. The button texts are keys of the
/// "general" texts.
/// </summary>
public class UIOverlayWithCancel : UIOverlayFTB
{
    public TMP_Text acceptText;
    public TMP_Text cancelText;

    public Action CancelCallBackFunction;

    public void SetCancelCallBack(Action newCallback)
    {
        CancelCallBackFunction = newCallback;
    }

    public void SetAcceptKey(string key)
    {
        acceptText.text = I18NDictionary.Get("general", key, key);
    }

    public void SetCancelKey(string key)
    {
        cancelText.text = I18NDictionary.Get("general", key, key);
    }

    public void Cancel()
    {
        if (CancelCallBackFunction != null)
        {
            CancelCallBackFunction.Invoke();
        }
        Destroy(gameObject);
    }
}
