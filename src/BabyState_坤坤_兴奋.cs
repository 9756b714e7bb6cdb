/*
 * Excited state of 坤坤. On entry it plays a sound and the 开场 animation, kicks the first blanket
 * sprite away along a parabola, and throws a basketball to the bed's top-left corner. It then
 * keeps throwing basketballs to random points near the bed on a random countdown. On exit it
 * restores the body and pops the second blanket sprite in.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class BabyState_坤坤_兴奋 : BabyStateBase
{

    /// <summary>
    /// Typed copy of the base FSM reference, set in the constructor.
    /// </summary>
    protected BabyFSM_坤坤 _mBaby;

    /// <summary>
    /// Captured in the constructor and reused as the reset point on each entry and exit.
    /// </summary>
    private Vector3 _startBodyPos;
    private Vector3 _start_坤被_SR_1_Pos;

    public BabyState_坤坤_兴奋(BabyFSM_坤坤 babyFSM, BabyData babyData) : base(babyFSM, babyData)
    {
        _mBaby = babyFSM;
        _startBodyPos = _mBaby._Animator.transform.localPosition;
        _start_坤被_SR_1_Pos = _mBaby._坤被_SR_1.transform.position;
    }
    public override void F_进入状态行为()
    {
        // Integer Random.Range, so the first follow-up throw comes after 3 or 4 s; set here
        // because OnEnter zeroes the timer just before.
        _状态中行为timer = Random.Range(3, 5);
        _mBaby._AudioS.PlayOneShot(_mBaby._AudioC_唱跳rap篮球);
        F_踢走被子();
        _mBaby._Animator.transform.localPosition = Vector2.zero;
        _mBaby._Animator.Play("开场");
        F_丢出障碍物(_mBaby.transform.position + new Vector3(0.25f, 0.25f, 0f), _mBaby._mBed.F_得到左上角(), _mBaby._篮球Prefab);
    }
    public override void F_状态中行为()
    {
        _状态中行为timer -= Time.deltaTime;
        if (_状态中行为timer <= 0)
        {
            // Re-armed with a random delay between _单次影响的值 and _多少秒影响一次.
            _状态中行为timer = Random.Range(_mBabyData._单次影响的值, _mBabyData._多少秒影响一次);

            F_丢出障碍物(_mBaby.transform.position + new Vector3(-0.25f, 0.25f, 0f), _mBaby._篮球Prefab);

            if(GameManager.Instance._贪玩有概率丢出彩蛋)
            {
                GameManager.Instance.F_添加贪玩丢彩蛋概率();
                
            }

        }
    }
    public override void OnExit()
    {
        base.OnExit();
        _mBaby._Animator.transform.localPosition = _startBodyPos;
        _mBaby._Animator.Play("睡眠");
        // Starts at half scale and reaches full opacity and scale over 0.7 s.
        _mBaby._坤被_SR_2.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
        _mBaby._坤被_SR_2.DOFade(1, 0.7f);
        _mBaby._坤被_SR_2.transform.DOScale(1, 0.7f).SetEase(Ease.OutBack);
    }

    public void F_踢走被子()
    {
        _mBaby._坤被_SR_1.transform.position = _start_坤被_SR_1_Pos;
        _mBaby._坤被_SR_1.color = new Color(1, 1, 1, 1);
        _mBaby._坤被_SR_2.color = new Color(1, 1, 1, 0);


        var startPos   = _start_坤被_SR_1_Pos; //起始点
        var endPos     = F_随机得到床周围的一个点(); //目标点

        Ease EaseMode;
        var anchorPos = MyTools.F_计算抛物线锚点和曲线Ease(startPos, endPos, out EaseMode);
        anchorPos.z = -3;
        var path = MyTools.F_抛物线路径(startPos, anchorPos, endPos);
        // Slower than obstacle throws: 2 units take 2.5 s.
        var duration1 = 1.25f * Vector2.Distance(startPos, endPos); 
        
       
        _mBaby._坤被_SR_1.transform.DOPath(path, duration1, default, PathMode.Full3D, 10).SetEase(EaseMode)
            .OnComplete(() =>
            {
                Debug.LogWarning(6);
                _mBaby._坤被_SR_1.DOFade(0,0.5f);
            }); 
        


    }
    
     
    
    

    
}
