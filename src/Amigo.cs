/*
 * A friend row in the friends list: it fades in when it starts and takes its name, division, id,
 * status and picture from a FacebookFriendData through Setup. It also lets the player challenge
 * this friend. RetarAmigo swaps the challenge button for the cancel button and sends the match
 * request through FriendRequestManager. It also schedules a 30 second timeout that ends in
 * CancelarReto. CancelarReto undoes the challenge only while matchLaunch is set, so the timeout, a
 * failed send and a manual cancel all share one path back.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.SceneManagement;
using System.Collections;

public class Amigo : MonoBehaviour
{
    public Image Amigo_Offline;
    public Button retar;
    public TMP_Text Status;
    public TMP_Text nombre;
    public Image foto;
    public Text divisionText;
    public GameObject cancelar;
    /// <summary>
    /// Set true when a challenge is sent and back to false when CancelarReto undoes it.
    /// </summary>
    public bool retado = false;

    private delegate void LoadPictureCallback(Texture2D texture);

    private string ID;
    /// <summary>
    /// Guards CancelarReto, so a cancel with no outstanding challenge only clears the pending
    /// timeout.
    /// </summary>
    private bool matchLaunch;
    /// <summary>
    /// Zero means offline; IsOnline treats every other value as online.
    /// </summary>
    private int status;
    private int division;
    private CanvasGroup canvasGroup;
    private float marginFinalPosition = 0.05f;

    void Start()
    {
        status = 0;
        canvasGroup = GetComponent<CanvasGroup>();
        // The row starts invisible and FadeTo brings it to full opacity over one second.
        canvasGroup.alpha = 0;
        StartCoroutine(FadeTo(1.0f, 1.0f));
    }

    public void SetID(string newID)
    {
        ID = newID;
    }

    public string GetID()
    {
        return ID;
    }

    public void SetDivision(int newDivision)
    {
        division = newDivision;
    }

    public int GetDivision()
    {
        return division;
    }

    public int GetStatus()
    {
        return status;
    }

    public bool IsOnline()
    {
        return status != 0;
    }

    public void SetStatus(int newStatus)
    {
        status = newStatus;
    }

    public void RetarAmigo()
    {

        //Retar y cancelar solicitud
        ActiveCancelButton();
        matchLaunch = true;
        retar.gameObject.SetActive(false);
        retado = true;
        // The timeout is scheduled by method name, and CancelarReto cancels it with the same
        // string, so TimeOutReto must keep that name.
        Invoke("TimeOutReto", 30.0f);
        if (FriendRequestManager.GetInstance().SendMatchRequest(ID, this))
        {
            FriendManager.instance.DesactivarReto(ID, true);
        }
        else
        {
            // matchLaunch is already true here, so the cancel restores the challenge button and
            // clears the timer straight away.
            CancelarReto();
        }

    }

    public void AceptarReto()
    {
        FriendRequestManager.GetInstance().AcceptMatchRequest(ID);
    }

    public void CancelarReto()
    {
        // Runs before the guard so a pending timeout is dropped even when no challenge is active.
        CancelInvoke("TimeOutReto");
        if (matchLaunch)
        {
            cancelar.SetActive(false);
            retar.gameObject.SetActive(true);
            FriendManager.instance.DesactivarReto(ID, false);
            FriendRequestManager.GetInstance().CancelRequest();
            retado = false;
            matchLaunch = false;
        }
    }

    private void ActiveCancelButton()
    {
        cancelar.SetActive(true);
    }

    public void increaseAlpha(float amount)
    {
        canvasGroup.alpha += amount;
    }

    public void Setup(FacebookFriendData friend)
    {
        nombre.text = friend.name.ToUpper();
        division = friend.division;
        SetupDivision(friend.division);
        SetID(friend.id);
        SetStatus(friend.status);
        // Renames the GameObject after the friend, for example id 42 gives "Amigo42".
        name = "Amigo" + friend.id;

        if (!string.IsNullOrEmpty(friend.img))
        {
            // With a null or empty picture URL, nothing is downloaded and the row keeps its
            // current sprite.
            StartCoroutine(LoadPictureEnumerator(friend.img, (texture) =>
            {
                // Takes the lower-left 128 by 128 pixels of the downloaded texture, with the pivot
                // at the bottom-left corner.
                foto.sprite = Sprite.Create(texture, new Rect(0, 0, 128, 128), new Vector2(0, 0));
            }));
        }
    }

    IEnumerator LoadPictureEnumerator(string url, LoadPictureCallback callback)
    {
        WWW www = new WWW(url);
        // Yielding the WWW suspends the coroutine until the download finishes or fails.
        yield return www;
        // A failed download keeps the row's own picture.
        if (string.IsNullOrEmpty(www.error))
        {
            callback(www.texture);
        }
    }

    public void SetPosition(Transform reference)
    {
        // Reparents under the given transform, then sets a fixed local scale of 1.13.
        transform.SetParent(reference);
        transform.localScale = new Vector3(1.13f, 1.13f, 1.13f);
    }

    public void SetupDivision(int newDivision)
    {
        division = newDivision;
        DivisionManager divisionManager = DivisionManager.instance;

        divisionText.gameObject.SetActive(true);

        divisionText.text = newDivision.ToString();
        divisionText.color = Color.white;
    }

    private void TimeOutReto()
    {
        CancelarReto();
    }

    IEnumerator FadeTo(float aValue, float aTime)
    {
        float alpha = canvasGroup.alpha;
        // With aTime 1 the fade takes about a second and ends exactly on aValue.
        for (float t = 0.0f; t < 1.0f; t += Time.deltaTime / aTime)
        {
            canvasGroup.alpha = Mathf.Lerp(alpha, aValue, t);
            yield return null;
        }
        canvasGroup.alpha = aValue;
    }
}
