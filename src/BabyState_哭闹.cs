/*
 * Runs the crying state: it plays the 哭闹 clip from OnEnter, stops it on exit and on pause, replays
 * it on resume, and each tick applies the base class's periodic effect on other babies.
 */
using UnityEngine;

public class BabyState_哭闹 : BabyStateBase
{
	public BabyFSM_Commod _mBaby;
	public BabyState_哭闹(BabyFSM_Commod mBaby, BabyData babyData) : base(mBaby, babyData)
	{
		_表情1Prefab =Resources.Load<GameObject>("表情/哭闹气泡");
		_表情2Prefab =Resources.Load<GameObject>("表情/眼泪");
		_mBaby = mBaby;
	}
	public override void F_状态中行为()
	{
		base.F_每y秒影响其他小孩x困意值();
	}
	public override void OnEnter()
	{
		base.OnEnter();
		_mBaby._AudioS.clip = _mBaby._AudioC_小孩状态_哭闹; 
		_mBaby._AudioS.Play();
	}
	public override void OnExit()
	{
		base.OnExit();
		_mBaby._AudioS.Stop();
	}
	public override void F_暂停行为()
	{
		base.F_暂停行为();
		_mBaby._AudioS.Stop();
	}
	public override void F_继续行为()
	{
		base.F_继续行为();
		_mBaby._AudioS.Play();
	}
}
