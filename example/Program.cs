/*
 * The program's start and the host's command loop: builds the persistent object, loads the main
 * menu, then runs typed commands from standard input, one a line (see README "Run").
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Runs the console host. The first argument, if given, becomes an absolute data directory, and
/// scene registration and the MainMenu load run once. After that, each standard-input line is
/// echoed and handed to Commands.Run until quit, end of input or Host.quit. Commands splits a line
/// into words and dispatches on the first one. It finds objects by path, components by short type
/// name and methods by name through reflection. Safe wraps every step, so a failing command prints
/// one error line and the loop goes on.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        string dataDir = args.Length > 0 ? Path.GetFullPath(args[0]) : null;
        Commands.Safe(() =>
        {
            Scenes.Register(dataDir);
            Host.Load("MainMenu");
            Host.Frame();
        });
        string line;
        // Host.quit is checked before each read, so a command that sets it ends the loop after
        // that command.
        while (!Host.quit && (line = Console.ReadLine()) != null)
        {
            Console.WriteLine("> " + line);
            if (line.Trim() == "quit")
                break;
            Commands.Run(line);
        }
    }
}

public static class Commands
{
    const BindingFlags All = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;
    static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

    public static void Run(string line)
    {
        Safe(() => Do(line.Trim()));
    }

    public static void Safe(Action action)
    {
        try
        {
            action();
        }
        catch (Exception e)
        {
            // Reflection's Invoke wraps exceptions thrown inside the called method; unwrapping
            // shows the real type and message.
            while (e is TargetInvocationException && e.InnerException != null)
                e = e.InnerException;
            Console.WriteLine("error: " + e.GetType().Name + ": " + e.Message);
        }
    }

    static void Do(string line)
    {
        if (line == string.Empty || line.StartsWith("#"))
            return;
        // Words split on spaces; "a b" is one word, "" an empty one.
        string[] w = Regex.Matches(line, "\"[^\"]*\"|\\S+").Select(m => m.Value.Trim('"')).ToArray();
        // rest is the original text after the second word, with its inner spacing kept: for type
        // Form/Input  hello  world it is "hello  world". It is empty with fewer than three words.
        string rest = w.Length > 2 ? line.Substring(line.IndexOf(w[1], w[0].Length) + w[1].Length).Trim() : string.Empty;
        // The when guards send a known command with the wrong word count to default, so scene with
        // three words prints unknown command.
        switch (w[0])
        {
            case "scene" when w.Length == 2:
                if (!Host.scenes.ContainsKey(w[1]))
                    throw new Exception("no scene " + w[1]);
                UnityEngine.SceneManagement.SceneManager.LoadScene(w[1]);
                Host.Frame();
                Host.Frame();
                break;
            // The second word, Type.Method, splits at its last dot into the component's short type
            // name and the method name; the words after it are the arguments.
            case "call" when w.Length >= 3 && w[2].Contains('.'):
                Component c = Comp(w[1], w[2].Substring(0, w[2].LastIndexOf('.')));
                MethodResult(c, w[2].Substring(w[2].LastIndexOf('.') + 1), w.Skip(3).ToArray());
                break;
            case "key" when w.Length == 2:
                Host.PressKey(Enum.Parse<KeyCode>(w[1], true));
                break;
            case "type" when w.Length >= 3:
                // Each character is inserted at the caret, clamped into the current text, then the
                // caret moves one right and a frame runs. For example, text "ab" with caret 5
                // becomes "abc" with caret 3.
                InputField field = (InputField)Comp(w[1], "InputField");
                foreach (char ch in rest)
                {
                    string text = field.text ?? string.Empty;
                    int caret = Math.Clamp(field.caretPosition, 0, text.Length);
                    field.caretPosition = caret + 1;
                    field.text = text.Insert(caret, ch.ToString());
                    Host.Frame();
                }
                break;
            case "hover":
                // With no path the hover target is cleared.
                Host.hovered = w.Length > 1 ? Find(w[1]) : null;
                break;
            case "wait" when w.Length == 2:
                Host.Run(float.Parse(w[1], Inv));
                break;
            case "show":
                // With a path only that subtree is printed, and a bad path throws. Without one
                // every root is printed, followed by the GUI labels when there are any.
                foreach (GameObject go in w.Length > 1 ? new[] { Find(w[1]) } : Host.Roots())
                    Show(go.transform, string.Empty);
                if (w.Length == 1 && GUI.labels.Count > 0)
                    Console.WriteLine("GUI labels: " + string.Join(" | ", GUI.labels));
                break;
            case "inspect" when w.Length == 3:
                Inspect(Comp(w[1], w[2]));
                break;
            case "quit":
                break;
            default:
                Console.WriteLine("unknown command: " + line);
                break;
        }
    }

    static GameObject Find(string path)
    {
        return Found(path).FirstOrDefault() ?? throw new Exception("no object " + path);
    }

    // GameObject.Find, then the path from a root or below any object, inactive ones too.
    static IEnumerable<GameObject> Found(string path)
    {
        GameObject go = GameObject.Find(path);
        if (go != null)
            yield return go;
        foreach (GameObject root in Host.Roots())
        {
            Transform t = root.name == path ? root.transform : path.StartsWith(root.name + "/") ? root.transform.Find(path.Substring(root.name.Length + 1)) : null;
            if (t != null)
                yield return t.gameObject;
            // Each descendant, the root included, tries the path relative to itself, so
            // Window/Resume matches under any object that has a Window child.
            foreach (Transform d in root.transform.GetComponentsInChildren<Transform>(true))
                if ((t = d.Find(path)) != null)
                    yield return t.gameObject;
        }
    }

    static IEnumerable<Component> Comps(GameObject go)
    {
        return go.GetComponents<Component>();
    }

    // The named component on the first object at that path that has one.
    static Component Comp(string path, string type)
    {
        // Types match by short name, exactly and case-sensitively, across the found objects in
        // order.
        return Found(path).SelectMany(Comps).FirstOrDefault(c => c.GetType().Name == type) ?? throw new Exception("no " + type + " at " + path);
    }

    static void MethodResult(Component c, string name, string[] args)
    {
        // Tries each method with that name, public or not, static or instance, and calls the first
        // that fits. Reflection gives no fixed order, so when several overloads fit, which one
        // runs is not set.
        foreach (MethodInfo m in c.GetType().GetMethods(All).Where(m => m.Name == name))
        {
            ParameterInfo[] ps = m.GetParameters();
            string[] a = args;
            // With more words than parameters and a string last parameter, the extra words join
            // into it: for (int n, string s) and the words 2 hello there, a becomes 2 and "hello
            // there".
            if (ps.Length > 0 && ps.Length < a.Length && ps[^1].ParameterType == typeof(string))
                a = a.Take(ps.Length - 1).Append(string.Join(" ", a.Skip(ps.Length - 1))).ToArray();
            // Too many words, or fewer than the required parameters, moves on to the next
            // overload; omitted optional parameters take their defaults below.
            if (a.Length > ps.Length || a.Length < ps.Count(p => !p.IsOptional))
                continue;
            object[] values = new object[ps.Length];
            try
            {
                for (int i = 0; i < ps.Length; i++)
                    values[i] = i < a.Length ? Convert(a[i], ps[i].ParameterType) : ps[i].DefaultValue;
            }
            catch (FormatException)
            {
                // Only a FormatException moves on to the next overload; other conversion errors,
                // such as a missing object, end the command through Safe.
                continue;
            }
            // Static methods are called without a target.
            object result = m.Invoke(m.IsStatic ? null : c, values);
            if (m.ReturnType != typeof(void))
                Console.WriteLine("= " + Fmt(result));
            return;
        }
        throw new Exception("no method " + c.GetType().Name + "." + name + " for " + args.Length + " argument(s) like those");
    }

    static object Convert(string s, Type t)
    {
        if (t == typeof(string))
            return s;
        // 1 and 0 are accepted besides true and false; anything bool.Parse rejects throws
        // FormatException.
        if (t == typeof(bool))
            return s == "1" || (s != "0" && bool.Parse(s));
        if (t.IsEnum)
            return Enum.TryParse(t, s, true, out object e) ? e : throw new FormatException(s);
        // Components are comma-separated, and missing ones are zero: "1,2" gives (1, 2, 0), and a
        // Vector2 keeps x and y.
        if (t == typeof(Vector2) || t == typeof(Vector3))
        {
            float[] f = s.Split(',').Select(x => float.Parse(x, Inv)).ToArray();
            Vector3 v = new Vector3(f[0], f.Length > 1 ? f[1] : 0, f.Length > 2 ? f[2] : 0);
            return t == typeof(Vector2) ? (object)(Vector2)v : v;
        }
        // Items split on commas with empty ones dropped, and each is converted to the element
        // type: "1,,3" for int[] gives {1, 3}.
        if (t.IsArray)
        {
            string[] items = s.Split(',', StringSplitOptions.RemoveEmptyEntries);
            Array array = Array.CreateInstance(t.GetElementType(), items.Length);
            for (int i = 0; i < items.Length; i++)
                array.SetValue(Convert(items[i], t.GetElementType()), i);
            return array;
        }
        if (t == typeof(Sprite))
            return Build.Sprite(s);
        if (t == typeof(GameObject))
            return Find(s);
        // The first component of that type at the path, or null when none exists; unlike the
        // GameObject case this does not throw.
        if (typeof(Component).IsAssignableFrom(t))
            return Found(s).SelectMany(Comps).FirstOrDefault(t.IsInstanceOfType);
        return System.Convert.ChangeType(s, t, Inv);
    }

    static void Show(Transform t, string indent)
    {
        GameObject go = t.gameObject;
        List<string> parts = new List<string>();
        foreach (Component c in Comps(go))
        {
            string s = State(c);
            if (s != null)
                parts.Add(s);
        }
        // One line per object, indented two spaces per depth. It shows (inactive) when the object
        // itself is switched off, and its component summaries follow a colon.
        Console.WriteLine(indent + go.name + (go.activeSelf ? "" : " (inactive)") + (parts.Count > 0 ? ": " + string.Join(", ", parts) : ""));
        for (int i = 0; i < t.childCount; i++)
            Show(t.GetChild(i), indent + "  ");
    }

    static string State(Component c)
    {
        // SpriteRenderer is not a Behaviour, so its own case checks enabled.
        string off = c is Behaviour b && !b.enabled ? " (disabled)" : "";
        switch (c)
        {
            case Transform _:
                return null;
            case Text x:
                return "Text " + Quote(x.text) + off;
            case Image x:
                return "Image " + Name(x.sprite) + off;
            case Button x:
                return "Button" + (x.interactable ? "" : " (not interactable)") + off;
            case InputField x:
                return "InputField " + Quote(x.text) + " caret " + x.caretPosition + off;
            case Animation x:
                return "Animation " + (x.isPlaying ? "playing " + Name(x.playing) : "stopped") + off;
            case AudioSource x:
                return "AudioSource " + Name(x.clip) + (x.isPlaying ? " playing" : "") + (x.mute ? " muted" : "") + " vol " + Fmt(x.volume) + off;
            case SpriteRenderer x:
                return "SpriteRenderer " + Name(x.sprite) + (x.enabled ? "" : " (disabled)");
            default:
                return c.GetType().Name + off;
        }
    }

    static void Inspect(Component c)
    {
        Type t = c.GetType();
        Console.WriteLine(t.Name + " on " + c.gameObject.name);
        foreach (MemberInfo m in t.GetMembers(BindingFlags.Public | BindingFlags.Instance))
        {
            // Leaves out the members every component shares through Component, UnityEngine.Object
            // and object.
            if (m.DeclaringType == typeof(Component) || m.DeclaringType == typeof(UnityEngine.Object) || m.DeclaringType == typeof(object))
                continue;
            object value;
            try
            {
                if (m is FieldInfo f)
                    value = f.GetValue(c);
                else if (m is PropertyInfo p && p.CanRead && p.GetIndexParameters().Length == 0)
                    value = p.GetValue(c);
                else
                    continue;
            }
            catch (Exception e)
            {
                // A getter that throws shows as its exception type in parentheses, unwrapped from
                // reflection's wrapper, and the listing goes on.
                value = "(" + (e.InnerException ?? e).GetType().Name + ")";
            }
            Console.WriteLine("  " + m.Name + " = " + Fmt(value));
        }
    }

    static string Fmt(object v)
    {
        // Order matters: string is enumerable, and Transform is a UnityEngine.Object that is also
        // enumerable, so both are matched before the IEnumerable case.
        switch (v)
        {
            case null:
                return "null";
            case string s:
                return Quote(s);
            case float f:
                // At most three decimals: 0.05 prints as 0.05 and 1.23456 as 1.235.
                return f.ToString("0.###", Inv);
            case UnityEngine.Object o:
                // A destroyed Unity object tests false while the reference is still non-null.
                return o ? o.name + " (" + o.GetType().Name + ")" : "null (destroyed)";
            case IEnumerable e:
                // Only one level is formatted; nested collections other than strings fall back to
                // ToString.
                return "[" + string.Join(", ", e.Cast<object>().Select(x => x is IEnumerable && !(x is string) ? x.ToString() : Fmt(x))) + "]";
            default:
                return System.Convert.ToString(v, Inv);
        }
    }

    static string Name(UnityEngine.Object o)
    {
        return o ? o.name : "none";
    }

    static string Quote(string s)
    {
        // Newlines are escaped so each value stays on one output line.
        return s == null ? "null" : "\"" + s.Replace("\n", "\\n") + "\"";
    }
}
