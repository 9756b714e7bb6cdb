/*
 * Drives the engine from text commands. Execute splits a line into words and dispatches it to
 * wait, click, slide, move or show. Each action then advances frames through Step, so its reply is
 * the action's own message followed by any exceptions those frames threw. Find locates active
 * objects by name or by the tail of their slash-joined path, and Show prints those objects'
 * subtrees with the component state worth seeing. Start must run first so the scenes are
 * registered and the first scene is loaded and stepped once.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// The player's side of the engine: one command a line, frames at 50 a second of game time.
public static class Host
{
    /// <summary>
    /// Seconds of game time per frame: 0.02 gives 50 frames a second, so "wait 1" steps 50 frames.
    /// </summary>
    public const float Dt = 0.02f;
    /// <summary>
    /// Parsing and printing use the invariant culture so "0.5" reads and writes the same on any
    /// machine locale.
    /// </summary>
    static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

    // A fresh engine with the game's scenes, on the given scene.
    public static void Start(string scene = "Login")
    {
        Scenes.Register();
        EngineHost.Reset();
        SceneManager.LoadScene(scene);
        // One frame so the loaded scene's objects exist and have run their first update before the
        // first command arrives.
        Step(1);
    }

    public static string Execute(string line)
    {
        string[] a = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // Blank lines and lines starting with # run no frames and print nothing.
        if (a.Length == 0 || a[0].StartsWith("#")) return "";
        try
        {
            switch (a[0])
            {
                // Seconds are rounded to whole frames. A missing or unparsable argument throws and
                // comes back through the catch below as an "error:" line with the full exception.
                case "wait": return Step((int)Math.Round(float.Parse(a[1], Inv) / Dt));
                // The words after "click" are rejoined with single spaces, so names may contain
                // spaces; "click" alone gives an empty name and taps the screen.
                case "click": return Click(string.Join(" ", a.Skip(1)));
                case "slide": return Slide(a[1], float.Parse(a[2], Inv));
                case "move": return Move(float.Parse(a[1], Inv), float.Parse(a[2], Inv));
                case "show": return Show(a.Length > 1 ? string.Join(" ", a.Skip(1)) : null);
                // Gives no output here; Program's reading loop stops on a bare "quit" line before
                // calling Execute.
                case "quit": return "";
                default: return "unknown command: " + a[0];
            }
        }
        catch (Exception e) { return "error: " + e; }
    }

    // Steps frames; an exception escaping a frame is printed once per message and the frames go on.
    public static string Step(int frames)
    {
        // Counts each exception type and message, so a handler that throws every frame prints its
        // full trace once; three identical throws give the trace and then "(2 more: ...)".
        var seen = new Dictionary<string, int>();
        var sb = new StringBuilder();
        // Stops early once the engine has asked to quit.
        for (int i = 0; i < frames && !EngineHost.QuitRequested; i++)
        {
            try { EngineHost.Step(Dt); }
            catch (Exception e)
            {
                string key = e.GetType().Name + ": " + e.Message;
                if (!seen.ContainsKey(key)) { seen[key] = 0; sb.AppendLine("exception: " + e); }
                seen[key]++;
            }
        }
        foreach (var kv in seen.Where(kv => kv.Value > 1)) sb.AppendLine($"({kv.Value - 1} more: {kv.Key})");
        // Empty when no frame threw.
        return sb.ToString().TrimEnd();
    }

    static IEnumerable<GameObject> Active() =>
        UnityEngine.Object.FindObjectsOfType<Transform>().Select(t => t.gameObject).Where(g => g.activeInHierarchy);

    /// <summary>
    /// Names from the root down joined by "/", e.g. Canvas/Main/Btn_交互.
    /// </summary>
    static string Path(Transform t) => t.parent == null ? t.name : Path(t.parent) + "/" + t.name;

    // Active objects named so, or whose path ends with "A/B".
    public static List<GameObject> Find(string name) =>
        Active().Where(g => g.name == name || Path(g.transform).EndsWith("/" + name)).ToList();

    /// <summary>
    /// Only objects carrying a pointer handler count as clickable, so a matching name on a plain
    /// container is passed over for a later match.
    /// </summary>
    static bool Handles(GameObject g) =>
        g.GetComponents<Component>().Any(c => c is IPointerDownHandler || c is IPointerUpHandler || c is IPointerClickHandler);

    // A press and release on the object named so, or on an empty spot of the screen when no name is given.
    public static string Click(string name)
    {
        if (name == "")
        {
            EngineHost.PressMouse();
            return ("tapped the screen\n" + Step(1)).TrimEnd();
        }
        var go = Find(name).FirstOrDefault(Handles);
        if (go == null) return "nothing clickable named " + name;
        var sel = go.GetComponent<Selectable>();
        EngineHost.PressMouse();
        Vector2 at = go.transform.position;
        // The non-short-circuit | sends down, up and click even when an earlier one was handled,
        // and hit is false only if none found a handler. The pointer is placed at the object's
        // world position.
        bool hit = EventSystem.PointerDown(go, at) | EventSystem.PointerUp(go, at)
            | EventSystem.Execute<IPointerClickHandler>(go, h => h.OnPointerClick(new PointerEventData(EventSystem.current) { position = at }));
        string r = Step(1);
        // A non-interactable Selectable is reported as such even when its handlers ran.
        string said = !hit ? "click on " + name + " blocked" : sel != null && !sel.IsInteractable() ? name + " is not interactable" : "clicked " + name;
        return r == "" ? said : said + "\n" + r;
    }

    public static string Slide(string name, float v)
    {
        // Takes the first Slider among all matches and sets its value directly, sending no pointer
        // events.
        var s = Find(name).Select(g => g.GetComponent<Slider>()).FirstOrDefault(c => c != null);
        if (s == null) return "no slider named " + name;
        s.value = v;
        return Step(1);
    }

    // Holds the joystick pressed at its centre and dragged to (x, y) times its range; 0 0 lets go.
    public static string Move(float x, float y)
    {
        var j = UnityEngine.Object.FindObjectOfType<FloatingJoystick>();
        if (j == null) return "no joystick";
        Vector2 c = j.transform.position;
        // Both zero releases the stick. Any other input presses first if the stick shows no
        // direction, then drags; "1 0" drags handleRange units right of the centre.
        if (x == 0 && y == 0) EventSystem.PointerUp(j.gameObject, c);
        else
        {
            if (j.Direction == Vector2.zero) EventSystem.PointerDown(j.gameObject, c);
            EventSystem.Drag(j.gameObject, c + new Vector2(x, y) * j.handleRange);
        }
        return Step(1);
    }

    public static string Show(string name = null)
    {
        // Without a name, every active root is printed; with a name, each match is printed with
        // its subtree, so a match nested inside another match appears twice.
        var roots = name == null
            ? Active().Where(g => g.transform.parent == null).ToList()
            : Find(name);
        if (roots.Count == 0) return "nothing named " + name;
        var sb = new StringBuilder();
        foreach (var r in roots) Print(sb, r.transform, 0);
        return sb.ToString().TrimEnd();
    }

    /// <summary>
    /// At most two decimals: 1.256 prints as 1.26 and 3 as 3.
    /// </summary>
    static string F(float f) => f.ToString("0.##", Inv);

    static void Print(StringBuilder sb, Transform t, int depth)
    {
        // An inactive object and its whole subtree are left out.
        if (!t.gameObject.activeSelf) return;
        Vector3 p = t.position, l = t.localPosition;
        sb.Append(' ', depth * 2).Append(t.name);
        // World position is shown only when it is off the origin; local position only when a
        // parent shifts it away from the world one.
        if (p.x != 0 || p.y != 0) sb.Append($" ({F(p.x)}, {F(p.y)})");
        if (t.parent != null && (l.x != p.x || l.y != p.y)) sb.Append($" local ({F(l.x)}, {F(l.y)})");
        if (t.localEulerAngles.z != 0) sb.Append(" rot ").Append(F(t.localEulerAngles.z));
        var tx = t.GetComponent<TextMeshProUGUI>();
        if (tx != null) sb.Append($" text \"{tx.text}\"");
        var img = t.GetComponent<Image>();
        if (img != null && img.sprite != null) sb.Append(" sprite ").Append(img.sprite.name);
        if (img != null && img.fillAmount < 1) sb.Append(" fill ").Append(F(img.fillAmount));
        var sr = t.GetComponent<SpriteRenderer>();
        if (sr != null && sr.sprite != null) sb.Append(" sprite ").Append(sr.sprite.name);
        if (sr != null && sr.color.a < 1) sb.Append(" alpha ").Append(F(sr.color.a));
        var cg = t.GetComponent<CanvasGroup>();
        if (cg != null) sb.Append(" group alpha ").Append(F(cg.alpha));
        var an = t.GetComponent<Animator>();
        if (an != null && an.CurrentState != null) sb.Append(" anim ").Append(an.CurrentState);
        if (an != null && an.CurrentTime > 0) sb.Append(" ").Append(F(an.CurrentTime)).Append("s");
        var sel = t.GetComponent<Selectable>();
        if (sel != null && !sel.interactable) sb.Append(" (not interactable)");
        var tg = t.GetComponent<Toggle>();
        if (tg != null) sb.Append(tg.isOn ? " on" : " off");
        var sl = t.GetComponent<Slider>();
        if (sl != null) sb.Append(" value ").Append(F(sl.value));
        var au = t.GetComponent<AudioSource>();
        if (au != null && au.isPlaying) sb.Append(" sound ").Append(au.CurrentClip.name).Append(" vol ").Append(F(au.volume));
        sb.AppendLine();
        // Children are indented two spaces deeper than their parent.
        for (int i = 0; i < t.childCount; i++) Print(sb, t.GetChild(i), depth + 1);
    }
}
