// Stand-in for the game engine's Animator: a parameter store and a plain controller of
// (bool parameter, state, layer) entries that the scene gives; IK calls are stored.
using System;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
    public enum AvatarIKGoal
    {
        LeftFoot,
        RightFoot,
        LeftHand,
        RightHand
    }

    public struct AnimatorStateInfo
    {
        public int tagHash;
        public float normalizedTime;
    }

    [Serializable]
    public class AnimatorEntry
    {
        public string parameter;
        public string state;
        public int layer;
    }

    public class Animator : Behaviour
    {
        // The controller: while an entry's bool is true and its layer is not in its state, the layer
        // enters it; the first true entry of a layer wins.
        [SerializeField]
        private List<AnimatorEntry> controller = new List<AnimatorEntry>();
        private readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        private readonly Dictionary<int, string> states = new Dictionary<int, string>();
        private readonly Dictionary<int, float> times = new Dictionary<int, float>();
        private readonly Dictionary<AvatarIKGoal, Vector3> ikPositions = new Dictionary<AvatarIKGoal, Vector3>();
        private readonly Dictionary<AvatarIKGoal, Quaternion> ikRotations = new Dictionary<AvatarIKGoal, Quaternion>();
        private readonly Dictionary<AvatarIKGoal, float> ikPositionWeights = new Dictionary<AvatarIKGoal, float>();
        private readonly Dictionary<AvatarIKGoal, float> ikRotationWeights = new Dictionary<AvatarIKGoal, float>();

        public void AddState(string parameter, string state, int layer)
        {
            controller.Add(new AnimatorEntry { parameter = parameter, state = state, layer = layer });
        }

        public static int StringToHash(string name)
        {
            uint crc = 0xFFFFFFFF;
            foreach (byte b in Encoding.UTF8.GetBytes(name))
            {
                crc ^= b;
                for (int i = 0; i < 8; i++)
                {
                    crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
                }
            }
            return unchecked((int)~crc);
        }

        private T Get<T>(string name)
        {
            return parameters.TryGetValue(name, out object value) ? (T)value : default(T);
        }

        public bool GetBool(string name)
        {
            return Get<bool>(name);
        }

        public void SetBool(string name, bool value)
        {
            parameters[name] = value;
        }

        public void SetTrigger(string name)
        {
            parameters[name] = true;
        }

        public float GetFloat(string name)
        {
            return Get<float>(name);
        }

        public void SetFloat(string name, float value)
        {
            parameters[name] = value;
        }

        // Damping is not modelled: the value is set at once.
        public void SetFloat(string name, float value, float dampTime, float deltaTime)
        {
            parameters[name] = value;
        }

        public int GetInteger(string name)
        {
            return Get<int>(name);
        }

        public void SetInteger(string name, int value)
        {
            parameters[name] = value;
        }

        public void Play(string stateName, int layer)
        {
            states[layer] = stateName;
            times[layer] = 0f;
        }

        public void ForceStateNormalizedTime(float normalizedTime)
        {
            times[0] = normalizedTime;
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer)
        {
            string state;
            states.TryGetValue(layer, out state);
            float time;
            times.TryGetValue(layer, out time);
            return new AnimatorStateInfo { tagHash = state == null ? 0 : StringToHash(state), normalizedTime = time };
        }

        public bool IsInTransition(int layer)
        {
            return false;
        }

        public void SetIKPosition(AvatarIKGoal goal, Vector3 goalPosition)
        {
            ikPositions[goal] = goalPosition;
        }

        public void SetIKRotation(AvatarIKGoal goal, Quaternion goalRotation)
        {
            ikRotations[goal] = goalRotation;
        }

        public void SetIKPositionWeight(AvatarIKGoal goal, float value)
        {
            ikPositionWeights[goal] = value;
        }

        public void SetIKRotationWeight(AvatarIKGoal goal, float value)
        {
            ikRotationWeights[goal] = value;
        }

        public Vector3 GetIKPosition(AvatarIKGoal goal)
        {
            Vector3 value;
            ikPositions.TryGetValue(goal, out value);
            return value;
        }

        // A state's normalizedTime runs from 0 to 1 over one second; a finished state leaves the layer
        // in no state, whose time keeps rising.
        internal void Step(float deltaTime)
        {
            HashSet<int> layers = new HashSet<int>(states.Keys);
            foreach (AnimatorEntry entry in controller)
            {
                layers.Add(entry.layer);
            }
            foreach (int layer in layers)
            {
                string state;
                states.TryGetValue(layer, out state);
                float time;
                times.TryGetValue(layer, out time);
                if (state != null && time >= 1f)
                {
                    state = null;
                    time = 0f;
                }
                else
                {
                    time += deltaTime;
                }
                foreach (AnimatorEntry entry in controller)
                {
                    if (entry.layer == layer && GetBool(entry.parameter))
                    {
                        if (state != entry.state)
                        {
                            state = entry.state;
                            time = 0f;
                        }
                        break;
                    }
                }
                states[layer] = state;
                times[layer] = time;
            }
        }
    }
}
