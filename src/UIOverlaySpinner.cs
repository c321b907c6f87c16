/*
 * Keeps at most one spinner overlay at a time. Awake destroys the previous instance's object
 * before registering itself. Init with a positive time marks the spinner temporal and destroys it
 * after that many seconds. Otherwise it stays until destroyed elsewhere.
 */
using UnityEngine;
using System.Collections;

public class UIOverlaySpinner : MonoBehaviour
{
    public static UIOverlaySpinner instance;
    bool    temporal = false;
    private void Awake()
    {
        DestroyOldInstance();
        instance = this;
    }

    public void Init(float timeToLive = 0)
    {
        // A zero or negative time leaves temporal false and starts no timer.
        if (timeToLive > 0)
        {
            temporal = true;
            StartCoroutine(DieCorrutine( timeToLive ));
        }
    }

    public bool IsTemporal(){
        return temporal;
    }

    IEnumerator DieCorrutine(float timeToLive)
    {
        yield return new WaitForSeconds(timeToLive);
        Destroy(this.gameObject);
    }

    void DestroyOldInstance()
    {
        if (instance == null)
            return;

        // Destroy takes effect at the end of the frame, and the new spinner replaces instance
        // immediately after.
        Destroy(instance.gameObject);
    }
}
