// Stand-in for the Unity engine: GameObject (activation, tag, layer, components, SendMessage).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed partial class GameObject : Object
    {
        internal readonly List<Component> _components = new List<Component>();
        internal Transform _transform;
        internal bool _activeSelf = true;
        internal bool _dontDestroy;
        internal bool _prefabAsset;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name)
        {
            this.name = name;
            _transform = new Transform();
            Attach(_transform);
            EngineHost._objects.Add(this);
        }

        public Transform transform => _transform;
        public GameObject gameObject => this;
        /// <summary>
        /// Any string is accepted here, whereas Unity throws when the tag is not defined in its tag
        /// list.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        /// <summary>
        /// Any int is stored here, whereas Unity only accepts layers 0 to 31.
        /// </summary>
        public int layer { get; set; }
        public bool activeSelf => _activeSelf;
        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = _transform; t != null; t = t._parent) if (!t.gameObject._activeSelf) return false;
                return true;
            }
        }
        // True for the objects of a prefab asset (BuildPrefab, Resources.Load): they get no messages.
        internal bool IsAsset => _transform.root.gameObject._prefabAsset;

        public void SetActive(bool value)
        {
            if (_activeSelf == value) return;
            _activeSelf = value;
            EngineHost.RefreshHierarchy(this);
        }

        internal void Attach(Component c)
        {
            c._gameObject = this;
            _components.Add(c);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            if (type == typeof(Transform)) return _transform;
            if (type == typeof(RectTransform)) return _transform as RectTransform ?? _transform.ReplaceWithRect();
            // Attributes such as RequireComponent are not applied here, unlike Unity's
            // AddComponent.
            Component c = (Component)Activator.CreateInstance(type, true);
            Attach(c);
            if (c is MonoBehaviour mb) EngineHost.Register(mb);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in _components) if (!c._destroyed && c is T t) return t;
            return default;
        }
        public bool TryGetComponent<T>(out T component)
        {
            component = GetComponent<T>();
            return component != null;
        }
        public T[] GetComponents<T>()
        {
            List<T> list = new List<T>();
            foreach (Component c in _components) if (!c._destroyed && c is T t) list.Add(t);
            return list.ToArray();
        }
        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            T[] all = GetComponentsInChildren<T>(includeInactive);
            return all.Length > 0 ? all[0] : default;
        }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            List<T> list = new List<T>();
            CollectInChildren(this, includeInactive, list);
            return list.ToArray();
        }
        static void CollectInChildren<T>(GameObject go, bool includeInactive, List<T> list)
        {
            if (!includeInactive && !go.activeInHierarchy) return;
            foreach (Component c in go._components) if (!c._destroyed && c is T t) list.Add(t);
            foreach (Transform child in go._transform._children) CollectInChildren(child.gameObject, includeInactive, list);
        }
        public T GetComponentInParent<T>(bool includeInactive = false)
        {
            for (Transform tr = _transform; tr != null; tr = tr._parent)
            {
                if (!includeInactive && !tr.gameObject.activeInHierarchy) continue;
                T found = tr.gameObject.GetComponent<T>();
                if (found != null) return found;
            }
            return default;
        }

        // Calls the named method (any visibility, base classes too) on every MonoBehaviour that has it.
        public void SendMessage(string methodName, object value = null)
        {
            // The result of Send is dropped, so a name that no component has passes silently,
            // unlike Unity, whose default options log an error.
            foreach (Component c in _components.ToArray())
                if (c is MonoBehaviour mb && !mb._destroyed) Messages.Send(mb, methodName, value);
        }

    }
}
