// Stand-in for Unity's UnityEngine.Events.UnityEventBase: persistent calls (the inspector's wiring, set by the
// prefab loader or a scene builder) and runtime listeners; Invoke calls persistent calls first, then listeners.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine.Events
{
    // One inspector-wired call: a method (or property setter such as "set_enabled") on a target object,
    // with a fixed argument, or with the event's own arguments when argument is null.
    [Serializable]
    internal class PersistentCall
    {
        public UnityEngine.Object target;
        public string methodName;
        public object argument;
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
        public void AddPersistentCall(UnityEngine.Object target, string methodName, object argument = null)
        {
            if (persistentCalls == null)
            {
                persistentCalls = new List<PersistentCall>();
            }
            persistentCalls.Add(new PersistentCall { target = target, methodName = methodName, argument = argument });
        }

        public int GetPersistentEventCount()
        {
            return persistentCalls == null ? 0 : persistentCalls.Count;
        }

        // Removes the runtime listeners only; persistent calls stay (Unity).
        public void RemoveAllListeners()
        {
            Listeners.Clear();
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
            if (!FindMethod(call.target.GetType(), call.methodName, call.argument, args, out method, out callArgs))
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

        // With a fixed argument: a one-parameter method it converts to. Without: a method taking the event's
        // arguments, else a method with no parameters.
        private static bool FindMethod(Type type, string name, object argument, object[] eventArgs,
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
                    if (argument != null)
                    {
                        object converted;
                        if (parameters.Length == 1 && TryConvert(argument, parameters[0].ParameterType, out converted))
                        {
                            found = method;
                            callArgs = new object[] { converted };
                            return true;
                        }
                    }
                    else if (parameters.Length == eventArgs.Length && parameters.Length > 0 && Matches(parameters, eventArgs))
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

        // Fixed arguments come from data: numbers, bools, strings (enum names too), or raw JSON values.
        private static bool TryConvert(object value, Type type, out object result)
        {
            result = null;
            try
            {
                if (value is JsonElement json)
                {
                    result = json.ValueKind == JsonValueKind.String && type.IsEnum
                        ? Enum.Parse(type, json.GetString())
                        : JsonSerializer.Deserialize(json.GetRawText(), type);
                    return true;
                }
                if (type.IsInstanceOfType(value))
                {
                    result = value;
                    return true;
                }
                if (type.IsEnum)
                {
                    result = value is string s ? Enum.Parse(type, s) : Enum.ToObject(type, Convert.ToInt64(value, CultureInfo.InvariantCulture));
                    return true;
                }
                if (value is IConvertible && typeof(IConvertible).IsAssignableFrom(type))
                {
                    result = Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
                    return true;
                }
            }
            catch (Exception)
            {
            }
            return false;
        }
    }
}
