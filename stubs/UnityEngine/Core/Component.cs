// Stand-in for the Unity engine: Component, Behaviour and MonoBehaviour (coroutines, Invoke).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public partial class Component : Object
    {
        internal GameObject _gameObject;

        public GameObject gameObject => _gameObject;
        public Transform transform => _gameObject?._transform;
        public override string name { get => _gameObject?.name ?? ""; set { if (_gameObject != null) _gameObject.name = value; } }
        public string tag { get => _gameObject.tag; set => _gameObject.tag = value; }
        public bool CompareTag(string tag) => _gameObject.tag == tag;

        public T GetComponent<T>() => _gameObject.GetComponent<T>();
        public bool TryGetComponent<T>(out T component) => _gameObject.TryGetComponent(out component);
        public T[] GetComponents<T>() => _gameObject.GetComponents<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => _gameObject.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => _gameObject.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>(bool includeInactive = false) => _gameObject.GetComponentInParent<T>(includeInactive);
        public void SendMessage(string methodName, object value = null) => _gameObject.SendMessage(methodName, value);
    }

    public partial class Behaviour : Component
    {
        internal bool _enabled = true;

        // Toggling calls OnEnable/OnDisable on a MonoBehaviour whose GameObject is active.
        public bool enabled
        {
            get => _enabled;
            set
            {
                if (_enabled == value) return;
                _enabled = value;
                if (this is MonoBehaviour mb) EngineHost.Refresh(mb);
            }
        }
    }

    public partial class MonoBehaviour : Behaviour
    {
        internal bool _awoken, _live, _started, _queued;
        internal readonly List<Coroutine> _routines = new List<Coroutine>();
        Messages _msgs;
        internal Messages Msgs => _msgs ??= Messages.Of(GetType());

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null) return null;
            if (_gameObject == null || !_gameObject.activeInHierarchy || _destroyed)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            return EngineHost.StartRoutine(this, routine);
        }
        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null && routine._owner == this) EngineHost.StopRoutine(routine);
        }
        public void StopAllCoroutines()
        {
            foreach (Coroutine c in _routines.ToArray()) EngineHost.StopRoutine(c);
        }

        // By method name, on scaled time; stops when the object is destroyed.
        public void Invoke(string methodName, float time) => EngineHost.AddInvoke(this, methodName, time, -1f);
        /// <summary>
        /// A repeatRate of zero or less makes a single call here; Unity rejects a repeat rate that
        /// small.
        /// </summary>
        public void InvokeRepeating(string methodName, float time, float repeatRate) => EngineHost.AddInvoke(this, methodName, time, repeatRate);
        public void CancelInvoke() => EngineHost.CancelInvokes(this, null);
        public void CancelInvoke(string methodName) => EngineHost.CancelInvokes(this, methodName);
        public bool IsInvoking() => EngineHost.IsInvoking(this, null);
        public bool IsInvoking(string methodName) => EngineHost.IsInvoking(this, methodName);
    }
}
