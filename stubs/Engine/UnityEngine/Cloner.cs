// Stand-in for Unity's object cloning behind Object.Instantiate: deep copy of a GameObject tree, references inside it remapped.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class Cloner
    {
        static readonly Assembly engineAssembly = typeof(Cloner).Assembly;

        internal static Object Instantiate(Object original, Transform parent, bool worldPositionStays, bool hasPose, Vector3 position, Quaternion rotation)
        {
            if (Object.IsNull(original))
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            GameObject source = original as GameObject;
            if (source == null && original is Component)
            {
                source = ((Component)original).gameObject;
            }
            if (source == null)
            {
                Object copy = original.CloneShallow();
                copy.name = original.name + "(Clone)";
                return copy;
            }
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject root = CloneTree(source, parent, worldPositionStays, hasPose, position, rotation, map);
            root.name = source.name + "(Clone)";
            return map[original];
        }

        static GameObject CloneTree(GameObject source, Transform parent, bool worldPositionStays, bool hasPose, Vector3 position, Quaternion rotation, Dictionary<Object, Object> map)
        {
            List<Component> sources = new List<Component>();
            GameObject root = CopyObject(source, map, sources);
            Transform t = root.transform;
            if (parent != null)
            {
                t.parentTransform = parent;
                parent.children.Add(t);
                if (worldPositionStays && !hasPose)
                {
                    t.position = source.transform.position;
                    t.rotation = source.transform.rotation;
                }
            }
            if (hasPose)
            {
                t.position = position;
                t.rotation = rotation;
            }
            foreach (Component s in sources)
            {
                CopyFields(s, (Component)map[s], map);
            }
            foreach (Component s in sources)
            {
                Engine.Wake((Component)map[s]);
            }
            return root;
        }

        static GameObject CopyObject(GameObject source, Dictionary<Object, Object> map, List<Component> sources)
        {
            GameObject go = new GameObject(source.name, false);
            go.activeFlag = source.activeFlag;
            go.tag = source.tag;
            go.isPlaceholder = source.isPlaceholder;
            map[source] = go;
            map[source.transform] = go.transform;
            Transform st = source.transform;
            go.transform.localPosition = st.localPosition;
            go.transform.localRotation = st.localRotation;
            go.transform.localScale = st.localScale;
            sources.Add(st);
            foreach (Component c in source.components)
            {
                if (c is Transform || c.destroyed)
                {
                    continue;
                }
                Component copy = Engine.Attach(go, c.GetType());
                copy.blanksFilled = true;
                if (c is Behaviour)
                {
                    ((Behaviour)copy).enabledFlag = ((Behaviour)c).enabledFlag;
                }
                map[c] = copy;
                sources.Add(c);
            }
            foreach (Transform child in st.children)
            {
                GameObject childCopy = CopyObject(child.gameObject, map, sources);
                childCopy.transform.parentTransform = go.transform;
                go.transform.children.Add(childCopy.transform);
            }
            return go;
        }

        // engine types copy all their state; the game's types copy their serialized fields, as Unity does
        static void CopyFields(Component source, Component target, Dictionary<Object, Object> map)
        {
            for (Type t = source.GetType(); t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour) && t != typeof(Transform); t = t.BaseType)
            {
                bool engineType = t.Assembly == engineAssembly;
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!Copied(f, engineType))
                    {
                        continue;
                    }
                    f.SetValue(target, CopyValue(f.GetValue(source), map, source, target, 0));
                }
            }
        }

        static bool Copied(FieldInfo f, bool engineType)
        {
            Type ft = f.FieldType;
            if (f.IsInitOnly || f.IsNotSerialized || ft.IsInterface || typeof(Delegate).IsAssignableFrom(ft)
                || (ft.IsGenericType && ft.GetGenericTypeDefinition() != typeof(List<>) && !ft.IsValueType))
            {
                return false;
            }
            // Unity copies an auto-property marked [field: SerializeField]. Its backing field's
            // name contains '<', so here it is skipped.
            return engineType || (!f.Name.Contains("<") && (f.IsPublic || f.IsDefined(typeof(SerializeField), false)));
        }

        static object CopyValue(object value, Dictionary<Object, Object> map, Component source, Component target, int depth)
        {
            // Unity gives a null field of a serializable plain class a fresh instance in the copy.
            // Here null stays null.
            if (value == null)
            {
                return null;
            }
            Object o = value as Object;
            if (o != null)
            {
                Object mapped;
                if (map.TryGetValue(o, out mapped))
                {
                    return mapped;
                }
                GameObject blank = o is GameObject ? (GameObject)o : (o is Component ? ((Component)o).gameObject : null);
                if (blank != null && !blank.destroyed && blank.blankOwner == (object)source)
                {
                    // a blank made for this component's field: each clone gets its own
                    Dictionary<Object, Object> blankMap = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
                    GameObject copy = CloneTree(blank, null, false, false, Vector3.zero, Quaternion.identity, blankMap);
                    copy.blankOwner = target;
                    if (target.ownedBlanks == null)
                    {
                        target.ownedBlanks = new List<GameObject>();
                    }
                    target.ownedBlanks.Add(copy);
                    foreach (KeyValuePair<Object, Object> kv in blankMap)
                    {
                        map[kv.Key] = kv.Value;
                    }
                    return map[o];
                }
                return o;
            }
            Type t = value.GetType();
            if (t.IsValueType || value is string)
            {
                return value;
            }
            Array array = value as Array;
            if (array != null)
            {
                if (array.Rank != 1)
                {
                    // Unity does not serialize multidimensional arrays, so its copy leaves such a
                    // field at its default. Here the copy shares the source's array.
                    return value;
                }
                Array copy = Array.CreateInstance(t.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                {
                    copy.SetValue(CopyValue(array.GetValue(i), map, source, target, depth), i);
                }
                return copy;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList copy = (IList)Activator.CreateInstance(t);
                foreach (object item in (IList)value)
                {
                    copy.Add(CopyValue(item, map, source, target, depth));
                }
                return copy;
            }
            // Persistent listeners set in the Inspector, which Unity does copy, are lost too,
            // since a fresh empty instance is returned.
            if (t.Namespace == "UnityEngine.Events" && t.GetConstructor(Type.EmptyTypes) != null)
            {
                // listeners added at run time are not copied, as in Unity
                return Activator.CreateInstance(t);
            }
            // Unity serializes nested plain classes to a depth of 10 levels and copies only their
            // public or [SerializeField] fields. Here copying stops below depth 5, so deeper
            // objects are shared with the source, and every instance field is copied, private and
            // [NonSerialized] ones included.
            if (t.IsDefined(typeof(SerializableAttribute), false) && t.Assembly != engineAssembly && t.Assembly != typeof(object).Assembly && depth < 5)
            {
                object copy = RuntimeHelpers.GetUninitializedObject(t);
                for (Type bt = t; bt != null && bt != typeof(object); bt = bt.BaseType)
                {
                    foreach (FieldInfo f in bt.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        f.SetValue(copy, CopyValue(f.GetValue(value), map, source, target, depth + 1));
                    }
                }
                return copy;
            }
            return value;
        }
    }
}
