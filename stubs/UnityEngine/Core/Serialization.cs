// Stand-in for UnityEngine (Unity engine): serialized fields (defaults on creation, placeholders for views) and Object.Instantiate's cloning.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    static class EngineSerialization
    {
        const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Dictionary<Type, FieldInfo[]> s_Serialized = new Dictionary<Type, FieldInfo[]>(), s_All = new Dictionary<Type, FieldInfo[]>();
        static readonly string[] s_ViewTypes = { "GameObject", "Transform", "RectTransform", "Image", "Text", "TextMeshProUGUI", "TextMeshPro", "Button", "Toggle", "Slider",
            "CanvasGroup", "SpriteRenderer", "LineRenderer", "TrailRenderer", "ParticleSystem", "Sprite", "Texture", "Texture2D", "AudioClip", "Material", "TMP_InputField" };

        internal static bool IsEngineType(Type t) { string n = t.Namespace ?? ""; return n.StartsWith("UnityEngine") || n.StartsWith("TMPro"); }
        static bool IsBase(Type t) { return t == null || t == typeof(object) || t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour) || t == typeof(ScriptableObject); }
        static bool IsPlainClass(Type t) { return t.IsClass && !t.IsAbstract && (t.IsDefined(typeof(SerializableAttribute), false) || t.Namespace == "UnityEngine.Events") && !typeof(Object).IsAssignableFrom(t) && !typeof(Delegate).IsAssignableFrom(t) && !(t.Namespace ?? "").StartsWith("System"); }
        static Type ListElement(Type t) { return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) ? t.GetGenericArguments()[0] : null; }

        static bool IsSerializable(Type t, bool element = false)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsValueType) return IsEngineType(t) || t.IsDefined(typeof(SerializableAttribute), false);
            if (!element && t.IsArray && t.GetArrayRank() == 1) return IsSerializable(t.GetElementType(), true);
            Type e = element ? null : ListElement(t);
            return e != null ? IsSerializable(e, true) : IsPlainClass(t);
        }

        // The fields Unity serializes: public or [SerializeField], not [NonSerialized], of a serializable kind.
        internal static FieldInfo[] SerializedFields(Type type)
        {
            FieldInfo[] r;
            if (s_Serialized.TryGetValue(type, out r)) return r;
            var l = new List<FieldInfo>();
            for (Type t = type; !IsBase(t); t = t.BaseType)
                l.InsertRange(0, t.GetFields(Declared).Where(f => (f.IsPublic && !f.IsDefined(typeof(NonSerializedAttribute), false) || f.IsDefined(typeof(SerializeField), false)) && !f.IsInitOnly && IsSerializable(f.FieldType)));
            return s_Serialized[type] = l.ToArray();
        }

        internal static FieldInfo[] AllFields(Type type)
        {
            FieldInfo[] r;
            if (s_All.TryGetValue(type, out r)) return r;
            var l = new List<FieldInfo>();
            for (Type t = type; !IsBase(t); t = t.BaseType) l.AddRange(t.GetFields(Declared).Where(f => !f.IsInitOnly));
            return s_All[type] = l.ToArray();
        }

        static FieldInfo[] CopiedFields(Type t) { return IsEngineType(t) ? AllFields(t) : SerializedFields(t); }

        static readonly Dictionary<string, Type> s_Types = new Dictionary<string, Type>();
        internal static Type FindType(string name)
        {
            Type r;
            if (!s_Types.TryGetValue(name, out r)) s_Types[name] = r = Search(name);
            return r;
        }
        static Type Search(string name)
        {
            // The game's own assembly first.
            Assembly[] all = new[] { typeof(Object).Assembly }.Concat(AppDomain.CurrentDomain.GetAssemblies()).Distinct().ToArray();
            foreach (Assembly a in all)
            {
                Type t = a.GetType(name, false);
                if (t != null) return t;
            }
            foreach (Assembly a in all)
            {
                Type[] types;
                try { types = a.GetTypes(); } catch (ReflectionTypeLoadException e) { types = e.Types.Where(x => x != null).ToArray(); }
                Type t = types.FirstOrDefault(x => x.Name == name && !x.IsNested) ?? types.FirstOrDefault(x => x.Name == name);
                if (t != null) return t;
            }
            return null;
        }

        // Null serialized fields of a new game behaviour: arrays and lists become empty, plain serializable classes new,
        // and pure view types (renderers, texts, sprites...) get a blank placeholder, as a scene always holds them.
        internal static void FillDefaults(Object owner, Newtonsoft.Json.Linq.JObject given = null)
        {
            if (IsEngineType(owner.GetType())) return;
            var comp = owner as Component;
            foreach (FieldInfo f in SerializedFields(owner.GetType()))
            {
                if (f.GetValue(owner) != null || given != null && given[f.Name] != null) continue;
                Type t = f.FieldType;
                object v = null;
                if (IsEngineType(t) && s_ViewTypes.Contains(t.Name)) { if (comp != null) v = Placeholder(comp, f.Name, t); }
                else if (t == typeof(string)) v = "";
                else if (!typeof(Object).IsAssignableFrom(t)) v = NewPlain(t, 0);
                if (v != null) f.SetValue(owner, v);
            }
        }

        static object NewPlain(Type t, int depth)
        {
            if (t.IsArray) return Array.CreateInstance(t.GetElementType(), 0);
            if (ListElement(t) != null) return Activator.CreateInstance(t);
            if (depth > 6 || !IsPlainClass(t) || t.GetConstructor(Type.EmptyTypes) == null) return null;
            object o = Activator.CreateInstance(t);
            foreach (FieldInfo f in SerializedFields(t))
                if (f.GetValue(o) == null && !typeof(Object).IsAssignableFrom(f.FieldType)) f.SetValue(o, f.FieldType == typeof(string) ? "" : NewPlain(f.FieldType, depth + 1));
            return o;
        }

        static object Placeholder(Component owner, string name, Type t)
        {
            if (!typeof(GameObject).IsAssignableFrom(t) && !typeof(Component).IsAssignableFrom(t)) return Named(t, name);
            // The placeholder becomes a child of the owner, so it shows up among the owner's
            // children; in Unity an unassigned serialized reference stays null and adds no child
            // object.
            var g = new GameObject(name, owner.transform is RectTransform || t == typeof(RectTransform) ? new[] { typeof(RectTransform) } : new Type[0]);
            g.layer = owner.gameObject.layer;
            g.transform.SetParent(owner.transform, false);
            if (t == typeof(GameObject)) return g;
            Component c = g.AddComponent(t);
            // A button or toggle shows through its Image, as Unity's UI menu makes it.
            var sel = c as UI.Selectable;
            if (sel != null) sel.targetGraphic = g.AddComponent<UI.Image>();
            return c;
        }

        // A blank asset of type t (a sprite, a clip...) with that name; null if t cannot be made.
        internal static Object Named(Type t, string name)
        {
            try { var o = (Object)Activator.CreateInstance(t, true); o.name = name; return o; }
            catch (Exception) { return null; }
        }

        internal static object CloneValue(object v, Dictionary<Object, Object> map, int depth)
        {
            // A null plain-class field stays null in the clone, whereas Unity's serializer cannot
            // keep null for such a field and gives the clone a new instance.
            if (v == null) return null;
            var o = v as Object;
            if ((object)o != null) { Object m; return map != null && map.TryGetValue(o, out m) ? m : v; }
            Type t = v.GetType();
            if (t.IsValueType || v is string) return v;
            var a = v as Array;
            if (a != null && a.Rank == 1)
            {
                Array r = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) r.SetValue(CloneValue(a.GetValue(i), map, depth + 1), i);
                return r;
            }
            if (ListElement(t) != null)
            {
                var r = (IList)Activator.CreateInstance(t);
                foreach (object e in (IList)v) r.Add(CloneValue(e, map, depth + 1));
                return r;
            }
            // Beyond depth 8, or for a type that is not a plain serializable class, the original
            // object is handed back, so the clone shares it with the source; Unity's Instantiate
            // never shares a plain-class object between original and clone.
            if (depth > 8 || !IsPlainClass(t)) return v;
            object n = t.GetConstructor(Type.EmptyTypes) != null ? Activator.CreateInstance(t) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
            // Every non-readonly field of a plain class is copied here, including private fields
            // that are not serialized; Unity copies only serialized fields, and the clone's other
            // fields keep the values its constructor and initializers give.
            foreach (FieldInfo f in AllFields(t)) f.SetValue(n, CloneValue(f.GetValue(v), map, depth + 1));
            return n;
        }

        internal static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            foreach (FieldInfo f in CopiedFields(from.GetType())) f.SetValue(to, CloneValue(f.GetValue(from), map, 0));
        }
    }

    static class EngineCloner
    {
        internal static Object Instantiate(Object original, Transform parent, bool worldStays, Vector3? position, Quaternion rotation)
        {
            if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
            var src = original as GameObject ?? (original is Component ? ((Component)original).m_GameObject : null);
            if (src == null)
            {
                var o = (Object)Activator.CreateInstance(original.GetType(), true);
                EngineSerialization.CopyFields(original, o, null);
                o.name = original.name + "(Clone)";
                var so = o as ScriptableObject;
                if (so != null) so.Created();
                return o;
            }
            var map = new Dictionary<Object, Object>();
            GameObject copy;
            Engine.s_Limbo++;
            try
            {
                copy = CloneTree(src, map);
                foreach (KeyValuePair<Object, Object> p in map.ToArray())
                {
                    var b = p.Key as Behaviour;
                    if (b != null) ((Behaviour)p.Value).m_Enabled = b.m_Enabled;
                    if (p.Key is Component && !(p.Key is Transform)) EngineSerialization.CopyFields(p.Key, p.Value, map);
                }
            }
            finally { Engine.s_Limbo--; }
            copy.name = src.name + "(Clone)";
            Transform t = copy.m_Transform, st = src.m_Transform;
            if (parent != null) { t.m_Parent = parent; parent.m_Children.Add(t); }
            if (position.HasValue) { t.position = position.Value; t.rotation = rotation; }
            else if (worldStays) { t.position = st.position; t.rotation = st.rotation; }
            Engine.Enter(copy);
            Engine.Wake(copy);
            return map[original];
        }

        static GameObject CloneTree(GameObject g, Dictionary<Object, Object> map)
        {
            Transform s = g.m_Transform;
            var sr = s as RectTransform;
            var c = new GameObject(g.name, sr != null ? new[] { typeof(RectTransform) } : new Type[0]) { tag = g.tag, layer = g.layer, hideFlags = g.hideFlags };
            c.m_ActiveSelf = g.m_ActiveSelf;
            if (sr != null) ((RectTransform)c.m_Transform).CopyRect(sr);
            Transform t = c.m_Transform;
            t.m_LocalPosition = s.m_LocalPosition; t.m_LocalRotation = s.m_LocalRotation; t.m_LocalScale = s.m_LocalScale;
            map[g] = c; map[s] = t;
            foreach (Component comp in g.m_Components)
            {
                if (comp is Transform) continue;
                var n = (Component)Activator.CreateInstance(comp.GetType(), true);
                n.m_GameObject = c;
                c.m_Components.Add(n);
                map[comp] = n;
            }
            foreach (Transform ch in s.m_Children)
            {
                GameObject cc = CloneTree(ch.m_GameObject, map);
                cc.m_Transform.m_Parent = t;
                t.m_Children.Add(cc.m_Transform);
            }
            return c;
        }
    }
}
