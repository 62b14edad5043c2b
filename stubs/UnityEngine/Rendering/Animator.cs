// Stand-in for UnityEngine (Unity engine): an Animator without a controller asset. It keeps the parameters it is given;
// each trigger, changed bool or Play enters a state of that name, which its StateMachineBehaviours see, and which ends on the next frame.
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

        T Get<T>(string name) { object v; return m_Params.TryGetValue(name, out v) && v is T ? (T)v : default(T); }
        public void SetTrigger(string name) { m_Params[name] = true; Enter(name, true); }
        public void ResetTrigger(string name) { m_Params.Remove(name); }
        public bool GetBool(string name) { return Get<bool>(name); }
        public void SetBool(string name, bool value)
        {
            object old;
            bool changed = !m_Params.TryGetValue(name, out old) || !value.Equals(old);
            m_Params[name] = value;
            if (changed) Enter(name, false);
        }
        public void SetFloat(string name, float value) { m_Params[name] = value; }
        public int GetInteger(string name) { return Get<int>(name); }
        public void SetInteger(string name, int value) { m_Params[name] = value; }
        public void Play(string stateName) { Enter(stateName, false); }
        // Hash 0 plays the current (or last) state again.
        public void Play(int stateNameHash) { Enter(stateNameHash == 0 ? m_State ?? m_Last ?? "" : stateNameHash.ToString(), false); }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo { m_Name = m_State ?? "" }; }
        public bool IsInTransition(int layerIndex) { return false; }

        void Enter(string state, bool byTrigger)
        {
            if (!isActiveAndEnabled) return;
            if (m_State != null) Exit(0);
            m_State = m_Last = state;
            m_ByTrigger = byTrigger;
            m_Entered = Time.frameCount;
            var info = new AnimatorStateInfo { m_Name = state };
            foreach (StateMachineBehaviour b in Live.ToArray()) if (b != null) { b.OnStateEnter(this, info, 0); b.OnStateEnter(this, info, 0, default(AnimatorControllerPlayable)); }
        }

        void Exit(float normalizedTime)
        {
            var info = new AnimatorStateInfo { m_Name = m_State, normalizedTime = normalizedTime };
            if (m_ByTrigger) m_Params.Remove(m_State);
            m_State = null;
            foreach (StateMachineBehaviour b in Live.ToArray()) if (b != null) { b.OnStateExit(this, info, 0); b.OnStateExit(this, info, 0, default(AnimatorControllerPlayable)); }
        }

        // A state plays to its end on the frame after it was entered.
        void Update()
        {
            if (m_State == null || Time.frameCount <= m_Entered) return;
            var info = new AnimatorStateInfo { m_Name = m_State, normalizedTime = 1 };
            foreach (StateMachineBehaviour b in Live.ToArray()) if (b != null) { b.OnStateUpdate(this, info, 0); b.OnStateUpdate(this, info, 0, default(AnimatorControllerPlayable)); }
            if (m_State == info.m_Name) Exit(1);
        }

        // As in Unity, a disabled Animator goes back to its defaults.
        void OnDisable() { m_Params.Clear(); m_State = null; }
    }
}
