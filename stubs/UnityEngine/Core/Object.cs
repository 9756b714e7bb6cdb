// Stand-in for the Unity engine: Object (destroyed == null, Instantiate, Destroy, FindObjectsOfType), ScriptableObject and the inspector attributes.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public partial class Object
    {
        string _name = "";
        internal bool _destroyed;

        public virtual string name { get => _name; set => _name = value ?? ""; }

        static bool IsNull(Object o) => o is null || o._destroyed;
        public static bool operator ==(Object a, Object b) => IsNull(a) ? IsNull(b) : !IsNull(b) && ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !IsNull(o);
        public override bool Equals(object o) => o is Object ob ? this == ob : o is null && _destroyed;
        public override int GetHashCode() => base.GetHashCode();
        public override string ToString() => name + " (" + GetType().FullName + ")";

        // Clones a GameObject (or a component's GameObject) with its whole hierarchy; see Cloner.
        public static T Instantiate<T>(T original) where T : Object => Cloner.Instantiate(original, null, false, null);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => Cloner.Instantiate(original, parent, false, null);
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object => Cloner.Instantiate(original, parent, worldPositionStays, null);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => Cloner.Instantiate(original, null, true, position, rotation);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object => Cloner.Instantiate(original, parent, true, position, rotation);

        // Takes effect at the end of the frame, after t seconds of scaled time.
        public static void Destroy(Object obj, float t = 0f) => EngineHost.QueueDestroy(obj, t);
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            // Unlike Unity, a child object here marks its whole root hierarchy to be kept. Unity
            // accepts only root objects, or components on them, and warns for any other object.
            if (go != null) go.transform.root.gameObject._dontDestroy = true;
        }

        // Live objects on active GameObjects in the scene (not prefab assets), in creation order.
        public static T[] FindObjectsOfType<T>() where T : Object => EngineHost.SceneObjects<T>().ToArray();
        public static T FindObjectOfType<T>() where T : Object
        {
            List<T> all = EngineHost.SceneObjects<T>();
            return all.Count > 0 ? all[0] : null;
        }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));
        public static ScriptableObject CreateInstance(Type type)
        {
            // No Awake or OnEnable message is sent to the new instance. Unity calls both on a
            // ScriptableObject it creates.
            ScriptableObject so = (ScriptableObject)Activator.CreateInstance(type, true);
            so.name = "";
            return so;
        }
    }

    public sealed class SerializeField : Attribute { }
    public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class HeaderAttribute : Attribute { public readonly string header; public HeaderAttribute(string header) { this.header = header; } }
}
