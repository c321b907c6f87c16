// Stand-in for UnityEngine's MeshRenderer: a Renderer of a mesh.
namespace UnityEngine
{
    public class MeshRenderer : Renderer
    {
    }
}
