// Stand-in for UnityEngine (Unity engine): the player loop (lifecycle messages in Unity's order, end-of-frame destroy) and its entry for the host and tests.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    // Messages found by name on the object's type (private or public, inherited), cached per type.
    static class EngineMessages
    {
        static readonly Dictionary<(Type, string, int), MethodInfo> s_Cache = new Dictionary<(Type, string, int), MethodInfo>();
        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        static MethodInfo Find(Type type, string name, int args)
        {
            MethodInfo m;
            if (!s_Cache.TryGetValue((type, name, args), out m))
            {
                for (Type t = type; t != null && m == null; t = t.BaseType)
                    m = t.GetMethods(Flags).FirstOrDefault(x => x.Name == name && x.GetParameters().Length == args && !x.IsGenericMethod);
                s_Cache[(type, name, args)] = m;
            }
            return m;
        }

        // As in Unity, a message may be declared without its parameter.
        internal static MethodInfo Lookup(Type type, string name, int args) { return Find(type, name, args) ?? (args > 0 ? Find(type, name, 0) : null); }

        // Calls the message if the type has it; an exception is logged and swallowed, as Unity does.
        public static bool Send(object target, string name, params object[] args)
        {
            MethodInfo m = Lookup(target.GetType(), name, args.Length);
            if (m == null) return false;
            try
            {
                object r = m.Invoke(target, m.GetParameters().Length == 0 ? null : args);
                var e = r as System.Collections.IEnumerator;
                var mb = target as MonoBehaviour;
                // Any message that returns IEnumerator is started as a coroutine here. Unity
                // refuses this for Update, LateUpdate and FixedUpdate.
                if (e != null && mb != null) mb.StartCoroutine(e);
            }
            catch (TargetInvocationException ex) { Debug.LogException(ex.InnerException ?? ex); }
            return true;
        }
    }

    public static class Engine
    {
        internal static readonly List<GameObject> s_Objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
        static readonly List<KeyValuePair<Object, double>> s_Doomed = new List<KeyValuePair<Object, double>>();
        internal static int s_Limbo;

        internal static void Added(Component c)
        {
            c.OnSceneEnter();
            var mb = c as MonoBehaviour;
            if (mb == null) return;
            EngineSerialization.FillDefaults(mb);
            s_Behaviours.Add(mb);
            if (c.m_GameObject.activeInHierarchy) Wake(mb);
        }

        static void Wake(MonoBehaviour mb)
        {
            if (!mb.m_Awoken) { mb.m_Awoken = true; EngineMessages.Send(mb, "Awake"); }
            if (mb.m_Enabled && !mb.m_OnEnableCalled && mb.m_GameObject.activeInHierarchy && !mb.m_Destroyed) { mb.m_OnEnableCalled = true; EngineMessages.Send(mb, "OnEnable"); }
        }

        static void Sleep(MonoBehaviour mb)
        {
            if (!mb.m_OnEnableCalled) return;
            mb.m_OnEnableCalled = false;
            EngineMessages.Send(mb, "OnDisable");
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (!b.m_Enabled && b is Collider2D) Physics2D.Forget((Collider2D)b);
            var mb = b as MonoBehaviour;
            if (mb == null || !b.m_GameObject.activeInHierarchy || b.m_GameObject.m_Limbo) return;
            if (b.m_Enabled) Wake(mb); else Sleep(mb);
        }

        // Called after activeSelf or the parent of g changed; 'was' is g's activeInHierarchy before.
        internal static void ActivityChanged(GameObject g, bool was)
        {
            if (g.m_Limbo || g.activeInHierarchy == was) return;
            if (was) Deactivate(g); else Activate(g);
        }

        static void Activate(GameObject g)
        {
            foreach (Component c in g.m_Components.ToArray())
            {
                if (!g.activeInHierarchy) return;
                var mb = c as MonoBehaviour;
                if (mb != null && !mb.m_Destroyed) Wake(mb);
            }
            foreach (Transform ch in g.m_Transform.m_Children.ToArray())
                if (ch.m_GameObject.activeInHierarchy) Activate(ch.m_GameObject);
        }

        static void Deactivate(GameObject g)
        {
            foreach (Component c in g.m_Components.ToArray())
            {
                if (c is Collider2D) Physics2D.Forget((Collider2D)c);
                var mb = c as MonoBehaviour;
                if (mb == null) continue;
                Sleep(mb);
                EngineCoroutines.StopAll(mb);
            }
            foreach (Transform ch in g.m_Transform.m_Children.ToArray())
                if (ch.m_GameObject.m_ActiveSelf) Deactivate(ch.m_GameObject);
        }

        internal static void ScheduleDestroy(Object o, float t) { s_Doomed.Add(new KeyValuePair<Object, double>(o, Time.s_Time + t)); }

        internal static void DestroyNow(Object o)
        {
            if (!o) return;
            var g = o as GameObject;
            var c = o as Component;
            if (g != null)
            {
                if (g.activeInHierarchy) Deactivate(g);
                Kill(g);
                if (g.m_Transform.m_Parent != null) g.m_Transform.m_Parent.m_Children.RemoveAll(t => (object)t == g.m_Transform);
                g.m_Transform.m_Parent = null;
            }
            else if (c != null)
            {
                if (c is Transform) { Debug.LogError("Destroying the transform component is not permitted."); return; }
                var mb = c as MonoBehaviour;
                if (mb != null) Sleep(mb);
                KillComponent(c);
                c.m_GameObject.m_Components.Remove(c);
            }
            else o.m_Destroyed = true;
        }

        static void Kill(GameObject g)
        {
            foreach (Transform ch in g.m_Transform.m_Children.ToArray()) Kill(ch.m_GameObject);
            foreach (Component c in g.m_Components.ToArray()) KillComponent(c);
            s_Objects.Remove(g);
            g.m_Destroyed = true;
        }

        // OnDestroy (if it woke; nothing in limbo ever does), out of the loop and the scene's registries, dead.
        static void KillComponent(Component c)
        {
            var mb = c as MonoBehaviour;
            bool limbo = c.m_GameObject.m_Limbo;
            if (mb != null)
            {
                if (mb.m_Awoken && !limbo) EngineMessages.Send(mb, "OnDestroy");
                EngineCoroutines.StopAll(mb);
                s_Behaviours.Remove(mb);
            }
            if (!limbo) c.OnSceneLeave();
            c.m_Destroyed = true;
        }

        // Brings a tree built in limbo (a clone) into the running scene.
        internal static void Enter(GameObject g)
        {
            g.m_Limbo = false;
            s_Objects.Add(g);
            foreach (Component c in g.m_Components.ToArray())
            {
                c.OnSceneEnter();
                var mb = c as MonoBehaviour;
                if (mb != null) s_Behaviours.Add(mb);
            }
            foreach (Transform ch in g.m_Transform.m_Children) Enter(ch.m_GameObject);
        }
        internal static void Wake(GameObject g) { if (g.activeInHierarchy) Activate(g); }

        static void Each(List<MonoBehaviour> list, Action<MonoBehaviour> f)
        {
            // Behaviours are visited in the order they were added to the scene. Unity orders
            // scripts by its script execution order settings.
            foreach (MonoBehaviour mb in list)
                if (!mb.m_Destroyed && mb.m_Enabled && mb.m_GameObject.activeInHierarchy) f(mb);
        }

        /// One frame of the player: input edges, time, Start, physics, Update, coroutines, LateUpdate, end of frame, destroys.
        public static void RunFrame(float deltaTime)
        {
            Input.NextFrame();
            Time.Advance(deltaTime);
            var list = s_Behaviours.ToList();
            Each(list, mb => { if (!mb.m_Started) { mb.m_Started = true; EngineMessages.Send(mb, "Start"); } });
            // Physics steps exactly once per frame here, and no FixedUpdate message is sent. Unity
            // runs the physics step zero or more times per frame on its fixed timestep and sends
            // FixedUpdate before each step.
            Physics2D.Step();
            Each(list, mb => { if (mb.m_Started) EngineMessages.Send(mb, "Update"); });
            EngineCoroutines.Run(false);
            Each(list, mb => { if (mb.m_Started) EngineMessages.Send(mb, "LateUpdate"); });
            EngineCoroutines.Run(true);
            Flush();
        }

        static void Flush()
        {
            for (int i = 0; i < s_Doomed.Count; i++)
                if (s_Doomed[i].Value <= Time.s_Time) { Object o = s_Doomed[i].Key; s_Doomed.RemoveAt(i--); DestroyNow(o); }
        }

        public static void ApplicationPause(bool paused)
        {
            foreach (MonoBehaviour mb in s_Behaviours.ToList())
                if (!mb.m_Destroyed && mb.m_GameObject.activeInHierarchy) EngineMessages.Send(mb, "OnApplicationPause", paused);
        }

        /// Destroys every object and clears time, input, coroutines and registries, for a fresh scene in the same process.
        public static void Reset()
        {
            foreach (GameObject g in s_Objects.ToArray()) if (g && g.m_Transform.m_Parent == null) DestroyNow(g);
            s_Objects.Clear(); s_Behaviours.Clear(); s_Doomed.Clear(); s_Limbo = 0;
            EngineCoroutines.Clear();
            Time.Reset();
            Input.Reset();
            Physics2D.Reset();
            Camera.Reset();
            Resources.Reset();
            Application.ClearLogHandlers();
        }
    }
}
