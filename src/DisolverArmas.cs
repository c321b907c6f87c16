/*
 * On start, tweens the renderer's shared material "_SliceAmount" to 0 over five seconds, waits
 * seven, then tweens it back to 1.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DisolverArmas : MonoBehaviour
{
    private Renderer render;
    void Start()
    {
        render = GetComponent<Renderer>();
        StartCoroutine(EspadaTransparente(render));
    }

    IEnumerator EspadaTransparente(Renderer rend)
    {
        rend.sharedMaterial.DOFloat(0, "_SliceAmount", 5f);
        // The seven seconds cover the five-second tween plus a two-second hold before dissolving
        // away.
        yield return new WaitForSeconds(7);
        QuitaEspada(render);

    }

    private void QuitaEspada(Renderer rend)
    {

        rend.sharedMaterial.DOFloat(1, "_SliceAmount", 5f);

    }
}
