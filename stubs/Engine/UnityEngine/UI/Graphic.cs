// Stand-in for UnityEngine.UI's Graphic: a UI element's colour, material and raycast flag (nothing is drawn).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Graphic : UIBehaviour
    {
        public Color color { get; set; } = Color.white;
        public bool raycastTarget { get; set; } = true;
        private Material m_Material;
        private static Material s_DefaultMaterial;

        // As in Unity, a graphic without a material of its own reads the shared default one.
        public Material material
        {
            get { return m_Material ?? (s_DefaultMaterial ?? (s_DefaultMaterial = new Material())); }
            set { m_Material = value; }
        }

        // Fades are not drawn; the target alpha is kept.
        public float crossFadeAlpha { get; private set; } = 1f;

        public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale)
        {
            crossFadeAlpha = alpha;
        }
    }
}
