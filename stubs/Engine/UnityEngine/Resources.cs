// Stand-in for UnityEngine's Resources: files under <BaseDirectory>/Resources load as TextAsset; missing art and prefabs are blank placeholders.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

        public static Object Load(string path)
        {
            return Load(path, typeof(Object));
        }

        public static T Load<T>(string path) where T : Object
        {
            return Load(path, typeof(T)) as T;
        }

        public static Object Load(string path, Type type)
        {
            string key = type.FullName + ":" + path;
            Object found;
            if (cache.TryGetValue(key, out found) && found)
            {
                return found;
            }
            string dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path) ?? "");
            string name = Path.GetFileName(path);
            if (Directory.Exists(dir))
            {
                // a folder of data files that is there: its missing entries are missing, as in Unity
                string[] files = Directory.GetFiles(dir, name + ".*");
                // Only the first file matching the name, with any extension, is read, and only as
                // a TextAsset. Asking for a type that a TextAsset can't be assigned to gives null,
                // where Unity would load that kind of asset.
                found = files.Length > 0 && type.IsAssignableFrom(typeof(TextAsset)) ? new TextAsset(File.ReadAllBytes(files[0])) : null;
            }
            else
            {
                found = Blank(type, name);
            }
            if (found != null)
            {
                found.name = name;
                cache[key] = found;
            }
            return found;
        }

        static Object Blank(Type type, string name)
        {
            if (type == typeof(Object) || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                GameObject go = new GameObject(name, true);
                go.isPlaceholder = true;
                return type == typeof(Object) || type == typeof(GameObject) ? (Object)go : go.GetComponent(type);
            }
            return (Object)Activator.CreateInstance(type, true);
        }

        internal static void ResetAll()
        {
            cache.Clear();
        }
    }
}
