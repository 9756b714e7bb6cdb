/*
 * Creates the singleton lazily: reading Instance while none is stored makes a new scene-persistent
 * GameObject named after T and adds T to it. Unity's overloaded == also treats a destroyed
 * instance as null.
 */
using UnityEngine;

/// <summary>
/// 第一次使用时在新物体上创建，切换场景不销毁
/// </summary>
public class MonoSingleton<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T _instance;
    public static T Instance
    {
        get
        {
            if (_instance == null)
            {
                GameObject go = new GameObject(typeof(T).Name);
                DontDestroyOnLoad(go);
                _instance = go.AddComponent<T>();
            }
            return _instance;
        }
    }
}
