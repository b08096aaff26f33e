// A user's input, one command a line, as Unity's input system and the scenes' button wiring would
// turn clicks and keys into calls:
//   call Class.Method [arg]   a button's listener, on the scene's active object of that class
//   type Object text | toggle Object on|off | click Object | rightclick Object | hover Object | leave Object
//   wait seconds | show [Object]
// An object is named as in the scene; Name#2 is the second of that name.
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Commands
{
    /// <summary>Runs one command; returns the seconds that the frames should run before the next.</summary>
    public static float Execute(string line)
    {
        // Splitting into at most three parts keeps everything after the object name as one
        // argument, so "type Username two words" sets the text to "two words".
        var parts = line.Trim().Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
        // Blank lines and lines starting with # are skipped and let no time pass.
        if (parts.Length == 0 || parts[0].StartsWith("#")) return 0;
        string target = parts.Length > 1 ? parts[1] : null, rest = parts.Length > 2 ? parts[2] : null;
        switch (parts[0])
        {
            case "call": Call(target, rest); break;
            case "type": Find(target).GetComponent<TMP_InputField>().text = rest ?? ""; break;
            // Any word but "on", or no word at all, turns the toggle off.
            case "toggle": Find(target).GetComponent<Toggle>().isOn = rest == "on"; break;
            case "click": Find(target).GetComponent<Button>().onClick.Invoke(); break;
            // The event carries only the right button; no position or pointer is set on it.
            case "rightclick": Find(target).GetComponent<IPointerClickHandler>().OnPointerClick(new PointerEventData { button = PointerEventData.InputButton.Right }); break;
            case "hover": Find(target).GetComponent<IPointerEnterHandler>().OnPointerEnter(new PointerEventData()); break;
            case "leave": Find(target).GetComponent<IPointerExitHandler>().OnPointerExit(new PointerEventData()); break;
            // Only wait returns a delay. The number is read with a point as decimal sign whatever
            // the machine's culture, and a missing number throws.
            case "wait": return float.Parse(target, CultureInfo.InvariantCulture);
            case "show": Console.Write(Show(target)); break;
            // An unknown verb throws; the Player catches this and prints the message after "! ".
            default: throw new ArgumentException("Unknown command " + parts[0]);
        }
        return 0;
    }

    static void Call(string target, string arg)
    {
        var names = target.Split('.');
        // Takes the first component, in scene order, whose runtime class name equals the part
        // before the dot.
        var script = Scene().SelectMany(o => o.GetComponents<Component>()).FirstOrDefault(c => c.GetType().Name == names[0])
            ?? throw new ArgumentException("No active " + names[0] + " in the scene");
        // Methods are matched by name and parameter count only. With an argument, any public
        // one-parameter method of that name can be chosen, whatever its parameter type.
        var method = script.GetType().GetMethods().FirstOrDefault(m => m.Name == names[1] && m.GetParameters().Length == (arg == null ? 0 : 1))
            ?? throw new ArgumentException(names[0] + " has no " + names[1] + (arg == null ? "()" : "(arg)"));
        var args = arg == null ? new object[0] : new[] { Convert(arg, method.GetParameters()[0].ParameterType) };
        // A method that returns an IEnumerator only builds the iterator, so it is started as a
        // coroutine on the script to make its body run.
        if (method.Invoke(script, args) is IEnumerator routine) ((MonoBehaviour)script).StartCoroutine(routine);
    }

    static object Convert(string arg, Type type)
    {
        // A GameObject argument is looked up by its scene name and a GameSettings by the game's
        // name in Scenes.Games. A date is accepted only as yyyy-MM-dd. Anything else goes through
        // ChangeType with the invariant culture, so "2.5" reads the same everywhere.
        if (type == typeof(GameObject)) return Find(arg);
        if (type == typeof(GameSettings)) return Scenes.Games[arg];
        if (type == typeof(DateTime)) return DateTime.ParseExact(arg, "yyyy-MM-dd", CultureInfo.InvariantCulture);
        return System.Convert.ChangeType(arg, type, CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Only objects active in the hierarchy count, so nothing under an inactive parent can be
    /// named, found or called.
    /// </summary>
    static System.Collections.Generic.IEnumerable<GameObject> Scene() => Engine.SceneObjects.Where(o => o.activeInHierarchy);

    public static GameObject Find(string name)
    {
        var at = name.Split('#');
        // Name#2 gives index 1 and skips the first match. Name#0 gives -1, which Skip treats as 0,
        // so it picks the first match. A non-number after # throws.
        int index = at.Length > 1 ? int.Parse(at[1]) - 1 : 0;
        return Scene().Where(o => o.name == at[0]).Skip(index).FirstOrDefault()
            ?? throw new ArgumentException("No active object " + name);
    }

    static string Show(string name)
    {
        var text = new StringBuilder();
        // With no name, every active root is printed; with a name, only that object's subtree.
        var roots = name == null ? Scene().Where(o => o.transform.parent == null) : new[] { Find(name) };
        foreach (var root in roots) Describe(root, 0, text);
        return text.ToString();
    }

    static void Describe(GameObject go, int depth, StringBuilder text)
    {
        // An inactive object is left out together with all its children.
        if (!go.activeSelf) return;
        text.Append(' ', depth * 2).Append(go.name);
        foreach (var c in go.GetComponents<Component>())
            switch (c)
            {
                // Line breaks in a label are written as \n, so each object stays on one line.
                case TextMeshProUGUI t when t.text != "": text.Append(" \"").Append(t.text.Replace("\n", "\\n")).Append('"'); break;
                case TMP_InputField f: text.Append(" [").Append(f.text).Append(']'); break;
                case Image i when i.sprite != null: text.Append(" <").Append(i.sprite.name).Append('>'); break;
                case Toggle t: text.Append(t.isOn ? " (on)" : " (off)"); break;
                case Slider s: text.Append(" slider ").Append(s.value.ToString("0.##", CultureInfo.InvariantCulture)); break;
                case Animator a when a.state != null: text.Append(" anim ").Append(a.state); break;
                // The scale is shown only when its x differs from 1.
                case Transform tr when tr.localScale.x != 1: text.Append(" scale ").Append(tr.localScale); break;
            }
        text.AppendLine();
        // Each level of children is indented two more spaces.
        foreach (Transform child in go.transform) Describe(child.gameObject, depth + 1, text);
    }
}
