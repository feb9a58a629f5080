// Stand-in for Unity's engine core (Animator): parameters and a small state machine; no animation clips.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        private readonly string m_Name;

        internal AnimatorStateInfo(string name)
        {
            m_Name = name;
        }

        public bool IsName(string name)
        {
            // Only an exact match of the bare state name counts here; Unity's IsName also accepts
            // the layer-qualified path.
            return name == m_Name;
        }
    }

    public sealed class Animator : Behaviour
    {
        private sealed class Transition
        {
            public string From;
            public string Trigger;
            public float Seconds;
            public string To;
        }

        [NonSerialized] private Dictionary<string, bool> m_Parameters = new Dictionary<string, bool>();
        private readonly Dictionary<string, Action<float>> m_States = new Dictionary<string, Action<float>>();
        private readonly List<Transition> m_Transitions = new List<Transition>();
        private string m_Default;
        [NonSerialized] private string m_Current;
        [NonSerialized] private float m_StateTime;

        public void SetTrigger(string name)
        {
            // An unknown parameter name is added silently in this stub, where Unity warns that the
            // parameter does not exist.
            m_Parameters[name] = true;
        }

        public void SetBool(string name, bool value)
        {
            m_Parameters[name] = value;
        }

        public bool GetBool(string name)
        {
            bool value;
            return m_Parameters.TryGetValue(name, out value) && value;
        }

        // pose(secondsInState) is called each frame while in the state.
        public void AddState(string name, Action<float> pose)
        {
            m_States[name] = pose;
        }

        public void SetDefaultState(string name)
        {
            m_Default = name;
        }

        // The trigger is used up when the transition fires.
        public void AddTrigger(string from, string trigger, string to)
        {
            m_Transitions.Add(new Transition { From = from, Trigger = trigger, To = to });
        }

        // After `seconds` in `from` go to `to`.
        public void AddExit(string from, float seconds, string to)
        {
            m_Transitions.Add(new Transition { From = from, Seconds = seconds, To = to });
        }

        // Without a state machine IsName is always false.
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            // layerIndex is ignored, so every index reads the one state machine, unlike Unity's
            // separate state per layer.
            if (m_Current == null)
            {
                m_Current = m_Default;
            }
            return new AnimatorStateInfo(m_Current);
        }

        // Each frame before Update, in scaled time.
        internal void Tick(float deltaTime)
        {
            if (m_States.Count == 0)
            {
                return;
            }
            if (m_Current == null)
            {
                m_Current = m_Default;
            }
            else
            {
                m_StateTime += deltaTime;
                foreach (Transition t in m_Transitions)
                {
                    bool fire = t.From == m_Current && (t.Trigger != null ? GetBool(t.Trigger) : m_StateTime >= t.Seconds);
                    if (fire)
                    {
                        if (t.Trigger != null)
                        {
                            m_Parameters[t.Trigger] = false;
                        }
                        m_Current = t.To;
                        m_StateTime = 0f;
                        break;
                    }
                }
            }
            m_States[m_Current](m_StateTime);
        }

        public override string Describe()
        {
            List<string> parameters = new List<string>();
            foreach (KeyValuePair<string, bool> p in m_Parameters)
            {
                parameters.Add(p.Key + "=" + p.Value);
            }
            return base.Describe() + (m_Current != null ? " state=" + m_Current : "") + " parameters={" + string.Join(", ", parameters.ToArray()) + "}";
        }
    }
}
