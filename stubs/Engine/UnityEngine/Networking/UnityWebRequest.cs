// Stand-in for UnityEngine.Networking's UnityWebRequest: the game only imports the namespace, so it is empty.
namespace UnityEngine.Networking
{
    public class UnityWebRequest
    {
    }
}
