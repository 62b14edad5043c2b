// Stand-in for UnityEngine (Unity engine): an Animator without a controller asset. It keeps the parameters it is given;
// each trigger, changed bool or Play enters a state of that name, which its StateMachineBehaviours see, and which ends on the next frame.
// Where the view declares the states of its controller, the Animator starts at the first one when enabled; a declared state plays
// its clip in game time times the speed, calls the clip's events on the Animator's GameObject, and when the clip has ended moves on
// to the first other declared state whose conditions hold (else it holds its last frame); bools then choose states, not name them,
// and parameters never set read as the controller's defaults.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Experimental.Director;

namespace UnityEngine.Experimental.Director
{
    public struct AnimatorControllerPlayable { }
}

namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        internal string m_Name;
        public float normalizedTime { get; internal set; }
        public bool IsName(string name) { return m_Name == name; }
    }

    public abstract class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex, AnimatorControllerPlayable controller) { }
        public virtual void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex, AnimatorControllerPlayable controller) { }
        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex, AnimatorControllerPlayable controller) { }
    }

    // A Behaviour that the frame loop updates (a MonoBehaviour here, so that the loop reaches it).
    public class Animator : MonoBehaviour
    {
        readonly Dictionary<string, object> m_Params = new Dictionary<string, object>();
        readonly List<StateMachineBehaviour> m_Live = new List<StateMachineBehaviour>();
        // The StateMachineBehaviours as the view gives them; each Animator runs its own copies.
        public List<StateMachineBehaviour> behaviours = new List<StateMachineBehaviour>();
        string m_State, m_Last;
        bool m_ByTrigger;
        int m_Entered;
        public float speed { get; set; } = 1;
        public bool logWarnings { get; set; } = true;
        // Stand-in only: the states of the controller and the parameters' defaults, as the view declares them.
        public readonly List<State> states = new List<State>();
        public readonly Dictionary<string, object> defaults = new Dictionary<string, object>();
        float m_Time;
        int m_Fired;

        // A state of the controller: the conditions that lead into it ("P" a bool that is true, "!P" false, "P=N" an int; none:
        // only at the start, by Play or by its trigger), its clip's length in seconds and events (time, method name, in time order),
        // the float parameter that multiplies its speed, and the StateMachineBehaviours on it.
        public class State
        {
            public string name, speedParameter;
            public string[] conditions = new string[0];
            public float length;
            public List<KeyValuePair<float, string>> events = new List<KeyValuePair<float, string>>();
            public List<StateMachineBehaviour> behaviours = new List<StateMachineBehaviour>();
        }

        List<StateMachineBehaviour> Live
        {
            get
            {
                while (m_Live.Count < behaviours.Count) { StateMachineBehaviour b = behaviours[m_Live.Count]; m_Live.Add(b != null ? Instantiate(b) : null); }
                return m_Live;
            }
        }

        // Stand-in only: gives this Animator a StateMachineBehaviour, as its controller would.
        public T AddBehaviour<T>() where T : StateMachineBehaviour
        {
            var b = ScriptableObject.CreateInstance<T>();
            Live.Add(b);
            behaviours.Add(b);
            return b;
        }
        public T GetBehaviour<T>() where T : StateMachineBehaviour { return Live.OfType<T>().FirstOrDefault(); }

        T Get<T>(string name) { object v; return (m_Params.TryGetValue(name, out v) || defaults.TryGetValue(name, out v)) && v is T ? (T)v : default(T); }
        public void SetTrigger(string name) { m_Params[name] = true; Enter(name, true); }
        public void ResetTrigger(string name) { m_Params.Remove(name); }
        public bool GetBool(string name) { return Get<bool>(name); }
        public void SetBool(string name, bool value)
        {
            object old;
            bool changed = !m_Params.TryGetValue(name, out old) || !value.Equals(old);
            m_Params[name] = value;
            if (changed && states.Count == 0) Enter(name, false);
        }
        public void SetFloat(string name, float value) { m_Params[name] = value; }
        public int GetInteger(string name) { return Get<int>(name); }
        public void SetInteger(string name, int value) { m_Params[name] = value; }
        public void Play(string stateName) { Enter(stateName, false); }
        // Hash 0 plays the current (or last) state again.
        public void Play(int stateNameHash) { Enter(stateNameHash == 0 ? m_State ?? m_Last ?? "" : stateNameHash.ToString(), false); }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo { m_Name = m_State ?? "" }; }
        public bool IsInTransition(int layerIndex) { return false; }

        State Declared(string name) { return states.FirstOrDefault(s => s.name == name); }

        // The behaviours that see a state: the Animator's own and those on the declared state.
        StateMachineBehaviour[] Seeing(string state)
        {
            State s = Declared(state);
            return Live.Concat(s != null ? s.behaviours : Enumerable.Empty<StateMachineBehaviour>()).Where(b => b != null).ToArray();
        }

        bool Holds(string condition)
        {
            string[] p = condition.TrimStart('!').Split('=');
            return p.Length > 1 ? GetInteger(p[0]) == int.Parse(p[1]) : GetBool(p[0]) != condition.StartsWith("!");
        }

        void Enter(string state, bool byTrigger)
        {
            if (!isActiveAndEnabled) return;
            if (m_State != null) Exit(0);
            m_State = m_Last = state;
            m_ByTrigger = byTrigger;
            m_Entered = Time.frameCount;
            m_Time = m_Fired = 0;
            var info = new AnimatorStateInfo { m_Name = state };
            foreach (StateMachineBehaviour b in Seeing(state)) { b.OnStateEnter(this, info, 0); b.OnStateEnter(this, info, 0, default(AnimatorControllerPlayable)); }
        }

        void Exit(float normalizedTime)
        {
            var info = new AnimatorStateInfo { m_Name = m_State, normalizedTime = normalizedTime };
            if (m_ByTrigger) m_Params.Remove(m_State);
            m_State = null;
            foreach (StateMachineBehaviour b in Seeing(info.m_Name)) { b.OnStateExit(this, info, 0); b.OnStateExit(this, info, 0, default(AnimatorControllerPlayable)); }
        }

        // A state that is not declared plays to its end on the frame after it was entered; a declared one plays its clip,
        // then its events that are due, then moves on.
        void Update()
        {
            if (m_State == null || Time.frameCount <= m_Entered) return;
            State clip = Declared(m_State);
            int entered = m_Entered;
            if (clip != null)
                m_Time = Mathf.Min(m_Time + Time.deltaTime * speed * (clip.speedParameter == null ? 1 : Get<float>(clip.speedParameter)), clip.length);
            var info = new AnimatorStateInfo { m_Name = m_State, normalizedTime = clip != null && clip.length > 0 ? m_Time / clip.length : 1 };
            foreach (StateMachineBehaviour b in Seeing(m_State)) { b.OnStateUpdate(this, info, 0); b.OnStateUpdate(this, info, 0, default(AnimatorControllerPlayable)); }
            if (clip == null) { if (m_State == info.m_Name) Exit(1); return; }
            while (m_Fired < clip.events.Count && clip.events[m_Fired].Key <= m_Time && m_State == clip.name && m_Entered == entered)
            {
                gameObject.Send(clip.events[m_Fired++].Value);
            }
            State next = states.FirstOrDefault(s => s != clip && s.conditions.Length > 0 && s.conditions.All(Holds));
            if (m_Time >= clip.length && m_State == clip.name && m_Entered == entered && next != null) Enter(next.name, false);
        }

        void OnEnable() { if (states.Count > 0) Enter(states[0].name, false); }

        // As in Unity, a disabled Animator goes back to its defaults.
        void OnDisable() { m_Params.Clear(); m_State = null; }
    }
}
