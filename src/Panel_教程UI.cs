/*
 * Drives the tutorial through animation events named F_Ani_*. Start sets the global tutorial flag,
 * waits one frame and hides the four player buttons, then waits another frame and flags every
 * ordinary baby. A normal pause freezes the animator until the next mouse press, which Update
 * watches for. The crying pause freezes it until the top-right baby's next state change.
 * F_Ani_右上角小孩哭闹 assigns that baby, so it must fire before F_Ani_哭闹小孩暂停教程.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Panel_教程UI : MonoBehaviour
{
    public Animator _Ani;

    public bool _普通暂停游戏;
    //控制哭闹小孩暂停游戏
    public bool _哭闹小孩暂停游戏;
    public BabyFSM_Commod _右上角小孩;

    // Start is called before the first frame update
    IEnumerator Start()
    {
        GameManager.Instance._教程中 = true;
        //等待两帧初始化完毕
        yield return null;
        PlayerMediator.Instance._Btn_出拳.F_隐藏();
        PlayerMediator.Instance._Btn_道具.F_隐藏();
        PlayerMediator.Instance._Btn_技能.F_隐藏();
        PlayerMediator.Instance._Btn_交互.F_隐藏();

        yield return null;

        foreach (var baby in LevelManager.Instance.F_获得普通小孩())
        {
            baby._教程中 = true;
        }
    }

    //普通按键暂停
    public void F_Ani_普通暂停教程()
    {
        _普通暂停游戏 = true;
        // An animator speed of 0 holds the tutorial animation on its current frame until Update
        // sees a click.
        _Ani.speed = 0;
    }
    public void F_Ani_显示道具按钮()
    {
        PlayerMediator.Instance._Btn_道具.F_显示();

        //让普通小孩恢复正常状态
        foreach (var baby in LevelManager.Instance.F_获得普通小孩())
        {
            // Clearing the babies' flags here lets the ordinary babies act normally from the
            // moment the prop button appears.
            baby._教程中 = false;
        }
    }
    public void F_Ani_显示技能按钮()
    {
        PlayerMediator.Instance._Btn_技能.F_显示();
    }
    public void F_Ani_显示交互按钮()
    {
        PlayerMediator.Instance._Btn_交互.F_显示();
    }

    public void F_Ani_哭闹小孩暂停教程()
    {
        // The handler unsubscribes itself, so only the first state change after the pause resumes
        // the animation. The flag check makes any later call do nothing.
        void f_哭闹小孩继续游戏(Enum_BabyState a, Enum_BabyState b)
        {
            if (_哭闹小孩暂停游戏)
            {
                _哭闹小孩暂停游戏 = false;
                _右上角小孩.OnStateChange -= f_哭闹小孩继续游戏;
                _Ani.speed = 1;
            }
        }
        _哭闹小孩暂停游戏 = true;
        _Ani.speed = 0;
        _右上角小孩.OnStateChange += f_哭闹小孩继续游戏;
    }

    public void F_Ani_教程结束()
    {
        GameManager.Instance._教程中 = false;
    }

    //获取右上角小孩
    public void F_Ani_右上角小孩哭闹()
    {
        // Bed [1, 0] is taken to be the top-right bed, and the cast requires that the baby there
        // is a BabyFSM_Commod.
        _右上角小孩 = (BabyFSM_Commod)LevelManager.Instance._Arr2_床位[1, 0].F_得到该位置的小孩();
        //重置困意值
        _右上角小孩._困意值 = 0;
        // The stage is set along with the sleepiness value before switching, so the baby enters
        // the crying state from a known starting point.
        _右上角小孩._当前阶段 = BabyFSM_Commod.Enum_普通小孩阶段.兴奋;
        _右上角小孩.ChangeState(Enum_BabyState.哭闹);
    }
    // Update is called once per frame
    void Update()
    {
        // GetMouseButtonDown is true only on the frame the button is pressed, so holding it down
        // does not resume the animation twice.
        if (_普通暂停游戏 && Input.GetMouseButtonDown(0))
        {
            _普通暂停游戏 = false;
            _Ani.speed = 1;
        }
    }
}
