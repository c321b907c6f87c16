// Stand-in for UnityEngine's SystemLanguage: the device languages the game names.
namespace UnityEngine
{
    public enum SystemLanguage
    {
        English = 10,
        Spanish = 34
    }
}
