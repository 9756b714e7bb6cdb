/*
 * Plays the game through the engine host with scripted steps (wait, click, slide, move) and checks
 * the menu flow, entering and leaving levels, saved unlocks, shards and volumes, the TMP input
 * validators, the hex encoding of My其他数据SO, and the FSM, singleton and EventCentre rules. The
 * static helpers read live state on each call, so they follow the scene loaded last. Three tests
 * call Host.Start("Login") part way through to show that data written earlier survives a restart.
 * Waits are in seconds, and "wait 1.2" is the usual step past the one-second Login screen.
 */
using System;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using S = Enum_BabyState;

// The framework through the scenes, the TMP validators and the data encoding, and the rules beneath.
public class FrameworkTests : GameTest
{
    static string Scene => SceneManager.GetActiveScene().name;
    static MySceneManager SM => MySceneManager.Instance;
    static bool Shown(string name) => Host.Find(name).Count > 0;
    /// <summary>
    /// Reads the Button.interactable flag of the first object of that name, not IsInteractable, so
    /// a CanvasGroup above is not consulted.
    /// </summary>
    static bool Clickable(string name) => Host.Find(name)[0].GetComponent<Button>().interactable;
    static string Intro => SM._UICanvas_关卡介绍.GetComponentInChildren<TextMeshProUGUI>().text;
    static float IntroAlpha => SM._UICanvas_关卡介绍.GetComponent<CanvasGroup>().alpha;
    static BabyFSM_Commod Kid => Host.Find("床[1,0]/位置0/小孩")[0].GetComponent<BabyFSM_Commod>();

    [Fact]
    public void Login_MovesToMainMenuAfterASecond()
    {
        // Login switches at about one second: it is still Login after 0.9 s and MainMenu after 1.1
        // s in total.
        Do("wait 0.9");
        Assert.Equal("Login", Scene);
        Do("wait 0.2");
        Assert.Equal("MainMenu", Scene);
    }

    [Fact]
    public void MenuToggles_SetWhatTheGameReads()
    {
        Do("wait 1.2", "click Tog_表情是红色", "click Tog_是暂停时间", "click Tog_开启颤动");
        EnterLevel(1);

        // pause time: the game clock holds
        Do("wait 1");
        // With time paused, the game clock is still exactly 0 after a full second in the level.
        Assert.Equal(0f, GameManager.Instance._游戏时长);

        // shake off: a sleeping child the teacher nudges stays put
        var kid = Kid;
        kid._困意值 = 100;
        kid._当前阶段 = BabyFSM_Commod.Enum_普通小孩阶段.睡眠;
        kid.ChangeState(S.睡得香);
        var slot = kid.transform.parent;
        Vector3 rest = slot.position;
        Find<PlayerFSM>().transform.position = kid.transform.position + Vector3.down;
        Do("click Btn_交互");
        Assert.Equal(S.睡得香, kid.currStateName);
        // The check runs before each one-second step, so at 0 to 7 s after the nudge, and the slot
        // must never leave its rest position.
        for (int i = 0; i < 8; i++, Host.Step(1))
            Assert.Equal(rest, slot.position);

        // red emotes off: the old bubbles
        foreach (var (s, art) in new[] { (S.大笑, "大笑"), (S.K歌王, "K歌"), (S.贪玩, "贪玩") })
        {
            // Renaming the loaded prefab makes its clones appear as old<art>(Clone), so Shown
            // proves that the old bubble was picked for each of the three states.
            Resources.Load<GameObject>("表情/old/" + art + "气泡").name = "old" + art;
            kid.ChangeState(s);
            Assert.True(Shown("old" + art + "(Clone)"), s.ToString());
        }
    }

    [Fact]
    public void VolumeButtons_ToggleSliders_AndSlidersKeepVolumes()
    {
        Do("wait 1.2");
        Assert.False(Shown("Slider_BGM") || Shown("Slider_SFX"));
        Do("click Btn_BGM", "click Btn_SFX");
        Assert.True(Shown("Slider_BGM") && Shown("Slider_SFX"));
        // A second click on Btn_BGM hides only its own slider, and the values already set stay on
        // the menu's sources, compared to 3 decimals.
        Do("slide Slider_BGM 0.3", "slide Slider_SFX 0.6", "click Btn_BGM");
        Assert.False(Shown("Slider_BGM"));
        Assert.True(Shown("Slider_SFX"));
        Assert.Equal(0.3f, Find<Panel_MainMenu>()._AudioS_BGM.volume, 3);
        Assert.Equal(0.6f, Find<Panel_MainMenu>()._AudioS_UISFX.volume, 3);

        // After a restart, the manager, the slider and the menu source all come back with 0.3 and
        // 0.6, so the volumes are stored and not just held in the scene.
        Host.Start("Login");
        Do("wait 1.2", "click Btn_BGM", "click Btn_SFX");
        Assert.Equal(0.3f, AudioManager.Instance._BGM_Volume, 3);
        Assert.Equal(0.6f, AudioManager.Instance._SFX_Volume, 3);
        Assert.Equal(0.3f, Host.Find("Slider_BGM")[0].GetComponent<Slider>().value, 3);
        Assert.Equal(0.3f, Find<Panel_MainMenu>()._AudioS_BGM.volume, 3);

        // Sources made after the load too: the level's children and the in-game BGM.
        EnterLevel(1);
        Assert.Equal(0.6f, Kid._AudioS.volume, 3);
        Assert.Equal(0.3f, Panel_InGame.Instance._AudioS_BGM.volume, 3);
    }

    [Fact]
    public void LevelButtons_OnlyUnlockedClickable_ResetLocksAllButFirst()
    {
        // Index 2 is unlocked before the menu opens, which leaves index 1 locked between two open
        // levels.
        SM.F_解锁关卡(2);
        Do("wait 1.2", "click Btn_Start", "wait 0.5");
        Assert.True(Clickable("Btn_关卡0") && Clickable("Btn_关卡2"));
        Assert.False(Clickable("Btn_关卡1"));
        // Clicking the locked button does nothing: two seconds later the menu is still up and the
        // level index is still 0.
        Do("click Btn_关卡1", "wait 2");
        Assert.Equal(0, SM._当前关卡);
        Assert.Equal("MainMenu", Scene);

        Do("click Btn_重置");
        Assert.True(Clickable("Btn_关卡0"));
        // Range(1, 7) covers buttons 1 to 7, so together with the check above all eight buttons
        // are tested.
        Assert.DoesNotContain(Enumerable.Range(1, 7), i => Clickable("Btn_关卡" + i));
        Host.Start("Login");
        Assert.Equal(new[] { true, false, false, false, false, false, false, false }, SM._MyLevelData._关卡信息);
    }

    [Fact]
    public void EnteringLevel_RingsBell_ShowsIntro_LoadsLevel()
    {
        Do("wait 1.2", "click Btn_Start", "wait 0.5", "click Btn_关卡0");
        var bell = Find<Panel_MainMenu>()._AudioC_午休铃声;
        Assert.Contains(UnityEngine.Object.FindObjectsOfType<AudioSource>(), a => a.clip == bell && a.isPlaying);
        // At 0.6 s the intro names index 0 as 第1关, one above the index, at full alpha; by 1.6 s
        // the Game scene is loaded with the tutorial panel.
        Do("wait 0.6");
        Assert.Equal("第1关", Intro);
        Assert.Equal(1f, SM._UICanvas_关卡介绍.GetComponent<CanvasGroup>().alpha, 2);
        Do("wait 1");
        Assert.Equal("Game", Scene);
        Assert.Equal(0, SM._当前关卡);
        Assert.True(Shown("Panel_教程UI"));
    }

    [Fact]
    public void GameExits_NextRetryAndHomeGoWhereTheySay()
    {
        EnterLevel(1);
        // Winning and taking 下一关 raises the level index to 2, which the intro shows as 第3关, along
        // with that level's 装修日 event day.
        Do("click Btn_游戏胜利", "wait 0.5", "click 有下一关/下一关", "wait 1.2");
        Assert.Equal("Game", Scene);
        Assert.Equal(2, SM._当前关卡);
        Assert.True(Shown("EventDay_装修日"));
        Assert.Equal("第3关", Intro);
        Do("wait 0.5");
        Assert.Equal(1f, IntroAlpha, 2);

        var gm = GameManager.Instance;
        // Retry rebuilds the level with a new GameManager and the same index, but the intro is not
        // shown again: its alpha is 0 at 1.2 s.
        Do("click Btn_暂停", "click Btn_再来一次", "wait 1.2");
        Assert.NotSame(gm, GameManager.Instance);
        Assert.Equal(0f, IntroAlpha);
        Assert.Equal(2, SM._当前关卡);
        Assert.True(Shown("EventDay_装修日"));

        Do("click Btn_暂停", "click Btn_返回主页", "wait 1.2");
        Assert.Equal("MainMenu", Scene);
    }

    [Fact]
    public void UnlocksAndShards_LastAfterRestart()
    {
        EnterLevel(1);
        // a shard lies to the teacher's right; she walks over it, then wins level 1
        UnityEngine.Object.Instantiate(GameManager.Instance._彩蛋碎片Prefab, new Vector3(1.5f, -3, 0), Quaternion.identity);
        // The teacher walks right for half a second, over the shard at x 1.5, and then wins.
        Do("wait 0.1", "move 1 0", "wait 0.5", "move 0 0", "click Btn_游戏胜利");

        Host.Start("Login");
        // After the restart, only the second shard flag and levels 0 and 2 are set, so both the
        // pickup and the unlock of the next level were saved.
        Assert.Equal(new[] { false, true, false, false, false, false }, SM._Bools_5个碎片获取情况);
        Assert.Equal(new[] { true, false, true, false }, SM._MyLevelData._关卡信息.Take(4));
        Do("wait 1.2");
        Assert.True(Clickable("Btn_关卡2"));
    }

    [Fact]
    public void TMPValidators_DigitsOnly_AndPhoneNumberFormat()
    {
        var digit = ScriptableObject.CreateInstance<TMP_DigitValidator>();
        string text = "12";
        int pos = 0;
        // From "12" with pos 0, the accepted '3' ends up at the end while pos only moves to 1; a
        // letter or '-' returns 0 and leaves text and pos alone.
        Assert.Equal('3', digit.Validate(ref text, ref pos, '3'));
        Assert.Equal((char)0, digit.Validate(ref text, ref pos, 'a'));
        Assert.Equal((char)0, digit.Validate(ref text, ref pos, '-'));
        Assert.Equal(("123", 1), (text, pos));

        var phone = ScriptableObject.CreateInstance<TMP_PhoneNumberValidator>();
        text = "";
        // pos carries 1 over from above; only the ten digits are accepted, and they are formatted
        // as (031) 123-4567 with pos at its end, 14.
        foreach (char c in "03a11x23-4567")
            Assert.Equal(char.IsDigit(c) ? c : (char)0, phone.Validate(ref text, ref pos, c));
        Assert.Equal(("(031) 123-4567", 14), (text, pos));
    }

    [Fact]
    public void OtherData_HexRoundTrip_AndInitFillsEveryValue()
    {
        const string s = "午睡 12:30 zaltatix!";
        string hex = My其他数据SO.ToEnhancedHexString(s);
        // The hex form uses only lower-case hex digits and decodes back to the same mixed Chinese,
        // digit and punctuation string.
        Assert.Matches("^[0-9a-f]+$", hex);
        Assert.Equal(s, My其他数据SO.FromEnhancedHexString(hex));

        var so = ScriptableObject.CreateInstance<My其他数据SO>();
        // The 24 floats 1 to 24 go in through reflection, and the float properties, in the order
        // GetProperties lists them, must return them one for one.
        object[] v = Enumerable.Range(1, 24).Select(i => (object)(float)i).ToArray();
        typeof(My其他数据SO).GetMethod("F_Init_My其他数据SO").Invoke(so, v);
        var got = typeof(My其他数据SO).GetProperties().Where(p => p.PropertyType == typeof(float)).Select(p => p.GetValue(so));
        Assert.Equal(v, got);
    }

    [Fact]
    public void FSM_RefusesUnknownState_AndRaisesOldAndNew()
    {
        EnterLevel(1);
        var kid = Kid;
        S old = kid.currStateName;
        var state = kid.currState;
        (S, S)? seen = null;
        kid.OnStateChange += (a, b) => seen = (a, b);

        // 小新睡觉 is not among this child's states, so the change is refused and the state, its name
        // and OnStateChange are all left untouched.
        Assert.False(kid.ChangeState(S.小新睡觉));
        Assert.Same(state, kid.currState);
        Assert.Equal(old, kid.currStateName);
        Assert.Null(seen);

        // 大笑 must differ from the start state, so that the accepted change really raises the event
        // with (old, new).
        Assert.NotEqual(S.大笑, old);
        Assert.True(kid.ChangeState(S.大笑));
        Assert.Equal((old, S.大笑), seen);
        Assert.Same(kid.states[S.大笑], kid.currState);
    }

    [Fact]
    public void SingletonLow_FindsTheNewLevelAfterAReload()
    {
        EnterLevel(1);
        var first = LevelManager.Instance;
        Assert.Same(Find<LevelManager>(), first);
        // After the level is reloaded and two seconds pass, Instance gives the new LevelManager
        // rather than the first one.
        SM.F_加载关卡();
        Host.Step(2);
        Assert.NotSame(first, LevelManager.Instance);
        Assert.Same(Find<LevelManager>(), LevelManager.Instance);
    }

    [Fact]
    public void EventCentre_SubscribeUnsubscribe_TypedApart_KeptAcrossScenes()
    {
        var ec = EventCentre.Instance;
        int plain = 0, typed = 0;
        Action a = () => plain++;
        Action<int> b = v => typed += v;
        // Triggers with no subscribers must pass without effect.
        ec.Trigger("e");
        ec.Trigger("e", 1);
        ec.Subscribe("e", a);
        ec.Subscribe("e", b);
        // The wait crosses into MainMenu, and EventCentre must still be the same object with its
        // subscriptions kept.
        Do("wait 1.2");
        Assert.Same(ec, EventCentre.Instance);
        ec.Trigger("e");
        ec.Trigger("e", 5);
        // A float argument reaches neither the plain handler nor the int handler, so the counts
        // stay at 1 and 5.
        ec.Trigger("e", 5f);
        Assert.Equal((1, 5), (plain, typed));

        ec.UnSubscribe("e", a);
        ec.Trigger("e");
        // Without a, only the typed handler runs: typed becomes 5 + 2 = 7.
        ec.Trigger("e", 2);
        Assert.Equal((1, 7), (plain, typed));
        ec.UnSubscribe("e", b);
        ec.Trigger("e", 2);
        Assert.Equal(7, typed);
    }
}
