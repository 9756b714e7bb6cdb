// Stand-in for the Unity engine: Transform hierarchy (positions and scales, rotations stored only) and RectTransform.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public partial class Transform : Component, IEnumerable
    {
        internal Transform _parent;
        internal readonly List<Transform> _children = new List<Transform>();
        internal Vector3 _localPosition;
        internal Vector3 _localScale = Vector3.one;
        internal Vector3 _localEuler;

        public Transform parent { get => _parent; set => SetParent(value, true); }
        public Transform root { get { Transform t = this; while (t._parent != null) t = t._parent; return t; } }
        public int childCount => _children.Count;
        public Transform GetChild(int index) => _children[index];
        public IEnumerator GetEnumerator() => _children.ToArray().GetEnumerator();

        public Vector3 localPosition { get => _localPosition; set => _localPosition = value; }
        public Vector3 localScale { get => _localScale; set => _localScale = value; }
        // World position = parent.position + Scale(parent.lossyScale, localPosition).
        public Vector3 position
        {
            // The parent's rotation is left out. Unity rotates the scaled local position by the
            // parent's rotation before adding the parent's position.
            get => _parent == null ? _localPosition : _parent.position + Vector3.Scale(_parent.lossyScale, _localPosition);
            set => _localPosition = _parent == null ? value : Divide(value - _parent.position, _parent.lossyScale);
        }
        public Vector3 lossyScale => _parent == null ? _localScale : Vector3.Scale(_parent.lossyScale, _localScale);

        public Vector3 localEulerAngles
        {
            get => _localEuler;
            set => _localEuler = value;
        }
        public Vector3 eulerAngles
        {
            // The world angles here are the plain sum of the parent's and the local Euler angles.
            // Unity composes them as rotations, so results differ once more than one axis turns.
            get => _parent == null ? _localEuler : _parent.eulerAngles + _localEuler;
            set => localEulerAngles = _parent == null ? value : value - _parent.eulerAngles;
        }

        static Vector3 Divide(Vector3 v, Vector3 s) => new Vector3(s.x == 0 ? 0 : v.x / s.x, s.y == 0 ? 0 : v.y / s.y, s.z == 0 ? 0 : v.z / s.z);

        public void SetParent(Transform p) => SetParent(p, true);
        // worldPositionStays keeps the world position and the world scale.
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p == _parent) return;
            for (Transform t = p; t != null; t = t._parent) if (t == this) return;
            Vector3 pos = position, scale = lossyScale, euler = eulerAngles;
            _parent?._children.Remove(this);
            _parent = p;
            p?._children.Add(this);
            if (worldPositionStays)
            {
                position = pos;
                _localScale = p == null ? scale : Divide(scale, p.lossyScale);
                localEulerAngles = p == null ? euler : euler - p.eulerAngles;
            }
            EngineHost.RefreshHierarchy(gameObject);
        }

        public Transform Find(string n)
        {
            Transform t = this;
            foreach (string part in n.Split('/'))
            {
                Transform found = null;
                foreach (Transform c in t._children) if (c.name == part) { found = c; break; }
                if (found == null) return null;
                t = found;
            }
            return t;
        }

        // AddComponent<RectTransform>() swaps the plain Transform for a RectTransform in place.
        internal RectTransform ReplaceWithRect()
        {
            RectTransform r = new RectTransform();
            r._gameObject = _gameObject;
            r._parent = _parent;
            r._localPosition = _localPosition; r._localScale = _localScale; r._localEuler = _localEuler;
            r._children.AddRange(_children);
            foreach (Transform c in _children) c._parent = r;
            if (_parent != null) _parent._children[_parent._children.IndexOf(this)] = r;
            _gameObject._components[_gameObject._components.IndexOf(this)] = r;
            _gameObject._transform = r;
            _children.Clear();
            _destroyed = true;
            return r;
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
        // Anchored position is the local position's x and y.
        public Vector2 anchoredPosition
        {
            // Anchors and pivot are not modelled. Unity measures anchoredPosition from the anchor
            // reference point, so it matches localPosition only in special layouts.
            get => new Vector2(_localPosition.x, _localPosition.y);
            set => _localPosition = new Vector3(value.x, value.y, _localPosition.z);
        }
    }
}
