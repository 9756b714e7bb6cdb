/*
 * Reads movement input from the floating joystick handed in by the game UI, and returns zero while
 * none is assigned.
 */
using UnityEngine;

/// <summary>
/// 输入：游戏场景的 Panel_InGame_Main 把虚拟摇杆交给这里
/// </summary>
public class InputContrl : MonoSingleton<InputContrl>
{
    public FloatingJoystick _FloatingJoystick;

    public Vector2 F_获得移动方向()
    {
        if (_FloatingJoystick == null)
            return Vector2.zero;
        return _FloatingJoystick.Direction;
    }
}
