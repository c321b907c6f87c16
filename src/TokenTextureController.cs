/*
 * Paints a 3D token through its renderer's materials, picking each material by a name substring.
 * CarasToken gets the player face, BGToken a background chosen by team and rarity, and NumeroTop,
 * NumeroBottom, NumeroLeft and NumeroRight get value textures from Resources. asignaTextura must
 * run first, since it stores the CardData that the background lookup reads. Most methods work
 * through the shared CurrentMaterial field: a loop points it at a matching material, then
 * SetTexture or a tween acts on it. Renderer.materials hands back per-renderer material instances,
 * so texture and color changes affect only this token.
 */
using UnityEngine;
using DG.Tweening;

public class TokenTextureController : MonoBehaviour {

    int rar;
    CardData _cd;

    public int Rareza
    {
        get
        {
            return rar;
        }
    }
    private const int CANAL_FONDO_CARA = 2;
    int materialIndice;
    Material CurrentMaterial;
    Material materialFondoCara;
    Material materialFondoCaraShiny;

    /// <summary>
    /// Order matters: _cd is set before SetFondoCara because GetFondo reads it. The background
    /// follows the card's own team and rarity; a top value of 666 selects the default face instead
    /// of the player's.
    /// </summary>
    public void asignaTextura(CardData cd, int top, int bottom,int left, int right, int rareza, bool shiny)
    {
        _cd = cd;
        this.SetFondoCara(shiny, rareza);
        this.SetValues(top, bottom, left, right);
        foreach (Material x in GetComponent<Renderer>().materials) {
            if (x.name.Contains("CarasToken")) {
                CurrentMaterial = x;
                if(top == 666)
                {
                    CurrentMaterial.SetTexture("_MainTex", RemoteImageRepository.instance.defaultFace.texture);
                }
                else
                {
                    CurrentMaterial.SetTexture("_MainTex", FaceLoader.instance.GetPlayerfaceTexture(cd).texture);
                }
            }
        }
    }

    /// <summary>
    /// Clears the texture of every number material, leaving the four sides blank.
    /// </summary>
    public void HideTextureNumbers()
    {
        foreach (Material x in GetComponent<Renderer>().materials)
        {
            Color newcolor;
            ColorUtility.TryParseHtmlString("#00BCFF", out newcolor);
            if (x.name.Contains("NumeroBottom")){
                CurrentMaterial = x;
                CurrentMaterial.SetTexture("_MainTex", null);
            }
        }

        foreach (Material x in GetComponent<Renderer>().materials)
        {
            if (x.name.Contains("NumeroLeft"))
            {
                CurrentMaterial = x;
                CurrentMaterial.SetTexture("_MainTex", null);
            }
        }

        foreach (Material x in GetComponent<Renderer>().materials)
        {
            if (x.name.Contains("NumeroRight"))
            {
                CurrentMaterial = x;
                CurrentMaterial.SetTexture("_MainTex", null);
            }
        }

        foreach (Material x in GetComponent<Renderer>().materials)
        {
            if (x.name.Contains("NumeroTop"))
            {
                CurrentMaterial = x;
                CurrentMaterial.SetTexture("_MainTex", null);
            }
        }
    }

    /// <summary>
    /// Tweens each number material's color to bonusColor over one second with DOTween and returns
    /// the same color; the tweens keep running after the call returns.
    /// </summary>
    public Color SetBonusColor(Color bonusColor)
    {
        foreach (Material x in GetComponent<Renderer>().materials)
        {
            Color newcolor;
            ColorUtility.TryParseHtmlString("#82f47d", out newcolor);
            if (x.name.Contains("NumeroBottom"))
            {
                CurrentMaterial = x;
                CurrentMaterial.DOColor(bonusColor, 1);
            }
        }

        foreach (Material x in GetComponent<Renderer>().materials)
        {
            if (x.name.Contains("NumeroLeft"))
            {
                CurrentMaterial = x;
                CurrentMaterial.DOColor(bonusColor, 1);
            }
        }

        foreach (Material x in GetComponent<Renderer>().materials)
        {
            if (x.name.Contains("NumeroRight"))
            {
                CurrentMaterial = x;
                CurrentMaterial.DOColor(bonusColor, 1);
            }
        }

        foreach (Material x in GetComponent<Renderer>().materials)
        {
            if (x.name.Contains("NumeroTop"))
            {
                CurrentMaterial = x;
                CurrentMaterial.DOColor(bonusColor, 1);
            }
        }
        return bonusColor;
    }

    /// <summary>
    /// Each pass points CurrentMaterial at one side's material before SetTexture, so each value
    /// lands on its own side. Example: top 7 loads Cards_Mini/7_div onto the NumeroTop material.
    /// </summary>
    public void SetValues(int top, int bottom, int left, int right, bool bonus = false)
    {
        foreach (Material x in GetComponent<Renderer>().materials)
        {
            Color newcolor;
            ColorUtility.TryParseHtmlString("#00BCFF", out newcolor);
            if (x.name.Contains("NumeroBottom"))
            {
                CurrentMaterial = x;
                SetTexture("_MainTex", bottom);
            }
        }

        foreach (Material x in GetComponent<Renderer>().materials)
        {
            if (x.name.Contains("NumeroLeft"))
            {
                CurrentMaterial = x;
                SetTexture("_MainTex", left);
            }
        }

        foreach (Material x in GetComponent<Renderer>().materials)
        {
            if (x.name.Contains("NumeroRight"))
            {
                CurrentMaterial = x;
                SetTexture("_MainTex", right);
            }
        }

        foreach (Material x in GetComponent<Renderer>().materials)
        {
            if (x.name.Contains("NumeroTop"))
            {
                CurrentMaterial = x;
                SetTexture("_MainTex", top);
            }
        }
    }

    /// <summary>
    /// Maps a value to a Cards_Mini texture name: below 10 uses the number itself, 10 uses A, 11
    /// uses A+, 666 its own number; any other value leaves the current texture unchanged. The
    /// result goes to _MainTex of CurrentMaterial, which the caller must set first.
    /// </summary>
    public void SetTexture(string texture, int value)
    {
        if (value < 10)
        {
            CurrentMaterial.SetTexture ("_MainTex", Resources.Load<Texture2D>("Cards_Mini/" + value + "_div"));
        }
        else if(value == 10)
        {
            CurrentMaterial.SetTexture ("_MainTex", Resources.Load<Texture2D>("Cards_Mini/" + "A" + "_div" ));
        }
        else if(value == 11)
        {
            CurrentMaterial.SetTexture ("_MainTex", Resources.Load<Texture2D>("Cards_Mini/" + "A+" + "_div" ));
        }
        else if(value == 666)
        {
            CurrentMaterial.SetTexture ("_MainTex", Resources.Load<Texture2D>("Cards_Mini/" + value + "_div"));
        }
    }

    public void SetColorBorder(int teamID)
    {

    }

    /// <summary>
    /// Makes the material at this index current; the index must be within the renderer's material
    /// count.
    /// </summary>
    Material MaterialReload(int IDMaterial)
    {
        CurrentMaterial = GetComponent<Renderer> ().materials [IDMaterial];
        return CurrentMaterial;
    }

    /// <summary>
    /// Makes the last material whose name contains the text current; with no match CurrentMaterial
    /// keeps its old value.
    /// </summary>
    void MaterialReload(string nameMaterial)
    {
        foreach (Material x in GetComponent<Renderer>().materials)
        {
            if (x.name.Contains (nameMaterial)) {
                CurrentMaterial =  x;
            }
        }
    }

    /// <summary>
    /// The materials getter returns a copy of the array, so the slot is replaced in that copy and
    /// the whole array is assigned back.
    /// </summary>
    void SetMaterial(int idMaterial, Material newMaterial)
    {
        Material[] newMaterials = GetComponent<Renderer> ().materials;
        newMaterials [idMaterial] = newMaterial;
        GetComponent<Renderer>().materials = newMaterials;
    }

    /// <summary>
    /// Index of the first material whose name contains the text, or -1 when none does.
    /// </summary>
    int GetMaterialIndex(string nameMaterial)
    {
        Material[] materials = GetComponent<Renderer> ().materials;
        for(int i = 0; i < materials.Length; ++i)
        {
            if(materials[i].name.Contains(nameMaterial))
            {
                return i;
            }
        }
        return -1;
    }

    /// <summary>
    /// Puts the team and rarity background on the BGToken material; GetFondo reads _cd, so
    /// asignaTextura's card must already be stored.
    /// </summary>
    void SetFondoCara(bool shiny, int rar)
    {
        foreach (Material x in GetComponent<Renderer>().materials)
        {
            if (x.name.Contains("BGToken"))
            {
                CurrentMaterial = x;
                CurrentMaterial.SetTexture("_MainTex", GetFondo());
            }
        }
    }

    /// <summary>
    /// Clears background and face, leaving the number materials untouched.
    /// </summary>
    public void HideFace()
    {
        foreach (Material x in GetComponent<Renderer>().materials)
        {
            if (x.name.Contains("BGToken"))
            {
                CurrentMaterial = x;
                CurrentMaterial.SetTexture ("_MainTex", null);
            }
        }

        foreach (Material x in GetComponent<Renderer>().materials)
        {
            if (x.name.Contains("CarasToken"))
            {
                CurrentMaterial = x;
                CurrentMaterial.SetTexture("_MainTex", null);
            }
        }
    }

    /// <summary>
    /// Team picks the file name and rarity the folder; any other rarity uses SuperLegendary and any
    /// other team uses nubis. Example: IMPERIUM and EPIC load TokenBG/Epic/imperium. Resources.Load
    /// returns null when the file is missing.
    /// </summary>
    private Texture2D GetFondo()
    {
        switch (_cd.Team) {
            case Constants.Team.CATAYS:
                switch (_cd.Rarity) {
                    case Constants.RarityCard.COMMON:
                        return Resources.Load<Texture2D>("TokenBG/Common/catays");
                    case Constants.RarityCard.RARE:
                        return Resources.Load<Texture2D>("TokenBG/Rare/catays");
                    case Constants.RarityCard.EPIC:
                        return Resources.Load<Texture2D>("TokenBG/Epic/catays");
                    case Constants.RarityCard.LEGENDARY:
                        return Resources.Load<Texture2D>("TokenBG/Legendary/catays");
                    default:
                        return Resources.Load<Texture2D>("TokenBG/SuperLegendary/catays");
                }
            case Constants.Team.IMPERIUM:
                switch (_cd.Rarity) {
                    case Constants.RarityCard.COMMON:
                        return Resources.Load<Texture2D>("TokenBG/Common/imperium");
                    case Constants.RarityCard.RARE:
                        return Resources.Load<Texture2D>("TokenBG/Rare/imperium");
                    case Constants.RarityCard.EPIC:
                        return Resources.Load<Texture2D>("TokenBG/Epic/imperium");
                    case Constants.RarityCard.LEGENDARY:
                        return Resources.Load<Texture2D>("TokenBG/Legendary/imperium");
                    default:
                        return Resources.Load<Texture2D>("TokenBG/SuperLegendary/imperium");
                }
            case Constants.Team.NORTENS:
                switch (_cd.Rarity) {
                    case Constants.RarityCard.COMMON:
                        return Resources.Load<Texture2D>("TokenBG/Common/nortens");
                    case Constants.RarityCard.RARE:
                        return Resources.Load<Texture2D>("TokenBG/Rare/nortens");
                    case Constants.RarityCard.EPIC:
                        return Resources.Load<Texture2D>("TokenBG/Epic/nortens");
                    case Constants.RarityCard.LEGENDARY:
                        return Resources.Load<Texture2D>("TokenBG/Legendary/nortens");
                    default:
                        return Resources.Load<Texture2D>("TokenBG/SuperLegendary/nortens");
                }
            default:
                switch (_cd.Rarity) {
                    case Constants.RarityCard.COMMON:
                        return Resources.Load<Texture2D>("TokenBG/Common/nubis");
                    case Constants.RarityCard.RARE:
                        return Resources.Load<Texture2D>("TokenBG/Rare/nubis");
                    case Constants.RarityCard.EPIC:
                        return Resources.Load<Texture2D>("TokenBG/Epic/nubis");
                    case Constants.RarityCard.LEGENDARY:
                        return Resources.Load<Texture2D>("TokenBG/Legendary/nubis");
                    default:
                        return Resources.Load<Texture2D>("TokenBG/SuperLegendary/nubis");
                }
        }
    }
}
