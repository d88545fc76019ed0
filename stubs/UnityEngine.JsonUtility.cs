// Stand-in for Unity's JsonUtility on Newtonsoft.Json, with Unity's serialization rules (shared with
// Instantiate): public and [SerializeField] fields only, nested classes only when [Serializable].
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

#pragma warning disable SYSLIB0050

namespace UnityEngine
{
    /// <summary>
    /// Serializes to and from JSON through Newtonsoft.Json using Unity's field rules: the contract
    /// resolver takes its fields from Serial, builds objects through Serial.Create instead of a
    /// matching constructor, and writes null strings, arrays, lists and classes as empty ones.
    /// </summary>
    public static class JsonUtility
    {
        static readonly JsonSerializerSettings settings = new JsonSerializerSettings { ContractResolver = new UnityContract() };

        public static string ToJson(object obj)
        {
            return ToJson(obj, false);
        }

        public static string ToJson(object obj, bool prettyPrint)
        {
            // A UnityEngine.Object such as a MonoBehaviour is turned away here and gives "{}",
            // unlike Unity's ToJson, which writes the serializable fields of a MonoBehaviour or
            // ScriptableObject.
            if (obj == null || !IsObject(obj.GetType())) return "{}";
            return JsonConvert.SerializeObject(obj, prettyPrint ? Formatting.Indented : Formatting.None, settings);
        }

        public static T FromJson<T>(string json)
        {
            return (T)FromJson(json, typeof(T));
        }

        public static object FromJson(string json, Type type)
        {
            if (!IsObject(type)) throw new ArgumentException("JSON must represent an object type.");
            if (string.IsNullOrEmpty(json)) return null;
            try
            {
                return JsonConvert.DeserializeObject(json, type, settings);
            }
            catch (JsonException e)
            {
                throw new ArgumentException("JSON parse error: " + e.Message);
            }
        }

        static bool IsObject(Type t)
        {
            return !(t.IsPrimitive || t.IsEnum || t == typeof(string) || t == typeof(decimal) || Serial.Element(t) != null || typeof(Object).IsAssignableFrom(t));
        }

        class UnityContract : DefaultContractResolver
        {
            protected override JsonObjectContract CreateObjectContract(Type objectType)
            {
                JsonObjectContract contract = base.CreateObjectContract(objectType);
                contract.OverrideCreator = args => Serial.Create(objectType);
                contract.CreatorParameters.Clear();
                return contract;
            }

            protected override IList<JsonProperty> CreateProperties(Type type, MemberSerialization memberSerialization)
            {
                return Serial.Fields(type).Where(f => Serial.CanSerialize(f.FieldType, true)).Select(f =>
                {
                    JsonProperty p = CreateProperty(f, memberSerialization);
                    p.Readable = p.Writable = true;
                    p.ObjectCreationHandling = ObjectCreationHandling.Replace;
                    p.ValueProvider = new Filled { inner = p.ValueProvider, type = f.FieldType };
                    return p;
                }).ToList();
            }
        }

        // Unity writes no nulls: a null string as "", a null list or class as an empty one.
        class Filled : IValueProvider
        {
            public IValueProvider inner;
            public Type type;

            public object GetValue(object target)
            {
                object v = inner.GetValue(target);
                if (v != null) return v;
                return type == typeof(string) ? "" : type.IsArray ? Array.CreateInstance(type.GetElementType(), 0) : Serial.Create(type);
            }

            public void SetValue(object target, object value)
            {
                inner.SetValue(target, value);
            }
        }
    }

    internal static class Serial
    {
        // The fields Unity serializes: public or [SerializeField], not static, readonly or
        // [NonSerialized], of a type it can write; base classes' first.
        internal static List<FieldInfo> Fields(Type type)
        {
            var list = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
                list.InsertRange(0, t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                    .Where(f => (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && !f.IsInitOnly && !f.IsNotSerialized && CanSerialize(f.FieldType, false)));
            return list;
        }

        // The element type of an array or List, else null.
        internal static Type Element(Type t)
        {
            if (t.IsArray) return t.GetElementType();
            return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) ? t.GetGenericArguments()[0] : null;
        }

        // json: UnityEngine.Object references are left out.
        internal static bool CanSerialize(Type t, bool json)
        {
            Type e = Element(t);
            if (e != null) return Element(e) == null && CanSerialize(e, json);
            if (typeof(Object).IsAssignableFrom(t)) return !json;
            return t.IsPrimitive || t.IsEnum || t == typeof(string) || t.IsValueType && t.Namespace == "UnityEngine"
                || (t.Attributes & TypeAttributes.Serializable) != 0 && !t.IsAbstract && !t.IsInterface
                && !typeof(Delegate).IsAssignableFrom(t) && !(t.Namespace ?? "").StartsWith("System");
        }

        // With the parameterless constructor where there is one, else without a constructor.
        internal static object Create(Type t)
        {
            if (t.IsValueType || t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
                return Activator.CreateInstance(t, true);
            return RuntimeHelpers.GetUninitializedObject(t);
        }
    }
}
