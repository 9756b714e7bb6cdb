/*
 * Stores one combined delegate per pair of event name and delegate type, so a parameterless event
 * and a typed event can share a name without clashing. Subscribe and UnSubscribe add or remove a
 * handler from that pair's multicast chain. Trigger looks up the exact pair and calls the whole
 * chain. The instance comes from MonoSingleton, so the first access creates it.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// 事件中心：按事件名和参数类型分别保存订阅者
/// </summary>
public class EventCentre : MonoSingleton<EventCentre>
{
    /// <summary>
    /// The key includes the handler's delegate type, so Trigger&lt;T&gt; reaches only handlers
    /// subscribed with the same T: a Trigger&lt;float&gt; does not reach an Action&lt;double&gt;
    /// handler.
    /// </summary>
    private readonly Dictionary<(string, Type), Delegate> _Dict_事件 = new Dictionary<(string, Type), Delegate>();

    public void Subscribe(string eventName, Action action) => F_添加(eventName, action);
    public void Subscribe<T>(string eventName, Action<T> action) => F_添加(eventName, action);
    public void UnSubscribe(string eventName, Action action) => F_移除(eventName, action);
    public void UnSubscribe<T>(string eventName, Action<T> action) => F_移除(eventName, action);

    public void Trigger(string eventName)
    {
        //委托不可变，处理中退订只改表不改这次调用的列表
        if (_Dict_事件.TryGetValue((eventName, typeof(Action)), out Delegate d))
            ((Action)d)();
    }
    public void Trigger<T>(string eventName, T arg)
    {
        if (_Dict_事件.TryGetValue((eventName, typeof(Action<T>)), out Delegate d))
            ((Action<T>)d)(arg);
    }

    private void F_添加(string eventName, Delegate action)
    {
        var key = (eventName, action.GetType());
        _Dict_事件.TryGetValue(key, out Delegate d);
        // TryGetValue leaves d null when the key is missing, and Combine(null, action) returns
        // action alone; subscribing the same handler twice makes it run twice per Trigger.
        _Dict_事件[key] = Delegate.Combine(d, action);
    }
    private void F_移除(string eventName, Delegate action)
    {
        var key = (eventName, action.GetType());
        if (!_Dict_事件.TryGetValue(key, out Delegate d))
            return;
        // Remove drops the last matching occurrence only, so a handler added twice must be removed
        // twice; an emptied chain is deleted so Trigger finds nothing.
        d = Delegate.Remove(d, action);
        if (d == null)
            _Dict_事件.Remove(key);
        else
            _Dict_事件[key] = d;
    }
}
