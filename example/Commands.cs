/*
 * Turns one text command into simulated input or a report on the scene. Execute splits the line
 * into a verb and the rest, then either sets mouse, key, axis or button state and advances the
 * engine so the game reads it, or hands off to Click, Drag or Show. A press is set, stepped,
 * cleared and stepped again, so the game sees the down and the up on separate frames. Parse and
 * lookup failures are caught in Execute and returned as "Bad arguments" instead of ending the run.
 * Show walks the active hierarchy through Describe, which has a depth limit.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using CnControls;
using Spine.Unity;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The host's commands: each one runs simulated frames (1/60 s each), so a run is fast and
/// repeatable.
/// </summary>
public static class Commands
{
    public const string Help =
        "Commands: wait <seconds> | tap | click <path> | slide <path> <value> | hold <key> | release <key> | press <key>\n" +
        "  axis <name> <value> | button <name> | show <path> | prefs | quit\n" +
        "  keys: Space F G P R S D LeftArrow RightArrow Alpha1; axes: Horizontal; buttons: Jump Fire1";

    /// <summary>
    /// Uses the invariant culture, so "0.5" parses the same on any locale. Bad text throws
    /// FormatException, which Execute catches.
    /// </summary>
    static float Number(string s) => float.Parse(s, CultureInfo.InvariantCulture);

    public static string Execute(string line)
    {
        // A count of 2 keeps everything after the first space together. For example, "slide
        // Panel/Slider 0.5" gives ["slide", "Panel/Slider 0.5"]. An empty line gives a zero-length
        // array, so p[0] throws IndexOutOfRangeException, which the catch below reports as bad
        // arguments.
        string[] p = line.Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
        string arg = p.Length > 1 ? p[1].Trim() : "";
        try
        {
            switch (p[0])
            {
                case "wait":
                    Engine.Run(Number(arg));
                    return "";
                case "tap":
                    // Taps the screen centre, for example (640, 360) on a 1280x720 screen. The
                    // button is down for one step and up for the next.
                    Input.mousePosition = new Vector3(Screen.width / 2f, Screen.height / 2f);
                    Input.SetMouseButton(0, true);
                    Engine.Step();
                    Input.SetMouseButton(0, false);
                    Engine.Step();
                    return "";
                case "click":
                    return Click(arg);
                case "slide":
                    return Drag(arg);
                case "hold":
                    // The key is not cleared here, so it stays down through later commands until a
                    // matching release.
                    Input.SetKey(Key(arg), true);
                    Engine.Step();
                    return "";
                case "release":
                    Input.SetKey(Key(arg), false);
                    Engine.Step();
                    return "";
                case "press":
                    Input.SetKey(Key(arg), true);
                    Engine.Step();
                    Input.SetKey(Key(arg), false);
                    Engine.Step();
                    return "";
                case "axis":
                    // For "axis Horizontal -1", a is ["Horizontal", "-1"]. A missing value makes
                    // a[1] throw IndexOutOfRangeException, which is caught.
                    string[] a = arg.Split(' ');
                    CnInputManager.SetAxis(a[0], Number(a[1]));
                    Engine.Step();
                    return "";
                case "button":
                    CnInputManager.SetButton(arg, true);
                    Engine.Step();
                    CnInputManager.SetButton(arg, false);
                    Engine.Step();
                    return "";
                case "show":
                    return Show(arg);
                case "prefs":
                    PlayerPrefs.Save();
                    // Saving first makes the file show the current values. If no file exists yet,
                    // "{}" is returned.
                    return File.Exists(PlayerPrefs.FilePath) ? File.ReadAllText(PlayerPrefs.FilePath) : "{}";
                case "help":
                    return Help;
                default:
                    return "Unknown command: " + p[0] + "\n" + Help;
            }
        }
        catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException)
        {
            // Only format, index and argument errors are turned into this message; any other
            // exception leaves Execute.
            return "Bad arguments: " + line;
        }
    }

    /// <summary>
    /// The match ignores case, so "space" finds Space. An unknown name throws ArgumentException,
    /// which Execute catches.
    /// </summary>
    static KeyCode Key(string name) => (KeyCode)Enum.Parse(typeof(KeyCode), name, true);

    /// <summary>
    /// A tap on an object: the pointer goes down on it, the first click handler on it or above it
    /// gets the click (a button, or a world object's handler), and the pointer comes up.
    /// </summary>
    static string Click(string path)
    {
        GameObject go = Engine.Find(path);
        // Both checks return before any button state is touched, so a failed click leaves the
        // input as it was.
        if (go == null) return "No object at " + path;
        if (!go.activeInHierarchy) return path + " is not active";
        // The button goes down before Pointer.Click, so the handler runs while the press is held.
        // Its result is kept for the reply after the two steps.
        Input.SetMouseButton(0, true);
        bool handled = Pointer.Click(go);
        Engine.Step();
        Input.SetMouseButton(0, false);
        Engine.Step();
        return handled ? "" : "Nothing at " + path + " takes a click";
    }

    /// <summary>
    /// A drag of a slider's handle to a value ("path value"): the slider takes it and tells its
    /// listeners.
    /// </summary>
    static string Drag(string arg)
    {
        // The last space splits the value from the path, so the path may itself hold spaces. For
        // example, "A B/Slider 0.3" gives the path "A B/Slider" and the value "0.3". With no
        // space, LastIndexOf returns -1 and Substring throws ArgumentOutOfRangeException, an
        // ArgumentException, which Execute catches.
        int space = arg.LastIndexOf(' ');
        string path = arg.Substring(0, space);
        GameObject go = Engine.Find(path);
        if (go == null) return "No object at " + path;
        if (!go.activeInHierarchy) return path + " is not active";
        Slider slider = go.GetComponent<Slider>();
        if (slider == null) return "No slider at " + path;
        // The value is set directly on the slider rather than through pointer events. One step
        // follows so that listeners' effects are seen.
        slider.value = Number(arg.Substring(space + 1));
        Engine.Step();
        return "";
    }

    /// <summary>
    /// The active objects under a path, one a line, with their positions and what they show.
    /// </summary>
    public static string Show(string path)
    {
        var sb = new StringBuilder();
        // An empty path lists only the root names, with inactive roots marked, and does not
        // describe them.
        if (path.Length == 0)
        {
            foreach (GameObject root in Engine.Roots)
                sb.AppendLine(root.name + (root.activeSelf ? "" : "  (inactive)"));
            // TrimEnd drops the newline left by the last AppendLine.
            return sb.ToString().TrimEnd();
        }
        GameObject go = Engine.Find(path);
        if (go == null) return "No object at " + path;
        if (!go.activeInHierarchy) return path + " (inactive)";
        Describe(go, path, sb, 0);
        return sb.ToString().TrimEnd();
    }

    static void Describe(GameObject go, string path, StringBuilder sb, int depth)
    {
        // Stops below depth 6, so at most seven levels are printed, counting the starting object.
        if (depth > 6) return;
        Vector3 pos = go.transform.position;
        // The format "0.##" prints at most two decimals. For example, (2.5, -6.1) prints as "
        // (2.5, -6.1)".
        sb.Append(path).Append(string.Format(CultureInfo.InvariantCulture, "  ({0:0.##}, {1:0.##})", pos.x, pos.y));
        Text text = go.GetComponent<Text>();
        if (text != null && text.enabled) sb.Append("  \"").Append(text.text).Append('"');
        Button button = go.GetComponent<Button>();
        if (button != null && !button.interactable) sb.Append("  [disabled]");
        Slider slider = go.GetComponent<Slider>();
        if (slider != null) sb.Append(string.Format(CultureInfo.InvariantCulture, "  value={0:0.##}", slider.value));
        Image image = go.GetComponent<Image>();
        if (image != null && image.sprite != null && image.enabled) sb.Append("  sprite=").Append(image.sprite.name);
        SpriteRenderer sr = go.GetComponent<SpriteRenderer>();
        if (sr != null && sr.sprite != null && sr.enabled) sb.Append("  sprite=").Append(sr.sprite.name);
        Renderer renderer = go.GetComponent<Renderer>();
        if (renderer != null)
        {
            // What is seen: the sprite's colour times its material's.
            float alpha = (sr != null ? sr.color.a : 1f) * (renderer.sharedMaterial != null ? renderer.sharedMaterial.color.a : 1f);
            // For example, a sprite alpha of 0.5 and a material alpha of 0.8 print "alpha=0.4". A
            // fully opaque object prints no alpha.
            if (alpha < 1f) sb.Append(string.Format(CultureInfo.InvariantCulture, "  alpha={0:0.##}", alpha));
        }
        SkeletonAnimation ske = go.GetComponent<SkeletonAnimation>();
        if (ske != null && !string.IsNullOrEmpty(ske.AnimationName)) sb.Append("  anim=").Append(ske.AnimationName);
        SkeletonGraphic graphic = go.GetComponent<SkeletonGraphic>();
        // Prints the configured starting animation, not a playing track.
        if (graphic != null && graphic.enabled) sb.Append("  anim=").Append(graphic.startingAnimation);
        sb.AppendLine();
        // Children with activeSelf false are skipped along with their whole subtree, so they do
        // not appear in the listing at all.
        foreach (Transform child in go.transform)
            if (child.gameObject.activeSelf) Describe(child.gameObject, path + "/" + child.name, sb, depth + 1);
    }
}
