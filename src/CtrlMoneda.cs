using UnityEngine;
using System.Collections;

/// <summary>
/// Clase CtrlMoneda: Controla la animación de la moneda del inicio de la partida
/// </summary>
public class CtrlMoneda : MonoBehaviour
{

    // Instancia
    public static CtrlMoneda instance;

    // Atributos
    [Range (0, 10)]
    public float animatorSpeed;
    public GameObject rend;
    public int valor;

    public AudioSource jugadorSound;
    public AudioSource rivalSound;

    // Componentes sobre los que se modificará la textura de la moneda
    public GameObject anillo;
    public GameObject chapaEscudos;

    // Variables del Animator
    public Animator animator;

    /// <summary>
    /// Start: Indica que esta Clase es la Instancia, y arranca la animación de la moneda
    /// </summary>
    void Start()
    {
        // The instance is assigned in Start rather than Awake, so other scripts reading it in
        // their own Awake or Start may still see the previous value.
        instance = this;

        // Enciende la luz superior para la moneda
        GameManager.instance.light.SetActive(true);

        // Modifica la velocidad a la que se arranca la animación
        animator.speed = animatorSpeed;
        // The animator parameter receives the turn value from GameManager, so the coin animation
        // depends on who starts.
        animator.SetInteger("IsLila", GameManager.turn);
    }

    public void Set_rotation(float n)
    {
    }

    /// <summary>
    /// IniciarAnimacionCabeceras: Activa el gameobject encargado de lanzar el overlay de las caras de los jugadores
    /// </summary>
    public void IniciarAnimacionCabeceras()
    {
        // Enabling the animator starts the overlay with the players' faces; Waiting disables it
        // again three seconds later.
        GameManager.instance.overlayAnimator.enabled = true;
    }

    /// <summary>
    /// Waiting: Espera 3 segundos una vez terminada la animación
    /// </summary>
    /// <returns></returns>
    public IEnumerator Waiting()
    {
        yield return new WaitForSeconds(3);
        GameManager.instance.overlayAnimator.enabled = false;
    }

    /// <summary>
    /// Eliminar_moneda: Desactiva la moneda, y, por lo tanto, su componente visual y físico por completo
    /// </summary>
    public void Eliminar_moneda()
    {
        gameObject.SetActive (false);
    }

    public void ActivarSonido()
    {
        var GM = GameManager.instance;
        // The null check keeps the call harmless when the coin outlives the GameManager or plays
        // before it exists.
        if (GM)
            GM.ActivarSonidoMoneda();
    }

    public void EmpiezaJugador()
    {
        if (SoundManager.IsEffectsActive())
            jugadorSound.Play();
    }
    public void EmpiezaRival()
    {
        if (SoundManager.IsEffectsActive())
            rivalSound.Play();
    }

    public void SetupMoneda(int teamHomeId, int teamAwayId)
    {
    }

    /// <summary>
    /// GetMaterialAnillo: Obtiene el material del anillo
    /// </summary>
    /// <param name="nameMaterial"></param>
    /// <returns></returns>
    Material GetMaterialAnillo(string nameMaterial)
    {
        return GetMaterial(anillo.GetComponent<Renderer>(), nameMaterial);
    }

    /// <summary>
    /// GetMaterialChapa: Obtiene el material de la chapa
    /// </summary>
    /// <param name="nameMaterial"></param>
    /// <returns></returns>
    Material GetMaterialChapa(string nameMaterial)
    {
        return GetMaterial(chapaEscudos.GetComponent<Renderer>(), nameMaterial);
    }

    /// <summary>
    /// GetMaterial: Obtiene el material de un componente de la moneda
    /// </summary>
    /// <param name="objeto"></param>
    /// <param name="nameMaterial"></param>
    /// <returns></returns>
    Material GetMaterial (Renderer objeto, string nameMaterial)
    {
        // The lookup uses sharedMaterials, so any change made to the returned material affects
        // every renderer that shares it.
        foreach (Material mat in objeto.sharedMaterials) {
            // The match is by substring, so the first material whose name merely contains the text
            // is returned; null comes back when none matches.
            if (mat.name.Contains(nameMaterial))
            {
                return mat;
            }
        }
        return null;
    }
}
