// Stand-in for the Unity engine's Animator and StateMachineBehaviour. The host lays out the states and
// transitions, as an animator controller asset would; after Update each frame the animator takes the first
// transition whose bool parameter is set and whose time in the current state has passed.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
    }

    public class StateMachineBehaviour
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
        }

        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
        }
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        readonly Dictionary<string, StateMachineBehaviour[]> states = new Dictionary<string, StateMachineBehaviour[]>();
        readonly List<(string from, string to, string condition, float exitTime)> transitions = new List<(string, string, string, float)>();
        float timeInState;

        /// <summary>The state the animator is in; null until its first evaluation enters the first state.</summary>
        public string currentState { get; private set; }

        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.TryGetValue(name, out bool value) && value;
        public void SetFloat(string name, float value) => floats[name] = value;
        public float GetFloat(string name) => floats.TryGetValue(name, out float value) ? value : 0;

        /// <summary>Adds a state with its behaviours; the first state added is the entry state.</summary>
        public void AddState(string name, params StateMachineBehaviour[] behaviours) => states[name] = behaviours;

        /// <summary>A transition from a state (null: from any state) when the bool condition (null: none) is set
        /// and exitTime seconds have passed in the current state.</summary>
        public void AddTransition(string from, string to, string condition, float exitTime = 0) => transitions.Add((from, to, condition, exitTime));

        internal void Evaluate()
        {
            if (currentState == null)
            {
                if (states.Count > 0)
                    Enter(states.Keys.First());
                return;
            }
            timeInState += Time.deltaTime;
            foreach (var t in transitions)
                if ((t.from == null || t.from == currentState) && (t.condition == null || GetBool(t.condition)) && timeInState >= t.exitTime)
                {
                    foreach (StateMachineBehaviour b in states[currentState])
                        b.OnStateExit(this, new AnimatorStateInfo(), 0);
                    Enter(t.to);
                    return;
                }
        }

        void Enter(string state)
        {
            currentState = state;
            timeInState = 0;
            foreach (StateMachineBehaviour b in states[state])
                b.OnStateEnter(this, new AnimatorStateInfo(), 0);
        }
    }
}
