// Stand-in for UnityEngine.SceneManagement's Scene: a loaded scene's name and build index.
namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        readonly string sceneName;
        readonly int index;

        internal Scene(string name, int buildIndex)
        {
            sceneName = name;
            index = buildIndex;
        }

        public string name
        {
            get { return sceneName; }
        }

        public int buildIndex
        {
            get { return sceneName == null ? -1 : index; }
        }

        /// <summary>
        /// Valid means a non-null name here; Unity checks a scene handle.
        /// </summary>
        public bool IsValid()
        {
            return sceneName != null;
        }
    }
}
