/*
 * Drives the player through the game scene with scripted joystick moves, button clicks and waits,
 * then checks its state, positions, children's 困意值 and which transform each object hangs under.
 * Each test enters a level and then stages children with Stage and places the player with Put,
 * rather than relying on where objects start. Later tests call the player's methods directly
 * (F_TryGet最近的可交互对象, F_碰到障碍物, F_家长咨询开始) to check its rules without the buttons.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using PS = Enum_PlayerState;
using BS = Enum_BabyState;

// The player: its joystick and four buttons through the game scene, then the rules its states rest on.
public class PlayerTests : GameTest
{
    /// <summary>
    /// Re-read from PlayerMediator.Instance on every use, so each use sees the player current at
    /// that moment rather than one cached before EnterLevel.
    /// </summary>
    static PlayerFSM P => PlayerMediator.Instance._Player;
    static PS S => P.currStateName;
    static Vector2 Pos => P.transform.position;
    /// <summary>
    /// Assigning transform.position teleports the player without going through movement; z is
    /// forced to 0, and Pos drops z anyway.
    /// </summary>
    static void Put(float x, float y) => P.transform.position = new Vector3(x, y, 0);
    /// <summary>
    /// Single() throws unless exactly one object matches the bed path plus "/位置0"; the child is the
    /// BabyFSM_Commod on that object or below it.
    /// </summary>
    static BabyFSM_Commod Kid(string bed) => Host.Find(bed + "/位置0").Single().GetComponentInChildren<BabyFSM_Commod>();

    /// <summary>
    /// _当前阶段 is recomputed from the new value before ChangeState is called, so stage and value
    /// agree; setting only _困意值 would leave the old stage.
    /// </summary>
    static void Stage(BabyFSM_Commod b, float v, BS s)
    {
        b._困意值 = v;
        b._当前阶段 = b.F_返回该困意值的阶段(v);
        b.ChangeState(s);
    }

    [Fact]
    public void PlayerTests_JoystickMovesAndStops()
    {
        EnterLevel(1);
        Vector2 a = Pos;
        Do("move 1 0", "wait 1");
        // Moving right for one second should cover about 3 units; the 2.5–3.5 window tolerates
        // frame timing, and y within 0.1 shows the move is purely horizontal.
        Assert.InRange(Pos.x - a.x, 2.5f, 3.5f);
        Assert.InRange(Pos.y - a.y, -0.1f, 0.1f);
        Do("move 0 0");
        Vector2 b = Pos;
        Do("wait 0.5");
        // Releasing the joystick must stop the player at once: under 0.05 of drift in half a
        // second.
        Assert.True(Vector2.Distance(b, Pos) < 0.05f);
    }

    [Fact]
    public void PlayerTests_InteractWakesSnoringChild()
    {
        EnterLevel(1);
        var b = Kid("床[2,0]");
        Stage(b, 90, BS.打呼噜);
        // (2.5, -2.3) is the spot used throughout to stand within reach of the child of 床[2,0].
        Put(2.5f, -2.3f);
        Do("click Btn_交互");
        Assert.Equal(BS.睡得香, b.currStateName);
        // The 99.9–100 range allows for float rounding on a value that should reach 100.
        Assert.InRange(b._困意值, 99.9f, 100);
    }

    [Fact]
    public void PlayerTests_SoothedXiaoxinWetsTheBed_InteractChangesTheSheet()
    {
        EnterLevel(2);
        var x = Find<BabyFSM_小新>();
        var slot = x.transform.parent;
        Put(0, 0.3f);
        Do("click Btn_交互");
        Assert.Equal(PS.哄睡, S);
        // After 8 seconds of 哄睡, 小新 has wet the bed and the player has already left 哄睡 on its own.
        Do("wait 8");
        Assert.True(x._尿床状态);
        Assert.Equal(PS.正常移动, S);
        Do("click Btn_交互");
        Assert.Equal(PS.给小新换床单, S);
        // During the sheet change 小新 hangs under the player's hand; the state still holds at 1.8 s
        // and has ended by 2.1 s, with 小新 back in its original slot and _尿床状态 cleared.
        Assert.Same(P._Tsf_手, x.transform.parent);
        Do("wait 1.8");
        Assert.Equal(PS.给小新换床单, S);
        Do("wait 0.3");
        Assert.Equal(PS.正常移动, S);
        Assert.Same(slot, x.transform.parent);
        Assert.False(x._尿床状态);
    }

    // Soothing goes on past 80 until the child is full; the joystick or a troublemaker breaks it off.
    [Fact]
    public void PlayerTests_InteractSoothesToFull_UntilJoystickOrTroublemaker()
    {
        EnterLevel(1);
        var b = Kid("床[2,0]");
        Stage(b, 50, BS.乖巧);
        Put(2.5f, -2.3f);
        Do("click Btn_交互");
        Assert.Equal(PS.哄睡, S);
        Do("wait 1");
        // From 50, one second of soothing gives 60–66, a rise of about 10 to 16 per second; four
        // more seconds reach 99–100 and the player leaves 哄睡 by itself.
        Assert.InRange(b._困意值, 60, 66);
        Do("wait 4");
        Assert.InRange(b._困意值, 99, 100);
        Assert.Equal(PS.正常移动, S);

        // The player has not moved since Put, so the child is still in reach for the second click.
        Stage(b, 50, BS.乖巧);
        Do("click Btn_交互");
        Do("move 1 0");
        Assert.Equal(PS.正常移动, S);
        float v = b._困意值;
        Do("wait 0.5");
        // Once the joystick breaks off soothing, 困意值 must not rise further; <= allows it to stay
        // or fall.
        Assert.True(b._困意值 <= v);

        Do("move 0 0");
        Put(2.5f, -2.3f);
        Stage(b, 70, BS.乖巧);
        Do("click Btn_交互", "wait 1");
        // Starting at 70, one second passes 80 while 哄睡 continues, so 80 is not a stopping point.
        Assert.True(b._困意值 >= 80);
        Assert.Equal(PS.哄睡, S);
        b.ChangeState(BS.捣蛋);
        Do("wait 0.1");
        Assert.Equal(PS.正常移动, S);
    }

    // A child that can be neither woken nor soothed, else the chair, else a bed: the nearest one shakes.
    [Theory]
    [InlineData(2.5f, -2.3f, "床[2,0]/位置0")]
    [InlineData(5f, 0.2f, "椅子/GO_椅子")]
    [InlineData(0f, 2.73f, "床[1,1]")]
    public void PlayerTests_InteractShakesWhatIsNear(float x, float y, string shaken)
    {
        EnterLevel(1);
        // Every case stages the 床[2,0] child the same way; only the player's spot decides which
        // target shakes.
        Stage(Kid("床[2,0]"), 90, BS.睡得香);
        var t = Host.Find(shaken).Single().transform;
        Vector3 at = t.position;
        Put(x, y);
        Do("click Btn_交互");
        Assert.NotEqual(at, t.position);
        Assert.Equal(PS.正常移动, S);
        Do("wait 0.3");
        // The target moves at once and is back at its exact starting position within 0.3 s, while
        // the player stays in 正常移动.
        Assert.Equal(at, t.position);
    }

    [Theory]
    [InlineData("child")]
    [InlineData("cabinet")]
    [InlineData("floor")]
    public void PlayerTests_PropPickedThenUsedReturnedOrDropped(string where)
    {
        EnterLevel(1);
        var bear = Find<C_道具_安抚小熊>();
        var cabinet = bear.transform.parent;
        // This spot is by the cabinet that holds the bear; the "cabinet" case stays here for the
        // second click.
        Put(-4.85f, -0.95f);
        Do("click Btn_道具");
        Assert.Equal(PS.手持移动, S);
        Assert.Same(bear, P._当前拿起的对象);
        Assert.Same(P._Tsf_手, bear.transform.parent);
        var b = Kid("床[2,0]");
        if (where == "child") Put(2.5f, -2.3f);
        if (where == "floor") Put(0, -3);
        Do("click Btn_道具");
        Assert.Equal(PS.正常移动, S);
        Assert.Null(P._当前拿起的对象);
        // Each of these three asserts holds for exactly one case: the child gets the bear and an
        // extra 5 per second, the cabinet case restores the bear's original parent, the floor case
        // leaves it unparented.
        Assert.Equal(where == "child", b._当前道具 == bear && b._BabyBuffData._每秒困意值额外上升 == 5);
        Assert.Equal(where == "cabinet", bear.transform.parent == cabinet);
        Assert.Equal(where == "floor", bear.transform.parent == null);
    }

    // A troublemaker (level 1) or the collapsed 紫色三角头 (level 6) is carried, then put to bed near one or dropped.
    [Theory]
    [InlineData(1, true)]
    [InlineData(1, false)]
    [InlineData(6, true)]
    public void PlayerTests_CarriedChildPutToBedOrDropped(int level, bool nearBed)
    {
        EnterLevel(level);
        BabyFSMBase b;
        if (level == 6)
        {
            b = Find<BabyFSM_紫色三角头>();
            b.ChangeState(BS.紫角头_倒地);
        }
        else
        {
            var c = Kid("床[2,0]");
            Stage(c, 20, BS.捣蛋);
            b = c;
        }
        Vector2 bed = b._mBed.transform.position;
        // One unit below the child keeps it within reach of Btn_道具.
        Put(b.transform.position.x, b.transform.position.y - 1);
        Do("click Btn_道具");
        Assert.Equal(PS.手持移动, S);
        Assert.Same(P._Tsf_手, b.transform.parent);
        // Near the bed the player stands one unit below it; otherwise at (1.25, -3.5), away from
        // beds.
        Put(nearBed ? bed.x : 1.25f, nearBed ? bed.y - 1 : -3.5f);
        Do("click Btn_道具");
        Assert.Equal(PS.正常移动, S);
        Assert.Same(nearBed ? b._mBed : null, b.GetComponentInParent<BedBase>());
        Assert.Equal(!nearBed, b.transform.parent == null);
        // Put to bed, the child is interacted with as Baby again; dropped, it stays DDGBaby.
        Assert.Equal(nearBed ? Enum_交互类型.Baby : Enum_交互类型.DDGBaby, b._交互类型);
        if (level == 6) Assert.Equal(BS.紫角头_睡觉, b.currStateName);
        else Assert.Equal(nearBed, b._困意值 > 60);
    }

    [Fact]
    public void PlayerTests_PunchKnocksBackPurpleAndBreaksChair()
    {
        EnterLevel(6);
        var z = Find<BabyFSM_紫色三角头>();
        Vector2 z0 = z.transform.position;
        Put(z0.x - 1, z0.y);
        Do("click Btn_出拳", "wait 0.3");
        // One punch leaves 紫色三角头 at exactly 25 and pushes it more than 0.3 to the right, away from
        // the player standing one unit to its left.
        Assert.Equal(25, z._困意值);
        Assert.True(z.transform.position.x > z0.x + 0.3f);
        var chair = Find<C_椅子>();
        Put(4, 1.25f);
        Do("wait 0.2", "click Btn_出拳", "wait 0.6");
        Assert.False(chair._GO_椅子.activeSelf);
        Assert.Equal(PS.正常移动, S);
    }

    [Fact]
    public void PlayerTests_RoarShiftsPausesAndStunsHelper()
    {
        EnterLevel(5);
        // Zeroed so the roar is ready at once; RoarCooldown shows a fresh level blocks it for
        // about 10 s.
        PlayerMediator.Instance._狮吼功冷却剩余 = 0;
        var calm = Kid("床[2,0]");
        var wild = Kid("床[2,1]");
        Stage(calm, 60, BS.乖巧);
        Stage(wild, 20, BS.哭闹);
        var helper = Find<C_助教FSM>();
        var kids = LevelManager.Instance.F_获得普通小孩();
        Do("click Btn_技能");
        Assert.Equal(PS.狮吼功, S);
        // The roar adds at once and again by the end of its 3 s: 10 each time to the 乖巧 child
        // (60→70→80) and 20 to the 哭闹 one (20→40→60).
        Assert.Equal(70, calm._困意值);
        Assert.Equal(40, wild._困意值);
        Assert.All(kids, k => Assert.True(k._被暂停行为));
        Assert.Equal(Enum_助教State.被惊吓, helper.currStateName);
        Do("wait 3");
        Assert.Equal(PS.正常移动, S);
        Assert.Equal(80, calm._困意值);
        Assert.Equal(60, wild._困意值);
        // A stun while the resume waits still ends the pause; a child now asleep takes one state of that stage.
        wild.F_被攻击(20, 1);
        // Subscribed only after the roar, so changes counts calm's state changes from here on and
        // excludes the roar's own.
        int changes = 0;
        calm.OnStateChange += (a, b) => changes++;
        Do("wait 2.6");
        Assert.All(kids, k => Assert.False(k._被暂停行为));
        Assert.Equal(1, changes);
        Assert.Equal(BabyFSM_Commod.Enum_普通小孩阶段.睡眠, calm._当前阶段);
    }

    [Theory]
    [InlineData(Enum_障碍物类型.凸起, "", PS.硬控, PS.正常移动)]
    [InlineData(Enum_障碍物类型.藏起来, "carry", PS.滑板, PS.手持移动)]
    [InlineData(Enum_障碍物类型.凸起, "phone", PS.硬控, PS.家长咨询)]
    public void PlayerTests_TripOnLitterThenBack(Enum_障碍物类型 type, string doing, PS trip, PS after)
    {
        EnterLevel(1);
        if (doing == "carry") { Put(-4.85f, -0.95f); Do("click Btn_道具"); }
        if (doing == "phone") PlayerMediator.Instance.F_家长咨询开始(5);
        var assets = GameManager.Instance._MyAssets;
        // 藏起来 litter comes from _馋了集合 and 凸起 litter from _贪玩集合; the first prefab of each is used.
        var litter = (type == Enum_障碍物类型.藏起来 ? assets._馋了集合 : assets._贪玩集合)[0];
        Do("move 1 0", "wait 0.2");
        // Spawned right on the moving player with detection switched on, so the trip shows within
        // 0.04 s.
        Object.Instantiate(litter, P.transform.position, Quaternion.identity).F_开启检测();
        Do("wait 0.04");
        Assert.Equal(trip, S);
        float x = Pos.x;
        Do("wait 0.5");
        // Only the 滑板 trip keeps the player sliding, over 0.3 in 0.5 s; under 硬控 it moves no more
        // than that.
        Assert.Equal(trip == PS.滑板, Pos.x - x > 0.3f);
        Do("move 0 0", "wait 1");
        // A second after release the player is back to what it was doing before: plain movement,
        // carrying, or the call.
        Assert.Equal(after, S);
    }

    [Fact]
    public void PlayerTests_TutorialShowsButtonsLessonByLesson()
    {
        EnterLevel(0);
        string[] names = { "Btn_交互", "Btn_道具", "Btn_技能", "Btn_出拳" };
        // Lists the four buttons present in the scene, in fixed order and comma-joined, so one
        // string compares the whole set.
        string Shown() => string.Join(",", names.Where(n => Host.Find(n).Count > 0));
        Do("wait 0.1");
        Assert.Equal("", Shown());
        Do("wait 1");
        Assert.Equal("", Shown());
        Do("click", "wait 1");
        Assert.Equal("Btn_交互", Shown());
        Do("click", "wait 1");
        Assert.Equal("Btn_交互,Btn_道具", Shown());
        Do("click", "wait 1");
        // The third lesson makes the 床[1,0] child cry; Btn_技能 appears only after its 困意值 is set to
        // 50 and 1.5 s pass.
        var crying = Kid("床[1,0]");
        Assert.Equal(BS.哭闹, crying.currStateName);
        Do("wait 1");
        Assert.Equal("Btn_交互,Btn_道具", Shown());
        crying._困意值 = 50;
        Do("wait 1.5");
        Assert.Equal("Btn_交互,Btn_道具,Btn_技能", Shown());
        Assert.True(GameManager.Instance._教程中);
        Do("click", "wait 1");
        Assert.False(GameManager.Instance._教程中);
    }

    [Fact]
    public void PlayerTests_NearestInteractableOfGivenTypes()
    {
        EnterLevel(1);
        Put(1.3f, -1.25f);  // between the children of 床[1,0] and 床[2,0], both in reach
        Assert.True(P.F_TryGet最近的可交互对象(out I可交互 o, Enum_交互类型.Baby));
        // At x 1.3 the 床[2,0] child is nearer, at 1.2 the 床[1,0] child, so the split lies between
        // them.
        Assert.Same(Kid("床[2,0]"), o);
        // Several types may be given at once; here the nearest Bed or Prop is that child's own
        // bed.
        Assert.True(P.F_TryGet最近的可交互对象(out o, Enum_交互类型.Bed, Enum_交互类型.Prop));
        Assert.Same(Kid("床[2,0]")._mBed, o);
        Put(1.2f, -1.25f);
        Assert.True(P.F_TryGet最近的可交互对象(out o, Enum_交互类型.Baby));
        Assert.Same(Kid("床[1,0]"), o);
        Put(5, 0.2f);  // chair in reach, children out of it
        Assert.False(P.F_TryGet最近的可交互对象(out o, Enum_交互类型.Baby));
        Assert.True(P.F_TryGet最近的可交互对象(out o, Enum_交互类型.场景普通物品));
        Assert.IsType<C_椅子>(o);
        Put(0, -3);
        Assert.False(P.F_TryGet最近的可交互对象(out o, Enum_交互类型.Baby, Enum_交互类型.Bed, Enum_交互类型.场景普通物品));
        Put(-4.85f, -0.95f);
        Do("click Btn_道具");
        Assert.True(P.F_TryGet最近的可交互对象(out o, Enum_交互类型.Prop));
        // While the bear is held, the search passes over it and returns the 大拇指贴纸.
        Assert.NotSame(P._当前拿起的对象, o);
        Assert.IsType<C_道具_大拇指贴纸>(o);
    }

    [Theory]
    [InlineData(PS.狮吼功)]
    [InlineData(PS.给小新换床单)]
    public void PlayerTests_NotControlledWhileRoaringOrChangingSheets(PS state)
    {
        EnterLevel(2);
        P._当前安抚的小孩 = Find<BabyFSM_小新>();
        P.ChangeState(state);
        // Neither obstacle type moves the player out of these two states, unlike the trip test.
        P.F_碰到障碍物(Enum_障碍物类型.凸起, 1);
        Assert.Equal(state, S);
        P.F_碰到障碍物(Enum_障碍物类型.藏起来, 1);
        Assert.Equal(state, S);
    }

    [Fact]
    public void PlayerTests_RoarCooldown()
    {
        EnterLevel(1);
        Do("wait 9.5", "click Btn_技能");
        Assert.Equal(PS.正常移动, S);
        Do("wait 0.5", "click Btn_技能");
        Assert.Equal(PS.狮吼功, S);
        // Clicked 3.1 s after the roar, the player is already back in 正常移动; 16.5–17 s left fits a
        // cooldown of about 20 s counted from the roar.
        Do("wait 3.1", "click Btn_技能");
        Assert.Equal(PS.正常移动, S);
        Assert.InRange(PlayerMediator.Instance._狮吼功冷却剩余, 16.5f, 17);
        PlayerMediator.Instance._狮吼功冷却剩余 = 0;
        PlayerMediator.Instance.F_家长咨询开始(5);
        // With the call started, the skill button no longer takes the player out of 家长咨询.
        Do("click Btn_技能");
        Assert.Equal(PS.家长咨询, S);
    }

    [Theory]
    [InlineData(PS.正常移动, true)]
    [InlineData(PS.哄睡, true)]
    [InlineData(PS.手持移动, false)]
    [InlineData(PS.狮吼功, false)]
    public void PlayerTests_AnswersPhoneOnlyWhenAllowed(PS state, bool answers)
    {
        EnterLevel(1);
        float heard = -1;
        // heard stays -1 unless 接听电话 is published, and then holds the call length.
        EventCentre.Instance.Subscribe<float>(EventName.接听电话, t => heard = t);
        P._当前安抚的小孩 = Kid("床[2,0]");
        P.ChangeState(state);
        PlayerMediator.Instance.F_家长咨询开始(2);
        // Calls are taken only from 正常移动 and 哄睡; in 手持移动 or 狮吼功 neither the state nor heard
        // changes.
        Assert.Equal(answers ? PS.家长咨询 : state, S);
        Assert.Equal(answers ? 2 : -1, heard);
        if (!answers) return;
        Do("wait 1.9");
        Assert.Equal(PS.家长咨询, S);
        // A 2 s call ends between 1.9 and 2.1 s and returns the player to 正常移动.
        Do("wait 0.2");
        Assert.Equal(PS.正常移动, S);
    }
}
