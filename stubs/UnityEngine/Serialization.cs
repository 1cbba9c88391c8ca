// Stand-in for Unity's serializer: which fields are serialized (public or [SerializeField], of serializable
// types), filling null [Serializable] fields, Object.Instantiate's copy with remapped references, and
// JsonUtility over the same fields (handed on to System.Text.Json).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text.Json;
using System.Text.Json.Nodes;

#pragma warning disable SYSLIB0050 // TypeAttributes.Serializable and FieldAttributes.NotSerialized are what Unity reads too

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = false)]
    public abstract class PropertyAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = true)]
    public class HeaderAttribute : PropertyAttribute
    {
        public readonly string header;

        public HeaderAttribute(string header)
        {
            this.header = header;
        }
    }

    [AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = false)]
    public sealed class RangeAttribute : PropertyAttribute
    {
        public readonly float min;
        public readonly float max;

        public RangeAttribute(float min, float max)
        {
            this.min = min;
            this.max = max;
        }
    }

    public static class JsonUtility
    {
        public static string ToJson(object obj)
        {
            return obj == null ? string.Empty : Serialization.ToNode(obj, 0).ToJsonString();
        }

        public static T FromJson<T>(string json)
        {
            // Nothing here turns away types derived from Object, which Unity's FromJson does not
            // support (FromJsonOverwrite is meant for those).
            return (T)Serialization.FromNode(JsonNode.Parse(json), typeof(T), null, 0);
        }
    }

    internal static class Serialization
    {
        private const int MaxDepth = 10;
        private static readonly Dictionary<Type, List<FieldInfo>> FieldCache = new Dictionary<Type, List<FieldInfo>>();

        internal static object Create(Type type)
        {
            return type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes) != null
                ? Activator.CreateInstance(type, true)
                : RuntimeHelpers.GetUninitializedObject(type);
        }

        private static bool IsList(Type t) => t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);
        private static Type ElementType(Type t) => t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];

        private static bool IsSerializable(Type t, bool element = false)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if ((t.IsArray && t.GetArrayRank() == 1) || IsList(t)) return !element && IsSerializable(ElementType(t), true);
            if (t.IsAbstract || t.IsInterface || typeof(Delegate).IsAssignableFrom(t) || t.Assembly == typeof(object).Assembly) return false;
            return (t.Attributes & TypeAttributes.Serializable) != 0;
        }

        // [Serializable] classes with their fields (not Object refs, not strings or collections).
        private static bool IsPlainClass(Type t)
        {
            return t.IsClass && t != typeof(string) && !t.IsArray && !IsList(t) && !typeof(Object).IsAssignableFrom(t);
        }

        // Public or [SerializeField], not static/readonly/const/[NonSerialized], of a serializable type, up the class chain.
        internal static List<FieldInfo> Fields(Type type)
        {
            if (FieldCache.TryGetValue(type, out var fields)) return fields;
            fields = new List<FieldInfo>();
            for (var t = type; t != null && t != typeof(object) && t != typeof(ValueType) && t != typeof(Object) && t != typeof(Component); t = t.BaseType)
            {
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || (f.Attributes & FieldAttributes.NotSerialized) != 0 || (!f.IsPublic && !f.IsDefined(typeof(SerializeField), false))) continue;
                    if (IsSerializable(f.FieldType)) fields.Add(f);
                }
            }
            return FieldCache[type] = fields;
        }

        // As Unity's serializer leaves them: serialized [Serializable] class fields and lists are never null.
        internal static void Fill(object target, int depth)
        {
            if (depth > MaxDepth) return;
            foreach (var f in Fields(target.GetType()))
            {
                var value = f.GetValue(target);
                var type = f.FieldType;
                if (value == null)
                {
                    if (type.IsArray) value = Array.CreateInstance(type.GetElementType(), 0);
                    else if (IsList(type) || IsPlainClass(type)) value = Create(type);
                    else continue;
                    f.SetValue(target, value);
                }
                if (IsPlainClass(type)) Fill(value, depth + 1);
            }
        }

        internal static Object Instantiate(Object original, Transform parent, bool worldPositionStays)
        {
            if (Object.IsDead(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            var map = new Dictionary<Object, Object>();
            var source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null)
            {
                var copy = (Object)Create(original.GetType());
                map[original] = copy;
                CopyFields(original, copy, map, 0);
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var root = CopyTree(source, null, map);
            foreach (var pair in map)
            {
                if (pair.Key is Component && !(pair.Key is Transform)) CopyFields(pair.Key, pair.Value, map, 0);
            }
            root.name = source.name + "(Clone)";
            var t = root.transform;
            if (parent != null) t.Attach(parent);
            else root.SceneData = EngineHost.ActiveSceneData;
            if (parent != null && worldPositionStays)
            {
                t.position = source.transform.position;
                t.eulerAngles = source.transform.eulerAngles;
            }
            else
            {
                t.localPosition = source.transform.position;
                t.LocalEulerAngles = source.transform.eulerAngles;
            }
            if (root.Live) root.Activate();
            return map[original];
        }

        // Builds the copy as a detached asset (no lifecycle) until Instantiate places it.
        private static GameObject CopyTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            var go = new GameObject(source.name, null) { ActiveSelf = source.activeSelf };
            map[source] = go;
            map[source.transform] = go.transform;
            go.transform.localPosition = source.transform.localPosition;
            go.transform.LocalEulerAngles = source.transform.LocalEulerAngles;
            go.transform.localScale = source.transform.localScale;
            go.transform.Attach(parent);
            foreach (var c in source.Components)
            {
                if (c is Transform) continue;
                var copy = (Component)Create(c.GetType());
                go.Attach(copy);
                map[c] = copy;
            }
            foreach (var child in source.transform.Children) CopyTree(child.gameObject, go.transform, map);
            return go;
        }

        private static void CopyFields(object source, object target, Dictionary<Object, Object> map, int depth)
        {
            foreach (var f in Fields(source.GetType())) f.SetValue(target, Copy(f.GetValue(source), map, depth));
        }

        // References into the copied hierarchy are remapped; plain [Serializable] values and lists are deep-copied.
        private static object Copy(object value, Dictionary<Object, Object> map, int depth)
        {
            switch (value)
            {
                case null:
                    return null;
                case Object o:
                    return map.TryGetValue(o, out var mapped) ? mapped : o;
                case string _:
                case ValueType _:
                    return value;
                case Array array:
                    var newArray = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                    for (var i = 0; i < array.Length; i++) newArray.SetValue(Copy(array.GetValue(i), map, depth), i);
                    return newArray;
                case IList list:
                    var newList = (IList)Create(list.GetType());
                    foreach (var item in list) newList.Add(Copy(item, map, depth));
                    return newList;
            }
            if (depth >= MaxDepth) return null;
            var copy = Create(value.GetType());
            CopyFields(value, copy, map, depth + 1);
            return copy;
        }

        internal static JsonNode ToNode(object value, int depth)
        {
            switch (value)
            {
                case null:
                    return null;
                case string _:
                case Enum _:
                case ValueType _ when value.GetType().IsPrimitive:
                    return JsonSerializer.SerializeToNode(value, value.GetType());
                case IList list:
                    var array = new JsonArray();
                    foreach (var item in list) array.Add(ToNode(item, depth + 1));
                    return array;
            }
            var node = new JsonObject();
            if (depth > MaxDepth) return node;
            foreach (var f in Fields(value.GetType()))
            {
                if (!typeof(Object).IsAssignableFrom(f.FieldType)) node[f.Name] = ToNode(f.GetValue(value), depth + 1);
            }
            return node;
        }

        // Fields missing from the JSON keep the values the constructor gave them, as Unity's FromJson does.
        internal static object FromNode(JsonNode node, Type type, object existing, int depth)
        {
            if (type == typeof(string) || type.IsPrimitive || type.IsEnum) return node.Deserialize(type);
            if (type.IsArray || IsList(type))
            {
                var items = node.AsArray();
                var element = ElementType(type);
                var list = type.IsArray ? (IList)Array.CreateInstance(element, items.Count) : (IList)Create(type);
                for (var i = 0; i < items.Count; i++)
                {
                    var item = items[i] == null ? null : FromNode(items[i], element, null, depth + 1);
                    if (type.IsArray) list[i] = item;
                    else list.Add(item);
                }
                return list;
            }
            var target = existing ?? Create(type);
            if (depth > MaxDepth) return target;
            var json = node.AsObject();
            foreach (var f in Fields(target.GetType()))
            {
                if (typeof(Object).IsAssignableFrom(f.FieldType) || !json.TryGetPropertyValue(f.Name, out var child) || child == null) continue;
                f.SetValue(target, FromNode(child, f.FieldType, f.GetValue(target), depth + 1));
            }
            return target;
        }
    }
}
