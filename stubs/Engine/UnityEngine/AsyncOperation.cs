// Stand-in for UnityEngine's AsyncOperation: a scene load that completes at the end of a frame once activation is allowed.
namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        internal string sceneName;

        public bool allowSceneActivation = true;

        public bool isDone { get; internal set; }
    }
}
