/*
 * Scene singleton recorded in Awake; the last object to wake owns Instance. Overrides must call
 * base.Awake.
 */
using UnityEngine;

/// <summary>
/// 场景中的单例，Awake 时记录自己
/// </summary>
public class MonoSingleton_Common<T> : MonoBehaviour where T : MonoBehaviour
{
    public static T Instance;

    protected virtual void Awake()
    {
        Instance = this as T;
    }
}
