// Stand-in for UnityEngine's Behaviour: a component that can be enabled and disabled.
namespace UnityEngine
{
    public class Behaviour : Component
    {
        internal bool enabledFlag = true;

        public bool enabled
        {
            get { return enabledFlag; }
            set
            {
                if (enabledFlag == value)
                {
                    return;
                }
                enabledFlag = value;
                Engine.RefreshComponent(this);
            }
        }

        public bool isActiveAndEnabled
        {
            get { return enabledFlag && attachedGameObject.activeInHierarchy; }
        }
    }
}
