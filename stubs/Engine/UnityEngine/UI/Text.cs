// Stand-in for UnityEngine.UI's Text: holds its text.
namespace UnityEngine.UI
{
    public class Text : MaskableGraphic
    {
        public string text { get; set; } = "";
    }
}
