/*
 * Keeps the layered textures of one card material in step with callers. Each Cambiar method takes
 * a texture and remembers it in a private field, which a read-only property exposes. It then
 * writes the texture into a named slot of the material, but only when the object is active and the
 * material uses the expected multilayer shader. The material is fetched again from this object's
 * Renderer before every change. _m_indice picks which entry of the materials array is used, so it
 * must be set before the change calls. Awake and Start also fetch the material and reset _Debug,
 * which only gates the extra log lines.
 */
using UnityEngine;

public class ControlDeTextura : MonoBehaviour
{
    public bool _Debug;
    /// <summary>
    /// Index into the Renderer's materials array. It must be within that array's bounds or every
    /// reload throws, and a new value only takes effect at the next reload.
    /// </summary>
    public int _m_indice;

    /// <summary>
    /// Target of the SetTexture calls. RecargarMaterial replaces it at the start of every Cambiar
    /// method.
    /// </summary>
    private Material _material_a_cambiar;
     
    /// <summary>
    /// Last texture passed to each Cambiar method. It is kept even when it could not be written to
    /// the material, so the getters report what was requested rather than what the material holds.
    /// </summary>
    private Texture2D _fondo;
    private Texture2D _foto;
    private Texture2D _rareza;
    private Texture2D _escudo;
    private Texture2D _n_sup;
    private Texture2D _n_inf;
    private Texture2D _n_der;
    private Texture2D _n_izq;

    public Texture2D fondo
    {
        get { return _fondo; }
    }

    public Texture2D foto
    {
        get { return _foto; }
    }

    public Texture2D rareza
    {
        get { return _rareza; }
    }

    public Texture2D escudo
    {
        get { return _escudo; }
    }

    public Texture2D N_Sup
    {
        get { return _n_sup; }
    }

    public Texture2D N_Inf
    {
        get { return _n_inf; }
    }

    public Texture2D N_Der
    {
        get { return _n_der; }
    }

    public Texture2D N_Izq
    {
        get { return _n_izq; }
    }

    /// <summary>
    /// Both Awake and Start turn _Debug off, so a value ticked in the Inspector is lost. It only
    /// takes effect if it is set again after Start.
    /// </summary>
    void Awake()
    {
        RecargarMaterial();
        _Debug = false;

    }

    void Start()
    {
        _Debug = false;
        //en caso de que no se haya llamado al awake, buscamos la nformacion del material a cambiar
        RecargarMaterial();

    }

    /// <summary>
    /// Logs the shader name of the cached material. It throws if no material has been loaded or
    /// assigned yet.
    /// </summary>
    public void nombre_del_shader()
    {
        Debug.Log(_material_a_cambiar.shader.name.ToString());
    }

    public void CambiarFondo(Texture2D img)
    {
        //en caso de que no se haya llamado al awake, buscamos la nformacion del material a cambiar
        RecargarMaterial();

        // Stored before the checks below, so the getter changes even if the write is skipped.
        _fondo = img;

        if (_Debug)
        {
            Debug.Log("Se procede a cambiar la imagen del fondo");
        }

        // activeSelf checks only this object's own flag, not its parents. An inactive object gets
        // a warning and no write.
        if (gameObject.activeSelf)
        {
             //shader adecuado
            if (_material_a_cambiar.shader.name == "Shaders talrefen/Mobile/Multicapa")
            {
                if (_Debug)
                {
                    Debug.Log("El shader coincide, se puede cambiar la imagen de fondo");
                }

                // When the shader name differs, the write is skipped without any message, so a
                // card using another shader keeps its old layers.
                _material_a_cambiar.SetTexture("_Fondo", img);
            }
        }
        else
        {
            Debug.LogWarning("El objeto no esta activo, no se puede acceder al material");
        }
    }

    public void CambiarFoto(Texture2D img)
    {
        //en caso de que no se haya llamado al awake, buscamos la nformacion del material a cambiar
        RecargarMaterial();

        // Same order as CambiarFondo: reload, remember, then write only for an active object with
        // the matching shader.
        _foto = img;

        if (gameObject.activeSelf)
        {
            //shader adecuado
            if (_material_a_cambiar.shader.name == "Shaders talrefen/Mobile/Multicapa")
            {
                _material_a_cambiar.SetTexture("_Foto", img);
            }
        }
        else
        {
            Debug.LogWarning("El objeto no esta activo, no se puede acceder al material");
        }
    }

    public void CambiarRareza(Texture2D img)
    {
        //en caso de que no se haya llamado al awake, buscamos la nformacion del material a cambiar
        RecargarMaterial();

        _rareza = img;

        if (gameObject.activeSelf)
        {
            //shader adecuado
            if (_material_a_cambiar.shader.name == "Shaders talrefen/Mobile/Multicapa")
            {
                _material_a_cambiar.SetTexture("_Rareza", img);
            }
        }
        else
        {
            Debug.LogWarning("El objeto no esta activo, no se puede acceder al material");
        }
    }

    public void CambiarEscudo(Texture2D img)
    {
        //en caso de que no se haya llamado al awake, buscamos la nformacion del material a cambiar
        RecargarMaterial();

        _escudo = img;

        if (_Debug)
        {
            Debug.Log("Se procede a cambiar la imagen del escudo");
        }

        if (this.gameObject.activeSelf)
        {
            //shader adecuado
            if (_material_a_cambiar.shader.name == "Shaders talrefen/Mobile/Multicapa")
            {
                if (_Debug)
                {
                    Debug.Log("El shader coincide, se puede cambiar la imagen del escudo");
                }

                _material_a_cambiar.SetTexture("_Sield", img);
            }
        }
        else
        {
            Debug.LogWarning("El objeto no esta activo, no se puede acceder al material");
        }
    }

    public void CambiarNSuperior(Texture2D img)
    {
        //en caso de que no se haya llamado al awake, buscamos la nformacion del material a cambiar
        RecargarMaterial();

        _n_sup = img;

        if (_Debug)
        {
            Debug.Log("Se procede a cambiar la imagen del numero superior");
        }

        if (this.gameObject.activeSelf)
        {
            //shader adecuado
            if (_material_a_cambiar.shader.name == "Shaders talrefen/Mobile/Multicapa")
            {
                if (_Debug)
                {
                    Debug.Log("El shader coincide, se puede cambiar la imagen del numero superior");
                }

                _material_a_cambiar.SetTexture("_NSup", img);
            }
        }
        else
        {
            Debug.LogWarning("El objeto no esta activo, no se puede acceder al material");
        }
    }

    public void CambiarNInferior(Texture2D img)
    {
        //en caso de que no se haya llamado al awake, buscamos la nformacion del material a cambiar
        RecargarMaterial();

        _n_inf = img;

        if (_Debug)
        {
            Debug.Log("Se procede a cambiar la imagen del numero inferior");
        }


        if (this.gameObject.activeSelf)
        {
            //shader adecuado
            if (_material_a_cambiar.shader.name == "Shaders talrefen/Mobile/Multicapa")
            {
                if (_Debug)
                {
                    Debug.Log("El shader coincide, se puede cambiar la imagen del numero inferior");
                }

                _material_a_cambiar.SetTexture("_NInf", img);
            }
        }
        else
        {
            Debug.LogWarning("El objeto no esta activo, no se puede acceder al material");
        }
    }

    public void CambiarNDerecha(Texture2D img)
    {
        //en caso de que no se haya llamado al awake, buscamos la nformacion del material a cambiar
        RecargarMaterial();

        _n_der = img;

        if (_Debug)
        {
            Debug.Log("Se procede a cambiar la imagen del numero de la derecha");
        }

        if (this.gameObject.activeSelf)
        {
            //shader adecuado
            if (_material_a_cambiar.shader.name == "Shaders talrefen/Mobile/Multicapa")
            {
                if (_Debug)
                {
                    Debug.Log("El shader coincide, se puede cambiar la imagen del numero de la derecha");
                }

                _material_a_cambiar.SetTexture("_NDer", img);
            }
        }
        else
        {
            Debug.LogWarning("El objeto no esta activo, no se puede acceder al material");
        }
    }

    public void CambiarNIzquierda(Texture2D img)
    {
        //en caso de que no se haya llamado al awake, buscamos la nformacion del material a cambiar
        RecargarMaterial();

        _n_izq = img;

        if (_Debug)
        {
            Debug.Log("Se procede a cambiar la imagen del numero de la izquierda");
        }

        if (this.gameObject.activeSelf)
        {
            //shader adecuado
            if (_material_a_cambiar.shader.name == "Shaders talrefen/Mobile/Multicapa")
            {
                if (_Debug)
                {
                    Debug.Log("El shader coincide, se puede cambiar la imagen del numero de la izquierda");
                }

                _material_a_cambiar.SetTexture("_NIzq", img);
            }
        }
        else
        {
            Debug.LogWarning("El objeto no esta activo, no se puede acceder al material");
        }
    }

    /// <summary>
    /// Only stores the index. The material it selects is loaded at the next Cambiar call.
    /// </summary>
    public void CambiarIndice(int i)
    {
        _m_indice = i;
    }

    /// <summary>
    /// The material set here is what nombre_del_shader reports, but every Cambiar method replaces
    /// it with the Renderer's material before writing.
    /// </summary>
    public void AsignarMaterial(Material _mat)
    {
        _material_a_cambiar = _mat;
    }

    private void RecargarMaterial()
    {
        // Renderer.materials gives this renderer its own material instances, so texture changes
        // affect only this card. It throws if there is no Renderer or if the index is out of
        // range.
        _material_a_cambiar = this.gameObject.GetComponent<Renderer>().materials[_m_indice];
    }
}
