// Stand-in for Unity's serializer and what rests on it: JsonUtility, Instantiate's copy, and
// Resources over plain files (a data asset or a view is one JSON file, a sound an empty file).
// Written from the scripts' calls and shared/DESIGN.md; not Unity's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>Which fields Unity's serializer keeps, and how it makes the values it reads.</summary>
    internal static class Fields
    {
        static readonly Dictionary<Type, FieldInfo[]> cache = new Dictionary<Type, FieldInfo[]>();

        /// <summary>Public and [SerializeField] instance fields of a type Unity serializes, base classes first.</summary>
        internal static FieldInfo[] Of(Type type)
        {
            if (cache.TryGetValue(type, out FieldInfo[] found)) return found;
            var list = new List<FieldInfo>();
            var chain = new List<Type>();
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType) chain.Insert(0, t);
            foreach (Type t in chain)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsDefined(typeof(NonSerializedAttribute), false) && !f.IsInitOnly && Serializable(f.FieldType))
                        list.Add(f);
            return cache[type] = list.ToArray();
        }

        internal static bool Serializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return t.GetArrayRank() == 1 && Element(t) is Type e && !IsList(e) && Serializable(e);
            if (IsList(t)) return Element(t) is Type e2 && !IsList(e2) && Serializable(e2);
            return Composite(t);
        }

        /// <summary>A [Serializable] class or struct: copied by value, never null when read.</summary>
        internal static bool Composite(Type t)
        {
            return !t.IsPrimitive && !t.IsEnum && t != typeof(string) && !typeof(Object).IsAssignableFrom(t) && !t.IsAbstract
                   && !t.IsArray && !IsList(t) && !typeof(Delegate).IsAssignableFrom(t) && t.IsDefined(typeof(SerializableAttribute), false);
        }

        internal static bool IsList(Type t)
        {
            return t.IsArray || t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);
        }

        internal static Type Element(Type t)
        {
            return t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
        }

        /// <summary>A new value, as the field initialisers make it; without a parameterless constructor, an empty one.</summary>
        internal static object New(Type t)
        {
            if (t.IsValueType) return Activator.CreateInstance(t);
            ConstructorInfo ctor = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            return ctor != null ? ctor.Invoke(null) : RuntimeHelpers.GetUninitializedObject(t);
        }

        internal static IList NewList(Type listType, int count)
        {
            if (listType.IsArray) return Array.CreateInstance(Element(listType), count);
            var list = (IList)Activator.CreateInstance(listType);
            for (int i = 0; i < count; i++) list.Add(Element(listType).IsValueType ? Activator.CreateInstance(Element(listType)) : null);
            return list;
        }

        /// <summary>What a serialized field holds after a read: strings, lists and composites are never null.</summary>
        internal static object NotNull(Type t, object value)
        {
            if (value != null) return value;
            if (t == typeof(string)) return "";
            if (IsList(t)) return NewList(t, 0);
            if (Composite(t)) return New(t);
            return null;
        }
    }

    public static class JsonUtility
    {
        public static string ToJson(object obj)
        {
            var stream = new MemoryStream();
            using (var w = new Utf8JsonWriter(stream, new JsonWriterOptions { Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping }))
                Write(w, obj, obj.GetType(), 0);
            return Encoding.UTF8.GetString(stream.ToArray());
        }

        public static T FromJson<T>(string json)
        {
            return (T)FromJson(json, typeof(T));
        }

        public static object FromJson(string json, Type type)
        {
            // Any type gets a fresh instance here, components and ScriptableObjects included,
            // whereas Unity's FromJson throws for those types and they must go through
            // FromJsonOverwrite.
            object obj = Fields.New(type);
            FromJsonOverwrite(json, obj);
            return obj;
        }

        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            using (JsonDocument doc = JsonDocument.Parse(json))
                Reader.Fill(objectToOverwrite, doc.RootElement, null, 0);
        }

        static void Write(Utf8JsonWriter w, object obj, Type type, int depth)
        {
            w.WriteStartObject();
            foreach (FieldInfo f in Fields.Of(type))
            {
                // Fields holding a UnityEngine.Object are left out of the text entirely, while
                // Unity's JsonUtility writes them as an instance ID.
                if (typeof(Object).IsAssignableFrom(f.FieldType) || depth > 10) continue;
                w.WritePropertyName(f.Name);
                WriteValue(w, f.GetValue(obj), f.FieldType, depth);
            }
            w.WriteEndObject();
        }

        static void WriteValue(Utf8JsonWriter w, object v, Type t, int depth)
        {
            if (Fields.IsList(t))
            {
                w.WriteStartArray();
                if (v != null)
                    foreach (object e in (IList)v) WriteValue(w, e, Fields.Element(t), depth + 1);
                w.WriteEndArray();
            }
            else if (Fields.Composite(t)) Write(w, v ?? Fields.New(t), t, depth + 1);
            else if (t == typeof(string)) w.WriteStringValue((string)v ?? "");
            else if (t == typeof(bool)) w.WriteBooleanValue((bool)v);
            else if (t.IsEnum) w.WriteNumberValue(Convert.ToInt64(v));
            else if (t == typeof(float) || t == typeof(double))
            {
                double d = Convert.ToDouble(v);
                if (double.IsNaN(d) || double.IsInfinity(d)) w.WriteStringValue(d.ToString(CultureInfo.InvariantCulture));
                else if (t == typeof(float)) w.WriteNumberValue((float)v);
                else w.WriteNumberValue(d);
            }
            else if (t == typeof(ulong)) w.WriteNumberValue((ulong)v);
            else if (t.IsPrimitive) w.WriteNumberValue(Convert.ToInt64(v));
            else w.WriteNullValue();
        }
    }

    /// <summary>Reads serialized fields from JSON; a view's object references go through a Context.</summary>
    internal static class Reader
    {
        internal interface IContext
        {
            Object Resolve(string reference, Type fieldType);
        }

        internal static void Fill(object target, JsonElement obj, IContext ctx, int depth)
        {
            if (obj.ValueKind != JsonValueKind.Object) return;
            foreach (FieldInfo f in Fields.Of(target.GetType()))
            {
                object value = f.GetValue(target);
                if (obj.TryGetProperty(f.Name, out JsonElement el))
                {
                    if (typeof(Object).IsAssignableFrom(f.FieldType) && ctx == null) continue;
                    value = Value(f.FieldType, el, ctx, depth + 1, value);
                }
                if (depth < 10) f.SetValue(target, Fields.NotNull(f.FieldType, value));
                else if (value != null) f.SetValue(target, value);
            }
        }

        static object Value(Type t, JsonElement el, IContext ctx, int depth, object current)
        {
            if (el.ValueKind == JsonValueKind.Null) return null;
            if (typeof(Object).IsAssignableFrom(t)) return el.ValueKind == JsonValueKind.String ? ctx.Resolve(el.GetString(), t) : null;
            if (t == typeof(string)) return el.ValueKind == JsonValueKind.String ? el.GetString() : el.GetRawText();
            if (Fields.IsList(t))
            {
                if (el.ValueKind != JsonValueKind.Array) return null;
                IList list = Fields.NewList(t, el.GetArrayLength());
                int i = 0;
                foreach (JsonElement e in el.EnumerateArray())
                {
                    object v = Value(Fields.Element(t), e, ctx, depth + 1, null);
                    list[i++] = Fields.NotNull(Fields.Element(t), v) ?? (Fields.Element(t).IsValueType ? Activator.CreateInstance(Fields.Element(t)) : null);
                }
                return list;
            }
            if (Fields.Composite(t))
            {
                object o = current != null && t.IsValueType ? current : Fields.New(t);
                Fill(o, el, ctx, depth);
                return o;
            }
            if (t == typeof(bool)) return el.ValueKind == JsonValueKind.True || el.ValueKind == JsonValueKind.String && el.GetString() == "true";
            if (t.IsEnum) return el.ValueKind == JsonValueKind.String ? Enum.Parse(t, el.GetString()) : Enum.ToObject(t, el.GetInt64());
            if (t.IsPrimitive)
            {
                string text = el.ValueKind == JsonValueKind.String ? el.GetString() : el.GetRawText();
                if (t == typeof(float) || t == typeof(double))
                    return Convert.ChangeType(double.Parse(text, CultureInfo.InvariantCulture), t, CultureInfo.InvariantCulture);
                return Convert.ChangeType(decimal.Parse(text, NumberStyles.Float, CultureInfo.InvariantCulture), t, CultureInfo.InvariantCulture);
            }
            return current;
        }
    }

    /// <summary>Instantiate: a deep copy whose references into the copied hierarchy point at the copy.</summary>
    internal static class Cloner
    {
        internal static Object Instantiate(Object original, Transform parent, bool worldPositionStays)
        {
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            // Only a GameObject or a component can be copied, so a ScriptableObject also ends in
            // this exception, while Unity's Instantiate returns a copy of it.
            if (source == null) throw new ArgumentException("The Object you want to instantiate is null.");
            var map = new Dictionary<Object, Object>();
            GameObject copy = CopyObjects(source, map);
            foreach (KeyValuePair<Object, Object> pair in map.ToArray())
                if (pair.Key is Component from && !(from is Transform)) CopyFields(from, pair.Value, map);
            copy.name = source.name + "(Clone)";
            if (parent != null) copy.transform.SetParentQuietly(parent, worldPositionStays);
            World.Adopt(copy);
            return map[original];
        }

        static GameObject CopyObjects(GameObject source, Dictionary<Object, Object> map)
        {
            var go = new GameObject(source.name, false);
            go.activeSelfFlag = source.activeSelfFlag;
            map[source] = go;
            map[source.transform] = go.transform;
            go.transform.localPosition = source.transform.localPosition;
            go.transform.localEulerAngles = source.transform.localEulerAngles;
            go.transform.localScale = source.transform.localScale;
            foreach (Component c in source.components)
            {
                if (c is Transform || c.destroyed) continue;
                var nc = (Component)Activator.CreateInstance(c.GetType(), true);
                go.Attach(nc);
                if (c is Behaviour b) ((Behaviour)nc).enabledQuietly = b.enabled;
                map[c] = nc;
            }
            foreach (Transform child in source.transform.children)
            {
                if (child.gameObject.destroyed) continue;
                GameObject cc = CopyObjects(child.gameObject, map);
                cc.transform.SetParentQuietly(go.transform, false);
            }
            return go;
        }

        internal static void CopyFields(object from, object to, Dictionary<Object, Object> map, int depth = 0)
        {
            foreach (FieldInfo f in Fields.Of(from.GetType()))
            {
                object v = Copy(f.FieldType, f.GetValue(from), map, depth + 1);
                f.SetValue(to, depth < 10 ? Fields.NotNull(f.FieldType, v) : v);
            }
        }

        static object Copy(Type t, object v, Dictionary<Object, Object> map, int depth)
        {
            if (v == null) return null;
            if (v is Object o) return map.TryGetValue(o, out Object mapped) ? mapped : o;
            if (Fields.IsList(t))
            {
                var src = (IList)v;
                IList list = Fields.NewList(t, src.Count);
                for (int i = 0; i < src.Count; i++) list[i] = Copy(Fields.Element(t), src[i], map, depth + 1);
                return list;
            }
            if (Fields.Composite(t))
            {
                object n = Fields.New(t);
                CopyFields(v, n, map, depth);
                return n;
            }
            return v;
        }
    }

    /// <summary>Builds views and scenes from their plain form (shared/DESIGN.md, "Plain assets and views").</summary>
    internal static class Views
    {
        static bool assembliesLoaded;

        internal static Type FindType(string name)
        {
            for (int pass = 0; pass < 2; pass++)
            {
                foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
                {
                    Type t = a.GetType(name, false) ?? a.GetType("UnityEngine." + name, false);
                    if (t != null) return t;
                }
                if (assembliesLoaded) break;
                assembliesLoaded = true;
                var names = new HashSet<string>(AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetName().Name));
                foreach (string dll in Directory.GetFiles(AppContext.BaseDirectory, "*.dll"))
                    if (!names.Contains(Path.GetFileNameWithoutExtension(dll)))
                        try
                        {
                            Assembly.LoadFrom(dll);
                        }
                        catch (Exception)
                        {
                        }
            }
            throw new InvalidOperationException("No type " + name);
        }

        class Context : Reader.IContext
        {
            public GameObject root;

            public Object Resolve(string reference, Type fieldType)
            {
                string typeName = null;
                int colon = reference.LastIndexOf(':');
                if (colon >= 0)
                {
                    typeName = reference.Substring(colon + 1);
                    reference = reference.Substring(0, colon);
                }
                Object target;
                if (reference.StartsWith("@"))
                    target = Resources.Load(reference.Substring(1), typeof(Object));
                else
                    target = reference.Length == 0 ? root.transform : root.transform.Find(reference);
                GameObject go = target as GameObject ?? (target as Component)?.gameObject;
                if (go == null)
                {
                    if (target == null) throw new InvalidOperationException("Missing reference " + reference + " in " + root.name);
                    return target;
                }
                if (typeName != null) return go.GetComponent(FindType(typeName));
                if (fieldType == typeof(GameObject) || fieldType == typeof(Object)) return go;
                return go.GetComponent(fieldType) ?? throw new InvalidOperationException("No " + fieldType.Name + " at " + reference + " in " + root.name);
            }
        }

        /// <summary>A view: objects, components and their fields; an asset is kept outside the world.</summary>
        internal static GameObject Build(JsonElement node, string fallbackName, bool asset)
        {
            var pending = new List<(Component, JsonElement)>();
            GameObject root = Node(node, fallbackName, pending);
            var ctx = new Context { root = root };
            foreach ((Component c, JsonElement el) in pending)
            {
                Reader.Fill(c, el, ctx, 0);
                if (c is Behaviour b && el.TryGetProperty("enabled", out JsonElement en)) b.enabledQuietly = en.GetBoolean();
            }
            if (asset)
                foreach (GameObject go in World.Subtree(root)) go.isAsset = true;
            return root;
        }

        static GameObject Node(JsonElement node, string fallbackName, List<(Component, JsonElement)> pending)
        {
            var go = new GameObject(node.TryGetProperty("name", out JsonElement n) ? n.GetString() : fallbackName, false);
            if (node.TryGetProperty("active", out JsonElement a)) go.activeSelfFlag = a.GetBoolean();
            if (node.TryGetProperty("position", out JsonElement p))
            {
                float[] v = p.EnumerateArray().Select(e => e.GetSingle()).ToArray();
                go.transform.localPosition = new Vector3(v[0], v[1], v.Length > 2 ? v[2] : 0);
            }
            if (node.TryGetProperty("components", out JsonElement cs))
                foreach (JsonElement c in cs.EnumerateArray())
                {
                    var comp = (Component)Activator.CreateInstance(FindType(c.GetProperty("type").GetString()), true);
                    go.Attach(comp);
                    pending.Add((comp, c));
                }
            if (node.TryGetProperty("children", out JsonElement children))
                foreach (JsonElement c in children.EnumerateArray())
                    Node(c, "GameObject", pending).transform.SetParentQuietly(go.transform, false);
            return go;
        }

        internal static IEnumerable<GameObject> BuildScene(string json)
        {
            using (JsonDocument doc = JsonDocument.Parse(json))
                return doc.RootElement.EnumerateArray().Select(e => Build(e, "GameObject", false)).ToList();
        }
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        internal static void Forget()
        {
            loaded.Clear();
        }

        static string Root
        {
            get { return Path.Combine(Application.dataPath, "Resources"); }
        }

        public static T Load<T>(string path) where T : Object
        {
            return Load(path, typeof(T)) as T;
        }

        public static Object Load(string path, Type systemTypeInstance)
        {
            string dir = Path.GetDirectoryName(Path.Combine(Root, path));
            string stem = Path.GetFileName(path);
            if (!Directory.Exists(dir)) return null;
            foreach (string file in Directory.GetFiles(dir).OrderBy(f => Path.GetExtension(f) != ".json"))
                if (Path.GetFileNameWithoutExtension(file) == stem && Asset(file, systemTypeInstance) is Object o)
                    return o;
            return null;
        }

        public static Object[] LoadAll(string path, Type systemTypeInstance)
        {
            string dir = Path.Combine(Root, path);
            if (!Directory.Exists(dir)) return new Object[0];
            return Directory.GetFiles(dir, "*", SearchOption.AllDirectories).OrderBy(f => f, StringComparer.Ordinal)
                .Select(f => Asset(f, systemTypeInstance)).Where(o => o != null).ToArray();
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            return LoadAll(path, typeof(T)).Cast<T>().ToArray();
        }

        /// <summary>The asset in a file, loaded once and kept, as the type asked for (or null).</summary>
        static Object Asset(string file, Type type)
        {
            if (!loaded.TryGetValue(file, out Object asset))
            {
                string stem = Path.GetFileNameWithoutExtension(file);
                if (Path.GetExtension(file) != ".json")
                {
                    asset = new AudioClip { name = stem };
                }
                else
                {
                    using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(file)))
                    {
                        JsonElement root = doc.RootElement;
                        Type t = root.TryGetProperty("type", out JsonElement tn) ? Views.FindType(tn.GetString()) : null;
                        if (t != null && typeof(ScriptableObject).IsAssignableFrom(t))
                        {
                            asset = ScriptableObject.CreateInstance(t);
                            Reader.Fill(asset, root, null, 0);
                            asset.name = stem;
                        }
                        else
                        {
                            loaded[file] = null;
                            asset = Views.Build(root, stem, true);
                        }
                    }
                }
                loaded[file] = asset;
            }
            if (type.IsInstanceOfType(asset)) return asset;
            if (asset is GameObject go && typeof(Component).IsAssignableFrom(type)) return go.GetComponent(type);
            return null;
        }
    }
}
