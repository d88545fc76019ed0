// Stand-in for Unity's Resources and Instantiate: prefabs are JSON files under Resources/ beside the
// running assembly, built once as hidden templates; art (sprites, sounds) is a blank placeholder.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    public static class Resources
    {
        public static Object Load(string path)
        {
            // A path with no prefab file gives a blank placeholder named after the path, while
            // Unity gives null for an asset that does not exist.
            return (Object)Prefabs.Load(path) ?? Prefabs.Placeholder(path, typeof(Object));
        }

        public static T Load<T>(string path) where T : Object
        {
            return (T)Load(path, typeof(T));
        }

        public static Object Load(string path, Type type)
        {
            if (type == typeof(GameObject)) return Prefabs.Load(path);
            if (typeof(Component).IsAssignableFrom(type))
            {
                GameObject g = Prefabs.Load(path);
                return g == null ? null : g.GetComponent(type);
            }
            // Any other type, such as a sprite or a sound, always gets a placeholder here, so a
            // missing asset never reads as null, unlike in Unity.
            return Prefabs.Placeholder(path, type);
        }
    }

    internal static class Prefabs
    {
        internal static Dictionary<string, Object> cache = new Dictionary<string, Object>();
        internal static bool building;
        static Dictionary<string, Type> types = new Dictionary<string, Type>();

        internal static Object Placeholder(string path, Type type)
        {
            Object o;
            string key = type.FullName + ":" + path;
            if (!cache.TryGetValue(key, out o)) cache[key] = o = (Object)Activator.CreateInstance(type, true);
            o.name = path;
            return o;
        }

        // The template of Resources/PATH.json, or null where there is no such file.
        internal static GameObject Load(string path)
        {
            Object cached;
            if (cache.TryGetValue(path, out cached)) return (GameObject)cached;
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".json");
            if (!File.Exists(file)) return null;
            var fills = new List<Action>();
            bool was = building;
            building = true;
            GameObject g;
            try
            {
                g = Build(JObject.Parse(File.ReadAllText(file)), null, null, fills);
            }
            finally
            {
                building = was;
            }
            cache[path] = g;
            foreach (Action fill in fills) fill();
            return g;
        }

        static GameObject Build(JObject data, Transform parent, GameObject root, List<Action> fills)
        {
            var g = new GameObject((string)data["name"] ?? "GameObject", true, (bool?)data["rect"] ?? false);
            root = root ?? g;
            g.tag = (string)data["tag"] ?? g.tag;
            g.self = (bool?)data["active"] ?? true;
            if (parent != null)
            {
                g.transform.parentT = parent;
                parent.children.Add(g.transform);
            }
            var components = data["components"] as JObject;
            if (components != null)
                foreach (JProperty p in components.Properties())
                {
                    Type type = FindType(p.Name);
                    if (type == null) throw new Exception("prefab " + root.name + ": no component class " + p.Name);
                    Component c = g.AddComponent(type);
                    var values = (JObject)p.Value;
                    fills.Add(() => Fill(c, values, root));
                }
            foreach (JObject child in data["children"] ?? new JArray()) Build(child, g.transform, root, fills);
            return g;
        }

        static Type FindType(string name)
        {
            Type type;
            if (types.TryGetValue(name, out type)) return type;
            var entry = Assembly.GetEntryAssembly();
            if (entry != null)
                foreach (AssemblyName a in entry.GetReferencedAssemblies())
                    try { Assembly.Load(a); } catch (Exception) { }
            var found = AppDomain.CurrentDomain.GetAssemblies().SelectMany(a =>
            {
                try { return a.GetTypes(); } catch (ReflectionTypeLoadException e) { return e.Types.Where(t => t != null).ToArray(); }
            }).Where(t => t.Name == name && typeof(Component).IsAssignableFrom(t)).ToList();
            return types[name] = found.FirstOrDefault(t => t.FullName == name) ?? found.FirstOrDefault();
        }

        static void Fill(Component c, JObject values, GameObject root)
        {
            foreach (JProperty p in values.Properties())
            {
                FieldInfo f = Serial.Fields(c.GetType()).FirstOrDefault(x => x.Name == p.Name);
                PropertyInfo prop = f != null ? null : c.GetType().GetProperty(p.Name, BindingFlags.Public | BindingFlags.Instance);
                if (f == null && (prop == null || prop.SetMethod == null || !prop.SetMethod.IsPublic))
                    throw new Exception("prefab " + root.name + ": " + c.GetType().Name + " has no field " + p.Name);
                object v = Convert(p.Value, f != null ? f.FieldType : prop.PropertyType, root);
                if (f != null) f.SetValue(c, v);
                else prop.SetValue(c, v);
            }
        }

        static object Convert(JToken token, Type type, GameObject root)
        {
            if (typeof(Object).IsAssignableFrom(type) && token.Type == JTokenType.String) return Reference((string)token, type, root);
            Type element = Serial.Element(type);
            if (element != null && typeof(Object).IsAssignableFrom(element) && token is JArray)
                return Collection(type, element, token, t => Convert((JToken)t, element, root));
            return token.ToObject(type);
        }

        // A List or array of the element type, of the items each turned by convert.
        static object Collection(Type type, Type element, IEnumerable items, Func<object, object> convert)
        {
            var list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(element));
            foreach (object x in items) list.Add(convert(x));
            if (!type.IsArray) return list;
            Array array = Array.CreateInstance(element, list.Count);
            list.CopyTo(array, 0);
            return array;
        }

        // "Prefab/…" names another prefab; other strings are paths inside this one ("" = its root).
        static object Reference(string path, Type type, GameObject root)
        {
            bool scene = type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type);
            if (!scene) return Resources.Load(path, type);
            GameObject g = path.StartsWith("Prefab/") ? Load(path) : path == "" ? root : root.transform.Find(path)?.gameObject;
            if (g == null) throw new Exception("prefab " + root.name + ": nothing at " + path);
            if (type == typeof(GameObject)) return g;
            return g.GetComponent(type) ?? throw new Exception("prefab " + root.name + ": no " + type.Name + " at " + path);
        }

        // Instantiate: copies the hierarchy and, as Unity does, the serialized members, pointing
        // references inside the copy at the copy.
        internal static Object Clone(Object original, Transform parent, bool worldPositionStays)
        {
            if (Object.IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            var component = original as Component;
            GameObject source = component != null ? component.gameObject : original as GameObject;
            if (source == null) throw new ArgumentException("Cannot instantiate " + original.GetType().Name);
            var map = new Dictionary<Object, Object>();
            GameObject copy = Copy(source, map);
            copy.name = source.name + "(Clone)";
            foreach (var pair in map.ToList())
                if (pair.Key is Component && !(pair.Key is Transform)) CopyMembers(pair.Key, pair.Value, map);
            if (parent != null) copy.transform.SetParent(parent, worldPositionStays);
            Engine.Awaken(copy);
            return map[original];
        }

        static GameObject Copy(GameObject source, Dictionary<Object, Object> map)
        {
            var g = new GameObject(source.name, false, source.transform is RectTransform);
            g.tag = source.tag;
            g.self = source.self;
            map[source] = g;
            map[source.transform] = g.transform;
            g.transform.localPosition = source.transform.localPosition;
            g.transform.localScale = source.transform.localScale;
            if (g.transform is RectTransform) ((RectTransform)g.transform).sizeDelta = ((RectTransform)source.transform).sizeDelta;
            foreach (Component c in source.components)
                if (!(c is Transform) && !c.destroyed)
                {
                    var k = (Component)Activator.CreateInstance(c.GetType(), true);
                    g.Attach(k);
                    map[c] = k;
                }
            foreach (Transform child in source.transform.children)
            {
                GameObject k = Copy(child.gameObject, map);
                Engine.sceneRoots.Remove(k);
                k.transform.parentT = g.transform;
                g.transform.children.Add(k.transform);
            }
            return g;
        }

        // The stand-in's own components keep their state in properties: those are copied as well.
        static void CopyMembers(object from, object to, Dictionary<Object, Object> map)
        {
            foreach (FieldInfo f in Serial.Fields(from.GetType())) f.SetValue(to, CopyValue(f.GetValue(from), f.FieldType, map));
            if (!(from is Component)) return;
            foreach (PropertyInfo p in from.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
                if (p.DeclaringType.Assembly == typeof(Object).Assembly && p.DeclaringType != typeof(Component) && p.DeclaringType != typeof(Object)
                    && p.CanRead && p.SetMethod != null && p.SetMethod.IsPublic && p.GetIndexParameters().Length == 0 && Serial.CanSerialize(p.PropertyType, false))
                    p.SetValue(to, CopyValue(p.GetValue(from), p.PropertyType, map));
        }

        static object CopyValue(object v, Type type, Dictionary<Object, Object> map)
        {
            if (v == null) return null;
            if (v is Object)
            {
                Object o;
                return map.TryGetValue((Object)v, out o) ? o : v;
            }
            Type element = Serial.Element(type);
            if (element != null) return Collection(type, element, (IEnumerable)v, x => CopyValue(x, element, map));
            if (type.IsValueType || type == typeof(string)) return v;
            object copy = Serial.Create(type);
            CopyMembers(v, copy, map);
            return copy;
        }
    }
}
