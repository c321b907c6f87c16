// Stand-in for UnityEngine's SpriteRenderer: a Renderer holding a sprite and a tint.
namespace UnityEngine
{
    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
    }
}
