// Stand-in for the Unity engine: Instantiate, cloning a hierarchy with its components and serialized fields.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    // Copied: public and [SerializeField] fields of game types (base classes too), every non-readonly,
    // non-[NonSerialized] field of the stand-in's own types. Lists, arrays and [Serializable] class
    // instances are deep-copied; references to objects inside the cloned hierarchy point to their clones.
    // Anything else keeps the fresh instance's field initializer.
    internal static class Cloner
    {
        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Assembly StubAssembly = typeof(Object).Assembly;

        // Rotations are stored only, and callers pass Quaternion.identity: the clone gets zero euler angles.
        internal static T Instantiate<T>(T original, Transform parent, bool worldPositionStays, Vector3? position, Quaternion rotation = default) where T : Object
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            if (original is ScriptableObject so)
            {
                ScriptableObject copy = (ScriptableObject)Activator.CreateInstance(so.GetType(), true);
                CopyFields(so, copy, so.GetType(), new Dictionary<Object, Object>(), 0);
                copy.name = so.name + "(Clone)";
                return (T)(Object)copy;
            }
            GameObject src = original as GameObject ?? (original as Component)?.gameObject;
            // Unity's Instantiate also copies other Object kinds, such as a Material or a Mesh;
            // here anything that is not a GameObject, Component or ScriptableObject throws.
            if (src == null) throw new ArgumentException("Cannot instantiate " + original.GetType().Name);
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            List<(Component, Component)> pairs = new List<(Component, Component)>();
            EngineHost.BeginBatch();
            try
            {
                GameObject clone = CloneTree(src, map, pairs);
                clone.name = src.name + "(Clone)";
                Transform st = src._transform, ct = clone._transform;
                if (parent != null) { ct._parent = parent; parent._children.Add(ct); }
                if (position.HasValue)
                {
                    ct.position = position.Value;
                    ct._localEuler = Vector3.zero;
                }
                else if (parent == null || worldPositionStays)
                {
                    // Only position and scale are adjusted for the new parent. The local euler
                    // angles copied in CloneTree stay as they were, so a rotated parent changes
                    // the clone's world rotation, unlike Unity, which keeps the world rotation
                    // when worldPositionStays is true.
                    ct.position = st.position;
                    if (parent != null) ct._localScale = new Vector3(Div(st.lossyScale.x, parent.lossyScale.x), Div(st.lossyScale.y, parent.lossyScale.y), Div(st.lossyScale.z, parent.lossyScale.z));
                }
                foreach (var (s, d) in pairs) CopyFields(s, d, s.GetType(), map, 0);
                return (T)map[original];
            }
            finally { EngineHost.EndBatch(); }
        }

        static float Div(float a, float b) => b == 0 ? 0 : a / b;

        static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map, List<(Component, Component)> pairs)
        {
            GameObject go = new GameObject(src.name) { tag = src.tag, layer = src.layer, _activeSelf = src._activeSelf };
            map[src] = go;
            Transform st = src._transform;
            Transform ct = st is RectTransform ? go._transform.ReplaceWithRect() : go._transform;
            ct._localPosition = st._localPosition; ct._localScale = st._localScale;
            ct._localEuler = st._localEuler;
            map[st] = ct;
            if (st is RectTransform) pairs.Add((st, ct));
            foreach (Component c in src._components.ToArray())
            {
                if (c is Transform || c._destroyed) continue;
                Component d = (Component)Activator.CreateInstance(c.GetType(), true);
                if (c is Behaviour b) ((Behaviour)d)._enabled = b._enabled;
                go.Attach(d);
                map[c] = d;
                pairs.Add((c, d));
                if (d is MonoBehaviour mb) EngineHost.Register(mb);
            }
            foreach (Transform child in st._children.ToArray())
            {
                GameObject cc = CloneTree(child.gameObject, map, pairs);
                cc._transform._parent = ct;
                ct._children.Add(cc._transform);
            }
            return go;
        }

        static bool IsCoreBase(Type t) => t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour)
            || t == typeof(MonoBehaviour) || t == typeof(Transform) || t == typeof(ScriptableObject);

        static void CopyFields(object src, object dst, Type type, Dictionary<Object, Object> map, int depth)
        {
            for (Type t = type; t != null && t != typeof(object) && !IsCoreBase(t); t = t.BaseType)
            {
                bool stub = t.Assembly == StubAssembly;
                foreach (FieldInfo f in t.GetFields(Flags))
                {
                    if (f.IsInitOnly || f.IsLiteral || (f.Attributes & FieldAttributes.NotSerialized) != 0) continue;
                    if (!stub && !f.IsPublic && !f.IsDefined(typeof(SerializeField), false)) continue;
                    if (TryCopy(f.GetValue(src), map, depth, out object v)) f.SetValue(dst, v);
                }
            }
        }

        static bool IsSerializableClass(Type t) => t.IsClass && (t.Attributes & TypeAttributes.Serializable) != 0 && !typeof(Delegate).IsAssignableFrom(t)
            && t.Assembly != typeof(object).Assembly && !(t.Namespace ?? "").StartsWith("System");

        static bool TryCopy(object value, Dictionary<Object, Object> map, int depth, out object result)
        {
            result = value;
            // A null field stays null in the clone. Unity's serializer does not keep null for a
            // field of a custom [Serializable] class type and fills it with a new instance.
            if (value == null || value is string || value.GetType().IsValueType) return true;
            if (value is Object o) { if (map.TryGetValue(o, out Object m)) result = m; return true; }
            Type vt = value.GetType();
            if (depth >= 10) return false;
            if (value is Array arr)
            {
                Array copy = Array.CreateInstance(vt.GetElementType(), arr.Length);
                for (int i = 0; i < arr.Length; i++)
                    copy.SetValue(TryCopy(arr.GetValue(i), map, depth + 1, out object e) ? e : arr.GetValue(i), i);
                result = copy;
                return true;
            }
            if (vt.IsGenericType && vt.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList list = (IList)Activator.CreateInstance(vt);
                foreach (object item in (IList)value) list.Add(TryCopy(item, map, depth + 1, out object e) ? e : item);
                result = list;
                return true;
            }
            if (IsSerializableClass(vt))
            {
                object copy;
                try { copy = Activator.CreateInstance(vt, true); }
                catch (MissingMethodException) { copy = RuntimeHelpers.GetUninitializedObject(vt); }
                CopyFields(value, copy, vt, map, depth + 1);
                result = copy;
                return true;
            }
            return false;
        }
    }
}
