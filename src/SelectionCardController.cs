/*
 * Handles drag-to-lineup for a card in the album screen. A press held for 0.2 s, or a drag,
 * creates a scaled phantom copy that follows touch 0 and hides the original. On release, a phantom
 * in the lower half of the screen adds the card to the lineup, and a release with no phantom adds
 * it directly. The lineup is reached through an albumController found on the object named
 * AlbumController.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class SelectionCardController : MonoBehaviour
{
    private albumController controller;

    private Vector2 pointerDownPos;
    public Vector2 dragAdjust;
    public float dragScale;
    private GameObject dragClone;

    private bool dragFlag, pointerPressed;
    private float pointerPressedTimer;
    private float bigCardTimer = 0.2f;


    private CardUI parent;

    public TMP_Text levelText, amountText;
    public Image progressBar;

    public void Init(CardUI _parent)
    {
        parent = _parent;
        GameObject album = GameObject.Find("AlbumController");
        // When no object named AlbumController exists, controller stays null and AddToLineUp does
        // nothing.
        if(album != null)
        {
            controller = album.GetComponent<albumController>();
        }
    }

    public void AddToLineUp()
    {
        if(controller != null)
        {
            controller.AddCardLineUp(parent);
        }
    }

    public void Hide()
    {
        parent.isActive = false;
        parent.isDetail = true;
        parent.newIcon.SetActive(false);
        parent.ShowCardGlow(); //Prendo las luces
    }

    public void Show()
    {
        parent.isActive = true;
        parent.isDetail = false;
        parent.HideCardGlow(); //Apago las luces
    }

    public void CreatePhantomCard()
    {
        dragClone = Instantiate(gameObject);
        var cloneCard =  dragClone.GetComponent<CardUI>();
        cloneCard.Init(parent.getCardData(), true, true);

        // The clone is parented to the enclosing Canvas, and its sizeDelta is copied so it keeps
        // the original rect size before dragScale is applied.
        dragClone.transform.SetParent(transform.GetComponentInParent<Canvas>().transform);
        dragClone.transform.localScale = new Vector3(dragScale, dragScale, dragScale);

        RectTransform m_RectTransform = GetComponent<RectTransform>();
        dragClone.GetComponent<RectTransform>().sizeDelta = m_RectTransform.sizeDelta;
    }

    public void BeginDrag()
    {
        if(!parent.isSeleccion) return;
        // A drag starts only while the lineup has room. A clone already made by the hold timer is
        // reused.
        if(User.instance.lineUpCards.Count < Config.NUM_PLAYERS_IN_LINE_UP)
        {
            dragFlag = true;
            if(!dragClone)
            {
                CreatePhantomCard();
            }
            Hide();
        }
    }

    public void PointerDown()
    {
        pointerDownPos = Input.GetTouch(0).position;
        pointerPressed = true;
        pointerPressedTimer = 0;
    }

    public void PointerUp()
    {
        pointerPressed = false;
        dragFlag = false;
        controller.swipeBlocked = false;
        if(dragClone)
        {
            Show();
            // Screen y starts at the bottom, and Screen.height / 2 uses integer division, so a
            // height of 1081 gives 540.
            if(dragClone.transform.position.y <= Screen.height / 2)
            {
                Destroy(dragClone.gameObject);
                dragClone = null;
                AddToLineUp();
            }
            else
            {
                Destroy(dragClone.gameObject);
                dragClone = null;
                Show();
                //No hago nada porque no lo soltó en el lugar correcto
            }
        }
        else
        {
            AddToLineUp();
        }
        

    }

    void Update()
    {
        if(parent == null)
        {
            return;
        }
        if(pointerPressed && !dragClone)
        {
            pointerPressedTimer += Time.deltaTime;
            // Once the clone exists, this branch stops running, so the hold creates only one
            // phantom per press.
            if(pointerPressedTimer >= bigCardTimer)
            {
                CreatePhantomCard();
                Hide();
                dragClone.transform.position = pointerDownPos + dragAdjust;
            }
        }
        if(dragFlag)
        {
            dragClone.transform.position = Input.GetTouch(0).position  + dragAdjust;
        }        
    }
}
