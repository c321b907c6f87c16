/*
 * Runs the rival search screen. After the intro Animator finishes, a compass needle spins and
 * reverses at random until a rival is marked found. The needle then eases onto one of four preset
 * angles, and the camera glides toward the matching map point while a black image fades in. When
 * that ends, the versus UI animation is flagged to start. Start picks the destination, shows a
 * random tip and starts a footprint loop. AnimationFinished starts the spin, and Finish sets
 * rivalFound, which ends both loops.
 */
using UnityEngine.SceneManagement;
using System.Collections;
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class FindRivalController : MonoBehaviour
{
    /// <summary>
    /// Assigned in Start, so it refers to the most recently started controller.
    /// </summary>
    public static FindRivalController instance;

    public GameObject brujulaHolder;
    public Animator animator;

    public float currentRotationSpeed;
    public float maxRotationSpeed;
    public float minRotationSpeed;
    public float minTime, maxTime;
    public float timeToStop;
    public float timeToZoom;

    public Vector3[] mapRotations;
    public Transform[] mapPositions;
    public Vector3 startPoint;

    public GameObject aguja;
    public GameObject cristal;
    public GameObject brujula;
    public GameObject camara;
    public Image fundidoNegro;
    public GameObject cancelBtn;
    public TMP_Text searchingText;
    public TMP_Text cabeceraText;
    public TMP_Text consejoText;

    private Coroutine animationCoroutine;
    private bool rivalFound;
    private bool agujaPuedeGirar;
    /// <summary>
    /// Index 0 to 3, chosen once in Start, into both mapRotations and mapPositions, so each needs
    /// at least four entries.
    /// </summary>
    private int aDondeVa;
    public Canvas CanvasOverlay;
    public GameObject[] footParentsArray;
    private Coroutine footPrintsRoutine;

    public void Update()
    {
        // Escape restarts only while still searching and while the cancel button is visible; the
        // cancel button is hidden once the rival is found.
        if (Input.GetKeyDown(KeyCode.Escape) && !rivalFound && cancelBtn.GetActive())
        {
            GameManager.instance.RestartGame();
        }

        if (agujaPuedeGirar)
        {
            // The sign of currentRotationSpeed sets the spin direction about the z axis.
            aguja.transform.Rotate(Vector3.back * (currentRotationSpeed * Time.deltaTime));
        }
    }

    private void Start()
    {
        instance = this;
        aDondeVa = Random.Range(0, 4);

        // The integer Random.Range excludes its upper bound, so tips consejo_1 to consejo_30 are
        // possible.
        string consejo = I18NDictionary.Get("consejos", "consejo_" + Random.Range(1, 31));

        if (consejo != null)
        {
            consejoText.text = consejo;
        }

        animator.enabled = true;

        footPrintsRoutine = StartCoroutine(AnimateFootPrints());
    }

    public IEnumerator AnimateFootPrints()
    {
        // Each pass shows one footprint group for 2.5 seconds if none is active, then hides all
        // groups and pauses 1 second.
        while(!rivalFound)
        {
            if(!IsFootPrintActive())
            {
                ActivateRandomFootPrint();
                yield return new WaitForSeconds(2.5f);
                DisableAllFootPrints();
            } 

            DisableAllFootPrints();
            yield return new WaitForSeconds(1f);
        }
    }

    void ActivateRandomFootPrint()
    {
        footParentsArray[Random.Range(0, footParentsArray.Length - 1)].SetActive(true);
    }

    bool IsFootPrintActive()
    {
        for(int i = 0; i < footParentsArray.Length; i++)
        {
            if (footParentsArray[i].GetActive())
                return true;
        }

        return false;
    }

    void DisableAllFootPrints()
    {
        for(int i = 0; i < footParentsArray.Length; i++)
        {
            footParentsArray[i].SetActive(false);
        }
    }

    public IEnumerator AnimarAguja()
    {
        while(!rivalFound)
        {
            // Each interval flips the direction and picks a new magnitude between minRotationSpeed
            // and maxRotationSpeed, for example -40 becomes +55.
            if (currentRotationSpeed < 0)
            {
                currentRotationSpeed = Random.Range(minRotationSpeed, maxRotationSpeed);
            } else {
                currentRotationSpeed = -Random.Range(minRotationSpeed, maxRotationSpeed);
            }
            // rivalFound is checked only after this wait, so the settle phase can start up to
            // maxTime after Finish.
            yield return new WaitForSeconds(Random.Range(minTime, maxTime));
        }
        cancelBtn.SetActive(false);
        searchingText.text = I18NDictionary.Get("search_opponent", "rival_found", "RIVAL ENCONTRADO");
        startPoint = aguja.transform.eulerAngles;
        agujaPuedeGirar = false;

        double t = 0f;
        // t grows by deltaTime / timeToStop per frame, so with timeToStop 2 the needle settles in
        // about 2 seconds. Vector3.Lerp clamps t, so an overshoot past 1 still lands exactly on
        // the target.
        double rate = 1d / timeToStop;
        while (t < 1f)
        {
            t += Time.deltaTime * rate;
            aguja.transform.eulerAngles = Vector3.Lerp(startPoint, mapRotations[aDondeVa], (float)t);
            yield return null;
        }

        t = 0f;
        rate = 1f / timeToZoom;
        startPoint = camara.transform.position;
        Color startColor = new Color(fundidoNegro.color.r, fundidoNegro.color.g, fundidoNegro.color.b, fundidoNegro.color.a);
        // Switches the canvas to screen-space overlay so the black image draws over the scene
        // during the zoom.
        CanvasOverlay.renderMode = RenderMode.ScreenSpaceOverlay;
        while (t < 1f)
        {
            t += Time.deltaTime * rate;
            camara.transform.position = Vector3.Lerp(startPoint, mapPositions[aDondeVa].position, (float)t);
            fundidoNegro.color = Color.Lerp(startColor, Color.black, (float)t);
            yield return null;
        }

        searchingText.gameObject.SetActive(false);
        // The camera is put back only after the fade has reached black.
        camara.transform.position = startPoint;
        GameManager.instance.vsUIManager.startAnimation = true;
        yield return new WaitForSeconds(.5f);
        // Half a second after flagging the versus UI, the whole search screen is disabled.
        instance.gameObject.SetActive(false);
    }

    public void Finish()
    {
        SetRivalFound(true);

        // Stops the footprint loop at once instead of waiting for its next rivalFound check.
        if(footPrintsRoutine != null)
            StopCoroutine(footPrintsRoutine);
    }

    public IEnumerator FundidoNegro()
    {
        CanvasOverlay.renderMode = RenderMode.ScreenSpaceOverlay;
        var startColor = fundidoNegro.color;
        double t = 0f;
        // Uses the same timeToZoom as the zoom phase, so both fades last the same time.
        double rate = 1f / timeToZoom;
        while (t < 1f)
        {
            Debug.Log("FUNDIENDO: " + t);
            t += Time.deltaTime * rate;
            fundidoNegro.color = Color.Lerp(startColor, Color.black, (float)t);
            yield return null;
        }
    }

    public void SetRivalFound(bool f)
    {
        rivalFound = f;
    }

    public void RivalFound()
    {

    }

    public void AnimationFinished()
    {
        animator.enabled = false;
        // spinning starts only once the intro Animator has been turned off.
        agujaPuedeGirar = true;

        animationCoroutine = StartCoroutine(AnimarAguja());
    }
}
