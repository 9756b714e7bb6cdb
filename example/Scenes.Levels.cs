/*
 * Builds the eight level prefabs from the Layouts strings. Level lays out beds row by row, Bed
 * gives each bed a collider, corner and edge markers and one slot per letter, and Baby puts the
 * matching child FSM in each slot with the shared fields plus its kind's own. Every level also
 * gets the prop cabinet with four props, a chair, and a trash can with two drop points. Levels 0,
 * 2, 3, 4 and 5 add their tutorial, event or helper. Fields are set through Add's name-value
 * pairs, and Scenes.Fill fills the rest.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

// The 8 level prefabs: beds on a grid with their children, the prop cabinet, a chair, a trash can, and each level's extra.
public static partial class Scenes
{
    // Rows from the bottom (y = 0) split by '/', beds by ' ', one letter a child: A ordinary, X 小新, K 坤坤, Z 紫色三角头.
    static readonly string[] Layouts =
    {
        "A A/A A", "AA A A/A AA A", "A AA A/A X A", "A AA A/A K A",
        "AA A A/A AA A", "AA A A/A AA A", "A AA A/A Z A", "X AA K/A Z A",
    };

    /// <summary>
    /// The index selects a Layouts entry, so only 0 to 7 are valid; the prefab is returned through
    /// its LevelManager.
    /// </summary>
    static LevelManager Level(int i) => EngineHost.BuildPrefab("Level" + i, root =>
    {
        var lv = root.transform;
        root.AddComponent<LevelManager>();
        var rows = Layouts[i].Split('/');
        for (int y = 0; y < rows.Length; y++)
        {
            var beds = rows[y].Split(' ');
            // Beds are 2.5 apart and centred on x = 0, and rows are 2.5 apart too: in a row of
            // three, x = 0, 1, 2 go to -2.5, 0, 2.5, while row y = 0 sits at -1.25 and y = 1 at
            // 1.25.
            for (int x = 0; x < beds.Length; x++) Bed(lv, x, y, (x - (beds.Length - 1) / 2f) * 2.5f, (y - 0.5f) * 2.5f, beds[x]);
        }

        var cabinet = Go("道具柜", lv, -5, 0);
        Shape<BoxCollider2D>(cabinet, 1, false);
        Add<C_道具生成器>(cabinet);
        Prop<C_道具_耳罩>(cabinet.transform, "耳罩", -0.45f);
        Prop<C_道具_奶嘴>(cabinet.transform, "奶嘴", -0.15f);
        Prop<C_道具_安抚小熊>(cabinet.transform, "安抚小熊", 0.15f);
        Prop<C_道具_大拇指贴纸>(cabinet.transform, "大拇指贴纸", 0.45f);
        Add<C_椅子>(Go("椅子", lv, 5, 1.25f));
        var can = Go("垃圾桶", lv, 5, -1.25f);
        // The trash can's two drop points sit 1 to its left and right and 0.8 below it.
        Add<C_垃圾桶>(can, "_Tsf_1", Go("落点1", can.transform, -1, -0.8f).transform, "_Tsf_2", Go("落点2", can.transform, 1, -0.8f).transform);

        if (i == 0) Tutorial(lv);
        if (i == 2) Add<EventDay_装修日>(Go("EventDay_装修日", lv));
        if (i == 3)
        {
            var ev = Go("EventDay_家长咨询日", lv);
            var phone = Go("MyPhone", ev.transform, 4, 3.5f);
            // MyPhone is built first so the event can take it as its myPhone field.
            Add<EventDay_家长咨询日>(ev, "myPhone", Add<MyPhone>(phone, "_Img_MyPhone", phone.AddComponent<Image>()));
        }
        if (i == 4)
        {
            var ev = Go("EventDay_幼儿园开放日", lv);
            var parent = Go("家长", ev.transform, 0, 3.5f);
            // The 家长 object carries the Animator and three children; 3 and 2 are passed as the
            // 影响半径 and 每秒影响多少 values.
            Add<EventDay_幼儿园开放日>(ev, "_家长", parent, "_家长出入", parent.AddComponent<Animator>(), "_影响半径", 3f, "_每秒影响多少", 2f,
                "_家长帧1", Go("家长帧1", parent.transform).AddComponent<SpriteRenderer>(), "_家长帧2", Go("家长帧2", parent.transform).AddComponent<SpriteRenderer>(),
                "_家长音符", Go("家长音符", parent.transform));
        }
        if (i == 5)
        {
            var helper = Go("助教", lv, 3.5f, -3);
            Shape<CircleCollider2D>(helper, 0.4f, false);
            var body = Go("身体", helper.transform);
            // The helper gets its own PlayerData instance and a dynamic body.
            Add<C_助教FSM>(helper, "_m助教Data", new PlayerData(), "_rb2D", Body(helper, RigidbodyType2D.Dynamic),
                "_Animator", body.AddComponent<Animator>(), "_SR_身体", body.AddComponent<SpriteRenderer>());
        }
    }).GetComponent<LevelManager>();

    static void Bed(Transform lv, int x, int y, float px, float py, string kids)
    {
        var b = Go($"床[{x},{y}]", lv, px, py);
        b.layer = LayerMask.NameToLayer("Bed");
        // A solid 1.6 by 1 box. The corner markers at (±1, ±0.7) and the side markers at (±1.1, 0)
        // lie outside its half extents of 0.8 and 0.5.
        Shape<BoxCollider2D>(b, 1, false).size = new Vector2(1.6f, 1);
        var t = b.transform;
        Add<BedBase>(b, "_ID", new Vector2Int(x, y),
            "Pos_左上", Go("Pos_左上", t, -1, 0.7f).transform, "Pos_右上", Go("Pos_右上", t, 1, 0.7f).transform,
            "Pos_右下", Go("Pos_右下", t, 1, -0.7f).transform, "Pos_左下", Go("Pos_左下", t, -1, -0.7f).transform,
            "Pos_左", Go("Pos_左", t, -1.1f, 0).transform, "Pos_右", Go("Pos_右", t, 1.1f, 0).transform);
        for (int i = 0; i < kids.Length; i++)
            Baby(kids[i], Go("位置" + i, t, kids.Length == 1 ? 0 : i == 0 ? -0.4f : 0.4f, 0).transform);
    }

    static void Baby(char kind, Transform slot)
    {
        // Any letter other than A, X or K gets the 紫色三角头 name.
        var g = Go(kind == 'A' ? "小孩" : kind == 'X' ? "小新" : kind == 'K' ? "坤坤" : "紫色三角头", slot);
        var ui = Go("小孩困意值UI", g.transform, 0.5f, -0.4f);
        // The fields every kind shares; each kind adds its own on top.
        object[] common = { "_rb2D", Body(g, RigidbodyType2D.Kinematic), "_collider2D", Shape<CircleCollider2D>(g, 0.4f),
            "_AudioS", g.AddComponent<AudioSource>(), "_小孩困意值UI", ui, "_Tsf_困意值指针", Go("困意值指针", ui.transform).transform };
        if (kind == 'A') Add<BabyFSM_Commod>(g, common);
        if (kind == 'X') Add<BabyFSM_小新>(g, common);
        // Each 坤坤 builds its own 篮球 prefab.
        if (kind == 'K') Add<BabyFSM_坤坤>(g, common.Concat(new object[] { "_篮球Prefab", Basketball() }).ToArray());
        if (kind == 'Z')
        {
            var view = Go("Baby_紫色三角头_视野范围", g.transform);
            Shape<CircleCollider2D>(view, 3);
            // The attack detector starts inactive, so its radius-0.5 trigger sees nothing until it
            // is enabled.
            var hit = Go("Baby_紫色三角头_攻击检测", g.transform, active: false);
            Shape<CircleCollider2D>(hit, 0.5f);
            Add<BabyFSM_紫色三角头>(g, common.Concat(new object[] { "_视野范围", view.AddComponent<Baby_紫色三角头_视野范围>(),
                "_攻击检测", hit.AddComponent<Baby_紫色三角头_攻击检测>(), "_PS_命中特效", Go("命中特效", g.transform).AddComponent<ParticleSystem>() }).ToArray());
        }
    }

    static C_篮球 Basketball() => EngineHost.BuildPrefab("篮球", g =>
    {
        g.AddComponent<SpriteRenderer>().sprite = Sprite.Create("篮球");
        // The ball gets a solid radius-0.2 collider and a dynamic body, so physics moves it.
        Add<C_篮球>(g, "_Collider", Shape<CircleCollider2D>(g, 0.2f, false), "_rigidbody2D", Body(g, RigidbodyType2D.Dynamic),
            "_AudioS", g.AddComponent<AudioSource>(), "_AudioC_障碍物销毁音效", Clip("篮球销毁", 0.5f));
    }).GetComponent<C_篮球>();

    static void Prop<T>(Transform cabinet, string name, float x) where T : C_道具
    {
        var g = Go(name, cabinet, x, 0);
        var sr = Go("模型", g.transform, 0, 0.3f).AddComponent<SpriteRenderer>();
        sr.sprite = Sprite.Create(name);
        // Props get a 0.3 trigger box and a kinematic body; with x running from -0.45 to 0.45 they
        // sit 0.3 apart on the cabinet.
        Shape<BoxCollider2D>(g, 0.3f);
        Body(g, RigidbodyType2D.Kinematic);
        Add<T>(g, "_SR_图片", sr);
    }

    // The lesson: interact, then props (the children wake up), a crying child to soothe, then the roar.
    static void Tutorial(Transform lv)
    {
        var g = Go("Panel_教程UI", lv);
        var ani = g.AddComponent<Animator>();
        // A 6-second clip; each tuple is a time in seconds and the method called at that time.
        ani.AddClip("教程", 6, false, (0.5f, "F_Ani_普通暂停教程"), (1, "F_Ani_显示交互按钮"), (1.5f, "F_Ani_普通暂停教程"),
            (2, "F_Ani_显示道具按钮"), (2.5f, "F_Ani_普通暂停教程"), (3, "F_Ani_右上角小孩哭闹"), (3.2f, "F_Ani_哭闹小孩暂停教程"),
            (4, "F_Ani_显示技能按钮"), (4.5f, "F_Ani_普通暂停教程"), (5, "F_Ani_教程结束"));
        // Starts 教程 as soon as the panel is enabled.
        g.AddComponent<DefaultState>()._State = "教程";
        Add<Panel_教程UI>(g, "_Ani", ani);
    }
}

// The Animator's default state, entered when its object becomes active (the stand-in's Animator has none of its own).
public class DefaultState : MonoBehaviour
{
    public string _State;
    /// <summary>
    /// Runs on every enable, not only the first.
    /// </summary>
    void OnEnable() => GetComponent<Animator>().Play(_State);
}
