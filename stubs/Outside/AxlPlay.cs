// Small working replacement for the AxlPlay state machine: binds the owner's STATE_Enter, STATE_Update
// and STATE_Exit methods by name and calls the current state's Update once a frame.
using System;
using System.Reflection;
using UnityEngine;

namespace AxlPlay
{
    public class StateMachine<T> where T : struct, Enum
    {
        private MonoBehaviour owner;

        public T State { get; private set; }

        public static StateMachine<T> Initialize(MonoBehaviour component, T startState)
        {
            StateMachine<T> machine = new StateMachine<T> { owner = component };
            component.gameObject.AddComponent<StateMachineRunner>().tick = machine.Update;
            machine.State = startState;
            machine.Call("Enter");
            return machine;
        }

        // A change to the state already current is ignored.
        public void ChangeState(T newState)
        {
            if (State.Equals(newState))
            {
                return;
            }
            Call("Exit");
            State = newState;
            Call("Enter");
        }

        private void Update()
        {
            Call("Update");
        }

        private void Call(string step)
        {
            MethodInfo method = owner.GetType().GetMethod(State + "_" + step, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            method?.Invoke(owner, null);
        }
    }

    // Ticks a state machine each frame from its owner's GameObject.
    public class StateMachineRunner : MonoBehaviour
    {
        internal Action tick;

        private void Update()
        {
            tick?.Invoke();
        }
    }
}
