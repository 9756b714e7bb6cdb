/*
 * Builds each scene's object tree as scene files would hold it. Register maps the Login, MainMenu
 * and Game names to builder methods and, once per process, builds the shared prefabs and the eight
 * levels into static fields that Game later hands to its AssetsSO. Builders create objects with Go
 * and add game components with Add or Init. These set named fields through reflection, then give
 * every still-null serialized reference a generated child, sprite or clip. Components that refer
 * to each other are added bare first and initialised afterwards, so both ends exist before any
 * field is set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

// What the scene files and prefabs hold: the objects, the real components and their serialized fields.
public static partial class Scenes
{
    /// <summary>
    /// Built by Register and read by Game; they outlive engine resets.
    /// </summary>
    static GameObject _碎片Prefab, _音波Prefab;
    static List<LevelManager> _Levels;
    static List<C_障碍物> _贪玩, _馋了;

    public static void Register()
    {
        EngineHost.RegisterScene("Login", Login);
        EngineHost.RegisterScene("MainMenu", MainMenu);
        EngineHost.RegisterScene("Game", Game);
        // Scenes are re-registered on every call, but prefabs and levels are built only the first
        // time and reused afterwards.
        if (_碎片Prefab != null) return;
        _碎片Prefab = EngineHost.BuildPrefab("彩蛋碎片", g =>
        {
            Shape<CircleCollider2D>(g, 0.3f);
            Add<C_彩蛋碎片>(g, "_SR", g.AddComponent<SpriteRenderer>());
        });
        _音波Prefab = EngineHost.BuildPrefab("狮吼功音波", g => g.AddComponent<SpriteRenderer>().sprite = Sprite.Create("狮吼功音波"));
        _贪玩 = new List<C_障碍物> { Litter<C_障碍物>("乐高", Enum_障碍物类型.凸起), Litter<C_电动警车>("电动警车", Enum_障碍物类型.明显) };
        _馋了 = new List<C_障碍物> { Litter<C_障碍物>("零食", Enum_障碍物类型.藏起来) };
        _Levels = Enumerable.Range(0, 8).Select(Level).ToList();
    }

    #region helpers
    /// <summary>
    /// Game components are those in GameManager's assembly; engine components are those in
    /// GameObject's.
    /// </summary>
    static readonly Assembly GameAsm = typeof(GameManager).Assembly, EngineAsm = typeof(GameObject).Assembly;
    /// <summary>
    /// With DeclaredOnly, each type shows only its own fields, private ones included, so callers
    /// walk the base types themselves.
    /// </summary>
    const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

    static GameObject Go(string name, Transform parent = null, float x = 0, float y = 0, bool active = true)
    {
        var go = new GameObject(name);
        // With worldPositionStays false, the x and y set below are local to the parent.
        if (parent != null) go.transform.SetParent(parent, false);
        go.transform.localPosition = new Vector3(x, y, 0);
        // Objects built inactive stay so until something enables them.
        go.SetActive(active);
        return go;
    }

    // Sets a field by name (private [SerializeField] ones too, base classes included).
    public static void Set(object obj, string field, object value)
    {
        // Walks up because DeclaredOnly hides inherited fields, and the most derived declaration
        // of a name wins. A name found on no type throws MissingFieldException with the object's
        // type name.
        for (Type t = obj.GetType(); t != null; t = t.BaseType)
        {
            FieldInfo f = t.GetField(field, Fields);
            if (f != null) { f.SetValue(obj, value); return; }
        }
        throw new MissingFieldException(obj.GetType().Name, field);
    }

    // Adds a component, sets the given fields ("name", value, ...), then fills the serialized fields left unset.
    static T Add<T>(GameObject go, params object[] fields) where T : Component => Init(go.AddComponent<T>(), fields);

    static T Init<T>(T c, params object[] fields) where T : Component
    {
        // Arguments come as name, value pairs: Init(c, "_CG", cg) sets _CG to cg.
        for (int i = 0; i < fields.Length; i += 2) Set(c, (string)fields[i], fields[i + 1]);
        // Only game components are filled, so engine ones such as Button keep their defaults.
        // Fields set just above are no longer null and are left alone.
        if (c.GetType().Assembly == GameAsm) Fill(c);
        return c;
    }

    // Each unset serialized field of an engine type gets a blank child object, sprite or sound, as a scene file holds them.
    static void Fill(Component c)
    {
        // Stops at the first base type outside the game assembly, so MonoBehaviour's own fields
        // are never touched.
        for (Type t = c.GetType(); t != null && t.Assembly == GameAsm; t = t.BaseType)
            foreach (FieldInfo f in t.GetFields(Fields))
            {
                // Skips readonly and HideInInspector fields, and private fields without
                // SerializeField.
                if (f.IsInitOnly || f.IsDefined(typeof(HideInInspector)) || !(f.IsPublic || f.IsDefined(typeof(SerializeField)))) continue;
                // Boxed value-type fields are never null, so only unset references reach Blank.
                if (f.GetValue(c) != null) continue;
                // Leading underscores are dropped: a field _GO_三连成功 gets a child named GO_三连成功.
                object v = Blank(f.FieldType, f.Name.TrimStart('_'), c.transform);
                if (v != null) f.SetValue(c, v);
            }
    }

    static object Blank(Type type, string name, Transform parent)
    {
        // Sprites and clips are named after the field; arrays and lists get numbered items, so a
        // List<AudioClip> field _Clips holds Clips1 to Clips3.
        if (type == typeof(Sprite)) return Sprite.Create(name);
        if (type == typeof(AudioClip)) return Clip(name);
        if (type == typeof(Sprite[])) return Sprites(name, 5).ToArray();
        if (type == typeof(List<Sprite>)) return Sprites(name, 5);
        if (type == typeof(List<AudioClip>)) return Enumerable.Range(1, 3).Select(i => Clip(name + i)).ToList();
        if (type == typeof(GameObject)) return Go(name, parent);
        // Engine components get a child object carrying one. Rigidbodies, colliders, abstract
        // types and every other type return null, leaving the field null.
        if (typeof(Component).IsAssignableFrom(type) && type.Assembly == EngineAsm && !type.IsAbstract
            && type != typeof(Rigidbody2D) && !typeof(Collider2D).IsAssignableFrom(type))
            return Go(name, parent).AddComponent(type);
        return null;
    }

    static List<Sprite> Sprites(string name, int n) => Enumerable.Range(1, n).Select(i => Sprite.Create(name + i)).ToList();
    /// <summary>
    /// One channel at 1000 samples a second, so seconds * 1000 samples last that long; 0.5 gives
    /// 500 samples.
    /// </summary>
    static AudioClip Clip(string name, float seconds = 1) => AudioClip.Create(name, (int)(seconds * 1000), 1, 1000, false);

    /// <summary>
    /// Makes a trigger unless told otherwise; size is a circle's radius or both sides of a square
    /// box.
    /// </summary>
    static T Shape<T>(GameObject go, float size, bool trigger = true) where T : Collider2D
    {
        T c = go.AddComponent<T>();
        c.isTrigger = trigger;
        if (c is CircleCollider2D circle) circle.radius = size;
        if (c is BoxCollider2D box) box.size = new Vector2(size, size);
        return c;
    }

    static Rigidbody2D Body(GameObject go, RigidbodyType2D type)
    {
        var rb = go.AddComponent<Rigidbody2D>();
        rb.bodyType = type;
        // With zero gravity, bodies only move when something drives them.
        rb.gravityScale = 0;
        return rb;
    }

    static Button Btn(string name, Transform parent, Action onClick = null)
    {
        var b = Go(name, parent).AddComponent<Button>();
        if (onClick != null) b.onClick.AddListener(() => onClick());
        return b;
    }

    /// <summary>
    /// Fully qualified because this method's own name hides the EventSystem type here.
    /// </summary>
    static void EventSystem() => Go("EventSystem").AddComponent<UnityEngine.EventSystems.EventSystem>();

    static C_障碍物 Litter<T>(string name, Enum_障碍物类型 type) where T : C_障碍物
    {
        return EngineHost.BuildPrefab(name, g =>
        {
            g.AddComponent<SpriteRenderer>().sprite = Sprite.Create(name);
            // The litter gets a radius-0.3 trigger and a 0.5-second removal clip named after it
            // plus 销毁.
            Add<T>(g, "_Enum_障碍物类型", type, "_Collider", Shape<CircleCollider2D>(g, 0.3f), "_AudioS", g.AddComponent<AudioSource>(),
                "_AudioC_障碍物销毁音效", Clip(name + "销毁", 0.5f));
        }).GetComponent<C_障碍物>();
    }
    #endregion

    #region Login
    static void Login()
    {
        var sm = Go("MySceneManager");
        var intro = Go("UICanvas_关卡介绍", sm.transform);
        var cg = intro.AddComponent<CanvasGroup>();
        // The level intro starts fully transparent.
        cg.alpha = 0;
        // Takes its level data from My默认数据's default set.
        Add<MySceneManager>(sm, "_MyLevelData", My默认数据.F_创建MyLevelDataSO(), "_UICanvas_关卡介绍", Add<UICanvas_关卡介绍>(intro, "_CG", cg));
        Add<Panel_Login>(Go("Canvas"));
        EventSystem();
    }
    #endregion

    #region MainMenu
    static void MainMenu()
    {
        var canvas = Go("Canvas").transform;
        var ani = canvas.gameObject.AddComponent<Animator>();
        // 主菜单 loops; the other clips play once.
        ani.AddClip("主菜单", 1, true);
        ani.AddClip("打开关卡选择", 0.5f);
        ani.AddClip("关闭关卡选择", 0.5f);
        // Calls F_Ani_进入教室 at the clip's end, 1.5 s in.
        ani.AddClip("进入教室", 1.5f, false, (1.5f, "F_Ani_进入教室"));
        var main = Go("Main", canvas);
        var level = Go("Level", canvas);
        // Both panels are added bare so Panel_MainMenu can hold them; Init then gives each its
        // _MainMenu back-reference and fills the rest.
        var mainP = main.AddComponent<Panel_MainMenu_Main>();
        var levelP = level.AddComponent<Panel_MainMenu_Level>();
        var menu = Add<Panel_MainMenu>(canvas.gameObject, "_Ani", ani, "_PM_MainMenu", mainP, "_PML_关卡选择", levelP);
        Init(mainP, "_MainMenu", menu, "_CG_Panel", main.AddComponent<CanvasGroup>());
        Init(levelP, "_MainMenu", menu, "_Btns_关卡选择按钮", Enumerable.Range(0, 8).Select(i => Btn("Btn_关卡" + i, level.transform)).ToArray());

        // Starts inactive; the Btn_打开彩蛋 button below shows it.
        var egg = Go("Panel_彩蛋", canvas, active: false);
        Add<Panel_彩蛋>(egg, "_彩蛋碎片", Enumerable.Range(1, 5).Select(i => Go("碎片" + i, egg.transform)).ToArray());

        var book = Go("Panel_图鉴UI", canvas);
        var 图鉴 = Add<Panel_图鉴UI>(book, "_List_图鉴页面", Enumerable.Range(1, 3).Select(i => Go("页面" + i, book.transform)).ToList());

        var like = Go("Panel_三连UI", canvas);
        var likeAni = Go("三连动画", like.transform).AddComponent<Animator>();
        likeAni.AddClip("三连动画", 1);
        var trigger = Go("Btn_点赞", like.transform).AddComponent<EventTrigger>();
        var 三连 = Add<Panel_三连UI>(like, "_Ani", likeAni, "_Btn_点赞", trigger, "_GO_三连成功", Go("GO_三连成功", like.transform, active: false));
        // Wires the like button's PointerDown and PointerUp to Panel_三连UI's handlers, as
        // EventTrigger entries set in the inspector would.
        foreach (var (id, call) in new (EventTriggerType, Action<BaseEventData>)[] { (EventTriggerType.PointerDown, 三连.MyPointerDown), (EventTriggerType.PointerUp, 三连.MyPointerUp) })
        {
            var entry = new EventTrigger.Entry { eventID = id };
            entry.callback.AddListener(d => call(d));
            trigger.triggers.Add(entry);
        }

        Btn("Btn_打开彩蛋", main.transform, () => egg.SetActive(true));
        // Activates the 图鉴 panel before asking it to show its current page.
        Btn("Btn_打开图鉴", main.transform, () => { book.SetActive(true); 图鉴.F_显示当前页面(); });
        Btn("Btn_打开三连", main.transform, () => like.SetActive(true));
        EventSystem();
    }
    #endregion

    #region Game
    static void Game()
    {
        var assets = ScriptableObject.CreateInstance<AssetsSO>();
        // Three sets of each; every 图集 holds two sprites, e.g. 家长1_1 and 家长1_2.
        assets._Bed_Asset = Enumerable.Range(1, 3).Select(i => new C_Bed_被子和家长图集 { _Sprite_被子 = Sprite.Create("被子" + i), _家长图集 = Sprites("家长" + i + "_", 2) }).ToList();
        assets._Baby_Asset = Enumerable.Range(1, 3).Select(i => new C_Baby_头像和捣蛋图集 { _Sprite_头像 = Sprite.Create("头像" + i), _捣蛋图集 = Sprites("捣蛋" + i + "_", 2) }).ToList();
        // The levels and litter prefabs come from Register's static fields.
        assets._Levels = _Levels;
        assets._贪玩集合 = _贪玩;
        assets._馋了集合 = _馋了;
        var gm = Go("GameManager");
        // The four 彩蛋 and 困意值 flags are all switched on.
        Add<GameManager>(gm, "_MyBabyDataSO", My默认数据.F_创建MyBabyDataSO(), "_其他数据", My默认数据.F_创建My其他数据SO(), "_MyAssets", assets,
            "_彩蛋碎片Prefab", _碎片Prefab, "_List_彩蛋碎片图案", Sprites("碎片", 5), "_椅子爆彩蛋", true, "_垃圾桶爆彩蛋", true, "_贪玩爆彩蛋", true,
            "_困意值保持开启", true, "_AudioS", gm.AddComponent<AudioSource>());

        // Starts at (0, -3). The Player tag is what Baby_紫色三角头_视野范围 checks for.
        var player = Go("Player", null, 0, -3);
        player.tag = "Player";
        player.layer = LayerMask.NameToLayer("Player");
        var body = Go("身体", player.transform);
        var walk = Go("Audio_玩家走路专属", player.transform).AddComponent<AudioSource>();
        walk.clip = Clip("走路");
        walk.loop = true;
        var rb = Body(player, RigidbodyType2D.Dynamic);
        Shape<CircleCollider2D>(player, 0.4f, false);
        var fsm = Add<PlayerFSM>(player, "_Animator", body.AddComponent<Animator>(), "_rigidbody2D", rb, "_SR_身体", body.AddComponent<SpriteRenderer>(),
            "_Audio_玩家走路专属", walk, "_狮吼功音波Prefab", _音波Prefab, "_Tsf_手", Go("手", player.transform, 0.5f, 0.2f).transform);
        // Set after Add, because the renderer is passed in explicitly and Fill never touches it.
        fsm._SR_身体.sprite = Sprite.Create("幼师");

        var canvas = Go("Canvas");
        var ani = canvas.AddComponent<Animator>();
        // UnscaledTime keeps the canvas clips playing when Time.timeScale is 0.
        ani.updateMode = AnimatorUpdateMode.UnscaledTime;
        foreach (var clip in new[] { "开始游戏", "暂停游戏", "继续游戏", "游戏结束" }) ani.AddClip(clip, 0.5f);
        // Both leaving clips call F_Ani_退出游戏 at their end, 1 s in.
        ani.AddClip("暂停离开游戏", 1, false, (1f, "F_Ani_退出游戏"));
        ani.AddClip("结束离开游戏", 1, false, (1f, "F_Ani_退出游戏"));
        var main = Go("Main", canvas.transform);
        // Panels are added bare so Panel_InGame can hold them; each gets its _Panel_InGame
        // back-reference afterwards.
        var mainP = main.AddComponent<Panel_InGame_Main>();
        var pauseP = Go("Pause", canvas.transform).AddComponent<Panel_InGame_Pause>();
        var over = Go("GameOver", canvas.transform);
        var overP = over.AddComponent<Panel_InGame_GameOver>();
        var panel = Add<Panel_InGame>(canvas, "_Ani", ani, "_InGame_Main", mainP, "_InGame_Pause", pauseP, "_InGame_GameOver", overP);

        var 疲惫 = Go("进度条_吵闹计数", main.transform);
        var stars = Enumerable.Range(1, 3).Select(i =>
        {
            var s = Go("小星星" + i, 疲惫.transform);
            return Add<Panel_InGame_Main_进度条_吵闹计数_小星星>(s, "_RTsf", s.AddComponent<RectTransform>());
        }).ToArray();
        var reward = Go("奖励界面", main.transform);
        // The joystick sits at (-300, -200) local to Main.
        Init(mainP, "_Panel_InGame", panel,
            "_疲惫值Controller", Add<Panel_InGame_Main_进度条_吵闹计数>(疲惫, "_List_Sprite_表情", Sprites("表情", 4).ToArray(), "_List_小星星", stars),
            "_舒适度Controller", Add<Panel_InGame_Main_进度条_舒适度>(Go("进度条_舒适度", main.transform)),
            "_mFloatingJoystick", Go("FloatingJoystick", main.transform, -300, -200).AddComponent<FloatingJoystick>(),
            "_奖励界面", Add<Panel_InGame_Main_奖励界面>(reward, "_CG", reward.AddComponent<CanvasGroup>()));
        // Each action button is a bare C_操作按钮 under Main.
        C_操作按钮 Action(string name) => Go(name, main.transform).AddComponent<C_操作按钮>();
        Add<PlayerMediator>(Go("PlayerMediator"), "_Player", fsm,
            "_Btn_交互", Action("Btn_交互"), "_Btn_道具", Action("Btn_道具"), "_Btn_出拳", Action("Btn_出拳"), "_Btn_技能", Action("Btn_技能"));
        Init(pauseP, "_Panel_InGame", panel);

        // overP is set field by field and filled last, because its buttons are made in the loop
        // below.
        Set(overP, "_Panel_InGame", panel);
        // Two groups, for with and without a next level, both start inactive. Fields are named
        // _GO_<group> and _Btn_<group>_<button>, e.g. _Btn_有下一关_下一关.
        foreach (var (group, names) in new[] { ("有下一关", new[] { "返回主页", "再来一次", "下一关" }), ("无下一关", new[] { "返回主页", "再来一次" }) })
        {
            var g = Go(group, over.transform, active: false);
            Set(overP, "_GO_" + group, g);
            foreach (var n in names) Set(overP, "_Btn_" + group + "_" + n, Btn(n, g.transform));
        }
        // Runs after every Set, so only fields the loop did not reach get generated objects.
        Fill(overP);
        EventSystem();
    }
    #endregion
}
