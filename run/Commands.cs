// The start's input: one command a line from standard input, in place of the touch screen and the
// events that the inspector wires to buttons (see README.md).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Turns text commands into what a player's taps and the inspector's wired events would do: Run
/// feeds each line to Do, Do picks the verb, Find resolves object paths, and Call, Invoke and
/// Convert reach public methods by reflection with the words converted to their parameter types.
/// </summary>
public static class Commands
{
    /// <summary>Runs the commands until quit or the end of input, which quits too.</summary>
    public static void Run(TextReader input, TextWriter output)
    {
        string line;
        // HasQuit is checked before each read, so a quit command stops the loop without consuming
        // the next line.
        while (!Engine.HasQuit && (line = input.ReadLine()) != null)
        {
            line = line.Trim();
            // Blank and comment lines are skipped without running a frame.
            if (line.Length == 0 || line.StartsWith("#")) continue;
            try
            {
                output.Write(Do(line));
            }
            catch (Exception e)
            {
                // MethodInfo.Invoke wraps what the called method throws in a
                // TargetInvocationException, so the inner message is printed; an error never ends
                // the loop.
                output.WriteLine("error: " + (e.InnerException ?? e).Message);
            }
        }
        // Running out of input quits unless a command already did.
        if (!Engine.HasQuit)
            Application.Quit();
    }

    /// <summary>Carries out one command and gives what it prints.</summary>
    public static string Do(string line)
    {
        var words = Split(line);
        string verb = words[0], arg = words.Count > 1 ? words[1] : null;
        string result = "";
        switch (verb)
        {
            case "wait":
                // Parsed with the invariant culture, so "0.5" reads the same in every locale; wait
                // returns before the extra frame below.
                Engine.Run(float.Parse(arg, CultureInfo.InvariantCulture));
                return "";
            case "tree":
                return Tree(arg);
            case "call":
                result = Call(Find(arg), words[2], words.Skip(3).ToArray());
                break;
            case "click":
                Click(Find(arg));
                break;
            case "type":
                var field = Find(arg).GetComponent<InputField>();
                // Words after the path are joined with single spaces; a quoted word keeps its own
                // spaces.
                field.text = string.Join(" ", words.Skip(2));
                break;
            case "key":
                if (arg != "escape") throw new ArgumentException("only the back key: key escape");
                Input.SetKeyDown(KeyCode.Escape);
                break;
            case "options":
                result = Options(arg, words.Skip(2).ToArray());
                break;
            case "quit":
                Application.Quit();
                return "";
            default:
                throw new ArgumentException("unknown command " + verb);
        }
        // One frame after each acting command lets its effects show before the next command; wait,
        // tree and quit return earlier and skip it.
        Engine.Frame();
        return result;
    }

    /// <summary>
    /// Spaces split words only outside double quotes; quote marks are dropped and only toggle
    /// quoting. Example: call a "b c" gives [call, a, b c]. Repeated spaces make no empty words,
    /// but "" makes one because it sets any.
    /// </summary>
    static List<string> Split(string line)
    {
        var words = new List<string>();
        var word = new StringBuilder();
        bool quoted = false, any = false;
        foreach (char c in line)
        {
            if (c == '"') { quoted = !quoted; any = true; }
            else if (c == ' ' && !quoted) { if (any) words.Add(word.ToString()); word.Clear(); any = false; }
            else { word.Append(c); any = true; }
        }
        if (any) words.Add(word.ToString());
        return words;
    }

    /// <summary>An active object by path: from a root when it starts with '/', else from the first
    /// active object anywhere whose name is the path's first part. A part NAME[i] is the i-th (from 0)
    /// of the active objects so named there, as a player taps one of several alike.</summary>
    public static GameObject Find(string path)
    {
        // Slashes at both ends are trimmed, so "/Canvas/Ok/" gives the parts [Canvas, Ok]; only
        // the leading slash decides where the search starts.
        var parts = path.Trim('/').Split('/');
        // A relative path may start at any object under an active root, the root included, in the
        // order GetComponentsInChildren gives.
        var starts = path.StartsWith("/")
            ? Engine.Roots().Where(r => r.activeInHierarchy)
            : Engine.Roots().Where(r => r.activeInHierarchy).SelectMany(r => r.GetComponentsInChildren<Transform>().Select(t => t.gameObject));
        // Each start named like the first part is tried in turn, so a later one is used when the
        // path fails below an earlier one; below the start only the first matching child is
        // followed.
        foreach (var start in Named(starts, parts[0]))
        {
            var t = start.transform;
            for (int i = 1; t != null && i < parts.Length; i++)
                t = Named(t.Cast<Transform>().Select(c => c.gameObject).Where(c => c.activeInHierarchy), parts[i]).FirstOrDefault()?.transform;
            if (t != null && t.gameObject.activeInHierarchy)
                return t.gameObject;
        }
        // Thrown as an ArgumentException, which Run prints as an error line.
        throw new ArgumentException("no active object at " + path);
    }

    static IEnumerable<GameObject> Named(IEnumerable<GameObject> objects, string part)
    {
        // The last '[' must have a name before it and a number inside. "Item[2]" skips two objects
        // named Item and takes the third, while "a[x]" matches an object named exactly "a[x]".
        int open = part.LastIndexOf('[');
        if (open > 0 && part.EndsWith("]") && int.TryParse(part.Substring(open + 1, part.Length - open - 2), out int index))
            return objects.Where(o => o.name == part.Substring(0, open)).Skip(index).Take(1);
        return objects.Where(o => o.name == part);
    }

    static string Tree(string path)
    {
        var sb = new StringBuilder();
        // With no path, every active root is printed.
        var roots = path == null ? Engine.Roots().Where(r => r.activeInHierarchy).ToList() : new List<GameObject> { Find(path) };
        foreach (var root in roots)
            Print(root.transform, 0, sb);
        return sb.ToString();
    }

    static void Print(Transform t, int depth, StringBuilder sb)
    {
        // An inactive object is left out together with all of its children.
        if (!t.gameObject.activeInHierarchy) return;
        // Each line is indented two spaces per level and lists the non-Transform component types,
        // any text in quotes with newlines as \n, a toggle's state and a non-interactable mark.
        sb.Append(' ', depth * 2).Append(t.name);
        var names = t.GetComponents<Component>().Where(c => !(c is Transform)).Select(c => c.GetType().Name);
        if (names.Any()) sb.Append(" [").Append(string.Join(", ", names)).Append(']');
        var text = t.GetComponent<Text>();
        if (text != null && !string.IsNullOrEmpty(text.text)) sb.Append(" \"").Append(text.text.Replace("\n", "\\n")).Append('"');
        var toggle = t.GetComponent<Toggle>();
        if (toggle != null) sb.Append(toggle.isOn ? " (on)" : " (off)");
        var selectable = t.GetComponent<Selectable>();
        if (selectable != null && !selectable.interactable) sb.Append(" (not interactable)");
        sb.AppendLine();
        foreach (Transform child in t)
            Print(child, depth + 1, sb);
    }

    static string Call(GameObject go, string target, string[] args)
    {
        // The last dot splits the target, so "Ns.Type.Method" gives the type "Ns.Type", which is
        // matched against the full type name. A target without a dot makes Substring throw, which
        // Run prints as an error.
        int dot = target.LastIndexOf('.');
        string typeName = target.Substring(0, dot), methodName = target.Substring(dot + 1);
        var component = go.GetComponents<Component>().FirstOrDefault(c => c.GetType().Name == typeName || c.GetType().FullName == typeName)
            ?? throw new ArgumentException(go.name + " has no " + typeName);
        return Invoke(component, methodName, args);
    }

    // Calls a public method by name (what an inspector-wired event can reach) with the words converted
    // to its parameter types.
    static string Invoke(object target, string name, string[] args)
    {
        // Overloads are chosen only by argument count; among several with the same count, the
        // first that reflection returns is used.
        var method = target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public)
            .Where(m => m.Name == name && m.GetParameters().Length == args.Length).FirstOrDefault()
            ?? throw new ArgumentException(target.GetType().Name + " has no " + name + " taking " + args.Length + " arguments");
        var ps = method.GetParameters();
        var values = new object[args.Length];
        for (int i = 0; i < args.Length; i++)
            values[i] = Convert(args[i], ps[i].ParameterType);
        var result = method.Invoke(target, values);
        // A void method prints nothing; otherwise the result's text and a newline, with "null" for
        // a null result.
        return method.ReturnType == typeof(void) ? "" : (result ?? "null") + "\n";
    }

    static object Convert(string word, Type type)
    {
        // The checks run in order: string, enum (ignoring case), GameObject or component or
        // interface found by path, then ChangeType with the invariant culture, so "1.5" becomes a
        // float and "true" a bool.
        if (type == typeof(string)) return word;
        if (type.IsEnum) return Enum.Parse(type, word, true);
        if (type == typeof(GameObject)) return Find(word);
        if (typeof(Component).IsAssignableFrom(type) || type.IsInterface)
            return Find(word).GetComponent(type) ?? throw new ArgumentException(word + " has no " + type.Name);
        return System.Convert.ChangeType(word, type, CultureInfo.InvariantCulture);
    }

    // A tap: what the object's click handlers (a button's, a toggle's and the game's own) do, once.
    static void Click(GameObject go)
    {
        var selectable = go.GetComponent<Selectable>();
        // A non-interactable selectable ignores the tap, as it would a touch.
        if (selectable != null && !selectable.interactable) return;
        foreach (var handler in go.GetComponents<IPointerClickHandler>())
            handler.OnPointerClick(new PointerEventData());
    }

    // SRDebugger's options panel: sets a property or calls a method of SROptions.Current.
    static string Options(string name, string[] args)
    {
        var options = SROptions.Current;
        // A property name wins over a method name; with an argument the property is set first, and
        // its current value is printed either way.
        var property = typeof(SROptions).GetProperty(name);
        if (property == null) return Invoke(options, name, args);
        if (args.Length > 0) property.SetValue(options, Convert(args[0], property.PropertyType));
        return property.GetValue(options) + "\n";
    }
}
