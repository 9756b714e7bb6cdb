/*
 * Runs a baby through fifteen states in three stages, chosen by its 困意值: 80 and above gives the 睡眠
 * group, 40 and above the 躁动 group, and anything lower the 兴奋 group. F_初始化被子头像等 must run first,
 * because it builds the state table and the per-stage weight sums that every later state pick
 * reads. Each stage change picks a state by weighted random draw. Pause, stun, pick-up and throw
 * share the _被暂停行为 flag, the _眩晕中 timer and two coroutine handles. OnUpdate ticks the current
 * state only when none of these holds it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BabyFSM_Commod : BabyFSMBase
{
    public AudioClip _AudioC_小孩状态_哭闹;
    public AudioClip _AudioC_小孩状态_大笑;
    public AudioClip _AudioC_小孩状态_打呼噜;
    public AudioClip _AudioC_小孩状态_捣蛋鬼爬行;
    public AudioClip _AudioC_小孩状态_捣蛋鬼生成;
    public AudioClip _AudioC_小孩状态_被捣蛋鬼影响_敲木板音;
    public AudioClip _AudioC_小孩状态_馋了_吃零食;
    public AudioClip _AudioC_小孩状态_馋了_肚子叫声;
    public AudioClip _AudioC_小孩状态_碎嘴;
    public AudioClip _AudioC_小孩状态_K歌王;
    public AudioClip _AudioC_小孩状态_寂寞;


    /// <summary>
    /// The order inside each list matters, because the weighted draw walks it front to back.
    /// </summary>
    private Dictionary<Enum_普通小孩阶段, List<Enum_BabyState>> _Dict_阶段_状态;
    /// <summary>
    /// Holds the sum of the _权重 of each stage's states, filled once at initialization; the draw
    /// takes its random value below this sum.
    /// </summary>
    protected Dictionary<Enum_普通小孩阶段, float> _Dict_阶段_总权重;
    public enum Enum_普通小孩阶段 { 睡眠, 躁动, 兴奋 }
    public Enum_普通小孩阶段 _当前阶段;

    private bool _眩晕中;
    private float _眩晕时长Timer;

    public SpriteRenderer _SR_被子_Commod;
    public SpriteRenderer _SR_Mask_被子;
    public SpriteRenderer _SR_Mask_身体;

    [HideInInspector] public Sprite _Sprite_头像;
    [HideInInspector] public List<Sprite> _家长图集;
    [HideInInspector] public List<Sprite> _捣蛋图集;

    public C_道具 _当前道具;


    #region 占位
    public bool _教程中;
    /// <summary>
    /// Soothing is refused while in 捣蛋, while stunned, or at a 困意值 of 80 or more, which is the same
    /// bound that puts the baby in the 睡眠 stage.
    /// </summary>
    public override bool _能否安抚
    {
        get
        {
            if (currStateName == Enum_BabyState.捣蛋)
                return false;

            if (_眩晕中)
                return false;
            if (_困意值 >= 80)
                return false;
            return true;
        }
    }
    public override Enum_BabyType _BabyType=>  Enum_BabyType.普通小孩;

    public virtual void F_获得道具(C_道具 prop)
    {
        _当前道具 = prop;
        prop.F_应用道具(this);
    }
    public virtual void F_清空道具()
    {
        _当前道具 = null;
    }

    public override void F_困意值变化回调(float val)
    {
        // Mask alpha falls as 困意值 rises: 0 gives 0.8, 70 gives (1 - 0.7) * 0.8 = 0.24, and 100
        // gives a fully clear mask.
        Color mColor = new Color(1, 0, 0, (1-val / 100) * 0.8f);
        _SR_Mask_被子.color = mColor;
        _SR_Mask_身体.color = mColor;
    }

    public override void F_初始化被子头像等(C_Bed_被子和家长图集 bed_Asset, C_Baby_头像和捣蛋图集 baby_Asset,float 初始困意值=70)
    {
        _SR_被子_Commod.sprite = bed_Asset._Sprite_被子;
        _SR_身体.sprite = baby_Asset._Sprite_头像;


        _Sprite_头像 = baby_Asset._Sprite_头像;
        _家长图集 = bed_Asset._家长图集;
        _捣蛋图集 = baby_Asset._捣蛋图集;

        _mBed = GetComponentInParent<BedBase>();
        // Moves the quilt renderer up to the bed's level, so it stays on the bed when the baby
        // itself is reparented on pick-up.
        _SR_被子_Commod.transform.parent = transform.parent;

        _SR_Mask_被子.sprite = bed_Asset._Sprite_被子;
        _SR_Mask_身体.sprite = baby_Asset._Sprite_头像;

        // The masks start invisible until F_困意值变化回调 sets their alpha.
        _SR_Mask_被子.color = new Color(1, 0, 0,0);
        _SR_Mask_身体.color = new Color(1, 0, 0,0);

        var gameManager = MonoSingleton_Common<GameManager>.Instance;
        var 状态中的数据集 = gameManager._Dict_BabyState_Data;
        // Each lookup needs an entry in GameManager's _Dict_BabyState_Data, or the dictionary
        // indexer throws KeyNotFoundException.
        states = new Dictionary<Enum_BabyState, BabyStateBase>()
        {
            {Enum_BabyState.睡得香, new BabyState_睡得香(this,状态中的数据集[Enum_BabyState.睡得香] ) },
            {Enum_BabyState.精力足, new BabyState_精力足(this,状态中的数据集[Enum_BabyState.精力足] ) },
            {Enum_BabyState.装睡, new BabyState_装睡(this,状态中的数据集[Enum_BabyState.装睡] ) },
            {Enum_BabyState.打呼噜, new BabyState_打呼噜(this,状态中的数据集[Enum_BabyState.打呼噜] ) },

            {Enum_BabyState.乖巧, new BabyState_乖巧(this,状态中的数据集[Enum_BabyState.乖巧] ) },
            {Enum_BabyState.委屈, new BabyState_委屈(this,状态中的数据集[Enum_BabyState.委屈] ) },
            {Enum_BabyState.碎嘴, new BabyState_碎嘴(this,状态中的数据集[Enum_BabyState.碎嘴] ) },
            {Enum_BabyState.有点困, new BabyState_有点困(this,状态中的数据集[Enum_BabyState.有点困] ) },
            {Enum_BabyState.寂寞, new BabyState_寂寞(this,状态中的数据集[Enum_BabyState.寂寞] ) },
            {Enum_BabyState.馋了, new BabyState_馋了(this,状态中的数据集[Enum_BabyState.馋了] ) },

            {Enum_BabyState.K歌王, new BabyState_K歌王(this,状态中的数据集[Enum_BabyState.K歌王] ) },
            {Enum_BabyState.哭闹, new BabyState_哭闹(this,状态中的数据集[Enum_BabyState.哭闹] ) },
            {Enum_BabyState.大笑, new BabyState_大笑(this,状态中的数据集[Enum_BabyState.大笑] ) },
            {Enum_BabyState.贪玩, new BabyState_贪玩(this,状态中的数据集[Enum_BabyState.贪玩] ) },
            {Enum_BabyState.捣蛋, new BabyState_捣蛋(this,状态中的数据集[Enum_BabyState.捣蛋] ) },
        };

        _Dict_阶段_状态 = new Dictionary<Enum_普通小孩阶段, List<Enum_BabyState>>()
        {
            {Enum_普通小孩阶段.睡眠, new List<Enum_BabyState>(){ Enum_BabyState.睡得香, Enum_BabyState.精力足 , Enum_BabyState.装睡,Enum_BabyState.打呼噜 } },
            {Enum_普通小孩阶段.躁动, new List<Enum_BabyState>(){ Enum_BabyState.乖巧, Enum_BabyState.委屈 , Enum_BabyState.碎嘴,Enum_BabyState.有点困 ,Enum_BabyState.寂寞,Enum_BabyState.馋了} },
            {Enum_普通小孩阶段.兴奋, new List<Enum_BabyState>(){ Enum_BabyState.K歌王, Enum_BabyState.哭闹, Enum_BabyState.大笑 ,Enum_BabyState.贪玩 ,Enum_BabyState.捣蛋} }
        };
        float sum睡 = 0;
        float sum躁 = 0;
        float sum兴 = 0;

        foreach (var item in _Dict_阶段_状态[Enum_普通小孩阶段.睡眠])
        {
            sum睡 += states[item]._mBabyData._权重;
        }
        foreach (var item in _Dict_阶段_状态[Enum_普通小孩阶段.躁动])
        {
            sum躁 += states[item]._mBabyData._权重;
        }
        foreach (var item in _Dict_阶段_状态[Enum_普通小孩阶段.兴奋])
        {
            sum兴 += states[item]._mBabyData._权重;
        }
        _Dict_阶段_总权重 = new Dictionary<Enum_普通小孩阶段, float>() { 
            { Enum_普通小孩阶段.睡眠, sum睡 },
            { Enum_普通小孩阶段.躁动, sum躁 },
            { Enum_普通小孩阶段.兴奋, sum兴 }
        };
        _困意值 = 初始困意值;
        // Passing false forces a fresh pick even if _当前阶段 already matches the stage.
        F_根据困意值切换状态(_困意值,false);

        _小孩困意值UI.SetActive(gameManager._困意值保持开启);
    }

    #endregion

    protected override void OnUpdate()
    {
        // During the tutorial nothing ticks, not even the stun countdown.
        if (_教程中)
            return;
        if (_眩晕中)
        {
            // When the stun ends, the current state resumes directly, without the delayed stage
            // check that F_继续行为 does.
            _眩晕时长Timer -= Time.deltaTime;
            if (_眩晕时长Timer <= 0)
            {
                _眩晕中 = false;
                currState?.F_继续行为();
            }
            return;
        }

        if (_被暂停行为)
            return;
        currState?.OnUpdate();
    }
    public override void F_暂停行为()
    {
        // The buff blocks pausing except in 捣蛋, which can always be paused.
        if (currStateName != Enum_BabyState.捣蛋 && _BabyBuffData._不受负面影响 > 0)
            return;
        _被暂停行为 = true;
        // The stage is saved so the delayed resume can tell whether the baby moved to another
        // stage in the meantime.
        _暂停行为前阶段 = _当前阶段;
        // A resume that is still waiting is cancelled here, or it would end this new pause early.
        if (_继续行为 != null)
        {
            StopCoroutine(_继续行为);
            _继续行为 = null;
        }

        currState?.F_暂停行为();
    }

    public Coroutine _继续行为;
    public Enum_普通小孩阶段 _暂停行为前阶段;
    public override void F_继续行为()
    {
        // Calls made while not paused, or while a resume is already waiting, do nothing, so
        // repeated calls start only one coroutine.
        if (!_被暂停行为)
            return;
        if (_继续行为 != null)
            return;
        _继续行为 = StartCoroutine(F_继续行为延迟检查状态());
        IEnumerator F_继续行为延迟检查状态()
        {
            var timer = UnityEngine.Random.Range(0.5f, 2.5f);
            yield return new WaitForSeconds(timer);
            // After the wait, the stage is read from _m困意值. If it equals the saved stage, or the
            // baby is in 捣蛋, the state simply resumes; otherwise a new state is drawn, so a baby
            // paused at 85 (睡眠) and now at 60 gets a 躁动 state.
            var cStage = F_返回该困意值的阶段(_m困意值);
            if (_暂停行为前阶段 == cStage || currState is BabyState_捣蛋)
                currState?.F_继续行为();
            else
            {
                _当前阶段 = cStage;
                ChangeState(F_获得该阶段随机一个状态(cStage));
            }
            _被暂停行为 = false;
            // Clearing the handle lets a later F_继续行为 start a new resume.
            _继续行为 = null;
        }
    }

    public override void F_被攻击(float 减少困意值,float 眩晕时长)
    {
        // In 捣蛋, or with the buff, attacks are ignored entirely.
        if (currStateName == Enum_BabyState.捣蛋)
            return;
        if (_BabyBuffData._不受负面影响 > 0)
            return;
        // A pending resume is dropped with its pause, and the stun timer in OnUpdate takes over.
        if (_继续行为 != null)
        {
            StopCoroutine(_继续行为);
            _继续行为 = null;
            _被暂停行为 = false;
        }

        _眩晕中 = true;
        // A new attack during a stun restarts the timer at the new length instead of adding to it.
        _眩晕时长Timer = 眩晕时长;
        currState?.F_暂停行为();
    }

    public override void F_被其他小孩影响困意值(BabyFSMBase baby, float val, Action action)
    {
        // A baby never reacts to its own effect, and the callback runs only for other babies;
        // currState must not be null here.
        if (baby == this)
            return;
        action?.Invoke();
        currState.F_被其他小孩影响困意值(val);
    }
    public override void F_被环境影响困意值(float val)
    {
        currState.F_被环境影响困意值(val);
    }
    public override void F_根据困意值切换状态(float 困意值,bool 需要屏蔽当前状态阶段)
    {
        //更新当前的状态阶段
        var cStage = F_返回该困意值的阶段(困意值);
        // With the flag set, a 困意值 change within the same stage keeps the current state, and only
        // crossing a threshold redraws.
        if (需要屏蔽当前状态阶段 && _当前阶段== cStage)
        {
            return;
        }
        _当前阶段 = cStage;

        ChangeState(F_获得该阶段随机一个状态(cStage));
    }

    public Enum_普通小孩阶段 F_返回该困意值的阶段(float 困意值)
    {
        // Each boundary belongs to the higher stage: 80 is 睡眠, both 79.9 and 40 are 躁动, and 39.9
        // is 兴奋.
        if (困意值 >= 80)
            return Enum_普通小孩阶段.睡眠;
        else if (困意值 >= 40)
            return Enum_普通小孩阶段.躁动;
        else
            return Enum_普通小孩阶段.兴奋;
    }
    #region 切换状态
    public Enum_BabyState F_获得该阶段随机一个状态(Enum_普通小孩阶段 阶段)
    {
        // This is returned only if the loop assigns nothing, that is, for an empty list or, in the
        // second branch, a list holding only 捣蛋.
        Enum_BabyState enum_Baby = Enum_BabyState.睡得香;
        var gameManager = MonoSingleton_Common<GameManager>.Instance;
        // When no more 捣蛋 may spawn, the second branch leaves 捣蛋 out of the draw.
        if (gameManager._能否继续生成捣蛋鬼)
        {
            //该阶段的总权重中随机
            float stageRandom = UnityEngine.Random.Range(0, _Dict_阶段_总权重[阶段]);
            // This is a roulette draw that subtracts weights in list order until the value reaches
            // 0 or below. With weights 10, 20, 30, 40 and a draw of 25: 25-10=15, then 15-20=-5
            // picks the second state. If the value never drops to 0, the last state is kept.
            foreach (var state in _Dict_阶段_状态[阶段])
            {
                stageRandom -= states[state]._mBabyData._权重;
                enum_Baby = state;
                if (stageRandom <= 0)
                    break;
            }
            return enum_Baby;
        }
        else
        {
            float 捣蛋权重 = _Dict_阶段_状态[阶段].Contains(Enum_BabyState.捣蛋) ? states[Enum_BabyState.捣蛋]._mBabyData._权重 : 0;
            // Taking 捣蛋's weight out of the range keeps the odds of the other states relative to
            // each other. Its weight is still subtracted when the loop passes it, but it is never
            // chosen.
            float stageRandom = UnityEngine.Random.Range(0, _Dict_阶段_总权重[阶段]- 捣蛋权重);
            foreach (var state in _Dict_阶段_状态[阶段])
            {
                stageRandom -= states[state]._mBabyData._权重;
                if (state != Enum_BabyState.捣蛋)
                {
                    enum_Baby = state;
                    if (stageRandom <= 0)
                        break;
                }
            }
            return enum_Baby;
        }

    }

    #endregion


    #region 拿起与放下 和 能否被拿起
    public bool _m能被拿起;
    public override bool _能被拿起 => _m能被拿起;
    public Coroutine _重力控制;
    public override void F_被拿起(Transform 被拿起到Tsf)
    {
        // A throw still in its 0.2-second flight is cut off, so it cannot restore physics or
        // resume behaviour while the baby is held.
        if (_重力控制 != null)
        {
            StopCoroutine(_重力控制);
            _重力控制 = null;
        }

        _rb2D.bodyType = RigidbodyType2D.Kinematic;
        _rb2D.velocity = Vector2.zero;
        // Parenting to the given transform with a zeroed local pose makes the baby follow it, and
        // kinematic mode keeps physics from pulling it away.
        transform.parent = 被拿起到Tsf;

        transform.localEulerAngles = Vector3.zero;
        transform.localPosition = Vector2.zero;
        transform.localScale = Vector3.one;


        // The body sprite is mirrored while held, and F_被丢下 sets its scale again.
        _SR_身体.transform.localScale = new Vector3(-1, 1, 1);

        // Pausing goes through F_暂停行为, so with the buff and outside 捣蛋 the state is not paused,
        // yet its F_被拿起 still runs.
        F_暂停行为();
        currState?.F_被拿起();
    }
    public override void F_被丢下(Vector2 dir)
    {
        _重力控制 = StartCoroutine(F_丢下后重力控制());
        IEnumerator F_丢下后重力控制()
        {
            //解除控制
            _rb2D.bodyType = RigidbodyType2D.Dynamic;
            // Unparenting keeps the world pose, so the local scale read next carries the scale the
            // baby had while held, which the body sprite takes with x negated.
            transform.parent = null;

            var _身体ls = transform.localScale;
            _身体ls.x *= -1;
            _SR_身体.transform.localScale = _身体ls;

            transform.localScale = Vector3.one;

            //丢出去，给一段重力控制
            _rb2D.gravityScale = 5;
            _rb2D.AddForce(dir * 33f, ForceMode2D.Impulse);
            yield return new WaitForSeconds(0.2f);
            _rb2D.bodyType = RigidbodyType2D.Kinematic;
            _rb2D.gravityScale = 0;
            _rb2D.velocity =Vector2.zero;
            // The resume goes through the delayed stage check, and only then does the state's own
            // F_被丢下 get the direction.
            F_继续行为();

            currState.F_被丢下(dir);
        }

    }


    #endregion

    #region 脏乱差行为
    public override void F_被使用(BabyFSM_Commod bc)
    {
        currState.F_被使用();

        //被换床后会关闭暂停行为
        _被暂停行为 = false;
    }
    #endregion
}
