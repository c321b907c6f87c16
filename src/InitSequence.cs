/*
 * Runs the opening text screens. Each key press swaps to the next text, and after the third the
 * dark image and skip button fade to opaque black before the sequence ends.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class InitSequence : SequenceBase
{
    public GameObject text1;
    public GameObject text2;
    public GameObject text3;
    public GameObject self;
    public GameObject oscuro;
    public GameObject skip;

    public IEnumerator WaitUntilInput()
    {
        DOTween.Init();
        while (!Input.anyKeyDown)
        {
            yield return null;
        }

        text1.SetActive(false);
        text2.SetActive(true);

        yield return new WaitForSeconds(1.5f);

        // Input.anyKeyDown is true only in the frame a key goes down, so this loop drains that
        // frame and the next loop waits for a fresh press. The 1.5-second pause above ignores
        // quick repeated taps, so they cannot skip texts.
        while (Input.anyKeyDown)
        {
            yield return null;
        }

        while (!Input.anyKeyDown)
        {
            yield return null;
        }

        text2.SetActive(false);
        text3.SetActive(true);

        yield return new WaitForSeconds(1.5f);

        while (Input.anyKeyDown)
        {
            yield return null;
        }

        while (!Input.anyKeyDown)
        {
            yield return null;
        }


        // Disminuyendo oscuro
        oscuro.GetComponent<Image>()
            .DOColor(new Color(0, 0, 0, 1), 1f);

        // Disminuyendo Skip
        skip.GetComponent<Image>()
            .DOColor(new Color(0, 0, 0, 1), 1f);

        yield return new WaitForSeconds(1f);

        // Empieza la partida de tutorial
        EndSequence();
    }

    public override void StartSequence()
    {
        self.SetActive(true);
        StartCoroutine(WaitUntilInput());
    }
}
