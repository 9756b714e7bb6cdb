/*
 * Generic MonoBehaviour state machine: subclasses fill states, ChangeState swaps the current
 * state, and Unity's Update forwards to the current state's OnUpdate each frame.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 通用状态机：子类在 states 中注册状态，用 ChangeState 切换
/// </summary>
public class FSM<TName, TState> : MonoBehaviour where TState : class, IState
{
    public Dictionary<TName, TState> states = new Dictionary<TName, TState>();
    public TState currState;
    public TName currStateName;
    //旧状态，新状态
    public event Action<TName, TName> OnStateChange;

    /// <summary>
    /// Unregistered names return false and leave the current state untouched; the old state exits
    /// before the new one enters, and listeners hear about it only after OnEnter.
    /// </summary>
    public bool ChangeState(TName name)
    {
        if (states == null || !states.TryGetValue(name, out TState next))
            return false;
        // On the first change currStateName still holds default(TName), so listeners get that as
        // the old name, e.g. 正常移动 for Enum_PlayerState.
        TName oldName = currStateName;
        currState?.OnExit();
        currStateName = name;
        currState = next;
        currState.OnEnter();
        OnStateChange?.Invoke(oldName, name);
        return true;
    }

    void Update()
    {
        OnUpdate();
    }

    /// <summary>
    /// Virtual so a subclass can add per-frame work; an override must call base to keep the current
    /// state updating.
    /// </summary>
    protected virtual void OnUpdate()
    {
        currState?.OnUpdate();
    }
}
