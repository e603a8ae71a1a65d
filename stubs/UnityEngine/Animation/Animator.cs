// Stand-in for UnityEngine's Animator and its state-machine types (plain engine stand-in): a parameter store, a current
// state set by Play (or the first declared state), and StateMachineBehaviours called on state changes and each frame
// before LateUpdate. Stand-in only: SetParameters (the controller's parameter list) and AddState (a state's clip length
// and behaviours), which a controller asset would hold.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum AnimatorControllerParameterType { Float = 1, Int = 3, Bool = 4, Trigger = 9 }

    public class AnimatorControllerParameter
    {
        public string name { get; set; }
        public AnimatorControllerParameterType type { get; set; }
    }

    public struct AnimatorStateInfo
    {
        readonly string _name;
        internal AnimatorStateInfo(string name, float normalizedTime) { _name = name; this.normalizedTime = normalizedTime; }
        public float normalizedTime { get; }
        public bool IsName(string name) => _name != null && (_name == name || "Base Layer." + _name == name);
    }

    public abstract class StateMachineBehaviour : Object
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }

    public sealed class Animator : Behaviour
    {
        class State { public string Name; public float Length = 1f; public readonly List<StateMachineBehaviour> Behaviours = new List<StateMachineBehaviour>(); }

        readonly Dictionary<string, float> _values = new Dictionary<string, float>();
        readonly List<State> _states = new List<State>();
        AnimatorControllerParameter[] _parameters = new AnimatorControllerParameter[0];
        State _current;
        float _stateTime;

        public float speed { get; set; } = 1f;
        public AnimatorControllerParameter[] parameters => (AnimatorControllerParameter[])_parameters.Clone();

        public void SetParameters(params AnimatorControllerParameter[] list) => _parameters = (AnimatorControllerParameter[])list.Clone();

        public void AddState(string state, float length, params StateMachineBehaviour[] behaviours)
        {
            var s = Find(state, true);
            s.Length = length;
            s.Behaviours.AddRange(behaviours);
        }

        /// <summary>
        /// Any parameter name is stored and read, declared in SetParameters or not, whereas Unity
        /// warns and ignores a parameter its controller lacks.
        /// </summary>
        float Get(string name) => _values.TryGetValue(name, out var v) ? v : 0f;
        public void SetFloat(string name, float value) => _values[name] = value;
        public float GetFloat(string name) => Get(name);
        public void SetInteger(string name, int value) => _values[name] = value;
        public int GetInteger(string name) => (int)Get(name);
        public void SetBool(string name, bool value) => _values[name] = value ? 1f : 0f;
        public bool GetBool(string name) => Get(name) != 0f;
        /// <summary>
        /// The trigger stays set until ResetTrigger or Rebind, because no transitions here consume
        /// it, whereas Unity clears a trigger once a transition uses it.
        /// </summary>
        public void SetTrigger(string name) => _values[name] = 1f;
        public void ResetTrigger(string name) => _values[name] = 0f;

        public void Rebind()
        {
            _values.Clear();
            _current = null;
            _stateTime = 0f;
        }

        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            // An unknown name becomes a state with no behaviours and a length of 1, and that state
            // is entered at once. Unity instead warns that the state could not be found and stays
            // in its current state.
            var next = Find(stateName, false) ?? new State { Name = stateName };
            float time = float.IsNegativeInfinity(normalizedTime) ? (next.Name == _current?.Name ? _stateTime : 0f) : normalizedTime * next.Length;
            Enter(next, time);
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) =>
            _current == null ? default : new AnimatorStateInfo(_current.Name, _stateTime / _current.Length);

        State Find(string name, bool add)
        {
            foreach (var s in _states) if (s.Name == name) return s;
            if (!add) return null;
            var n = new State { Name = name };
            _states.Add(n);
            return n;
        }

        void Enter(State next, float time)
        {
            var prev = _current;
            if (prev != null && prev.Name == next.Name) { _stateTime = time; return; }
            var prevInfo = GetCurrentAnimatorStateInfo(0);
            _current = next;
            _stateTime = time;
            if (prev != null) foreach (var b in prev.Behaviours.ToArray()) b.OnStateExit(this, prevInfo, 0);
            foreach (var b in next.Behaviours.ToArray()) b.OnStateEnter(this, GetCurrentAnimatorStateInfo(0), 0);
        }

        void Tick(float dt)
        {
            if (_current == null) { if (_states.Count == 0) return; Enter(_states[0], 0f); }
            else _stateTime += dt * speed;
            foreach (var b in _current.Behaviours.ToArray()) b.OnStateUpdate(this, GetCurrentAnimatorStateInfo(0), 0);
        }

        [System.Runtime.CompilerServices.ModuleInitializer]
        internal static void Hook() => EngineLoop.TweenUpdate += () =>
        {
            foreach (var a in Object.FindObjectsOfType<Animator>()) if (a.enabled) a.Tick(Time.deltaTime);
        };
    }
}
