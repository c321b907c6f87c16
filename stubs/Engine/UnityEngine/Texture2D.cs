// Stand-in for UnityEngine's Texture2D: a 2D image asset with a size (no pixels are kept).
namespace UnityEngine
{
    public class Texture2D : Texture
    {
        public Texture2D()
        {
        }

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }
    }
}
