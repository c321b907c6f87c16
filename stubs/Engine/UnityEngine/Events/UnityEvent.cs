// Stand-in for UnityEngine.Events' UnityEvent: a list of listeners that Invoke really calls, in order.
using System.Collections.Generic;

namespace UnityEngine.Events
{
    [System.Serializable]
    public class UnityEvent
    {
        private readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) { listeners.Add(call); }

        public void Invoke()
        {
            foreach (UnityAction call in listeners.ToArray())
            {
                call();
            }
        }
    }
}
