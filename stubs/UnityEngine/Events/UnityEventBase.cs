// Stand-in for Unity's UnityEngine.Events.UnityEventBase: persistent calls (the inspector's wiring, set by a
// scene builder) and runtime listeners; Invoke calls persistent calls first, then listeners.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.Events
{
    // One inspector-wired call: a method (or property setter such as "set_enabled") on a target object,
    // with the event's own arguments.
    [Serializable]
    internal class PersistentCall
    {
        public UnityEngine.Object target;
        public string methodName;
    }

    [Serializable]
    public abstract class UnityEventBase
    {
        internal List<PersistentCall> persistentCalls = new List<PersistentCall>();

        // Runtime listeners are not serialized: a copy made by Instantiate has none (Unity).
        [NonSerialized]
        private List<Delegate> listeners;

        private List<Delegate> Listeners
        {
            get
            {
                if (listeners == null)
                {
                    listeners = new List<Delegate>();
                }
                return listeners;
            }
        }

        // Stand-in-only: wires a persistent call as the inspector would.
        public void AddPersistentCall(UnityEngine.Object target, string methodName)
        {
            if (persistentCalls == null)
            {
                persistentCalls = new List<PersistentCall>();
            }
            persistentCalls.Add(new PersistentCall { target = target, methodName = methodName });
        }

        protected void AddDelegate(Delegate call)
        {
            if (call != null)
            {
                Listeners.Add(call);
            }
        }

        // Removes every registration of the same method on the same target.
        protected void RemoveDelegate(Delegate call)
        {
            if (call == null)
            {
                return;
            }
            Listeners.RemoveAll(d => d.Method == call.Method && Equals(d.Target, call.Target));
        }

        // The runtime listeners as they are when Invoke starts (a listener may add or remove others).
        protected Delegate[] ListenerSnapshot()
        {
            return Listeners.ToArray();
        }

        // Invoke calls the persistent calls first, then the runtime listeners.
        protected void InvokePersistentCalls(object[] args)
        {
            if (persistentCalls == null)
            {
                return;
            }
            foreach (PersistentCall call in persistentCalls.ToArray())
            {
                InvokePersistent(call, args);
            }
        }

        private static void InvokePersistent(PersistentCall call, object[] args)
        {
            // A destroyed or missing target is skipped, as Unity does.
            if (call.target == null || string.IsNullOrEmpty(call.methodName))
            {
                return;
            }
            MethodInfo method;
            object[] callArgs;
            if (!FindMethod(call.target.GetType(), call.methodName, args, out method, out callArgs))
            {
                Debug.LogError("UnityEvent: no method " + call.methodName + " on " + call.target.GetType().Name);
                return;
            }
            try
            {
                method.Invoke(call.target, callArgs);
            }
            catch (TargetInvocationException e) when (e.InnerException != null)
            {
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
        }

        // A method taking the event's arguments, else a method with no parameters.
        private static bool FindMethod(Type type, string name, object[] eventArgs,
            out MethodInfo found, out object[] callArgs)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            found = null;
            callArgs = null;
            for (Type t = type; t != null; t = t.BaseType)
            {
                foreach (MethodInfo method in t.GetMethods(flags | BindingFlags.DeclaredOnly))
                {
                    if (method.Name != name)
                    {
                        continue;
                    }
                    ParameterInfo[] parameters = method.GetParameters();
                    if (parameters.Length == eventArgs.Length && parameters.Length > 0 && Matches(parameters, eventArgs))
                    {
                        found = method;
                        callArgs = eventArgs;
                        return true;
                    }
                    else if (parameters.Length == 0 && found == null)
                    {
                        found = method;
                        callArgs = new object[0];
                    }
                }
            }
            return found != null;
        }

        private static bool Matches(ParameterInfo[] parameters, object[] args)
        {
            for (int i = 0; i < parameters.Length; i++)
            {
                Type p = parameters[i].ParameterType;
                if (args[i] == null ? p.IsValueType : !p.IsInstanceOfType(args[i]))
                {
                    return false;
                }
            }
            return true;
        }
    }
}
