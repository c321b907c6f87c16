// Stand-in for UnityEngine.UI's Text: holds its text and font size.
namespace UnityEngine.UI
{
    public class Text : MaskableGraphic
    {
        public string text { get; set; } = "";
        public int fontSize { get; set; } = 14;
    }
}
