// Stand-in for UnityEngine.UI's MaskableGraphic: a Graphic that a mask can clip.
namespace UnityEngine.UI
{
    public class MaskableGraphic : Graphic
    {
    }
}
