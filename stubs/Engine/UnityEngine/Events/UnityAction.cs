// Stand-in for UnityEngine.Events' UnityAction delegates (none and two arguments).
namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
}
