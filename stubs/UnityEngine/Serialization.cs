// Stand-in for the Unity engine's JsonUtility and Resources.
// Not Unity: serializes public and [SerializeField] fields by reflection; Resources.Load reads
// Resources/<path>.json next to the program, whose "type" names the asset type (see README, stubs/).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json.Nodes;

namespace UnityEngine
{
    public static class JsonUtility
    {
        public static string ToJson(object obj) { return Write(obj, obj.GetType()).ToJsonString(); }

        public static T FromJson<T>(string json)
        {
            var node = JsonNode.Parse(json);
            return node is JsonObject ? (T)Read(node, typeof(T), null) : default(T);
        }

        internal static void FromJsonOverwrite(JsonObject json, object target) { Fill(json, target); }

        static IEnumerable<FieldInfo> Fields(Type type)
        {
            var list = new List<FieldInfo>();
            // Unlike Unity, this stub does not skip public fields marked [NonSerialized], and it
            // does not require nested classes to be [Serializable].
            for (Type t = type; t != null && t != typeof(object) && t != typeof(Object) && t != typeof(ScriptableObject); t = t.BaseType)
                list.InsertRange(0, t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(f => (f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsInitOnly));
            return list;
        }

        static JsonNode Write(object value, Type type)
        {
            // References to engine objects are written as null here. Unity writes them as instance
            // IDs instead.
            if (value == null || value is Object) return null;
            if (value is string || value is bool || type.IsPrimitive) return JsonValue.Create(value);
            if (type.IsEnum) return JsonValue.Create(Convert.ToInt32(value));
            if (value is IList list)
            {
                var array = new JsonArray();
                foreach (var item in list) array.Add(Write(item, item?.GetType() ?? typeof(object)));
                return array;
            }
            var obj = new JsonObject();
            foreach (var f in Fields(type)) obj[f.Name] = Write(f.GetValue(value), f.FieldType);
            return obj;
        }

        static object Read(JsonNode node, Type type, object existing)
        {
            if (node == null) return typeof(Object).IsAssignableFrom(type) || !type.IsValueType ? existing : Activator.CreateInstance(type);
            if (type == typeof(string)) return node.GetValue<string>();
            if (type.IsEnum) return Enum.ToObject(type, node.GetValue<int>());
            if (type == typeof(bool)) return node.GetValue<bool>();
            if (type.IsPrimitive) return Convert.ChangeType(node.GetValue<double>(), type);
            if (typeof(Object).IsAssignableFrom(type)) return existing;
            if (type.IsArray)
            {
                var items = node.AsArray();
                var array = Array.CreateInstance(type.GetElementType(), items.Count);
                for (int i = 0; i < items.Count; i++) array.SetValue(Read(items[i], type.GetElementType(), null), i);
                return array;
            }
            if (typeof(IList).IsAssignableFrom(type) && type.IsGenericType)
            {
                var list = (IList)Activator.CreateInstance(type);
                foreach (var item in node.AsArray()) list.Add(Read(item, type.GetGenericArguments()[0], null));
                return list;
            }
            object target = existing ?? Activator.CreateInstance(type, true);
            Fill(node.AsObject(), target);
            return target;
        }

        static void Fill(JsonObject json, object target)
        {
            foreach (var f in Fields(target.GetType()))
                if (json.TryGetPropertyValue(f.Name, out var node))
                    f.SetValue(target, Read(node, f.FieldType, f.GetValue(target)));
        }
    }

    public static class Resources
    {
        internal static string ReadText(string path)
        {
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".json");
            return File.Exists(file) ? File.ReadAllText(file) : null;
        }

        public static Object Load(string path) { return Load(path, typeof(Object)); }

        public static Object Load(string path, Type systemTypeInstance)
        {
            string text = ReadText(path);
            if (text == null) return null;
            var json = JsonNode.Parse(text).AsObject();
            string typeName = (string)json["type"];
            Type type = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(typeName)).FirstOrDefault(t => t != null);
            if (type == null || !systemTypeInstance.IsAssignableFrom(type)) return null;
            var asset = typeof(ScriptableObject).IsAssignableFrom(type) ? ScriptableObject.CreateInstance(type) : (Object)Activator.CreateInstance(type, true);
            asset.name = Path.GetFileName(path);
            JsonUtility.FromJsonOverwrite(json, asset);
            return asset;
        }
    }
}
