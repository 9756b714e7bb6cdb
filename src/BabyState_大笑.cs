/*
 * Runs the laughing state, which reacts to the "触发大笑" event only while active, because it
 * subscribes on enter and unsubscribes on exit.
 */
using System;
using UnityEngine;

public class BabyState_大笑 : BabyStateBase
{
	public BabyFSM_Commod _mBaby;
	public BabyState_大笑(BabyFSM_Commod mBaby, BabyData babyData) : base(mBaby, babyData)
	{
		if (MySceneManager._是红色表情)
		{
			_表情1Prefab = Resources.Load<GameObject>("表情/大笑气泡");
		}
		else
		{
			_表情1Prefab = Resources.Load<GameObject>("表情/old/大笑气泡");
		}
		_表情2Prefab = Resources.Load<GameObject>("表情/大笑音量");
		_mBaby = mBaby;
	}
	public override void OnEnter( )
	{
		base.OnEnter();
		MonoSingleton< EventCentre>.Instance.Subscribe("触发大笑", F_大笑);
	}
	public override void OnExit()
	{
		base.OnExit();
		MonoSingleton<EventCentre>.Instance.UnSubscribe("触发大笑", F_大笑);
    }
	void F_大笑()
	{
		_mBaby._AudioS.PlayOneShot(_mBaby._AudioC_小孩状态_大笑);
		// Each event plays a one-shot laugh and applies _单次影响的值 to every baby the base class finds
		// in range for this bed's ID and the data's influence type.
		F_对传入的小孩小孩造困意值影响(F_得到影响范围内的所有小孩(_mBabyData.enum_影响类型, _mBaby._mBed._ID), _mBabyData._单次影响的值);
	}
}
