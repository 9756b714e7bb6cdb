/*
 * Plays whole levels through the engine host and checks what the game scene shows and stores, then
 * tests the underlying rules directly. Most tests follow one pattern: optionally rewrite the
 * level's data with Data before EnterLevel, call Hush so no child acts on its own, then wake only
 * the children or bosses under test with Be or by clearing _被暂停行为. Time advances through Do("wait
 * …") or Until, and Random.InitState seeds make random picks repeat. The static helpers read the
 * managers' current singletons, so they only work once a level is loaded.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static Enum_BabyState;

// The level: what it does, through the game scene, then the rules it rests on.
public class LevelTests : GameTest
{
    /// <summary>
    /// Read on every use rather than cached: reloading the level replaces the instance, and the
    /// pause test relies on GM returning the new one after a retry.
    /// </summary>
    static GameManager GM => GameManager.Instance;
    static LevelManager LM => LevelManager.Instance;
    static PlayerFSM P => PlayerMediator.Instance._Player;
    /// <summary>
    /// Child number i on bed (x, y), where x runs left to right and y bottom to top, as the
    /// neighbourhood test shows; the cast throws if that slot holds a boss rather than a
    /// BabyFSM_Commod.
    /// </summary>
    static BabyFSM_Commod Kid(int x, int y, int i = 0) => (BabyFSM_Commod)LM._Arr2_床位[x, y].F_返回床上的小孩()[i];
    /// <summary>
    /// Null when nothing matches, which the tests use to assert that an object is absent.
    /// </summary>
    static GameObject Go(string name) => Host.Find(name).FirstOrDefault();
    /// <summary>
    /// Throws if the object is missing, so use it only on names the scene is known to contain.
    /// </summary>
    static string Text(string name) => Go(name).GetComponent<TMPro.TextMeshProUGUI>().text;
    /// <summary>
    /// The Animator's current state as a string, which the result tests compare against result
    /// names such as "完美".
    /// </summary>
    static string Anim(string name) => Go(name).GetComponent<Animator>().CurrentState;
    /// <summary>
    /// Steps the host one step at a time, at most s × 50 steps, and stops early once c holds; it
    /// returns c's final value, so Until(c, 3) fails the caller's assert if c is still false after
    /// 150 steps.
    /// </summary>
    static bool Until(Func<bool> c, float s) { for (int i = 0; i < s * 50 && !c(); i++) Host.Step(1); return c(); }
    // Every child holds still (no own behaviour or drop) at the given sleepiness; what reaches it from outside still does.
    static void Hush(float v = -1) { foreach (var b in LM.F_获得全部包括Boss小孩()) { if (v >= 0) b._困意值 = v; b._被暂停行为 = true; } }
    /// <summary>
    /// Must run before EnterLevel, which reads the level data. The 66 is the starting sleepiness
    /// checked in the first test, and 1 and 0.5 are the fatigue floor and extra named in the
    /// fatigue test; e.g. Data(1, time: 4, limit: 0) gives a four-second level.
    /// </summary>
    static void Data(int level, float time = 120, float limit = 60, float fail = 100) =>
        MySceneManager.Instance._MyLevelData._Level_Data[level] = new C_Level_Data(time, 66, fail, limit, 1, 0.5f);
    // Puts a child, awake, in the given state at the given sleepiness (its stage following).
    static BabyFSM_Commod Be(BabyFSM_Commod k, Enum_BabyState s, float v)
    {
        // Sleepiness comes first so the stage can be derived from it; e.g. v = 95 sets the 睡眠
        // stage, since anything from 80 up is 睡眠.
        k._困意值 = v;
        k._当前阶段 = k.F_返回该困意值的阶段(v);
        // Clears any pause left by Hush, so only children passed through Be act on their own.
        k._被暂停行为 = false;
        k.ChangeState(s);
        return k;
    }
    /// <summary>
    /// Snapshot in F_获得全部包括Boss小孩 order; the excluded child reads 0 here and in every later
    /// snapshot, so its own changes always count as no loss.
    /// </summary>
    static float[] Sleepiness(BabyFSMBase but = null) => LM.F_获得全部包括Boss小孩().Select(b => b == but ? 0 : b._困意值).ToArray();
    /// <summary>
    /// Positive entries are drops: 60 before and 58.5 now gives 1.5. It pairs entries by position,
    /// so it relies on the child list keeping the same order between calls.
    /// </summary>
    static float[] Lost(float[] before, BabyFSMBase but = null) => before.Zip(Sleepiness(but), (a, b) => a - b).ToArray();
    /// <summary>
    /// Moves the player instantly, with no walking, so the tests control where the player stands.
    /// </summary>
    static void Put(Vector2 p) => P.transform.position = p;

    /// <summary>
    /// Limit 0 means no child's sleepiness is ever below the limit, so fatigue stays at 0 unless
    /// added by hand, and the four-second level ends soon after the two-second checks.
    /// </summary>
    [Fact]
    public void LevelRuns_ClockScoreStarsAndGauge()
    {
        Data(1, time: 4, limit: 0);
        EnterLevel(1);
        // Every child starts in its bed at the level's sleepiness, with art from the assets.
        Assert.All(LM.F_获得普通小孩(), k => Assert.True(k._困意值 == 66 && k._SR_身体.sprite.name.StartsWith("头像") && k._SR_被子_Commod.sprite.name.StartsWith("被子")));
        Hush(100);
        // Halfway through the level the clock reads 13:00 and ends at 14:00; with every child at
        // 100, two seconds earn roughly 200 points.
        Assert.True(Until(() => GM._游戏时长 >= 2, 3));
        Assert.Equal("13:00", Text("Text_时间"));
        Assert.InRange(GM._得分, 190, 210);
        Assert.Equal("得分：" + GM._得分.ToString("F0"), Text("Main/Text_得分"));
        Assert.Equal(90, Go("Tsf_指针").transform.localEulerAngles.z, 1);
        // With fail at its default 100, 40 fatigue must cost exactly one of the three stars,
        // removing the first star's object and keeping the second.
        GM.F_增加疲惫值(40);
        Do("wait 1");
        Assert.Equal(2, Panel_InGame.Instance.F_得到当前星星数量());
        Assert.Null(Go("小星星1/GO小星星"));
        Assert.NotNull(Go("小星星2/GO小星星"));
        Assert.True(Until(() => GM._游戏已结束, 2));
        Assert.Equal("14:00", Text("Text_时间"));
    }

    /// <summary>
    /// Fatigue is added once at the start and, with limit 0, never grows, so the result depends
    /// only on the given value; level 2 unlocks only when a star remains, both in _关卡信息 and in
    /// PlayerPrefs.
    /// </summary>
    [Theory]
    [InlineData(0, "完美", true)]
    [InlineData(40, "合格", true)]
    [InlineData(95, "失败", false)]
    public void TimeUp_ResultByStars_UnlocksOnlyWithAStar(float fatigue, string result, bool next)
    {
        Data(1, time: 2, limit: 0);
        EnterLevel(1);
        GM.F_增加疲惫值(fatigue);
        Assert.True(Until(() => GM._游戏已结束, 3));
        // The end freezes the game by setting the time scale to 0.
        Assert.Equal(0, Time.timeScale);
        Assert.Equal(result, Anim("GameOver/Ani"));
        Assert.Equal(next, Go("有下一关") != null);
        Assert.Equal(!next, Go("无下一关") != null);
        Assert.Equal(next, MySceneManager.Instance._MyLevelData._关卡信息[2]);
        Assert.Equal(next ? 1 : 0, PlayerPrefs.GetInt("关卡解锁_2", 0));
    }

    /// <summary>
    /// With every child at 0 and the limit 60, fatigue grows every second until it reaches the
    /// lowered fail value of 10, well before the 120-second clock runs out.
    /// </summary>
    [Fact]
    public void FatigueAtLimit_Loses_AndTheEndFiresOnce()
    {
        Data(1, fail: 10);
        EnterLevel(1);
        Hush(0);
        Assert.True(Until(() => GM._游戏已结束, 3));
        Assert.True(GM._疲惫值 >= 10);
        Assert.Equal("失败", Anim("GameOver/Ani"));
        Assert.NotNull(Go("无下一关"));
        // Pressing the win button after the loss must leave the result background as it was and
        // level 2 locked, showing the end does not run a second time.
        var bg = Go("Img_结算背景").GetComponent<Image>().sprite;
        Do("click Btn_游戏胜利", "wait 1");
        Assert.Same(bg, Go("Img_结算背景").GetComponent<Image>().sprite);
        Assert.False(MySceneManager.Instance._MyLevelData._关卡信息[2]);
    }

    /// <summary>
    /// Each press of the lowering button takes 20 off, stopping at 0: 30 becomes 10, then 0 rather
    /// than -10; Hush(100) keeps fatigue from growing in between.
    /// </summary>
    [Fact]
    public void TestButtons_LowerFatigue_AndWinAtOnce()
    {
        EnterLevel(1);
        Hush(100);
        GM.F_增加疲惫值(30);
        Do("click Btn_减少疲惫值");
        Assert.Equal(10, GM._疲惫值, 3);
        Do("click Btn_减少疲惫值");
        Assert.Equal(0, GM._疲惫值);
        Do("click Btn_游戏胜利");
        Assert.True(GM._游戏已结束);
        Assert.True(GM._游戏时长 < 1);
        Assert.Equal("完美", Anim("GameOver/Ani"));
        Assert.NotNull(Go("有下一关/下一关"));
        Assert.True(MySceneManager.Instance._MyLevelData._关卡信息[2]);
    }

    /// <summary>
    /// Pausing stops both the time scale and the clock; resuming lets a full second count again.
    /// </summary>
    [Fact]
    public void PauseMenu_ResumesRetriesAndGoesHome()
    {
        EnterLevel(2);
        Do("wait 1", "click Btn_暂停");
        float t = GM._游戏时长;
        Do("wait 1");
        Assert.Equal(0, Time.timeScale);
        Assert.Equal(t, GM._游戏时长);
        Do("click Btn_继续游戏", "wait 1");
        Assert.Equal(1, Time.timeScale);
        Assert.True(GM._游戏时长 > t + 0.9f);
        var gm = GM;
        // A retry reloads the Game scene with a new GameManager on the same level, and the clock
        // restarts; the home button leads to the main menu.
        Do("click Btn_暂停", "click Btn_再来一次", "wait 1.5");
        Assert.NotSame(gm, GM);
        Assert.Equal("Game", SceneManager.GetActiveScene().name);
        Assert.Equal(2, MySceneManager.Instance._当前关卡);
        Assert.True(GM._游戏时长 < 0.6f);
        Do("click Btn_暂停", "click Btn_返回主页", "wait 1.5");
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
    }

    /// <summary>
    /// Only this child acts; after the two whole seconds inside 2.1 s its sleepiness has gone from
    /// 60 to 59.
    /// </summary>
    [Fact]
    public void Child_DropsEachSecond()
    {
        EnterLevel(1);
        Hush(60);
        var k = Be(Kid(1, 0), 乖巧, 60);
        Do("wait 2.1");
        Assert.Equal(59, k._困意值, 3);
    }

    /// <summary>
    /// Nothing reaches the neighbours for the first 3.9 seconds; by 4.2 seconds they have been hit.
    /// </summary>
    [Fact]
    public void Child_StateLowersNeighboursByItsInfluenceType()
    {
        EnterLevel(1);
        Hush(60);
        var k = Be(Kid(1, 0), 碎嘴, 60);
        var b = Sleepiness(k);
        Do("wait 3.9");
        Assert.All(Lost(b, k), l => Assert.Equal(0, l));
        Do("wait 0.3");
        // 左中右: the beds left and right of it, not the one above.
        foreach (var (x, y, i) in new[] { (0, 0, 0), (0, 0, 1), (2, 0, 0) }) Assert.True(Kid(x, y, i)._困意值 < 60);
        // Bed (1, 1) above and bed (0, 1) diagonal keep their 60.
        foreach (var (x, y, i) in new[] { (1, 1, 0), (1, 1, 1), (0, 1, 0) }) Assert.Equal(60, Kid(x, y, i)._困意值);
    }

    /// <summary>
    /// A player standing one unit below the watched child counts as near; the unwatched child falls
    /// to about 79 within 3.1 seconds, and the lower bound leaves room for a little loss after
    /// that.
    /// </summary>
    [Fact]
    public void Child_FakeSleeperBackTo79_OnlyWithNobodyNear()
    {
        EnterLevel(1);
        Hush(60);
        var alone = Be(Kid(1, 0), 装睡, 95);
        var watched = Be(Kid(0, 1), 装睡, 95);
        Put(watched.transform.position + Vector3.down);
        Do("wait 3.1");
        Assert.InRange(alone._困意值, 78.4f, 79);
        Assert.True(watched._困意值 > 90);
    }

    /// <summary>
    /// Setting the egg flag first means the playful throw can only be litter, never the shard.
    /// </summary>
    [Fact]
    public void Child_PlayfulAndHungryThrowLitterAroundTheBed()
    {
        EnterLevel(1);
        Hush(60);
        GM._贪玩已丢出彩蛋 = true;
        var play = Be(Kid(1, 0), 贪玩, 30);
        var hungry = Be(Kid(2, 1), 馋了, 60);
        Assert.True(Until(() => UnityEngine.Object.FindObjectsOfType<C_障碍物>().Count(o => o._Collider.enabled) == 2, 8));
        Do("wait 1");
        foreach (var o in UnityEngine.Object.FindObjectsOfType<C_障碍物>())
        {
            // Litter named with the 零食 prefix belongs to the hungry child, everything else to the
            // playful one; each must land on the ring around its bed, within 1 across and 0.7 up
            // or down and close to one of those edges.
            var bed = (o.name.StartsWith("零食") ? hungry : play)._mBed.transform.position;
            Vector2 d = o.transform.position - bed;
            Assert.True(Mathf.Abs(d.x) <= 1.01f && Mathf.Abs(d.y) <= 0.71f && (Mathf.Abs(d.x) > 0.99f || Mathf.Abs(d.y) > 0.69f), o.name + d);
        }
        // The player slides on the snack, whose beds around lose sleepiness; the toy pins for its own time.
        play._被暂停行为 = hungry._被暂停行为 = true;
        // Throws if no litter has that prefix.
        C_障碍物 Litter(string n) => UnityEngine.Object.FindObjectsOfType<C_障碍物>().First(o => o.name.StartsWith(n));
        float v = hungry._困意值;
        // Both throwers are paused, so the sleepiness the hungry child loses comes from the player
        // landing on the snack.
        Put(Litter("零食").transform.position);
        Do("wait 0.1");
        Assert.Equal(Enum_PlayerState.滑板, P.currStateName);
        Assert.True(v - hungry._困意值 > 1);
        Do("wait 1.4");
        Put(Litter("乐高").transform.position);
        Do("wait 1.2");
        Assert.Equal(Enum_PlayerState.硬控, P.currStateName);
    }

    /// <summary>
    /// The 大笑 child disturbs nobody until the event fires; the drop is checked at once, with no
    /// step between, so the event acts during the Trigger call.
    /// </summary>
    [Fact]
    public void Child_LaughsWhenLaughterFires()
    {
        EnterLevel(1);
        Hush(60);
        var k = Be(Kid(1, 0), 大笑, 30);
        var b = Sleepiness(k);
        Do("wait 1");
        Assert.All(Lost(b, k), l => Assert.Equal(0, l));
        EventCentre.Instance.Trigger("触发大笑");
        foreach (var (x, y, i) in new[] { (0, 0, 0), (2, 0, 0), (1, 1, 0) }) Assert.True(Kid(x, y, i)._困意值 < 60);
        // Bed (0, 1) is diagonal to (1, 0) and is left out.
        Assert.Equal(60, Kid(0, 1)._困意值);
    }

    /// <summary>
    /// Seed 2 fixes the troublemaker's route; its own sleepiness is excluded from the loss
    /// snapshots.
    /// </summary>
    [Fact]
    public void Troublemaker_CrawlsBedToBedShakingThem_UntilCarriedBack()
    {
        EnterLevel(1);
        Hush(60);
        var k = Kid(1, 0);
        var slot = k.transform.parent;
        UnityEngine.Random.InitState(2);
        Be(k, 捣蛋, 60);
        var b = Sleepiness(k);
        Do("wait 1");
        // Within a second it has left its bed slot and the troublemaker count is 1.
        Assert.Null(k.transform.parent);
        Assert.Equal(1, GM._当前的捣蛋人数);
        bool hid = false;
        // While waiting for the first loss, records whether any bed showed its hiding object; the
        // wait stops at the first child to lose sleepiness.
        Assert.True(Until(() => { hid |= LM._Arr2_床位.Cast<BedBase>().Any(d => d._GO_捣蛋鬼躲藏.activeSelf); return Lost(b, k).Any(l => l > 0); }, 25));
        Assert.True(hid);
        // Every child that lost sleepiness must share one bed, and not the troublemaker's own.
        var shaken = LM.F_获得全部包括Boss小孩().Where((c, i) => Lost(b, k)[i] > 0).Select(c => c._mBed).Distinct().Single();
        Assert.NotSame(k._mBed, shaken);
        Put(k.transform.position);
        Do("click Btn_道具");
        Assert.Equal(Enum_PlayerState.手持移动, P.currStateName);
        // It is dropped beside the bed it shook, yet goes back into its own original slot, gains
        // 45 sleepiness and no longer counts as a troublemaker.
        Put(shaken.transform.position + Vector3.down);
        float v = k._困意值;
        Do("click Btn_道具");
        Assert.Same(slot, k.transform.parent);
        Assert.Equal(v + 45, k._困意值, 1);
        Assert.Equal(0, GM._当前的捣蛋人数);
    }

    /// <summary>
    /// Throws unless exactly one child of type T lies on that bed.
    /// </summary>
    static T Boss<T>(int x, int y) where T : BabyFSMBase => LM._Arr2_床位[x, y].F_返回床上的小孩().OfType<T>().Single();
    /// <summary>
    /// True when p lies within 0.75 across and 0.45 up or down of the point (2.5x − 2.5, 2.5y −
    /// 1.25) for some bed; for bed (1, 1) that point is (0, 1.25).
    /// </summary>
    static bool InBed(Vector2 p) => LM._Arr2_床位.Cast<BedBase>().Any(b => Mathf.Abs(p.x - b._ID.x * 2.5f + 2.5f) < 0.75f && Mathf.Abs(p.y - b._ID.y * 2.5f + 1.25f) < 0.45f);
    /// <summary>
    /// Objects inactive in the hierarchy are left out.
    /// </summary>
    static T[] Live<T>() where T : Component => UnityEngine.Object.FindObjectsOfType<T>().Where(c => c.gameObject.activeInHierarchy).ToArray();

    /// <summary>
    /// Hush(90) keeps every child above the limit of 60, so the only fatigue comes from the
    /// wetting: exactly 15.
    /// </summary>
    [Fact]
    public void Xiaoxin_WetsTheBedOnceAbove98_AndPullsThePlayerWhenExcited()
    {
        EnterLevel(2);
        Hush(90);
        var x = Boss<BabyFSM_小新>(1, 1);
        x._被暂停行为 = false;
        x._困意值 = 98;
        Do("wait 0.5");
        Assert.False(x._尿床状态);
        x._困意值 = 99;
        Do("wait 0.1");
        Assert.True(x._尿床状态);
        Assert.Equal(15, GM._疲惫值, 1);
        Assert.False(x._能否安抚);
        // Raising it to 99 again while already wet adds no fatigue.
        x._困意值 = 99;
        Do("wait 2");
        // Wet until the sheet is changed (the player's job), and only once.
        Assert.True(x._尿床状态);
        Assert.Equal(15, GM._疲惫值, 1);
        // Dropping to 20 starts the pull; from (4, -3) the player must end at least 0.4 closer
        // after a second, and at 60 the pull stops.
        x._困意值 = 20;
        Assert.True(Until(() => PlayerMediator.Instance._开启牵引, 5));
        Put(new Vector2(4, -3));
        Do("wait 1");
        Assert.True(Vector2.Distance(P.transform.position, x.transform.position) < Vector2.Distance(new Vector2(4, -3), x.transform.position) - 0.4f);
        x._困意值 = 60;
        Do("wait 0.1");
        Assert.False(PlayerMediator.Instance._开启牵引);
    }

    /// <summary>
    /// At 20 the boss throws a ball within 4 seconds and its quilt moves more than 0.5 away.
    /// </summary>
    [Fact]
    public void Kunkun_KicksQuiltThrowsBouncingBalls_AndSlowsThePlayerUntilAsleep()
    {
        EnterLevel(3);
        Hush(60);
        var k = Boss<BabyFSM_坤坤>(1, 1);
        var quilt = k._坤被_SR_1.transform.position;
        k._被暂停行为 = false;
        k._困意值 = 20;
        Assert.True(Until(() => Live<C_篮球>().Any(b => b._rigidbody2D.velocity != Vector2.zero), 4));
        Assert.True(Vector2.Distance(quilt, k._坤被_SR_1.transform.position) > 0.5f);
        var ball = Live<C_篮球>().Single();
        var kid = Kid(0, 1);
        // Aims the ball at the child on bed (0, 1); on hitting it the ball reverses (negative dot
        // product) and keeps speed 2.5.
        ball.F_设置方向(((Vector2)(kid.transform.position - ball.transform.position)).normalized);
        var v = ball._rigidbody2D.velocity;
        Assert.True(Until(() => kid._困意值 < 60, 2));
        Assert.True(Vector2.Dot(v, ball._rigidbody2D.velocity) < 0);
        Assert.Equal(2.5f, ball._rigidbody2D.velocity.magnitude, 2);
        // The slowing source is absent at first and appears within 5 seconds; moving right for a
        // second then covers only 1.3 to 1.7 units, and at 90 the source goes away.
        Assert.False(PlayerMediator.Instance._有纯度源);
        Assert.True(Until(() => PlayerMediator.Instance._有纯度源, 5));
        Put(new Vector2(3, -3));
        Do("move 1 0", "wait 1", "move 0 0");
        Assert.InRange(P.transform.position.x - 3, 1.3f, 1.7f);
        k._困意值 = 90;
        Do("wait 0.1");
        Assert.False(PlayerMediator.Instance._有纯度源);
    }

    /// <summary>
    /// The player waits far off at (0, -8) so the boss does not chase it; the boss is already out
    /// of its bed slot right after Hush.
    /// </summary>
    [Fact]
    public void Boss_LeavesItsBed_RoamsAroundBeds_AndPunchesABedStunningItsChildren()
    {
        EnterLevel(6);
        UnityEngine.Random.InitState(2);
        Hush(60);
        var z = Boss<BabyFSM_紫色三角头>(1, 1);
        z._被暂停行为 = false;
        Put(new Vector2(0, -8));
        Assert.Null(z.transform.parent);
        bool outside = false, inBed = false;
        // Once the boss has been outside every bed box, inBed records any return into one; the
        // wait ends when some child can no longer be soothed.
        Assert.True(Until(() => { bool i = InBed(z.transform.position); inBed |= outside && i; outside |= !i; return LM.F_获得普通小孩().Any(k => !k._能否安抚); }, 10));
        Assert.False(inBed);
        // Stunned children cannot be soothed: all those of the punched bed, no others.
        var hit = LM.F_获得普通小孩().Where(k => !k._能否安抚).ToList();
        Assert.Single(hit.Select(k => k._mBed).Distinct());
        Assert.Equal(hit.Count, hit[0]._mBed.F_返回床上的小孩().Count);
    }

    /// <summary>
    /// Standing at (1.5, -0.2) puts the player in view; the first two state changes must be chase
    /// then attack, ending with the player in 硬控.
    /// </summary>
    [Fact]
    public void Boss_ChasesAndAttacksThePlayerItSees()
    {
        EnterLevel(6);
        Hush(60);
        var z = Boss<BabyFSM_紫色三角头>(1, 1);
        z._被暂停行为 = false;
        var seen = new System.Collections.Generic.List<Enum_BabyState>();
        z.OnStateChange += (a, b) => seen.Add(b);
        Put(new Vector2(1.5f, -0.2f));
        Assert.True(Until(() => P.currStateName == Enum_PlayerState.硬控, 4));
        Assert.Equal(new[] { 紫角头_追击玩家, 紫角头_攻击玩家 }, seen.Take(2));
    }

    /// <summary>
    /// From 80, one punch from the left brings the boss to 100 and pushes it more than one unit
    /// right before it collapses.
    /// </summary>
    [Fact]
    public void Boss_KnockedBackByPunches_CollapsesAt98_CarriedBackSleepsForGood()
    {
        EnterLevel(6);
        Hush(60);
        var z = Boss<BabyFSM_紫色三角头>(1, 1);
        z._被暂停行为 = false;
        z._困意值 = 80;
        Vector2 at = z.transform.position;
        Put(at + Vector2.left);
        Do("click Btn_出拳", "wait 0.3");
        Assert.Equal(紫角头_受击, z.currStateName);
        Assert.Equal(100, z._困意值);
        Do("wait 0.5");
        Assert.True(z.transform.position.x > at.x + 1);
        Assert.Equal(紫角头_倒地, z.currStateName);
        Put(z.transform.position);
        Do("click Btn_道具");
        Assert.Equal(Enum_PlayerState.手持移动, P.currStateName);
        // Dropping it here returns it beneath bed [1, 1], asleep.
        Put(new Vector2(2.5f, 0.25f));
        Do("click Btn_道具");
        Assert.Equal(紫角头_睡觉, z.currStateName);
        Assert.Same(LM._Arr2_床位[1, 1].transform, z.transform.parent.parent);
        Put(z.transform.position + Vector3.down);
        // Once asleep it ignores later punches and stays at 100.
        Do("wait 6", "click Btn_出拳", "wait 1");
        Assert.Equal(紫角头_睡觉, z.currStateName);
        Assert.Equal(100, z._困意值);
    }

    /// <summary>
    /// Over up to 25 seconds the helper must never enter a bed box before it starts soothing; the
    /// soothed child ends between 90 and 92.
    /// </summary>
    [Fact]
    public void Helper_IdlesWalksAroundBeds_SoothesAChildToNinety()
    {
        EnterLevel(5);
        Hush(60);
        var h = Find<C_助教FSM>();
        Assert.Equal(Enum_助教State.站立, h.currStateName);
        bool inBed = false;
        Assert.True(Until(() => { inBed |= InBed(h.transform.position); return h.currStateName == Enum_助教State.哄睡; }, 25));
        Assert.False(inBed);
        var kid = h._当前安抚的小孩;
        Assert.True(Until(() => h.currStateName != Enum_助教State.哄睡, 5));
        Assert.InRange(kid._困意值, 90, 92);
    }

    [Fact]
    public void Litter_TripsTheHelper_DisturbsBedsNear_AndIsGoneWithASound()
    {
        EnterLevel(5);
        Hush(60);
        var h = Find<C_助教FSM>();
        // The snack sits on the helper for half a second without effect; only F_开启检测 makes it act.
        var snack = UnityEngine.Object.Instantiate(GM._MyAssets._馋了集合[0], h.transform.position, Quaternion.identity);
        Do("wait 0.5");
        Assert.NotNull(snack);
        snack.F_开启检测();
        Do("wait 0.1");
        Assert.Equal(Enum_助教State.被惊吓, h.currStateName);
        // Unity's equality reports a destroyed object as null, so this checks the snack is gone;
        // bed (2, 0) is disturbed, bed (1, 0) is not.
        Assert.True(snack == null);
        Assert.NotEmpty(Host.Find("垃圾音效"));
        Assert.True(Kid(2, 0)._困意值 < 60);
        Assert.Equal(60, Kid(1, 0)._困意值);
    }

    /// <summary>
    /// Seed 3 and the egg flag make the playful child send out a police car; the child is then
    /// paused so only the car lowers its sleepiness.
    /// </summary>
    [Fact]
    public void PoliceCar_DrivesRoundTheBed_DisturbingItAtEachCorner()
    {
        EnterLevel(1);
        Hush(60);
        GM._贪玩已丢出彩蛋 = true;
        UnityEngine.Random.InitState(3);
        var k = Be(Kid(1, 0), 贪玩, 30);
        Assert.True(Until(() => Live<C_电动警车>().Length == 1, 5));
        k._被暂停行为 = true;
        float v = k._困意值;
        var car = Live<C_电动警车>()[0];
        var corners = k._mBed.F_得到四角();
        var seen = new bool[4];
        Assert.True(Until(() => k._困意值 < v, 7));
        // The first disturbance sets the amount each corner costs; e.g. if it is 0.5, after all
        // four corners the bed has lost 2, and 2.5 after returning to the start.
        float once = v - k._困意值;
        Vector2 start = car.transform.position;
        Assert.True(Until(() => { for (int i = 0; i < 4; i++) seen[i] |= Vector2.Distance(car.transform.position, corners[i]) < 0.05f; return seen.All(x => x); }, 7));
        // Every later corner disturbs the bed again, each once a lap, the start corner too.
        Do("wait 0.1");
        Assert.Equal(4 * once, v - k._困意值, 3);
        Assert.True(Until(() => Vector2.Distance(car.transform.position, start) < 0.05f, 2));
        Do("wait 0.1");
        Assert.Equal(5 * once, v - k._困意值, 3);
    }

    /// <summary>
    /// Each child loses 0.5 twice, scaled by its own multiplier, so a child with multiplier 2 ends
    /// at 58.
    /// </summary>
    [Fact]
    public void RenovationDay_LowersEveryChildsSleepinessEachSecond()
    {
        EnterLevel(2);
        Hush(60);
        Do("wait 3.5");
        foreach (var b in LM.F_获得全部包括Boss小孩())
            Assert.Equal(2 * 0.5f * b.currState._mBabyData._被环境负面影响倍数, 60 - b._困意值, 3);
    }

    /// <summary>
    /// At 95 every child is above the limit, so fatigue cannot end the level and only the phone
    /// can; ringing means any sprite other than the first.
    /// </summary>
    [Fact]
    public void ParentCallDay_PhoneRings_AClickAnswers_AnUnansweredCallLoses()
    {
        EnterLevel(3);
        Hush(95);
        var phone = Find<MyPhone>();
        Func<bool> ringing = () => phone._Img_MyPhone.sprite != phone._MyPhoneSprite[0];
        Assert.True(Until(ringing, 16));
        // Answering holds the player in 家长咨询 for about two seconds, then the phone falls quiet.
        Do("click MyPhone");
        Assert.Equal(Enum_PlayerState.家长咨询, P.currStateName);
        Do("wait 2.1");
        Assert.False(ringing());
        Assert.Equal(Enum_PlayerState.正常移动, P.currStateName);
        // The next call is left unanswered and ends the level in failure within 10.5 seconds.
        Assert.True(Until(ringing, 16));
        Assert.Equal(1, Time.timeScale);
        Assert.True(Until(() => Time.timeScale == 0, 10.5f));
        Assert.Equal("失败", Anim("GameOver/Ani"));
        Assert.NotNull(Go("无下一关"));
    }

    /// <summary>
    /// Shortening both intervals to 1 makes the next parent come within 2 seconds of the first
    /// leaving.
    /// </summary>
    [Fact]
    public void OpenDay_ParentWatchesAChild_LeavesWhenAsleep_DisturbsBedsNearWhenNot()
    {
        EnterLevel(4);
        Hush(60);
        var day = Find<EventDay_幼儿园开放日>();
        Assert.True(Until(() => day._家长.activeSelf, 12));
        day._家长间隔区间X = day._家长间隔区间Y = 1;
        day._当前家长的孩子._困意值 = 90;
        Assert.True(Until(() => day._家长出入.CurrentState == "离开", 4));
        Assert.True(Until(() => day._家长出入.CurrentState == "出现", 2));
        // Captured now, since _当前家长的孩子 belongs to the parent who just arrived.
        var kid = day._当前家长的孩子;
        kid._困意值 = 30;
        var b = Sleepiness(kid);
        Assert.True(Until(() => day._家长音符.activeSelf, 4));
        Do("wait 1.05");
        // The parent stands above the top row: the beds there lose sleepiness, those below do not.
        foreach (var c in LM.F_获得普通小孩().Where(c => c != kid))
            Assert.Equal(c._mBed._ID.y == 1, c._困意值 < 60);
    }

    /// <summary>
    /// Takes the first prop of type T that Find returns by standing on it and pressing the item
    /// button, then gives it to the child the same way.
    /// </summary>
    static void Carry<T>(BabyFSM_Commod to) where T : C_道具
    {
        Put(Find<T>().transform.position);
        Do("click Btn_道具");
        Put(to.transform.position);
        Do("click Btn_道具");
        Assert.IsType<T>(to._当前道具);
    }

    /// <summary>
    /// A lone 乖巧 child drops from 60 to 59 in Child_DropsEachSecond, yet with the teddy it rises
    /// from 50 to 59 over the same 2.1 seconds.
    /// </summary>
    [Fact]
    public void Props_TeddyPacifierStickerAndEarmuffs()
    {
        EnterLevel(1);
        Hush(60);
        var teddy = Be(Kid(0, 1), 乖巧, 50);
        Carry<C_道具_安抚小熊>(teddy);
        Do("wait 2.1");
        Assert.Equal(59, teddy._困意值, 1);

        // With the pacifier, the crying child leaves its neighbours at 60.
        var crier = Be(Kid(2, 0), 哭闹, 30);
        Carry<C_道具_奶嘴>(crier);
        Do("wait 3.1");
        Assert.True(Kid(1, 0)._困意值 == 60 && Kid(2, 1)._困意值 == 60);

        // The sticker makes the singing child's above, below, left, right and bedmate switch to
        // K歌王, but not the diagonal bed (0, 0).
        var star = Kid(1, 1);
        Carry<C_道具_大拇指贴纸>(star);
        star.ChangeState(K歌王);
        Assert.True(star._AudioS.isPlaying && star._AudioS.clip == star._AudioC_小孩状态_K歌王);
        foreach (var (x, y, i) in new[] { (1, 1, 1), (0, 1, 0), (2, 1, 0), (1, 0, 0) }) Assert.Equal(K歌王, Kid(x, y, i).currStateName);
        Assert.NotEqual(K歌王, Kid(0, 0).currStateName);

        // The skill button (cooldown cleared) pauses the bare child but not the muffed one, and
        // the same attack stuns only the bare child.
        var muffed = Be(Kid(0, 0, 0), 乖巧, 60);
        var bare = Be(Kid(0, 0, 1), 乖巧, 60);
        Carry<C_道具_耳罩>(muffed);
        PlayerMediator.Instance._狮吼功冷却剩余 = 0;
        Do("click Btn_技能");
        Assert.True(bare._被暂停行为);
        Assert.False(muffed._被暂停行为);
        muffed.F_被攻击(20, 5);
        bare.F_被攻击(20, 5);
        Assert.True(muffed._能否安抚);
        Assert.False(bare._能否安抚);
    }

    /// <summary>
    /// Punching at (4, 1.25) removes the chair and drops the shard one unit right.
    /// </summary>
    [Fact]
    public void ChairEgg_PunchDropsTheShard_TouchShowsTheRewardUntilConfirmed_ShardKeptForTheMenu()
    {
        EnterLevel(1);
        Hush(90);
        Put(new Vector2(4, 1.25f));
        Do("click Btn_出拳", "wait 0.5");
        Assert.Null(Go("GO_椅子"));
        var shard = Live<C_彩蛋碎片>().Single();
        Assert.Equal(new Vector2(5, 1.25f), (Vector2)shard.transform.position);
        Put(shard.transform.position);
        Do("wait 0.5");
        // While the reward shows, time is frozen and the clock holds still until confirmed.
        float t = GM._游戏时长;
        var reward = Go("奖励界面").GetComponent<CanvasGroup>();
        Assert.Equal(0, Time.timeScale);
        Assert.Equal(1, reward.alpha);
        Do("wait 0.5");
        Assert.Equal(t, GM._游戏时长);
        Do("click Btn_确认获取", "wait 0.5");
        Assert.Equal(1, Time.timeScale);
        Assert.Equal(0, reward.alpha);
        // The menu shows n pieces when pieces 2..n were added, so the chair shard counts as piece
        // 1; the egg button works only with all five.
        for (int n = 4; n <= 5; n++)
        {
            for (int i = 2; i <= n; i++) MySceneManager.Instance.F_获得碎片(i);
            MySceneManager.Instance.F_加载主菜单场景();
            Do("wait 0.1", "click Btn_打开彩蛋", "wait 0.1");
            Assert.Equal(n, Enumerable.Range(1, 5).Count(i => Go("碎片" + i) != null));
            Assert.Equal(n == 5, Go("Btn_彩蛋").GetComponent<Button>().interactable);
        }
    }

    /// <summary>
    /// The can gives the shard on the ninth interaction, none after eight.
    /// </summary>
    [Fact]
    public void TrashCanOnItsNinthKnock_AndAPlayfulThrow_DropTheShard()
    {
        EnterLevel(1);
        Hush(90);
        Put(new Vector2(5.8f, -0.2f));
        for (int i = 0; i < 8; i++) Do("click Btn_交互");
        Assert.Empty(Live<C_彩蛋碎片>());
        Do("click Btn_交互");
        Assert.Single(Live<C_彩蛋碎片>());
        Put(new Vector2(0, -3));
        // Litter first, each throw raising the chance, until the shard comes; then only litter.
        Be(Kid(2, 1), 贪玩, 30);
        Assert.True(Until(() => Live<C_彩蛋碎片>().Length == 2, 60));
        Assert.True(GM._贪玩丢彩蛋概率 > 0);
        Assert.True(GM._贪玩已丢出彩蛋);
        Kid(2, 1)._困意值 = 30;
        Do("wait 15");
        Assert.Equal(2, Live<C_彩蛋碎片>().Length);
    }

    // ---- the rules beneath ----

    [Fact]
    public void Stages_At80And40_SleepinessClampedTo0And100()
    {
        EnterLevel(1);
        var k = Kid(0, 0);
        Assert.Equal(BabyFSM_Commod.Enum_普通小孩阶段.睡眠, k.F_返回该困意值的阶段(80));
        Assert.Equal(BabyFSM_Commod.Enum_普通小孩阶段.躁动, k.F_返回该困意值的阶段(79.9f));
        Assert.Equal(BabyFSM_Commod.Enum_普通小孩阶段.躁动, k.F_返回该困意值的阶段(40));
        Assert.Equal(BabyFSM_Commod.Enum_普通小孩阶段.兴奋, k.F_返回该困意值的阶段(39.9f));
        k._困意值 = 150;
        Assert.Equal(100, k._困意值);
        k._困意值 = -5;
        Assert.Equal(0, k._困意值);
    }

    /// <summary>
    /// Each seed is set again before the real call, so the test's roll and the method's roll use
    /// the same random value; 200 seeds must also reach every allowed state.
    /// </summary>
    [Fact]
    public void WeightedRoll_PicksTheStateTheRollFallsIn_AndLeavesOutTroublemakersAtTheCap()
    {
        EnterLevel(1);
        var k = Kid(0, 0);
        // Each stage's states in order; a roll r in [0, total) picks the first whose running weight reaches r.
        var stages = new[] { (BabyFSM_Commod.Enum_普通小孩阶段.睡眠, new[] { 睡得香, 精力足, 装睡, 打呼噜 }),
            (BabyFSM_Commod.Enum_普通小孩阶段.兴奋, new[] { K歌王, 哭闹, 大笑, 贪玩, 捣蛋 }) };
        foreach (bool cap in new[] { false, true })
            foreach (var (stage, list) in stages)
            {
                // With one troublemaker counted, 捣蛋 drops out and the weight total shrinks to
                // match; e.g. weights 1, 2, 1 and r = 2.5 pick the second state.
                GM._当前的捣蛋人数 = cap ? 1 : 0;
                var kept = list.Where(s => !cap || s != 捣蛋).ToArray();
                var picked = new System.Collections.Generic.HashSet<Enum_BabyState>();
                for (int seed = 0; seed < 200; seed++)
                {
                    UnityEngine.Random.InitState(seed);
                    float r = UnityEngine.Random.value * kept.Sum(s => k.states[s]._mBabyData._权重), sum = 0;
                    var want = kept.First(s => (sum += k.states[s]._mBabyData._权重) >= r);
                    UnityEngine.Random.InitState(seed);
                    var got = k.F_获得该阶段随机一个状态(stage);
                    Assert.Equal(want, got);
                    picked.Add(got);
                }
                Assert.Equal(kept.Length, picked.Count);
            }
    }

    /// <summary>
    /// At a corner, neighbours off the grid are simply dropped; order is ignored, only count and
    /// membership are compared.
    /// </summary>
    [Fact]
    public void Neighbourhoods_AtTheGridsCorners()
    {
        EnterLevel(1);
        void Same(System.Collections.Generic.List<BabyFSMBase> got, params (int x, int y)[] beds)
        {
            var want = beds.SelectMany(b => LM._Arr2_床位[b.x, b.y].F_返回床上的小孩()).ToList();
            Assert.Equal(want.Count, got.Count);
            Assert.True(want.ToHashSet().SetEquals(got));
        }
        var c = new Vector2Int(0, 0);
        Same(LM.F_得到上中下小孩(c), (0, 0), (0, 1));
        Same(LM.F_得到左中右小孩(c), (0, 0), (1, 0));
        Same(LM.F_得到上下左右中小孩(c), (0, 0), (0, 1), (1, 0));
        Same(LM.F_得到四周中小孩(c), (0, 0), (0, 1), (1, 0), (1, 1));
        Same(LM.F_得到上下左右不包括中小孩(c), (0, 1), (1, 0));
        c = new Vector2Int(2, 1);
        Same(LM.F_得到上中下小孩(c), (2, 1), (2, 0));
        Same(LM.F_得到左中右小孩(c), (2, 1), (1, 1));
        Same(LM.F_得到上下左右中小孩(c), (2, 1), (2, 0), (1, 1));
        Same(LM.F_得到四周中小孩(c), (2, 1), (2, 0), (1, 1), (1, 0));
        Same(LM.F_得到上下左右不包括中小孩(c), (2, 0), (1, 1));
    }

    /// <summary>
    /// The limit is 60, so 35 is 25 below: five full steps of 5, giving 1 + 5 × 0.5 = 3.5, while
    /// 55.1 has no full step and gives 1.
    /// </summary>
    [Fact]
    public void Fatigue_GrowsOnlyBelowTheLimit_ByFloorPlusExtraPerFullFivePoints()
    {
        EnterLevel(1); // limit 60, floor 1, extra 0.5 a second
        foreach (var (p, rate) in new[] { (75f, 0f), (60f, 0f), (59f, 1f), (55.1f, 1f), (55f, 1.5f), (35f, 3.5f) })
        {
            Hush(p);
            // Fatigue carries over between cases, so each measures only its own one-second rise.
            float f = GM._疲惫值;
            Do("wait 1");
            Assert.Equal(rate, GM._疲惫值 - f, 1);
        }
    }

    /// <summary>
    /// The cases run in order: after all stars are lost at 0.1, raising the bar to 0.9 brings none
    /// back.
    /// </summary>
    [Fact]
    public void StarStages_LostAtOrBelow70_40_10Percent_AndNoneComeBackOnceAllAreLost()
    {
        EnterLevel(1);
        var bar = Find<Panel_InGame_Main_进度条_吵闹计数>();
        foreach (var (v, stars) in new[] { (0.71f, 3), (0.7f, 2), (0.41f, 2), (0.4f, 1), (0.11f, 1), (0.1f, 0), (0.9f, 0) })
        {
            bar.F_设置进度条(v);
            Assert.Equal(stars, bar.F_得到当前星星数量());
        }
    }
}
