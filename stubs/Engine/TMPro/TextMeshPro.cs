// Stand-in for TextMeshPro's TextMeshPro: a TMP_Text placed in the world.
namespace TMPro
{
    public class TextMeshPro : TMP_Text
    {
    }
}
