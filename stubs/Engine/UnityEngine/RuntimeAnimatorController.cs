// Stand-in for UnityEngine's RuntimeAnimatorController: an animator state machine asset (no states run).
namespace UnityEngine
{
    public class RuntimeAnimatorController : Object
    {
    }
}
