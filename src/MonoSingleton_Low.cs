/*
 * Finds the singleton with FindObjectOfType on first use or after it is destroyed; Instance stays
 * null while none exists.
 */
using UnityEngine;

/// <summary>
/// 第一次使用时（或旧的被销毁后）在场景中查找
/// </summary>
public class MonoSingleton_Low<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T _instance;
    public static T Instance
    {
        get
        {
            if (_instance == null)
                _instance = FindObjectOfType<T>();
            return _instance;
        }
    }
}
