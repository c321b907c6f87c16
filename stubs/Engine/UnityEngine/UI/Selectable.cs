// Stand-in for UnityEngine.UI's Selectable: interactable flag and the target image of a control.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Selectable : UIBehaviour
    {
        private Image targetImage;

        public bool interactable { get; set; } = true;

        // As made by Unity's UI menu, a control's target image sits on its own object.
        public Image image
        {
            get
            {
                if (targetImage == null)
                {
                    targetImage = GetComponent<Image>() ?? gameObject.AddComponent<Image>();
                }
                return targetImage;
            }
            set { targetImage = value; }
        }
    }
}
