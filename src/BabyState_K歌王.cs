/*
 * Runs the singing state: while it is active the baby plays its K歌王 clip, and each tick calls the
 * base class's periodic effect on other babies' 困意值.
 */
using UnityEngine;

public class BabyState_K歌王 : BabyStateBase
{
	public BabyFSM_Commod _mBaby;
	public BabyState_K歌王(BabyFSM_Commod mBaby, BabyData babyData) : base(mBaby, babyData)
	{
		// The bubble prefab's path depends on MySceneManager._是红色表情, while the note prefab's path
		// does not.
		_表情2Prefab = Resources.Load<GameObject>("表情/音符");
		if (MySceneManager._是红色表情)
		{
			_表情1Prefab = Resources.Load<GameObject>("表情/K歌气泡");
		}
		else
		{
			_表情1Prefab = Resources.Load<GameObject>("表情/old/K歌气泡");
		}
		_mBaby = mBaby;
	}

	public override void F_进入状态行为( )
	{
		base.F_进入状态行为( );
		// The song starts here. Pause stops it and resume plays it again.
		_mBaby._AudioS.clip = _mBaby._AudioC_小孩状态_K歌王;
		_mBaby._AudioS.Play( );
	}

	public override void F_状态中行为( )
	{
		base.F_每y秒影响其他小孩x困意值( );
	}

	public override void OnExit( )
	{
		base.OnExit( );
		_mBaby._AudioS.Stop( );
	}

	public override void F_暂停行为( )
	{
		base.F_暂停行为( );
		_mBaby._AudioS.Stop( );
	}
	public override void F_继续行为( )
	{
		base.F_继续行为( );
		_mBaby._AudioS.Play( );
	}

}
