/*
 * Base for HUD bars, each showing the F_设置进度条 fraction its own way.
 */
using UnityEngine;

public abstract class Panel_InGame_Main_进度条 : MonoBehaviour
{
    public abstract void F_设置进度条(float 进度百分比);
}
