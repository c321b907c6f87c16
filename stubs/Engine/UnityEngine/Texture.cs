// Stand-in for UnityEngine's Texture: an image asset with a size (no pixels are kept).
namespace UnityEngine
{
    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }
}
