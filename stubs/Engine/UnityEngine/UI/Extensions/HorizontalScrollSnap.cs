// Stand-in for UnityEngine.UI.Extensions' HorizontalScrollSnap: pages are the children of its own object; keeps the current page.
namespace UnityEngine.UI.Extensions
{
    public class HorizontalScrollSnap : MonoBehaviour
    {
        public int CurrentPage { get; private set; }

        public void ChangePage(int page)
        {
            if (page >= 0 && page < transform.childCount)
            {
                CurrentPage = page;
            }
        }

        public void RemoveChild(int index, out GameObject childRemoved)
        {
            childRemoved = null;
            if (index < 0 || index >= transform.childCount)
            {
                return;
            }
            childRemoved = transform.GetChild(index).gameObject;
            childRemoved.transform.SetParent(null);
            if (CurrentPage > transform.childCount - 1)
            {
                CurrentPage = transform.childCount > 0 ? transform.childCount - 1 : 0;
            }
        }
    }
}
