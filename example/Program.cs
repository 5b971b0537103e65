// The start: launches the game and does the rest of Unity's part, reading host commands from
// standard input, one a line (see README): wait, down, drag, up, click, enter, hit, move, show.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// Builds the first scene before any command is read, then reads until standard input ends,
    /// when ReadLine gives null. Each command is echoed before it runs, so its output or error
    /// follows its own echo.
    /// </summary>
    public static void Main()
    {
        Scenes.Start();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            // Blank lines and lines whose first non-space character is # are skipped without an
            // echo; this also keeps Run from getting an empty word list.
            if (line.Trim().Length == 0 || line.TrimStart().StartsWith("#"))
            {
                continue;
            }
            Console.WriteLine("> " + line);
            // A failing command does not stop the run: its message is printed, the exit code
            // becomes 1 and the next line is read, so later commands act on whatever state the
            // failure left.
            try
            {
                Commands.Run(line);
            }
            catch (Exception e)
            {
                Console.WriteLine("error: " + e.Message);
                Environment.ExitCode = 1;
            }
        }
    }
}

public static class Commands
{
    public static void Run(string line)
    {
        // Words are split on spaces with empty entries dropped, so repeated spaces are harmless; a
        // command with too few words throws IndexOutOfRangeException, which Main prints as an
        // error.
        string[] a = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        switch (a[0])
        {
            case "wait":
                Host.Wait(Number(a[1]));
                break;
            case "down":
                // down, drag and up each take screen coordinates x y and pass them to the
                // BasketGame instance as one pointer event.
                BasketGame.Instance.OnPointerDown(Touch(a));
                break;
            case "drag":
                BasketGame.Instance.OnDrag(Touch(a));
                break;
            case "up":
                BasketGame.Instance.OnPointerUp(Touch(a));
                break;
            case "click":
                // click takes an object, a method name and an optional argument as its fourth
                // word.
                Click(Find(a[1]), a[2], a.Length > 3 ? a[3] : null);
                break;
            case "enter":
                Host.Enter(Find(a[1]), Find(a[2]));
                break;
            case "hit":
                Host.Hit(Find(a[1]), Find(a[2]));
                break;
            case "move":
                GameObject body = Find(a[1]);
                // The object's z is kept. Velocity is set only when both vx and vy are given:
                // "move ball 1 2 3" moves the ball and ignores the 3.
                body.transform.position = new Vector3(Number(a[2]), Number(a[3]), body.transform.position.z);
                if (a.Length > 5)
                {
                    body.GetComponent<Rigidbody2D>().velocity = new Vector2(Number(a[4]), Number(a[5]));
                }
                break;
            case "show":
                Console.Write(Show());
                break;
            default:
                throw new ArgumentException("unknown command " + a[0]);
        }
    }

    /// <summary>
    /// The invariant culture makes "1.5" parse the same whatever the machine's locale.
    /// </summary>
    static float Number(string s) => float.Parse(s, CultureInfo.InvariantCulture);

    static PointerEventData Touch(string[] a) => new PointerEventData { position = new Vector2(Number(a[1]), Number(a[2])) };

    /// <summary>
    /// A null from Host.Find becomes an ArgumentException naming the object, which Main prints.
    /// </summary>
    static GameObject Find(string name) => Host.Find(name) ?? throw new ArgumentException("no active object " + name);

    /// <summary>A Button's click: the public method of the object's script, with its one argument if it takes one.</summary>
    static void Click(GameObject go, string method, string arg)
    {
        // Scripts are tried in the order GetComponents gives them, and the first with a public
        // instance method of that name is the only one called.
        foreach (var script in go.GetComponents<MonoBehaviour>())
        {
            MethodInfo m = script.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public);
            if (m == null)
            {
                continue;
            }
            // Only the first parameter's type is read; null means the method takes none and is
            // invoked with no arguments.
            Type type = m.GetParameters().Select(p => p.ParameterType).FirstOrDefault();
            // An Image parameter treats the argument as an object name and passes that object's
            // Image; a string passes as it is; any other type is converted, so "3" becomes int 3
            // for an int parameter.
            object value = type == null ? null
                : type == typeof(Image) ? Find(arg).GetComponent<Image>()
                : type == typeof(string) ? arg
                : Convert.ChangeType(arg, type, CultureInfo.InvariantCulture);
            m.Invoke(script, type == null ? null : new[] { value });
            return;
        }
        throw new ArgumentException(go.name + " has no script with " + method);
    }

    /// <summary>The screen as text: every active object with what it shows.</summary>
    public static string Show()
    {
        var text = new System.Text.StringBuilder();
        // Summary line: paused when timeScale is 0, sound off when the listener volume is 0, and
        // whether BannerView reports a banner showing.
        text.AppendLine("scene " + Host.Scene + (Time.timeScale == 0 ? ", paused" : string.Empty)
            + ", sound " + (AudioListener.volume == 0 ? "off" : "on") + ", banner " + (BannerView.Showing ? "shown" : "hidden"));
        foreach (var root in Host.Roots)
        {
            Show(root, 0, text);
        }
        return text.ToString();
    }

    /// <summary>
    /// Writes one line per active object, indented two spaces a level, then recurses into its
    /// children. An inactive object returns before its children are visited, so its whole subtree
    /// is left out.
    /// </summary>
    static void Show(GameObject go, int depth, System.Text.StringBuilder text)
    {
        if (!go.activeSelf)
        {
            return;
        }
        text.Append(new string(' ', depth * 2)).Append(go.name);
        // Only objects with a body or collider print their position; rotation is printed only when
        // z is not 0.
        if (go.GetComponent<Rigidbody2D>() != null || go.GetComponent<Collider2D>() != null)
        {
            text.Append(" at ").Append(go.transform.position);
        }
        if (go.transform.eulerAngles.z != 0)
        {
            text.Append(" turned ").Append(go.transform.eulerAngles.z);
        }
        var body = go.GetComponent<Rigidbody2D>();
        if (body != null)
        {
            text.Append(" ").Append(body.bodyType).Append(" v ").Append(body.velocity);
        }
        var label = go.GetComponent<Text>();
        if (label != null)
        {
            text.Append(" \"").Append(label.text).Append("\"");
        }
        // An Image's sprite comes first; the SpriteRenderer's is used only when there is no Image
        // or its sprite is null.
        Sprite sprite = go.GetComponent<Image>()?.sprite ?? go.GetComponent<SpriteRenderer>()?.sprite;
        if (sprite != null)
        {
            text.Append(" sprite ").Append(sprite.name);
        }
        // Any Image supplies the colour even when a SpriteRenderer exists. White is left out, so
        // only tinted objects print a colour.
        Color? color = go.GetComponent<Image>()?.color ?? go.GetComponent<SpriteRenderer>()?.color;
        if (color.HasValue && color.Value != Color.white)
        {
            text.Append(" ").Append(color.Value);
        }
        var lr = go.GetComponent<LineRenderer>();
        if (lr != null)
        {
            text.Append(" line of ").Append(lr.positionCount).Append(" points ").Append(lr.startColor).Append(" to ").Append(lr.endColor);
        }
        var cam = go.GetComponent<Camera>();
        if (cam != null)
        {
            text.Append(" background ").Append(cam.backgroundColor);
        }
        text.AppendLine();
        // Iterating a Transform visits its direct children in order.
        foreach (Transform child in go.transform)
        {
            Show(child.gameObject, depth + 1, text);
        }
    }
}
