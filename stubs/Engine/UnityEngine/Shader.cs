// Stand-in for UnityEngine's Shader: a named shader asset.
namespace UnityEngine
{
    public class Shader : Object
    {
    }
}
