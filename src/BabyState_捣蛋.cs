/*
 * Troublemaker state. It detaches the baby from its bed and hops it off along a parabola. OnUpdate
 * then drops its sleepiness once per second and, after landing, drives a small sub-state machine:
 * hide, walk to another bed, hide under it, possibly shake it to disturb the babies on it, then
 * repeat. The player can pick the baby up (3), drop it (back to 1), or use it, which returns it to
 * its original bed (4). One second later, control goes back to the sleepiness-based state switch.
 * GameManager's troublemaker count rises on entry and falls only when the baby is used.
 */
using DG.Tweening;
using UnityEngine;

/// <summary>
/// 搞乱行为
/// 小孩会从床下爬出来，去其他的床下，去影响其他小孩的困意值
/// 被玩家送回床位后，会变成正常状态的小孩，困意值+45
/// </summary>
public class BabyState_捣蛋 : BabyStateBase
{
    public BabyFSM_Commod _mBaby = null;
    /// <summary>
    /// Spawned above each baby that a bed shake disturbs.
    /// </summary>
    private GameObject _惊叹号Prefab = null;
    public BabyState_捣蛋(BabyFSM_Commod mBaby, BabyData babyData) : base(mBaby, babyData) {
        _惊叹号Prefab = Resources.Load<GameObject>("表情/惊叹号");
        _表情1Prefab = Resources.Load<GameObject>("表情/捣蛋鬼床位指引");
        _mBaby = mBaby;
    }

    private Vector2[] dirs = new Vector2[] { new Vector2(0, 1), new Vector2(0, -1), new Vector2(-1, 0), new Vector2(1, 0) };
    /// <summary>
    /// The hiding countdown serves both the first hide and every later hide under a target bed. The
    /// movement timer grows in distance units, so it can be compared directly with _移动距离.
    /// </summary>
    float _捣蛋鬼在床下时间倒计时timer = 0, _移动中timer = 0;
    private bool _已经下床 = false;
    Vector2 _起点位置 = Vector2.zero, _目标位置 = Vector2.zero;
    float _移动距离 = 0;

    /// <summary>
    /// 状态ID，0：床下躲藏 1：移动中 2：在目标床下捣乱 3:被拿起 4:被放下
    /// </summary>
    private int _状态ID = 1;

    /// <summary>
    /// Delay between being put back in bed and re-evaluating the state by sleepiness.
    /// </summary>
    float _切换状态倒计时Timer = 0;
    private int _进入状态行为前SortingOrder = 0;
    /// <summary>
    /// The original bed and sorting order are saved here so F_被使用 can restore them.
    /// </summary>
    private Transform _Tsf_进入状态行为前床位;
    public override void F_进入状态行为()
    {
        // The quilt and body mask objects stay off while the baby roams and come back on in
        // OnExit.
        _mBaby._SR_Mask_被子.gameObject.SetActive(false);
        _mBaby._SR_Mask_身体.gameObject.SetActive(false);

        //修改人的交互类型，小孩变成捣蛋鬼
        _mBaby._交互类型 = Enum_交互类型.DDGBaby;

        _Tsf_进入状态行为前床位 = _mBaby.transform.parent;
        // Unparenting lets the baby move in world space, independent of its bed's transform.
        _mBaby.transform.parent = null;

        _进入状态行为前SortingOrder = _mBaby._SR_身体.sortingOrder;

        _mBaby._SR_身体.sprite = _mBaby._捣蛋图集[1];
        _mBaby._m能被拿起 = true;

        GameManager.Instance._当前的捣蛋人数++;
        // Starting with its own bed as the target makes F_选择一个床位 avoid that bed on the first pick.
        _目标床 = _mBaby._mBed;
        _切换状态倒计时Timer = 1;

        _捣蛋鬼在床下时间倒计时timer = Random.Range(1f, 2f);
        _已经下床 = false;
        // Even in state 0, F_捣蛋移动 does nothing until the hop sets _已经下床.
        _状态ID = 0;

        //播放音效，并沿抛物线路径下床
        F_捣蛋鬼抛物线下床和音效();
    }

    public override void OnUpdate()
    {
        // Base OnUpdate is not called, so only these two routines run each frame.
        F_自身每秒困意值下降();

        F_捣蛋移动();
    }
    public override void OnExit()
    {
        base.OnExit();
        _mBaby._SR_Mask_被子.gameObject.SetActive(true);
        _mBaby._SR_Mask_身体.gameObject.SetActive(true);
    }

    public override void F_自身每秒困意值下降()
    {
        if (_自身每秒困意值timer >= 1)
        {
            _自身每秒困意值timer -= 1;
            // Sleepiness falls once per whole second, by BabyData's per-second amount.
            _mBaby._困意值 -= _mBabyData._自身每秒困意值下降;
        }
        _自身每秒困意值timer += Time.deltaTime;
    }

    /// <summary>
    /// A troublemaker ignores influence from other babies.
    /// </summary>
    public override void F_被其他小孩影响困意值(float val) { }
    public override void F_被拿起()
    {
        //如果当前在抛物状态下床，停止抛物
        if (_下床动画 != null)
        {
            // Killing without completing leaves the baby mid-path. F_下床结束 still marks it as
            // landed, so a later drop lets it walk again.
            _下床动画.Kill(false);
            F_下床结束();
        }

        _状态ID = 3;
        // This releases the hiding flag on whichever bed it was under or heading to.
        _目标床?.F_捣蛋鬼离开躲藏();
        _mBaby._AudioS.Stop();

        // While held, the baby draws 5 orders above its original layer.
        _mBaby._SR_身体.sortingOrder = _进入状态行为前SortingOrder + 5;
    }

    public override void F_被丢下(Vector2 dir)
    {
        _mBaby._SR_身体.sortingOrder = 0;
        // Dropping returns the baby to the walking state, aimed at its current target.
        _状态ID = 1;
    }

    public override void F_被使用()
    {
        // Returning the baby to bed adds 45 sleepiness, e.g. 30 becomes 75 before the state is
        // re-evaluated.
        _mBaby._困意值 += 45;

        //修改人的交互类型
        _mBaby._交互类型 = Enum_交互类型.Baby;

        _mBaby.transform.parent = _Tsf_进入状态行为前床位;
        _mBaby.transform.localPosition = Vector2.zero;
        _mBaby.transform.localScale = Vector2.one;

        _mBaby._SR_身体.transform.localScale = Vector2.one;
        _mBaby._SR_身体.sortingOrder = _进入状态行为前SortingOrder;

        _mBaby._SR_身体.sprite = _mBaby._Sprite_头像;
        _mBaby._m能被拿起 = false;

        // The collider goes back to a trigger, as it was before F_下床结束 made it solid.
        _mBaby._collider2D.isTrigger = true;

        GameManager.Instance._当前的捣蛋人数--;

        _切换状态倒计时Timer = 1;
        // F_捣蛋移动 counts _切换状态倒计时Timer down in state 4 before switching.
        _状态ID = 4;
    }

    public override void F_暂停行为()
    {
        if (_mBaby._AudioS.isPlaying)
        {
            _mBaby._AudioS.Stop();
        }
    }

    public override void F_继续行为()
    {
        // After a pause, the baby heads for the bed nearest its current position.
        F_计算最近的床位并设置为下一个移动位置();
    }

    #region 下床动画
    private Tween _下床动画 = null;
    private void F_捣蛋鬼抛物线下床和音效()
    {
        _mBaby._AudioS.clip = _mBaby._AudioC_小孩状态_捣蛋鬼爬行;
        // The spawn clip plays once now. The crawl clip is assigned for the Play call in state 1.
        _mBaby._AudioS.PlayOneShot(_mBaby._AudioC_小孩状态_捣蛋鬼生成);

        Vector2 pos = _mBaby._mBed.transform.position;
        if (Random.value > 0.5f)
        {
            // The landing x is a random top corner of the bed, and y stays the bed centre. Picking
            // the right side also mirrors the sprite.
            pos.x = _mBaby._mBed.F_得到右上角().x;
            _mBaby._SR_身体.transform.localScale = new Vector3(-1, 1, 1);
        }
        else
        {
            pos.x = _mBaby._mBed.F_得到左上角().x;
        }

        //得到3个点位，起始点，末尾点，锚点
        Vector2 insertPoint = _mBaby._rb2D.position;
        Vector2 endPoint = pos;
        Ease curveEase;
        Vector3 c = MyTools.F_计算抛物线锚点和曲线Ease(insertPoint, endPoint, out curveEase);
        c.z = -4;

        //根据距离计算持续时间
        float dur = Vector2.Distance(insertPoint, endPoint) * 0.75f;
        //创建动画
        var pathPoints = MyTools.F_抛物线路径(insertPoint, c, endPoint, 10);
        _下床动画 = _mBaby.transform.DOPath(pathPoints, dur, PathType.Linear).SetEase(curveEase).OnComplete(() =>
        {
            F_下床结束();
        });
    }

    private void F_下床结束()
    {
        _mBaby._SR_身体.sortingOrder = 0;
        // The collider turns solid and movement is unlocked only once the hop ends or is cut
        // short.
        _mBaby._collider2D.isTrigger = false;
        _已经下床 = true;
        _下床动画 = null;
    }

    #endregion

    #region 捣蛋鬼逻辑
    private void F_捣蛋移动()
    {
        if (!_已经下床)
        {
            return;
        }

        switch (_状态ID)
        {
            case 0://在床下躲藏
                _捣蛋鬼在床下时间倒计时timer -= Time.deltaTime;
                if (_捣蛋鬼在床下时间倒计时timer <= 0)
                {
                    // The first hide lasts 1–2 s, set on entry.
                    F_计算下一个移动位置();
                    _状态ID = 1;
                }
                break;

            case 1://向目标床移动，到达后躲进床下
                F_移动动画();

                if (!_mBaby._AudioS.isPlaying)
                {
                    _mBaby._AudioS.Play();
                }

                // Progress is distance-based. At speed 2 over 4 units the trip takes 2 s, and the
                // Lerp factor is timer / distance.
                _移动中timer += Time.deltaTime * _mBabyData._移动速度;
                _mBaby._rb2D.MovePosition(Vector2.Lerp(_起点位置, _目标位置, _移动中timer / _移动距离));

                if (_移动中timer >= _移动距离)
                {
                    //取消碰撞盒，让角色进入目标床的床下
                    _mBaby._collider2D.enabled = false;

                    _目标床.F_捣蛋鬼在下面躲藏();
                    _mBaby._AudioS.Stop();
                    _mBaby._rb2D.MovePosition(_目标位置);
                    _捣蛋鬼在床下时间倒计时timer = Random.Range(3f, 5f);
                    _状态ID = 2;
                }
                break;

            case 2://躲藏结束后有概率抖动床铺影响床上的小孩，然后恢复碰撞体，前往下一个床
                _捣蛋鬼在床下时间倒计时timer -= Time.deltaTime;

                if (_捣蛋鬼在床下时间倒计时timer <= 0)
                {
                    // BabyData's _多少秒影响一次 is read here as a probability, e.g. 0.4 means a 40%
                    // chance to shake the bed.
                    if (Random.value < _mBabyData._多少秒影响一次)
                    {
                        _目标床.transform.DOShakePosition(0.5f, new Vector2(0.3f, 0.3f));
                        foreach (var item in _目标床.F_返回床上的小孩())
                        {
                            // Each baby on the bed gets the callback that spawns the exclamation
                            // mark and plays the knock sound.
                            item.F_被其他小孩影响困意值(_mBaby, _mBabyData._单次影响的值, () =>
                            {
                                GameObject.Instantiate(_惊叹号Prefab, item.transform);
                                _mBaby._AudioS.PlayOneShot(_mBaby._AudioC_小孩状态_被捣蛋鬼影响_敲木板音);
                            });
                        }
                    }
                    _mBaby._collider2D.enabled = true;

                    _目标床?.F_捣蛋鬼离开躲藏();

                    F_计算下一个移动位置();
                    _状态ID = 1;
                }
                break;

            case 3://被拿起 已被拿起，停止移动
                break;

            case 4://被放下，参与到规则中 已经放下，进入正常规则
                _切换状态倒计时Timer -= Time.deltaTime;
                if (_切换状态倒计时Timer <= 0)
                {
                    // This hands control back to the sleepiness-based switch on the baby.
                    _mBaby.F_根据困意值切换状态(_mBaby._困意值, false);
                }
                break;
        }
    }

    #region 捣蛋鬼下一个目标床数据计算
    BedBase _目标床 = null;
    private void F_计算下一个移动位置()
    {
        _目标床 = F_选择一个床位();

        _目标位置 = _目标床.transform.position;
        _起点位置 = _mBaby.transform.position;
        _移动中timer = 0;
        _mBaby._SR_身体.transform.localScale = new Vector3(_起点位置.x < _目标位置.x ? -1 : 1, 1, 1);
        _移动距离 = Vector2.Distance(_起点位置, _目标位置);
    }

    /// <summary>
    /// Picks a random bed. If that is the current target, it tries the neighbours up (y+1), right,
    /// down and left in that order. With no neighbour, it returns the same bed.
    /// </summary>
    BedBase F_选择一个床位()
    {
        //随机一个床位（可能会随机到当前的床）
        BedBase bed = LevelManager.Instance.F_随机得到一个床();

        //如果随机到当前的床，依次尝试上、右、下、左相邻的床位
        if (bed == _目标床)
        {
            BedBase[,] arr2d = LevelManager.Instance._Arr2_床位;
            int width = arr2d.GetLength(0);
            int height = arr2d.GetLength(1);

            // _ID indexes the bed grid as [x, y], with dimension 0 as width.
            Vector2Int xy = bed._ID;
            if (xy.y + 1 < height && arr2d[xy.x, xy.y + 1] != null)
            {
                bed = arr2d[xy.x, xy.y + 1];
            }
            else if (xy.x + 1 < width && arr2d[xy.x + 1, xy.y] != null)
            {
                bed = arr2d[xy.x + 1, xy.y];
            }
            else if (xy.y - 1 >= 0 && arr2d[xy.x, xy.y - 1] != null)
            {
                bed = arr2d[xy.x, xy.y - 1];
            }
            else if (xy.x - 1 >= 0 && arr2d[xy.x - 1, xy.y] != null)
            {
                bed = arr2d[xy.x - 1, xy.y];
            }
        }
        return bed;
    }

    /// <summary>
    /// Scans every non-null bed for the nearest one. The 9999 start makes any real bed closer, and
    /// with no beds the target is left unchanged.
    /// </summary>
    private void F_计算最近的床位并设置为下一个移动位置()
    {
        BedBase[,] arr2d = LevelManager.Instance._Arr2_床位;


        _起点位置 = _mBaby.transform.position;
        _移动距离 = 9999;
        foreach (var bedBase in arr2d)
        {
            if (bedBase == null)
            {
                continue;
            }
            float dis = Vector2.Distance(_起点位置, bedBase.transform.position);
            if (dis < _移动距离)
            {
                _移动距离 = dis;
                _目标床 = bedBase;
                _目标位置 = _目标床.transform.position;
            }
        }
        _移动中timer = 0;
        _mBaby._SR_身体.transform.localScale = new Vector3(_起点位置.x < _目标位置.x ? -1 : 1, 1, 1);
    }
    #endregion
    #region 帧动画效果
    /// <summary>
    /// 将角色的移动状态切成动画效果
    /// </summary>
    float _帧动画Timer = 0;
    int _当前帧 = 0;
    /// <summary>
    /// Every 0.25 s the walk advances one sprite in _捣蛋图集 and wraps to 0, e.g. with 4 sprites the
    /// frames run 1, 2, 3, 0.
    /// </summary>
    private void F_移动动画()
    {
        _帧动画Timer += Time.deltaTime;
        if (_帧动画Timer >= 0.25f)
        {
            _帧动画Timer -= 0.25f;
            _当前帧++;
            if (_当前帧 >= _mBaby._捣蛋图集.Count || _当前帧 < 0)
            {
                _当前帧 = 0;
            }
            _mBaby._SR_身体.sprite = _mBaby._捣蛋图集[_当前帧];
        }
    }
    #endregion
    #endregion
}
