// Stand-in for UnityEngine's Renderer: holds its materials (nothing is drawn). A blank renderer has one blank material.
namespace UnityEngine
{
    public class Renderer : Component
    {
        private Material[] shared = { new Material() };
        private bool instanced;

        public Material[] sharedMaterials
        {
            get { return (Material[])shared.Clone(); }
            set
            {
                shared = (Material[])value.Clone();
                instanced = false;
            }
        }

        public Material sharedMaterial
        {
            get { return shared.Length > 0 ? shared[0] : null; }
            set
            {
                if (shared.Length == 0)
                {
                    shared = new Material[1];
                }
                shared[0] = value;
                instanced = false;
            }
        }

        // As in Unity, the first read gives this renderer its own copies of the shared materials.
        public Material[] materials
        {
            get
            {
                if (!instanced)
                {
                    for (int i = 0; i < shared.Length; i++)
                    {
                        if (shared[i] != null)
                        {
                            shared[i] = new Material(shared[i]) { name = shared[i].name + " (Instance)" };
                        }
                    }
                    instanced = true;
                }
                return (Material[])shared.Clone();
            }
            set
            {
                shared = (Material[])value.Clone();
                instanced = true;
            }
        }
    }
}
