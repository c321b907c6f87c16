/*
 * Shows an incoming match challenge from a friend, with their name, division badge and profile
 * picture, while hiding the banner. The static instance lets other screens check for and reject an
 * open challenge. SetFBID must be called before AceptarReto, which passes that id to
 * FriendRequestManager. RechazarReto cancels the request, restores the banner, clears instance and
 * destroys the overlay.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class UIOverlayHasSidoRetado : MonoBehaviour
{
    public static UIOverlayHasSidoRetado instance;

    public TMP_Text nombreUsuario;

    public Image topDivisionImage;
    public Image normalDivisionImage;
    public Text divisionText;
    public Image foto;
    private string ID;
    void Awake()
    {
        instance = this;
        if (Banner.instance!=null)
        {
            Banner.instance.OcultarBanner();
        }
    }

    public void AceptarReto()
    {
        // Uses the id stored by SetFBID, so that must be called first.
        FriendRequestManager.GetInstance().AcceptMatchRequest(ID);
    }

    public void RechazarReto()
    {       
        FriendRequestManager.GetInstance().CancelRequest();
        if (Banner.instance != null)
        {
            Banner.instance.MostrarBanner();
        }
        // Clearing the static reference lets FriendManager's Escape handling load Home instead of
        // rejecting again.
        instance = null;
        Destroy(this.gameObject);
    }

    public void PonerNombreUsuario(string nombre)
    {
        nombreUsuario.text = nombre;
    }

    public void PonerRango(int division)
    {
        
        DivisionManager divisionManager = DivisionManager.instance;
        // The top division shows a special badge with no number. Any other division shows a badge
        // tinted with that division's color plus its number in white.
        if (divisionManager.IsMaxDivision(division))
        {
            topDivisionImage.gameObject.SetActive(true);
            normalDivisionImage.gameObject.SetActive(false);
            divisionText.gameObject.SetActive(false);
        }
        else {

            topDivisionImage.gameObject.SetActive(false);
            normalDivisionImage.gameObject.SetActive(true);
            normalDivisionImage.color = divisionManager.GetColor(division);
            divisionText.text = division.ToString();
            divisionText.color = Color.white;
        }
    }

    public void ponerFoto(FacebookFriendData friend)
    {
        if (!string.IsNullOrEmpty(friend.img))
        {
            StartCoroutine(LoadPictureEnumerator(friend.img, delegate (Texture2D pictureTexture)
            {
                // The sprite is cut from a fixed 128 by 128 area starting at the texture's
                // bottom-left corner.
                foto.sprite = Sprite.Create(pictureTexture, new Rect(0, 0, 128, 128), new Vector2(0, 0));
            }));
        }
    }
    private delegate void LoadPictureCallback(Texture2D texture);

    private IEnumerator LoadPictureEnumerator(string url, LoadPictureCallback callback)
    {
        WWW www = new WWW(url);
        yield return www;
        // The callback runs once the download finishes and receives the downloaded texture.
        callback(www.texture);
    }

    public void  SetFBID(string friendRequestIdFB){
        ID = friendRequestIdFB;

    }
}
