// Stand-in for UnityEngine's Animator: stores parameters and the last state played (no state machine runs).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        private readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        private readonly Dictionary<string, int> ints = new Dictionary<string, int>();
        private readonly HashSet<string> triggers = new HashSet<string>();

        public RuntimeAnimatorController runtimeAnimatorController { get; set; }
        public float speed { get; set; } = 1f;

        // The state last passed to Play, by name or by hash.
        public string playedState { get; private set; }
        public int playedStateHash { get; private set; }

        public void SetBool(string name, bool value) { bools[name] = value; }
        public void SetInteger(string name, int value) { ints[name] = value; }
        public void SetTrigger(string name) { triggers.Add(name); }
        public void ResetTrigger(string name) { triggers.Remove(name); }

        public void Play(string stateName) { Play(stateName, -1, 0f); }

        public void Play(string stateName, int layer, float normalizedTime)
        {
            playedState = stateName;
            playedStateHash = StringToHash(stateName);
        }

        public void Play(int stateNameHash, int layer, float normalizedTime)
        {
            playedState = null;
            playedStateHash = stateNameHash;
        }

        public static int StringToHash(string name)
        {
            // Unity gives a name the same hash in every run. string.GetHashCode may differ from
            // one process to the next, so hashes from this stub must not be stored or compared
            // across runs.
            return name.GetHashCode();
        }

        public void StopPlayback()
        {
        }

        public void Rebind()
        {
            bools.Clear();
            ints.Clear();
            triggers.Clear();
        }
    }
}
