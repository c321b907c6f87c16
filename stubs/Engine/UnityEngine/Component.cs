// Stand-in for UnityEngine's Component: a part of a GameObject; forwards lookups to it.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject attachedGameObject;
        // lifecycle state kept by Engine
        internal bool awoken;
        internal bool enableCalled;
        internal bool started;
        internal bool blanksFilled;
        internal List<GameObject> ownedBlanks;

        public GameObject gameObject
        {
            get { return attachedGameObject; }
        }

        public Transform transform
        {
            get { return attachedGameObject.transform; }
        }

        public override string name
        {
            get { return attachedGameObject.name; }
            set { attachedGameObject.name = value; }
        }

        public T GetComponent<T>()
        {
            return (T)(object)attachedGameObject.GetComponent(typeof(T), false);
        }

        public Component GetComponent(Type type)
        {
            return attachedGameObject.GetComponent(type, false);
        }

        public T GetComponentInChildren<T>()
        {
            return attachedGameObject.GetComponentInChildren<T>(false);
        }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            return attachedGameObject.GetComponentInChildren<T>(includeInactive);
        }

        public Component GetComponentInChildren(Type type)
        {
            return attachedGameObject.GetComponentInChildren(type, false);
        }

        public T[] GetComponentsInChildren<T>()
        {
            return attachedGameObject.GetComponentsInChildren<T>(false);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            return attachedGameObject.GetComponentsInChildren<T>(includeInactive);
        }

        public T GetComponentInParent<T>()
        {
            return attachedGameObject.GetComponentInParent<T>();
        }
    }
}
