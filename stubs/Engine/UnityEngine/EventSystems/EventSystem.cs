// Stand-in for UnityEngine.EventSystems' EventSystem: the selected object; nothing is drawn, so a UI raycast hits nothing.
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public class EventSystem : UIBehaviour
    {
        private static EventSystem s_current;

        // Every Unity UI scene has an EventSystem; one is made when the scene has none.
        public static EventSystem current
        {
            get
            {
                if (s_current == null)
                {
                    s_current = new GameObject("EventSystem").AddComponent<EventSystem>();
                }
                return s_current;
            }
            set { s_current = value; }
        }

        public GameObject currentSelectedGameObject { get; private set; }

        public void SetSelectedGameObject(GameObject selected)
        {
            currentSelectedGameObject = selected;
        }

        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            raycastResults.Clear();
        }

        private void OnEnable()
        {
            s_current = this;
        }
    }
}
