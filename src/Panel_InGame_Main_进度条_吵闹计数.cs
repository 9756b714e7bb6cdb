/*
 * Fills the noise bar and tracks how many of three stars remain. Start reads three stage
 * thresholds from game data and uses them to place the star markers. Each update maps the fraction
 * to a stage from 0 to 3. The stored stage only goes up, and the star count is 3 minus that stage.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class Panel_InGame_Main_进度条_吵闹计数 : Panel_InGame_Main_进度条
{
    [SerializeField] private Sprite[] _List_Sprite_表情;
    [SerializeField] private Panel_InGame_Main_进度条_吵闹计数_小星星[] _List_小星星;
    [SerializeField] private Image _Img_表情;
    [SerializeField] private Image _Img_进度;
    /// <summary>
    /// Counts the stars lost so far, from 0 to 3.
    /// </summary>
    private int _当前阶段 = 0;
    private float[] _List_阶段百分比;
    private void Start()
    {
        _List_阶段百分比 = new float[3];
        _List_阶段百分比[0] = GameManager.Instance._其他数据._InGame小星星1_百分比位置;
        _List_阶段百分比[1] = GameManager.Instance._其他数据._InGame小星星2_百分比位置;
        _List_阶段百分比[2] = GameManager.Instance._其他数据._InGame小星星3_百分比位置;
        _List_小星星[0].F_设置当前星星位置(_List_阶段百分比[0]);
        _List_小星星[1].F_设置当前星星位置(_List_阶段百分比[1]);
        _List_小星星[2].F_设置当前星星位置(_List_阶段百分比[2]);
        _Img_表情.sprite = _List_Sprite_表情[0];
    }

    public int F_得到当前星星数量()
    {
        // Stage 1 gives 2 stars; stage 3 gives 0.
        return 3 - _当前阶段;
    }

    public override void F_设置进度条(float 进度百分比)
    {
        _Img_进度.fillAmount = 进度百分比;
        // After stage 3 is reached, updates only change the fill amount.
        if (_当前阶段 != 3)
        {
            int 当前阶段;
            // The first threshold the fraction is above sets the stage: with thresholds 0.8, 0.5
            // and 0.2, a fraction of 0.45 is above only 0.2 and gives stage 2; 0.2 itself gives
            // stage 3.
            if (进度百分比 > _List_阶段百分比[0])
            {
                当前阶段 = 0;
            }
            else if (进度百分比 > _List_阶段百分比[1])
            {
                当前阶段 = 1;
            }
            else if (进度百分比 > _List_阶段百分比[2])
            {
                当前阶段 = 2;
            }
            else
            {
                当前阶段 = 3;
            }
            if (_当前阶段 < 当前阶段)
            {
                // Only a fall to a lower stage removes the stars passed, swaps the face and
                // shakes the bar; a lost star does not come back.
                if (_当前阶段 != 3)
                {
                    // A jump from stage 0 to 2 in one update loses stars 0 and 1 together.
                    for (int i = _当前阶段; i < 当前阶段; i++)
                        _List_小星星[i].F_失去小星星();
                    // Faces are indexed by stage, so the sprite list needs four entries.
                    if (_Img_表情.sprite != _List_Sprite_表情[当前阶段])
                    {
                        _Img_表情.sprite = _List_Sprite_表情[当前阶段];
                    }
                    // Shakes for 0.75 s with 5 units of strength in x and y, a vibrato of 10 and a
                    // randomness of 90.
                    transform.DOShakePosition(0.75f, new Vector3(5,5,0),10,90);
                }
                _当前阶段 = 当前阶段;
            }
        }
    }
}
