// Stand-in for TextMeshPro's TextMeshProUGUI: a TMP_Text on a canvas.
namespace TMPro
{
    public class TextMeshProUGUI : TMP_Text
    {
    }
}
