// Stand-in for TextMeshPro's TMP_Text: holds its text and colour (nothing is drawn).
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    public class TMP_Text : MaskableGraphic
    {
        public string text { get; set; } = "";

        public void SetText(string sourceText)
        {
            text = sourceText;
        }
    }
}
