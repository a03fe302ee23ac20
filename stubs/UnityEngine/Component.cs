// Stands in for UnityEngine.Component, Behaviour and the message calls (Awake, OnEnable, ...) of the engine.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Component : Object
    {
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        internal GameObject go;
        internal bool awoken, started, enabledState;

        public GameObject gameObject
        {
            get { return go; }
        }

        public Transform transform
        {
            get { return go.transform; }
        }

        public override string name
        {
            get { return go.name; }
            set { go.name = value; }
        }

        public T GetComponent<T>()
        {
            return go.GetComponent<T>();
        }

        public T[] GetComponents<T>()
        {
            return go.GetComponents<T>();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            return go.GetComponentsInChildren<T>(includeInactive);
        }

        internal virtual bool isOn
        {
            get { return true; }
        }

        internal void Activate()
        {
            if (!awoken)
            {
                awoken = true;
                Send("Awake");
                if (destroyed || !go.live)
                    return;
            }
            if (isOn && !enabledState)
            {
                enabledState = true;
                Send("OnEnable");
            }
        }

        internal void Deactivate(bool stopCoroutines)
        {
            if (enabledState)
            {
                enabledState = false;
                Send("OnDisable");
            }
            if (stopCoroutines && this is MonoBehaviour mb)
                mb.StopAllCoroutines();
        }

        internal override void DestroyNow()
        {
            Deactivate(true);
            if (awoken)
                Send("OnDestroy");
            if (go != null)
                go.components.Remove(this);
            StandIn.components.Remove(this);
            base.DestroyNow();
        }

        internal void Send(string message)
        {
            if (!(this is MonoBehaviour))
                return;
            Type type = GetType();
            if (!messages.TryGetValue((type, message), out MethodInfo m))
            {
                for (Type t = type; m == null && t != typeof(MonoBehaviour); t = t.BaseType)
                    m = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                messages[(type, message)] = m;
            }
            if (m == null)
                return;
            try
            {
                // A message method returning IEnumerator is invoked and its enumerator dropped, so
                // its body never runs; Unity runs an IEnumerator Start as a coroutine.
                m.Invoke(this, null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException);
            }
        }
    }

    public class Behaviour : Component
    {
        internal bool enabledFlag = true;

        public bool enabled
        {
            get { return enabledFlag; }
            set
            {
                if (enabledFlag == value)
                    return;
                enabledFlag = value;
                if (go != null && go.live)
                {
                    if (value)
                        Activate();
                    else
                        Deactivate(false);
                }
            }
        }

        internal override bool isOn
        {
            get { return enabledFlag; }
        }
    }
}
