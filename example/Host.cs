// The host's part of playing the example: frames, typed keyboard and pointer input, UI clicks and a print
// of what the scene shows.
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;

public static class Host
{
    public static void Wait(float seconds) => Engine.Run(seconds);

    /// <summary>
    /// Pressing and releasing each get one Engine.Step, so the key is down for exactly one step and
    /// up again for the next.
    /// </summary>
    public static void Key(KeyCode key)
    {
        Input.SetKey(key, true);
        Engine.Step();
        Input.SetKey(key, false);
        Engine.Step();
    }

    /// <summary>
    /// The key stays down for the whole Engine.Run span, and the release then gets a single step of
    /// its own.
    /// </summary>
    public static void Hold(KeyCode key, float seconds)
    {
        Input.SetKey(key, true);
        Engine.Run(seconds);
        Input.SetKey(key, false);
        Engine.Step();
    }

    /// <summary>Screen pixels of a world point (x, y, 0) through the main camera.</summary>
    public static Vector3 ToScreen(float x, float y) => Camera.main.WorldToScreenPoint(new Vector3(x, y, 0));

    public static void Point(float x, float y)
    {
        // The world point goes through the main camera, so the same x and y reach different pixels
        // once the camera has moved or zoomed.
        Input.SetMousePosition(ToScreen(x, y));
        Engine.Step();
    }

    /// <summary>
    /// Point takes one step, and the press and the release take one each, so a click spans three
    /// steps.
    /// </summary>
    public static void Click(float x, float y, int button = 0)
    {
        Point(x, y);
        Input.SetMouseButton(button, true);
        Engine.Step();
        Input.SetMouseButton(button, false);
        Engine.Step();
    }

    /// <summary>
    /// The two clicks run back to back with no wait between them, six steps in all.
    /// </summary>
    public static void DoubleClick(float x, float y)
    {
        Click(x, y);
        Click(x, y);
    }

    /// <summary>Presses at the first point, moves over a few frames and releases at the second.</summary>
    public static void Drag(float x1, float y1, float x2, float y2, int button = 0)
    {
        Point(x1, y1);
        Input.SetMouseButton(button, true);
        Engine.Step();
        // The screen endpoints are computed after the first point and the press have stepped, so
        // the path uses the camera as it stands at that moment.
        Vector3 from = ToScreen(x1, y1), to = ToScreen(x2, y2);
        // The pointer moves ten times to i/10 of the way. For example, from pixel x 100 to 200 it
        // visits 110, 120 and so on up to 200, and the last move lands exactly on the target.
        for (int i = 1; i <= 10; i++)
        {
            Input.SetMousePosition(Vector3.Lerp(from, to, i / 10f));
            Engine.Step();
        }
        // Two steps follow the release here, where Click gives it only one.
        Input.SetMouseButton(button, false);
        Engine.Step();
        Engine.Step();
    }

    public static void Scroll(float value)
    {
        Input.SetAxis("Mouse ScrollWheel", value);
        Engine.Step();
    }

    /// <summary>Clicks the UI button on the active object of that name.</summary>
    public static void Press(string name)
    {
        // A missing object and an object without a Button both end as null through the ?. chain.
        // An inactive button is refused too. Each of these cases prints a line and returns instead
        // of throwing.
        var button = Engine.Find(name)?.GetComponent<UnityEngine.UI.Button>();
        if (button == null || !button.gameObject.activeInHierarchy) { Console.WriteLine($"no active button named {name}"); return; }
        // Invoke runs the onClick listeners directly, with no pointer event at the button's screen
        // position.
        button.onClick.Invoke();
        Engine.Step();
    }

    /// <summary>One line an object: name, active, position, and what its components show.</summary>
    public static string Show(string name = null)
    {
        var sb = new StringBuilder();
        // With no name, every root from Engine.Roots is printed with its whole subtree. With a
        // name, only that object and its descendants are printed.
        if (name == null) foreach (var root in Engine.Roots()) Show(root.transform, 0, sb);
        else if (Engine.Find(name) is GameObject go) Show(go.transform, 0, sb);
        else sb.AppendLine($"nothing named {name}");
        return sb.ToString();
    }

    static void Show(Transform t, int depth, StringBuilder sb)
    {
        var go = t.gameObject;
        var p = t.position;
        // Each depth level indents two spaces. [off] reflects only the object's own active flag,
        // and children of an [off] object are still listed. The world position is printed with a
        // dot decimal and at most two places, so 2.50 prints as 2.5.
        sb.Append(' ', depth * 2).Append(go.name).Append(go.activeSelf ? "" : " [off]")
          .Append(string.Format(CultureInfo.InvariantCulture, " ({0:0.##}, {1:0.##}, {2:0.##})", p.x, p.y, p.z));
        // eulerAngles.z lies from 0 up to 360, so an unrotated object can read near either end,
        // and both are skipped. For example, 359.995 gives |z - 360| = 0.005, so no rot is
        // printed.
        if (Mathf.Abs(t.eulerAngles.z) > 0.01f && Mathf.Abs(t.eulerAngles.z - 360) > 0.01f) sb.Append(string.Format(CultureInfo.InvariantCulture, " rot={0:0.#}", t.eulerAngles.z));
        // Describe returns null for components it does not know, and they add nothing, so an
        // object may print only its name and position.
        foreach (var c in go.GetComponents<Component>()) { var s = Describe(c); if (s != null) sb.Append(' ').Append(s); }
        sb.AppendLine();
        foreach (Transform child in t) Show(child, depth + 1, sb);
    }

    /// <summary>
    /// The first matching case wins, so each component gets at most one description. A missing
    /// sprite or mesh prints as "-".
    /// </summary>
    static string Describe(Component c) => c switch
    {
        UnityEngine.UI.Text text => $"text=\"{text.text}\"",
        TMPro.TMP_Text tmp => $"text=\"{tmp.text}\"",
        UnityEngine.UI.Image image => $"image={image.sprite?.name ?? "-"}",
        SpriteRenderer r => $"sprite={r.sprite?.name ?? "-"} color={Hex(r.color)}",
        Anima2D.SpriteMeshInstance m => $"mesh={m.spriteMesh?.name ?? "-"}",
        UnityEngine.Experimental.Rendering.Universal.Light2D light => string.Format(CultureInfo.InvariantCulture, "light={0} intensity={1:0.##}", Hex(light.color), light.intensity),
        Animator a => $"trigger={a.LastTrigger ?? "-"} state={a.CurrentState ?? "-"}",
        UnityEngine.UI.Slider slider => string.Format(CultureInfo.InvariantCulture, "slider={0:0.##}", slider.value),
        UnityEngine.UI.InputField input => $"field=\"{input.text}\"",
        ParticleSystem ps => $"particles={(ps.isPlaying ? "playing" : "stopped")} emitted={ps.EmittedCount}",
        UnityEngine.Rendering.Volume v => Profile(v),
        _ => null,
    };

    /// <summary>
    /// Only the colour adjustments' saturation and the bloom intensity are read. With no profile,
    /// or with neither override present, the result is an empty string.
    /// </summary>
    static string Profile(UnityEngine.Rendering.Volume v)
    {
        var profile = v.profile;
        string text = "";
        if (profile != null && profile.TryGet(out UnityEngine.Rendering.Universal.ColorAdjustments c)) text += string.Format(CultureInfo.InvariantCulture, "saturation={0:0.##} ", c.saturation.value);
        if (profile != null && profile.TryGet(out UnityEngine.Rendering.Universal.Bloom b)) text += string.Format(CultureInfo.InvariantCulture, "bloom={0:0.##}", b.intensity.value);
        // Trim removes the trailing space that the saturation part leaves when there is no bloom.
        return text.Trim();
    }

    /// <summary>Moves the UI slider on the object of that name to a value.</summary>
    public static void Slide(string name, float value)
    {
        var slider = Engine.Find(name)?.GetComponent<UnityEngine.UI.Slider>();
        if (slider == null || !slider.gameObject.activeInHierarchy) { Console.WriteLine($"no active slider named {name}"); return; }
        // The Slider value setter clamps to the slider's range and raises onValueChanged. For
        // example, SpeedSlider (1 to 50) set to 80 ends at 50.
        slider.value = value;
        Engine.Step();
    }

    static string Hex(Color c) => "#" + ColorUtility(c);
    /// <summary>
    /// Each channel is clamped to 0..1, scaled by 255, rounded and written as two upper-case hex
    /// digits in RGBA order. For example, (1, 0.5, 0, 1) gives 255, 128, 0, 255, which is
    /// "#FF8000FF", because Math.Round sends 127.5 to the even 128.
    /// </summary>
    static string ColorUtility(Color c) => string.Concat(new[] { c.r, c.g, c.b, c.a }.Select(v => ((int)Math.Round(Mathf.Clamp01(v) * 255)).ToString("X2")));
}
