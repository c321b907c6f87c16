// Stand-in for UnityEngine's JsonUtility: ToJson writes an object's public fields.
using System.Collections.Generic;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    public static class JsonUtility
    {
        public static string ToJson(object obj)
        {
            Dictionary<string, object> fields = new Dictionary<string, object>();
            // Only public instance fields are written here, whereas Unity also writes private
            // fields marked SerializeField.
            foreach (FieldInfo f in obj.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                fields[f.Name] = f.GetValue(obj);
            }
            return JsonSerializer.Serialize(fields);
        }
    }
}
