/*
 * Swaps the shared material's main texture between nothing and lanzaTexture to show or hide the
 * fire gun, also in edit mode.
 */
using UnityEngine;

// ReSharper disable once CheckNamespace
[ExecuteInEditMode]
public class LanzaTextureManager : MonoBehaviour {
    //Script to manage the mat change to lanza in order to show or not the firegun
    public Texture lanzaTexture;
    /// <summary>
    /// Editing sharedMaterial changes every renderer using it.
    /// </summary>
    public void TextureToNullLanza() {
        //Function to show the firegun
        GetComponent<Renderer>().sharedMaterial.mainTexture = null;
    }

    public void TextureLanza() {
        //Function to hide the firegun
        GetComponent<Renderer>().sharedMaterial.mainTexture = lanzaTexture;
    }
}
