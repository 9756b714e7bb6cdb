/*
 * Base for obstacles: the collider starts disabled until F_开启检测 turns it on. A trigger contact
 * with a PlayerFSM or C_助教FSM goes through F_碰到人. F_碰到人 applies a value to every baby on nearby
 * beds when that value exceeds 0.05, then plays the destroy sound on a temporary GameObject and
 * destroys the obstacle.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

public enum Enum_障碍物类型 { 明显, 凸起, 藏起来 }

public class C_障碍物 : MonoBehaviour
{
    [HideInInspector]
    public Vector2 _多少每秒 = new Vector2(0, 1);
    public Enum_障碍物类型 _Enum_障碍物类型;
    public Collider2D _Collider;
    public float _影响半径 = 1.5f;
    public AudioClip _AudioC_障碍物销毁音效;
    public AudioSource _AudioS;
    protected virtual void Awake()
    {
        _Collider.enabled = false;
        _AudioS.loop = false;
    }
    public virtual void F_开启检测()
    {
        _Collider.enabled = true;
    }
    void OnDestroy()
    {
        transform.DOKill();
    }
    protected virtual void OnTriggerEnter2D(Collider2D collision) 
    {
        if (collision.transform.TryGetComponent(out PlayerFSM playerFSM))
        {
            // The player receives the obstacle type and y as the duration.
            playerFSM.F_碰到障碍物(_Enum_障碍物类型, _多少每秒.y);

            F_碰到人(_多少每秒.x);
        }
        else if (collision.transform.TryGetComponent(out C_助教FSM 助教))
        {
            助教.F_碰到障碍物(1.25f);
            // The helper is stunned for 1.25 seconds, and the babies get x plus a configured
            // extra.
            F_碰到人(_多少每秒.x + MonoSingleton_Common<GameManager>.Instance._其他数据._家长助教日_减少周围小孩困意值);
        }
    }

    protected void F_碰到人(float val)
    {
        // Stops this object's tweens before the object is destroyed below.
        transform.DOKill();

        // Values of 0.05 or less skip the baby effect but still play the sound and destroy the
        // obstacle.
        if (val > 0.05f)
        {
            List<BabyFSMBase> TempBabyFSM = new();
            // Uses a fixed 1.5 radius, limited to colliders on the Bed layer.
            Collider2D[] 检测 = Physics2D.OverlapCircleAll(transform.position, 1.5f, 1 << LayerMask.NameToLayer("Bed"));
            foreach (Collider2D collider in 检测)
            {
                if (collider.TryGetComponent(out BedBase bed))
                {
                    TempBabyFSM.AddRange(bed.F_返回床上的小孩());
                }
            }

            foreach (BabyFSMBase b in TempBabyFSM)
            {
                b.F_被环境影响困意值(val);
            }

            Debug.Log($"垃圾：影响{TempBabyFSM.Count}人");
        }


        // A separate object lets the sound keep playing after this obstacle is destroyed.
        GameObject TempObj = new GameObject("垃圾音效");//新建一个游戏对象来播放声音
        AudioSource audioSource = TempObj.AddComponent<AudioSource>();//添加一个声音源组件
        audioSource.clip = _AudioC_障碍物销毁音效;
        audioSource.volume = _AudioS.volume;
        audioSource.outputAudioMixerGroup = _AudioS.outputAudioMixerGroup;
        audioSource.Play();
        // Clip length times timeScale, floored at 0.01; for example, a 2 s clip at timeScale 0.5
        // is removed after 1 s.
        Destroy(TempObj, _AudioC_障碍物销毁音效.length * (Time.timeScale < 0.01f ? 0.01f : Time.timeScale));

        Destroy(this.gameObject);
    }
}
