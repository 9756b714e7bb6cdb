// Stand-in for the Unity engine: MonoBehaviour messages found by name (any visibility, base classes), cached per type.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Reflection;

namespace UnityEngine
{
    internal sealed class Messages
    {
        internal Action<MonoBehaviour> Awake, OnEnable, Update, LateUpdate, OnDisable, OnDestroy;
        internal Func<MonoBehaviour, object> Start;

        static readonly Dictionary<Type, Messages> _byType = new Dictionary<Type, Messages>();
        static readonly Dictionary<(Type, string), Func<MonoBehaviour, object, object>> _named = new Dictionary<(Type, string), Func<MonoBehaviour, object, object>>();
        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        internal static Messages Of(Type t)
        {
            if (_byType.TryGetValue(t, out Messages m)) return m;
            m = new Messages
            {
                Awake = Simple(t, "Awake"), OnEnable = Simple(t, "OnEnable"), Update = Simple(t, "Update"), LateUpdate = Simple(t, "LateUpdate"),
                OnDisable = Simple(t, "OnDisable"), OnDestroy = Simple(t, "OnDestroy")
            };
            Func<MonoBehaviour, object, object> start = Named(t, "Start");
            if (start != null) m.Start = mb => start(mb, null);
            _byType[t] = m;
            return m;
        }

        static Action<MonoBehaviour> Simple(Type t, string name)
        {
            Func<MonoBehaviour, object, object> f = Named(t, name);
            return f == null ? null : mb => f(mb, null);
        }

        static MethodInfo Find(Type t, string name)
        {
            for (; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (MethodInfo mi in t.GetMethods(Flags))
                    if (mi.Name == name && mi.GetParameters().Length <= 1 && !mi.IsGenericMethodDefinition) return mi;
            return null;
        }

        // (behaviour, argument) -> returned value; a method with one parameter gets the argument (or its default).
        internal static Func<MonoBehaviour, object, object> Named(Type t, string name)
        {
            if (_named.TryGetValue((t, name), out var f)) return f;
            MethodInfo mi = Find(t, name);
            if (mi != null)
            {
                ParameterExpression mb = Expression.Parameter(typeof(MonoBehaviour)), arg = Expression.Parameter(typeof(object));
                Expression target = Expression.Convert(mb, mi.DeclaringType);
                ParameterInfo[] ps = mi.GetParameters();
                Expression call = ps.Length == 0 ? Expression.Call(target, mi)
                    : Expression.Call(target, mi, Expression.Condition(Expression.TypeIs(arg, ps[0].ParameterType),
                        Expression.Convert(arg, ps[0].ParameterType), Expression.Default(ps[0].ParameterType)));
                Expression body = mi.ReturnType == typeof(void)
                    ? Expression.Block(call, Expression.Constant(null, typeof(object)))
                    : Expression.Convert(call, typeof(object));
                f = Expression.Lambda<Func<MonoBehaviour, object, object>>(body, mb, arg).Compile();
            }
            _named[(t, name)] = f;
            return f;
        }

        internal static void Call(Action<MonoBehaviour> a, MonoBehaviour mb)
        {
            if (a == null) return;
            try { a(mb); }
            catch (Exception e) { Debug.LogException(e); }
        }

        // SendMessage/Invoke: a method returning IEnumerator is started as a coroutine. False when there is no such method.
        internal static bool Send(MonoBehaviour mb, string name, object arg)
        {
            Func<MonoBehaviour, object, object> f = Named(mb.GetType(), name);
            if (f == null) return false;
            try
            {
                if (f(mb, arg) is IEnumerator e) mb.StartCoroutine(e);
            }
            catch (Exception e) { Debug.LogException(e); }
            return true;
        }
    }
}
