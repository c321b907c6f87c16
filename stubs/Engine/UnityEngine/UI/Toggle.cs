// Stand-in for UnityEngine.UI's Toggle: holds isOn.
namespace UnityEngine.UI
{
    public class Toggle : Selectable
    {
        public bool isOn { get; set; }
    }
}
