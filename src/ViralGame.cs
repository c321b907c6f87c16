using System.Collections;
using UnityEngine;

/// <summary>
/// Overlay shown over a won match: it shares a screenshot of the match on Facebook and then closes.
/// </summary>
public class ViralGame : AbstractShareMatch
{
    public void Init()
    {
        StartCoroutine(Share());
    }

    /// <summary>
    /// The screenshot is taken once the overlay has been drawn, at the end of the frame.
    /// </summary>
    IEnumerator Share()
    {
        yield return new WaitForEndOfFrame();
        ShareScreenshotOnFB();
        Destroy(gameObject);
    }
}
