// stands in for the Unity engine: UnityEvent, holding its calls as the inspector makes them
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    [Serializable]
    public class UnityEvent
    {
        [Serializable]
        internal class Call
        {
            public object target;
            public MethodInfo method;
            public object argument;
        }

        // copied with the object that holds it, its targets pointing into the copy
        [SerializeField] private List<Call> calls = new List<Call>();

        public void AddListener(UnityAction call) => AddCall(call.Target, call.Method, null);

        public void RemoveListener(UnityAction call) => calls.RemoveAll(c => c.target == call.Target && c.method == call.Method);

        internal void AddCall(object target, MethodInfo method, object argument) =>
            calls.Add(new Call { target = target, method = method, argument = argument });

        public void Invoke()
        {
            foreach (Call c in calls.ToList())
                c.method.Invoke(c.target, BindingFlags.DoNotWrapExceptions, null, c.argument == null ? null : new[] { c.argument }, null);
        }

        public override string ToString() => string.Join(", ", calls.Select(c => c.target + "." + c.method.Name));
    }
}

namespace UnityEditor.Events
{
    // the editor's call for an event with a set argument; the host's scene building uses it
    public static class UnityEventTools
    {
        public static void AddIntPersistentListener(UnityEvent unityEvent, UnityAction<int> call, int argument) =>
            unityEvent.AddCall(call.Target, call.Method, argument);
    }
}
