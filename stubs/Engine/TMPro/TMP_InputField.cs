// Stand-in for TextMeshPro's TMP_InputField: holds the typed text.
using UnityEngine.UI;

namespace TMPro
{
    public class TMP_InputField : Selectable
    {
        public string text { get; set; } = "";
    }
}
