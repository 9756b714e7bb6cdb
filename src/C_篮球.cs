/*
 * A bouncing obstacle launched by F_设置方向 that uses physical collisions instead of the trigger
 * handler of C_障碍物. Collisions only count once _已经退出生成范围 is set by a first collision exit. Hitting
 * a PlayerFSM or C_助教FSM calls F_碰到人; hitting a bed passes 5 to each baby on it. Each bounce
 * reflects the velocity off the contact normal and loses 0.5 speed.
 */
using DG.Tweening;
using UnityEngine;

public class C_篮球 : C_障碍物
{
    public Rigidbody2D _rigidbody2D;
    public float _Speed = 3f;
    public int _反弹次数 = 5;
    public Vector2 _v2DirSpeed;
    bool _已经退出生成范围;
    protected override void Awake()
    {
        // Overrides the base Awake, so the collider is on from the start rather than waiting for
        // F_开启检测.
        _Collider.enabled = true;
    }

    public void F_设置方向(Vector2 dir)
    { _v2DirSpeed = dir * _Speed; _rigidbody2D.velocity = _v2DirSpeed; }

    /// <summary>
    /// Left empty so trigger contacts do nothing; only real collisions below act.
    /// </summary>
    protected override void OnTriggerEnter2D(Collider2D collision) { }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (_已经退出生成范围==false) { return; }

        if (collision.transform.TryGetComponent(out PlayerFSM playerFSM))
        {
            F_碰到人(_多少每秒.x);
        }
        else if (collision.transform.TryGetComponent(out C_助教FSM 助教FSM))
        {
            助教FSM.F_碰到障碍物(1.25f);
            // The helper is stunned for 1.25 seconds and the babies get 3 more than for a player
            // hit.
            F_碰到人(_多少每秒.x + 3);
        }

        if (collision.transform.TryGetComponent(out BedBase 床))
        {
            foreach (BabyFSMBase b in 床.F_返回床上的小孩())
            {
                b.F_被环境影响困意值(5);
            }
        }


        // Example: starting at 3, bounces give 2.5, 2, 1.5, 1, 0.5; after that, bounces no longer
        // change the velocity.
        if (_Speed > 0.5f)
        {
            _Speed -= 0.5f;
            _v2DirSpeed = _rigidbody2D.velocity;
            Vector3 direction = Vector3.Reflect(_v2DirSpeed, collision.GetContact(0).normal);
            _v2DirSpeed = direction.normalized * _Speed;
            _rigidbody2D.velocity = _v2DirSpeed;
        }
    }
    private void OnCollisionExit2D(Collision2D collision)
    {
        _已经退出生成范围 = true;
    }
}
