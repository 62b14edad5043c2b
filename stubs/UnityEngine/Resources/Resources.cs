// Stand-in for UnityEngine (Unity engine): Resources.Load/LoadAll reading Assets/Resources (prefabs and ScriptableObjects as JSON, text assets, blank art placeholders).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    public static class Resources
    {
        static Dictionary<string, List<string>> s_Index;
        static readonly Dictionary<string, Object> s_Cache = new Dictionary<string, Object>();
        static readonly string[] s_Audio = { ".wav", ".mp3", ".ogg", ".aif", ".aiff" }, s_Image = { ".png", ".jpg", ".jpeg", ".psd", ".tga", ".gif", ".bmp" };

        static string Root()
        {
            string r = Path.Combine(AppContext.BaseDirectory, "Assets", "Resources");
            if (Directory.Exists(r)) return r;
            for (var d = new DirectoryInfo(Directory.GetCurrentDirectory()); d != null; d = d.Parent)
                foreach (string c in new[] { Path.Combine(d.FullName, "src", "Assets", "Resources"), Path.Combine(d.FullName, "Assets", "Resources") })
                    if (Directory.Exists(c)) return c;
            return null;
        }

        // Resource path (lower case, no extension) -> its files.
        static Dictionary<string, List<string>> Index
        {
            get
            {
                if (s_Index != null) return s_Index;
                s_Index = new Dictionary<string, List<string>>();
                string root = Root();
                if (root == null) return s_Index;
                foreach (string f in Directory.GetFiles(root, "*", SearchOption.AllDirectories).OrderBy(f => f, StringComparer.Ordinal))
                {
                    if (f.EndsWith(".meta")) continue;
                    string rel = Path.ChangeExtension(Path.GetRelativePath(root, f), null).Replace('\\', '/').ToLowerInvariant();
                    List<string> l;
                    if (!s_Index.TryGetValue(rel, out l)) s_Index[rel] = l = new List<string>();
                    l.Add(f);
                }
                return s_Index;
            }
        }

        internal static void Reset() { s_Index = null; s_Cache.Clear(); }

        static string Key(string path) { return path.Replace('\\', '/').Trim('/').ToLowerInvariant(); }
        static bool IsArt(Type t) { return typeof(Object).IsAssignableFrom(t) && t != typeof(Object) && t != typeof(GameObject) && t != typeof(TextAsset) && !typeof(Component).IsAssignableFrom(t) && !typeof(ScriptableObject).IsAssignableFrom(t); }

        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
        public static Object Load(string path, Type type)
        {
            List<string> files;
            if (Index.TryGetValue(Key(path), out files))
                foreach (string f in files.OrderBy(f => f.EndsWith(".json") ? 0 : 1))
                {
                    Object o = Pick(Asset(f, type), type);
                    if (o != null) return o;
                }
            // A missing path asked for as an art type gives a blank placeholder here, where
            // Unity's Resources.Load returns null for a path with no asset.
            return files == null && IsArt(type) ? Placeholder(Key(path), Path.GetFileName(path), type) : null;
        }

        public static Object[] LoadAll(string path) { return LoadAll(path, typeof(Object)); }
        public static T[] LoadAll<T>(string path) where T : Object { return LoadAll(path, typeof(T)).Cast<T>().ToArray(); }
        public static Object[] LoadAll(string path, Type type)
        {
            string k = Key(path);
            var r = new List<Object>();
            foreach (KeyValuePair<string, List<string>> e in Index)
                if (k == "" || e.Key == k || e.Key.StartsWith(k + "/"))
                    foreach (string f in e.Value) { Object o = Pick(Asset(f, type), type); if (o != null) r.Add(o); }
            return r.ToArray();
        }

        static Object Pick(Object asset, Type type)
        {
            var g = asset as GameObject;
            if (g != null && typeof(Component).IsAssignableFrom(type)) return g.GetComponent(type);
            return type.IsInstanceOfType(asset) ? asset : null;
        }

        static Object Placeholder(string key, string name, Type type) { return Cached(key + "|" + type.FullName, () => EngineSerialization.Named(type, name)); }

        // The asset a file holds: a prefab or ScriptableObject (.json), art (a placeholder of the asked or the file's kind), else a text asset.
        static Object Asset(string file, Type type)
        {
            string ext = Path.GetExtension(file).ToLowerInvariant(), name = Path.GetFileNameWithoutExtension(file);
            bool audio = s_Audio.Contains(ext), image = s_Image.Contains(ext) || ext == ".mat";
            if (audio || image)
            {
                // Audio, image and .mat files are never read here: the result is a placeholder of
                // the asked art type or of the file's kind, whereas Unity returns the imported
                // clip, texture or material.
                Type t = IsArt(type) ? type : EngineSerialization.FindType(audio ? "UnityEngine.AudioClip" : ext == ".mat" ? "UnityEngine.Material" : "UnityEngine.Texture2D");
                return t == null ? null : Placeholder(file, name, t);
            }
            if (type == typeof(TextAsset) || ext != ".json") return Cached(file + "|text", () => new TextAsset(File.ReadAllBytes(file)) { name = name });
            return Cached(file, () =>
            {
                JObject j;
                try { j = JObject.Parse(File.ReadAllText(file)); } catch (JsonException) { j = null; }
                bool so = j != null && j["type"] != null && j["components"] == null;
                // A .json file whose root has a type, components, children or name key becomes a
                // ScriptableObject or prefab here; in Unity every .json file in Resources loads as
                // a TextAsset.
                if (j == null || !so && j["components"] == null && j["children"] == null && j["name"] == null) return new TextAsset(File.ReadAllBytes(file)) { name = name };
                try { return so ? (Object)LoadScriptable(j, name) : LoadPrefab(j, name); }
                catch (Exception e) { Debug.LogError("Resources: cannot load " + file + ": " + e.Message); return null; }
            });
        }

        static Object Cached(string key, Func<Object> make)
        {
            Object o;
            if (!s_Cache.TryGetValue(key, out o)) s_Cache[key] = o = make();
            return o;
        }

        static Type ComponentType(string name)
        {
            Type t = EngineSerialization.FindType(name);
            if (t == null) throw new Exception("no type named " + name);
            return t;
        }

        static ScriptableObject LoadScriptable(JObject j, string name)
        {
            var so = (ScriptableObject)Activator.CreateInstance(ComponentType((string)j["type"]), true);
            so.name = name;
            var fields = j["fields"] as JObject;
            if (fields != null) Fill(so, fields, null);
            EngineSerialization.FillDefaults(so, fields);
            so.Created();
            return so;
        }

        static GameObject LoadPrefab(JObject j, string name)
        {
            var paths = new Dictionary<string, GameObject>();
            var given = new Dictionary<Component, JObject>();
            Engine.s_Limbo++;
            try
            {
                GameObject root = Build(j, null, "", paths, given);
                root.name = name;
                foreach (KeyValuePair<Component, JObject> p in given) Fill(p.Key, p.Value, paths);
                // Fields the file names (even as null) are kept as given; the others get the serializer's defaults.
                foreach (GameObject g in paths.Values)
                    foreach (Component c in g.m_Components.ToArray()) { JObject f; given.TryGetValue(c, out f); EngineSerialization.FillDefaults(c, f); }
                return root;
            }
            finally { Engine.s_Limbo--; }
        }

        static Vector3 V3(JToken t, Vector3 d) { return t == null ? d : t.ToObject<Vector3>(Serializer(null)); }

        static GameObject Build(JObject j, Transform parent, string path, Dictionary<string, GameObject> paths, Dictionary<Component, JObject> given)
        {
            var comps = (j["components"] as JArray ?? new JArray()).OfType<JObject>().ToList();
            bool rect = comps.Any(c => (string)c["type"] == "RectTransform");
            var g = new GameObject((string)j["name"] ?? "GameObject", rect ? new[] { typeof(RectTransform) } : new Type[0]);
            paths[path] = g;
            g.tag = (string)j["tag"] ?? "Untagged";
            JToken layer = j["layer"];
            g.layer = layer == null ? 0 : layer.Type == JTokenType.Integer ? (int)layer : LayerMask.Ensure((string)layer);
            g.m_ActiveSelf = j["active"] == null || (bool)j["active"];
            if (parent != null) g.transform.SetParent(parent, false);
            Transform t = g.transform;
            t.m_LocalPosition = V3(j["position"], Vector3.zero);
            t.m_LocalRotation = Quaternion.Euler(V3(j["rotation"], Vector3.zero));
            t.m_LocalScale = V3(j["scale"], Vector3.one);
            foreach (JObject c in comps)
            {
                Type type = ComponentType((string)c["type"]);
                Component comp = g.AddComponent(type);
                var fields = c["fields"] as JObject;
                var b = comp as Behaviour;
                if (b != null && c["enabled"] != null) b.m_Enabled = (bool)c["enabled"];
                if (fields != null) given[comp] = fields;
            }
            foreach (JObject ch in (j["children"] as JArray ?? new JArray()).OfType<JObject>())
                Build(ch, g.transform, (path == "" ? "" : path + "/") + ((string)ch["name"] ?? "GameObject"), paths, given);
            return g;
        }

        // Sets the named fields (or settable properties) from JSON; anchoredPosition last, as it depends on anchors and size.
        static void Fill(object target, JObject fields, Dictionary<string, GameObject> paths)
        {
            JsonSerializer s = Serializer(paths);
            foreach (JProperty p in fields.Properties().OrderBy(p => p.Name == "anchoredPosition" ? 1 : 0))
            {
                FieldInfo f = null; PropertyInfo pr = null;
                for (Type t = target.GetType(); t != null && f == null && pr == null; t = t.BaseType)
                {
                    const BindingFlags fl = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
                    f = t.GetField(p.Name, fl);
                    if (f == null) { pr = t.GetProperty(p.Name, fl); if (pr != null && !pr.CanWrite) pr = null; }
                }
                if (f == null && pr == null) { Debug.LogError("Resources: " + target.GetType().Name + " has no field " + p.Name); continue; }
                try
                {
                    if (f != null) f.SetValue(target, p.Value.ToObject(f.FieldType, s));
                    else pr.SetValue(target, p.Value.ToObject(pr.PropertyType, s));
                }
                catch (Exception e) { Debug.LogError("Resources: " + target.GetType().Name + "." + p.Name + ": " + e.Message); }
            }
        }

        static JsonSerializer Serializer(Dictionary<string, GameObject> paths)
        {
            var s = new JsonSerializer();
            s.Converters.Add(new ValueConverter());
            s.Converters.Add(new RefConverter { m_Paths = paths });
            return s;
        }

        // Vectors, quaternions, colours and layer masks from [..] arrays or {"x":..} / {"r":..} objects.
        sealed class ValueConverter : JsonConverter
        {
            public override bool CanWrite { get { return false; } }
            public override bool CanConvert(Type t) { return t == typeof(Vector2) || t == typeof(Vector3) || t == typeof(Vector4) || t == typeof(Quaternion) || t == typeof(Color) || t == typeof(LayerMask); }
            public override void WriteJson(JsonWriter w, object v, JsonSerializer s) { throw new NotSupportedException(); }
            public override object ReadJson(JsonReader reader, Type t, object existing, JsonSerializer s)
            {
                JToken j = JToken.Load(reader);
                if (t == typeof(LayerMask)) return (LayerMask)(j.Type == JTokenType.Array ? LayerMask.GetMask(j.ToObject<string[]>()) : (int)j);
                bool colour = t == typeof(Color);
                string[] names = colour ? new[] { "r", "g", "b", "a" } : new[] { "x", "y", "z", "w" };
                var v = new float[4];
                v[3] = colour ? 1 : 0;
                for (int i = 0; i < 4; i++)
                {
                    JToken e = j.Type == JTokenType.Array ? (i < ((JArray)j).Count ? j[i] : null) : j[names[i]];
                    if (e != null) v[i] = (float)e;
                }
                if (t == typeof(Vector2)) return new Vector2(v[0], v[1]);
                if (t == typeof(Vector3)) return new Vector3(v[0], v[1], v[2]);
                if (t == typeof(Vector4)) return new Vector4(v[0], v[1], v[2], v[3]);
                if (t == typeof(Quaternion)) return j.Type == JTokenType.Array && ((JArray)j).Count == 3 ? Quaternion.Euler(v[0], v[1], v[2]) : new Quaternion(v[0], v[1], v[2], v[3]);
                return new Color(v[0], v[1], v[2], v[3]);
            }
        }

        // An engine object field: "res:<path>" loads that resource; any other string is the path of an object in the same prefab
        // (or, for a ScriptableObject field, the name of its type).
        sealed class RefConverter : JsonConverter
        {
            internal Dictionary<string, GameObject> m_Paths;
            public override bool CanWrite { get { return false; } }
            public override bool CanConvert(Type t) { return typeof(Object).IsAssignableFrom(t); }
            public override void WriteJson(JsonWriter w, object v, JsonSerializer s) { throw new NotSupportedException(); }
            public override object ReadJson(JsonReader reader, Type t, object existing, JsonSerializer s)
            {
                JToken j = JToken.Load(reader);
                if (j.Type != JTokenType.String) return null;
                string v = (string)j;
                if (v.StartsWith("res:")) return Load(v.Substring(4), t);
                GameObject g;
                if (m_Paths == null || !m_Paths.TryGetValue(v, out g))
                {
                    // A ScriptableObject field may instead name a ScriptableObject type: a new instance of it.
                    Type st = typeof(ScriptableObject).IsAssignableFrom(t) ? EngineSerialization.FindType(v) : null;
                    if (st != null && t.IsAssignableFrom(st)) return ScriptableObject.CreateInstance(st);
                    throw new Exception("no object at path '" + v + "'");
                }
                if (t == typeof(GameObject) || t == typeof(Object)) return g;
                Component c = g.GetComponent(t);
                if (c == null) throw new Exception("'" + v + "' has no " + t.Name);
                return c;
            }
        }
    }
}
