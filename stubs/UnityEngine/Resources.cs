// Stand-in for the Unity engine: Resources, the assets under Resources/ beside the game. A .csv,
// .txt or .json file is a TextAsset; a .json file naming a "type" is a ScriptableObject asset, any
// other .json a prefab. A GameObject path with no file is a blank placeholder, other art a blank
// asset named after the path. An asset is made once per path and kind and then shared, as in Unity.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    public static class Resources
    {
        private const int FillDepth = 3;
        private const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        private static readonly string[] extensions = { ".csv", ".txt", ".json" };
        private static readonly Dictionary<(string, Type), Object> cache = new Dictionary<(string, Type), Object>();
        private static readonly Dictionary<(string, Type), Type> types = new Dictionary<(string, Type), Type>();
        private static readonly JsonDocumentOptions jsonOptions =
            new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true };

        /// <summary>The Resources folder beside the game.</summary>
        internal static string Root => Path.Combine(AppContext.BaseDirectory, "Resources");

        public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));

        public static Object Load(string path) => Load(path, typeof(Object));

        /// <summary>
        /// The asset at path of that type: a component type gives the prefab root's component. An
        /// untyped load of a path with no file gives a blank Texture.
        /// </summary>
        public static Object Load(string path, Type type)
        {
            // In Unity a .json file under Resources is only ever a TextAsset; here one asked for
            // as any other type is read as a prefab or ScriptableObject description.
            string file = FindFile(path);
            bool text = file != null && (type == typeof(TextAsset) || !file.EndsWith(".json"));
            bool scene = type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type);
            Type kind = file != null ? (text ? typeof(TextAsset) : typeof(Object))
                : scene ? typeof(GameObject) : type == typeof(Object) ? typeof(Texture) : type;
            var key = (path, kind);
            if (!cache.TryGetValue(key, out Object asset) || asset == null)
            {
                // A path with no file gives a blank object here, a GameObject, a Texture or a
                // named instance of the type, unlike Unity, whose Load gives null for a missing
                // asset; only abstract, TextAsset and ScriptableObject kinds still come back null.
                if (file == null) asset = Placeholder(path, kind);
                else if (text) asset = new TextAsset { name = Last(path), text = File.ReadAllText(file) };
                else asset = FromJson(path, file, key);
                cache[key] = asset;
            }
            if (asset is GameObject go && typeof(Component).IsAssignableFrom(type))
            {
                Component c = go.GetComponent(type);
                // With no file, a missing component is added to the blank object and filled, so a
                // component load of a missing path gives a component where Unity gives null.
                if (c == null && file == null && !type.IsAbstract)
                {
                    c = go.AddComponent(type);
                    Fill(c, null, 0, new List<Type> { type });
                }
                return c;
            }
            return type.IsInstanceOfType(asset) ? asset : null;
        }

        /// <summary>Every asset of type T in the folder and its subfolders (or the file) at path, by path.</summary>
        public static T[] LoadAll<T>(string path) where T : Object
        {
            path = path.Trim('/');
            string dir = Path.Combine(Root, path);
            IEnumerable<string> stems = Directory.Exists(dir)
                ? Directory.GetFiles(dir, "*", SearchOption.AllDirectories)
                    .Where(f => extensions.Contains(Path.GetExtension(f)))
                    .Select(f => Path.ChangeExtension(Path.GetRelativePath(Root, f), null).Replace('\\', '/'))
                : FindFile(path) != null ? new[] { path } : new string[0];
            var list = new List<T>();
            foreach (string stem in stems.Distinct().OrderBy(s => s, StringComparer.Ordinal))
                if (Load(stem, typeof(T)) is T t) list.Add(t);
            return list.ToArray();
        }

        /// <summary>Nothing to free: loaded assets stay shared while the game may hold them.</summary>
        public static void UnloadUnusedAssets() { }

        private static string FindFile(string path)
        {
            foreach (string ext in extensions)
            {
                string file = Path.Combine(Root, path.TrimStart('/') + ext);
                if (File.Exists(file)) return file;
            }
            return null;
        }

        private static string Last(string path) => path.TrimEnd('/').Split('/').Last();

        // ---- placeholders -------------------------------------------------------------------

        private static Object Placeholder(string path, Type kind)
        {
            string name = Last(path);
            if (kind == typeof(GameObject))
            {
                var go = new GameObject(name, true);
                Type t = FindType(name, typeof(Component));
                if (t != null && !t.IsAbstract) Fill(go.AddComponent(t), null, 0, new List<Type> { t });
                return go;
            }
            if (kind.IsAbstract || kind == typeof(TextAsset) || typeof(ScriptableObject).IsAssignableFrom(kind)) return null;
            var asset = (Object)Activator.CreateInstance(kind, true);
            asset.name = name;
            return asset;
        }

        /// <summary>
        /// Gives a component's serialized fields what Unity's serializer would: empty arrays, lists
        /// and strings, and for each empty GameObject or component reference a blank child named
        /// after the field carrying that component, filled the same way (to a depth, no type twice
        /// on one path). Fields a prefab file gave are left as given.
        /// </summary>
        private static void Fill(Component c, HashSet<string> given, int depth, List<Type> onPath)
        {
            for (Type t = c.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(Members | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsNotSerialized || (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null)) continue;
                    if (given != null && given.Contains(f.Name)) continue;
                    Type ft = f.FieldType;
                    object value = f.GetValue(c);
                    if (value != null && !(value is Object o && o == null)) continue;
                    if (ft == typeof(string)) f.SetValue(c, "");
                    else if (ft.IsArray) f.SetValue(c, Array.CreateInstance(ft.GetElementType(), 0));
                    else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(c, Activator.CreateInstance(ft));
                    else if ((ft == typeof(GameObject) || typeof(Component).IsAssignableFrom(ft))
                        && depth < FillDepth && !ft.IsAbstract && !onPath.Contains(ft))
                    {
                        var child = new GameObject(f.Name, true);
                        child.transform.SetParent(c.transform, false);
                        if (ft == typeof(GameObject))
                        {
                            f.SetValue(c, child);
                            continue;
                        }
                        Component part = child.AddComponent(ft);
                        f.SetValue(c, part);
                        onPath.Add(ft);
                        Fill(part, null, depth + 1, onPath);
                        onPath.RemoveAt(onPath.Count - 1);
                    }
                }
            }
        }

        /// <summary>
        /// A class by full or simple name deriving from baseType, in the stand-in or an assembly
        /// using it; for a simple name the game's class comes before the stand-in's.
        /// </summary>
        internal static Type FindType(string name, Type baseType)
        {
            if (types.TryGetValue((name, baseType), out Type found)) return found;
            Assembly engine = typeof(Object).Assembly;
            foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
            {
                if (a != engine && !a.GetReferencedAssemblies().Any(n => n.Name == engine.GetName().Name)) continue;
                Type[] all;
                try { all = a.GetTypes(); }
                catch (ReflectionTypeLoadException e) { all = e.Types.Where(t => t != null).ToArray(); }
                foreach (Type t in all)
                {
                    if (!baseType.IsAssignableFrom(t) || (t.FullName != name && t.Name != name)) continue;
                    if (t.FullName == name) { found = t; break; }
                    if (found == null || found.Assembly == engine) found = t;
                }
            }
            if (found != null) types[(name, baseType)] = found;
            return found;
        }

        // ---- files ---------------------------------------------------------------------------

        private static Object FromJson(string path, string file, (string, Type) key)
        {
            try
            {
                using JsonDocument doc = JsonDocument.Parse(File.ReadAllText(file), jsonOptions);
                JsonElement root = doc.RootElement;
                if (root.TryGetProperty("type", out JsonElement typeName))
                {
                    Type t = FindType(typeName.GetString(), typeof(ScriptableObject));
                    if (t == null) throw new FormatException("no ScriptableObject class " + typeName.GetString());
                    var so = (ScriptableObject)Activator.CreateInstance(t, true);
                    so.name = Last(path);
                    if (root.TryGetProperty("fields", out JsonElement soFields)) SetMembers(so, soFields, null, path);
                    return so;
                }
                var parts = new List<(Component, JsonElement)>();
                GameObject go = Build(root, Last(path), null, parts, path);
                cache[key] = go;
                foreach ((Component c, JsonElement fields) in parts)
                    Fill(c, SetMembers(c, fields, go, path), 0, new List<Type> { c.GetType() });
                return go;
            }
            catch (Exception e)
            {
                Debug.LogError("Resources/" + path + ": " + e.Message);
                return null;
            }
        }

        /// <summary>One object of a prefab with its components and children; field values come later.</summary>
        private static GameObject Build(JsonElement n, string name, Transform parent, List<(Component, JsonElement)> parts, string path)
        {
            var go = new GameObject(n.TryGetProperty("name", out JsonElement v) ? v.GetString() : name, true);
            if (parent != null) go.transform.SetParent(parent, false);
            if (n.TryGetProperty("layer", out v))
            {
                int layer = v.ValueKind == JsonValueKind.Number ? v.GetInt32() : LayerMask.NameToLayer(v.GetString());
                if (layer < 0) Debug.LogError("Resources/" + path + ": no layer " + v.GetString());
                go.layer = Math.Max(layer, 0);
            }
            if (n.TryGetProperty("tag", out v)) go.tag = v.GetString();
            if (n.TryGetProperty("active", out v)) go.SetActiveRaw(v.GetBoolean());
            if (n.TryGetProperty("position", out v)) go.transform.localPosition = (Vector3)Value(v, typeof(Vector3), null, path);
            if (n.TryGetProperty("rotation", out v)) go.transform.localEulerAngles = (Vector3)Value(v, typeof(Vector3), null, path);
            if (n.TryGetProperty("scale", out v)) go.transform.localScale = (Vector3)Value(v, typeof(Vector3), null, path);
            if (n.TryGetProperty("components", out v))
                foreach (JsonElement c in v.EnumerateArray())
                {
                    string typeName = c.GetProperty("type").GetString();
                    Type t = FindType(typeName, typeof(Component));
                    if (t == null || t.IsAbstract) Debug.LogError("Resources/" + path + ": no component class " + typeName);
                    else parts.Add((go.AddComponent(t), c.TryGetProperty("fields", out JsonElement f) ? f : default));
                }
            if (n.TryGetProperty("children", out v))
                foreach (JsonElement child in v.EnumerateArray()) Build(child, "GameObject", go.transform, parts, path);
            return go;
        }

        /// <summary>Sets the members named in fields; gives back their names.</summary>
        private static HashSet<string> SetMembers(object target, JsonElement fields, GameObject root, string path)
        {
            var names = new HashSet<string>();
            if (fields.ValueKind != JsonValueKind.Object) return names;
            foreach (JsonProperty p in fields.EnumerateObject())
            {
                names.Add(p.Name);
                try
                {
                    FieldInfo f = null;
                    for (Type t = target.GetType(); t != null && f == null; t = t.BaseType)
                        f = t.GetField(p.Name, Members | BindingFlags.DeclaredOnly);
                    PropertyInfo prop = f == null ? target.GetType().GetProperty(p.Name, Members) : null;
                    if (f == null && (prop == null || !prop.CanWrite))
                        throw new FormatException(target.GetType().Name + " has no field " + p.Name);
                    if (f != null) f.SetValue(target, Value(p.Value, f.FieldType, root, path));
                    else prop.SetValue(target, Value(p.Value, prop.PropertyType, root, path));
                }
                catch (Exception e)
                {
                    Debug.LogError("Resources/" + path + ": " + p.Name + ": " + (e.InnerException ?? e).Message);
                }
            }
            return names;
        }

        private static object Value(JsonElement e, Type t, GameObject root, string path)
        {
            if (e.ValueKind == JsonValueKind.Null) return t.IsValueType ? Activator.CreateInstance(t) : null;
            if (t == typeof(string)) return e.ValueKind == JsonValueKind.String ? e.GetString() : e.GetRawText();
            if (t.IsEnum)
                return e.ValueKind == JsonValueKind.String ? Enum.Parse(t, e.GetString()) : Enum.ToObject(t, e.GetInt64());
            if (t == typeof(bool)) return e.GetBoolean();
            if (t.IsPrimitive || t == typeof(decimal))
            {
                object n = e.ValueKind == JsonValueKind.String ? e.GetString()
                    : t == typeof(float) || t == typeof(double) ? e.GetDouble() : (object)e.GetDecimal();
                return System.Convert.ChangeType(n, t, CultureInfo.InvariantCulture);
            }
            if (t == typeof(Vector2) || t == typeof(Vector3) || t == typeof(Vector4) || t == typeof(Quaternion) || t == typeof(Color))
            {
                float[] f = e.EnumerateArray().Select(x => x.GetSingle()).Concat(new[] { 0f, 0f, 0f, 1f }.Skip(e.GetArrayLength())).ToArray();
                if (t == typeof(Vector2)) return new Vector2(f[0], f[1]);
                if (t == typeof(Vector3)) return new Vector3(f[0], f[1], f[2]);
                if (t == typeof(Quaternion)) return Quaternion.Euler(f[0], f[1], f[2]);
                if (t == typeof(Color)) return new Color(f[0], f[1], f[2], f[3]);
                return new Vector4(f[0], f[1], f[2], e.GetArrayLength() > 3 ? f[3] : 0f);
            }
            if (t.IsArray)
            {
                Type element = t.GetElementType();
                Array array = Array.CreateInstance(element, e.GetArrayLength());
                int i = 0;
                foreach (JsonElement x in e.EnumerateArray()) array.SetValue(Value(x, element, root, path), i++);
                return array;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(t);
                foreach (JsonElement x in e.EnumerateArray()) list.Add(Value(x, t.GetGenericArguments()[0], root, path));
                return list;
            }
            if (typeof(Object).IsAssignableFrom(t)) return Reference(e.GetString(), t, root);
            if (e.ValueKind == JsonValueKind.Object)
            {
                object o = Activator.CreateInstance(t, true);
                SetMembers(o, e, root, path);
                return o;
            }
            throw new FormatException("cannot read " + e.GetRawText() + " as " + t.Name);
        }

        /// <summary>"@path": an asset through Resources; otherwise an object of the prefab by path ("." the root).</summary>
        private static Object Reference(string s, Type t, GameObject root)
        {
            bool scene = t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t);
            if (s.StartsWith("@") || !scene) return Load(s.TrimStart('@'), t);
            Transform found = root == null ? null : s == "." ? root.transform : root.transform.Find(s);
            if (found == null) throw new FormatException("no object " + s + " in the prefab");
            if (t == typeof(GameObject)) return found.gameObject;
            return found.gameObject.GetComponent(t) ?? throw new FormatException("no " + t.Name + " on " + s);
        }
    }
}
