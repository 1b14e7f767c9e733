/*
 * Drives the game from text commands. Start points saves at a folder, registers scenes, loads
 * StartScene and runs one frame. Do turns each line into one action: it splits the line on
 * whitespace, picks the action by its first word, queues input or calls game code, then runs
 * frames of fixed game time so the effect is in place before the next line. Find reads only active
 * objects of the active scene, and Screen reports what the Canvas/UI panels show. ActionException
 * messages and absent arguments come back as the answer text; any other exception leaves Do.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The engine's part of a host: starts the game at StartScene, runs frames at 60 a second of game
/// time, and carries out the player's actions (taps, drags, holds, keys, typing, the phone's focus, waiting), one a
/// line.
/// </summary>
public static class Host
{
    /// <summary>
    /// Each RunFrame call advances game time by this step, and waits and holds run as a series of
    /// such frames.
    /// </summary>
    public const float Frame = 1f / 60f;

    /// <summary>Starts the game with its saves in dataPath.</summary>
    public static void Start(string dataPath)
    {
        Application.persistentDataPath = dataPath;
        Scenes.Register();
        SceneManager.LoadScene("StartScene");
        PlayerLoop.RunFrame(Frame);
    }

    /// <summary>Carries out one action; what it answers (the screen, an unknown name) is returned.</summary>
    public static string Do(string line)
    {
        // A null separator array splits on any whitespace and drops empty entries, so "tap  Play
        // OnClick" gives three words.
        string[] w = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0) return "";
        try
        {
            switch (w[0])
            {
                case "tap": return Tap(Find(w[1]), w[2], w.Length > 3 ? w[3] : null);
                // A drag is three pointer events, each followed by one frame: begin at from, one
                // Drag straight to to, then end at to. For example, "drag Car 10 20 300 20" moves
                // along x only.
                case "drag":
                    GameObject target = Find(w[1]);
                    var from = new Vector2(Number(w[2]), Number(w[3]));
                    var to = new Vector2(Number(w[4]), Number(w[5]));
                    Pointer(PointerAction.BeginDrag, target, from);
                    Pointer(PointerAction.Drag, target, to);
                    Pointer(PointerAction.EndDrag, target, to);
                    return "";
                case "hold":
                    GameObject held = Find(w[1]);
                    // Hold presses at the object's screen point, taken from its world position
                    // with no camera. It keeps the press for the given seconds of frames and
                    // releases at the same point.
                    Vector2 point = RectTransformUtility.WorldToScreenPoint(null, held.transform.position);
                    Pointer(PointerAction.Down, held, point);
                    PlayerLoop.Run(Number(w[2]), Frame);
                    Pointer(PointerAction.Up, held, point);
                    return "";
                case "key":
                    // Key names match case-insensitively; a name that is not a KeyCode throws an
                    // ArgumentException, which neither catch below handles.
                    Input.QueueKey((KeyCode)Enum.Parse(typeof(KeyCode), w[1], true));
                    PlayerLoop.RunFrame(Frame);
                    return "";
                // Words after the object name are joined with single spaces, so runs of spaces
                // collapse: "type Name Bob   Lee" sets "Bob Lee".
                case "type": return TypeText(Find(w[1]), string.Join(" ", w.Skip(2)));
                case "focus":
                    // Any word other than "on", including "off", takes the focus away.
                    PlayerLoop.SetFocus(w[1] == "on");
                    PlayerLoop.RunFrame(Frame);
                    return "";
                case "wait":
                    PlayerLoop.Run(Number(w[1]), Frame);
                    return "";
                case "screen": return Screen();
                case "quit":
                    Quit();
                    return "";
                default: return "unknown action: " + w[0];
            }
        }
        catch (ActionException e)
        {
            return e.Message;
        }
        catch (IndexOutOfRangeException)
        {
            return "missing argument: " + line;
        }
    }

    /// <summary>Quits the way the game quits.</summary>
    public static void Quit() => PlayerLoop.Quit();

    /// <summary>
    /// Invariant culture keeps the decimal separator a period, so "0.5" reads as one half on every
    /// machine.
    /// </summary>
    private static float Number(string s) => float.Parse(s, CultureInfo.InvariantCulture);

    private static void Pointer(PointerAction action, GameObject target, Vector2 point)
    {
        // One frame right after queuing lets the game consume the event before the next one is
        // queued.
        Input.QueuePointer(action, target, point);
        PlayerLoop.RunFrame(Frame);
    }

    /// <summary>A button press: the public method of that name on a component of the object.</summary>
    private static string Tap(GameObject go, string method, string arg)
    {
        // Components are tried in GetComponents order. The first one with a public instance method
        // of that name taking zero or one parameter is called, and later components are not
        // examined.
        foreach (Component c in go.GetComponents<Component>())
        {
            MethodInfo m = c.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance)
                .FirstOrDefault(x => x.Name == method && x.GetParameters().Length <= 1);
            if (m == null) continue;
            ParameterInfo[] ps = m.GetParameters();
            object[] args = ps.Length == 0 ? null : new[] { Argument(ps[0], arg) };
            try
            {
                m.Invoke(c, args);
            }
            catch (TargetInvocationException e)
            {
                // An exception inside the game's method is logged and the frame still runs, so the
                // action counts as done.
                Debug.LogException(e.InnerException);
            }
            PlayerLoop.RunFrame(Frame);
            return "";
        }
        throw new ActionException("no method " + method + " on " + go.name);
    }

    /// <summary>Typing into a text field: its text, then its end-of-edit event.</summary>
    private static string TypeText(GameObject go, string text)
    {
        InputField field = go.GetComponent<InputField>() ?? throw new ActionException("no input field on " + go.name);
        field.text = text;
        // The text is set before onEndEdit fires, so listeners that read field.text see the new
        // value.
        field.onEndEdit.Invoke(text);
        PlayerLoop.RunFrame(Frame);
        return "";
    }

    private static object Argument(ParameterInfo p, string arg)
    {
        Type t = p.ParameterType;
        // With no argument the parameter's default is used, otherwise the type's zero value or
        // null. On SignInItem.ItemClick(int multi = 1), "tap Item ItemClick" passes 1 and "tap
        // Item ItemClick 2" passes 2.
        if (arg == null) return p.HasDefaultValue ? p.DefaultValue : t.IsValueType ? Activator.CreateInstance(t) : null;
        if (t.IsEnum) return Enum.Parse(t, arg, true);
        return Convert.ChangeType(arg, t, CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// An active object by name, or by path from a root (a/b/c); name#N is the Nth of that name.
    /// </summary>
    public static GameObject Find(string path)
    {
        // A single name is searched across every active object of the active scene, depth first. A
        // path starts among the scene's roots and looks only at direct children at each step, so
        // "Canvas/UI/Panel#2" is the second active Panel child of UI.
        string[] parts = path.Split('/');
        IEnumerable<Transform> candidates = SceneManagerRoots().SelectMany(Descendants);
        if (parts.Length > 1) candidates = SceneManagerRoots();
        Transform found = Pick(candidates, parts[0]);
        foreach (string part in parts.Skip(1))
        {
            // A step with no match ends the walk, and the null becomes the error below.
            if (found == null) break;
            found = Pick(found.Cast<Transform>(), part);
        }
        if (found == null) throw new ActionException("no active object " + path);
        return found.gameObject;
    }

    private static Transform Pick(IEnumerable<Transform> among, string part)
    {
        string[] p = part.Split('#');
        // N counts from 1, so "Item#3" skips two matches. A count of 0 or less skips none and
        // gives the first. A non-number after '#' throws a FormatException, which Do does not
        // catch.
        int n = p.Length > 1 ? int.Parse(p[1]) : 1;
        // Only objects active in the hierarchy are counted, so hidden objects of the same name
        // don't shift the index.
        return among.Where(t => t.name == p[0] && t.gameObject.activeInHierarchy).Skip(n - 1).FirstOrDefault();
    }

    private static IEnumerable<Transform> SceneManagerRoots() =>
        SceneManager.GetActiveScene().GetRootGameObjects().Select(go => go.transform);

    /// <summary>
    /// The order is pre-order: a transform, then each child's subtree in child order. This order
    /// fixes what name#N means in a scene-wide search.
    /// </summary>
    private static IEnumerable<Transform> Descendants(Transform t) =>
        new[] { t }.Concat(t.Cast<Transform>().SelectMany(Descendants));

    /// <summary>The active panels, and under each its texts, images and toggles as shown.</summary>
    public static string Screen()
    {
        var sb = new StringBuilder();
        // Only children of Canvas/UI count as panels; without that object the screen is empty.
        GameObject ui = GameObject.Find("Canvas/UI");
        if (ui == null) return "";
        foreach (Transform panel in ui.transform)
        {
            if (!panel.gameObject.activeInHierarchy) continue;
            sb.AppendLine("[" + panel.name + "]");
            // Skip(1) drops the panel itself, whose name is already the header.
            foreach (Transform t in Descendants(panel).Skip(1))
            {
                if (!t.gameObject.activeInHierarchy) continue;
                string shown = Shown(t);
                // Each line reads like "  Top/Coin: x100", with the path taken relative to the
                // panel.
                if (shown != null) sb.AppendLine("  " + Path(t, panel) + ": " + shown);
            }
        }
        return sb.ToString();
    }

    private static string Shown(Transform t)
    {
        // The first match wins: TMP text, then UI Text (each only when not empty), then an image's
        // sprite name in brackets, then a toggle's state.
        var text = t.GetComponent<TMP_Text>();
        // Only TMP text has its line breaks turned into " / "; UI Text is returned as it is.
        if (text != null && !string.IsNullOrEmpty(text.text)) return text.text.Replace("\n", " / ");
        var plain = t.GetComponent<Text>();
        if (plain != null && !string.IsNullOrEmpty(plain.text)) return plain.text;
        var image = t.GetComponent<Image>();
        if (image != null && image.sprite != null) return "[" + image.sprite.name + "]";
        var toggle = t.GetComponent<Toggle>();
        if (toggle != null) return toggle.isOn ? "(on)" : "(off)";
        return null;
    }

    /// <summary>
    /// Joins names from just below top down to t with '/'. t must lie under top, as everything
    /// Screen passes does.
    /// </summary>
    private static string Path(Transform t, Transform top) => t.parent == top ? t.name : Path(t.parent, top) + "/" + t.name;

    private sealed class ActionException : Exception
    {
        public ActionException(string message) : base(message) { }
    }
}
