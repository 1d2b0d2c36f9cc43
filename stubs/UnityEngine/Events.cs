// Stand-in for UnityEngine.Events: UnityAction and UnityEvent with persistent and run-time calls.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    /// <summary>One call stored with the event as a scene file stores it: a target, a method name
    /// and an optional fixed argument. Without one, the event's own arguments are passed.</summary>
    [Serializable]
    public class PersistentCall
    {
        public Object target;
        public string methodName;
        public object argument;

        internal void Invoke(object[] eventArgs)
        {
            // A destroyed target is skipped, as the engine skips missing references.
            if (target == null || string.IsNullOrEmpty(methodName))
                return;
            if (argument != null)
                Engine.Call(target, methodName, argument);
            else
                Engine.Call(target, methodName, eventArgs);
        }
    }

    [Serializable]
    public abstract class UnityEventBase
    {
        [SerializeField] List<PersistentCall> m_PersistentCalls = new List<PersistentCall>();

        // Run-time listeners do not belong to the scene, so Instantiate leaves them behind.
        [NonSerialized] readonly List<Delegate> runtimeCalls = new List<Delegate>();

        /// <summary>Host hook: wires a call the way a scene file does (kept by Instantiate, with a
        /// target inside the copied hierarchy pointed at its copy).</summary>
        public void AddPersistentListener(Object target, string methodName, object argument = null)
        {
            m_PersistentCalls.Add(new PersistentCall { target = target, methodName = methodName, argument = argument });
        }

        protected void AddCall(Delegate call)
        {
            if (call != null)
                runtimeCalls.Add(call);
        }

        /// <summary>Calls the persistent calls, then the run-time listeners, in the order added.</summary>
        protected void InvokeAll(params object[] args)
        {
            foreach (PersistentCall call in m_PersistentCalls.ToArray())
                call.Invoke(args);
            foreach (Delegate call in runtimeCalls.ToArray())
            {
                try
                {
                    call.DynamicInvoke(args);
                }
                catch (TargetInvocationException e)
                {
                    // A listener's exception reaches the caller as it was thrown.
                    ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                }
            }
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call)
        {
            AddCall(call);
        }

        public void Invoke()
        {
            InvokeAll();
        }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void Invoke(T0 arg0)
        {
            InvokeAll(arg0);
        }
    }
}
