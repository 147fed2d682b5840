/*
 * Turns one text command at a time into actions on the stub engine. Start registers the scenes,
 * queues build index 0 and runs one frame, which performs that load and the first Start calls.
 * Execute splits a line on spaces and dispatches on its first word; only wait advances time,
 * stepping fixed-length frames until its count runs out or Application.Quit sets Engine.quit.
 * Click, Call and Show search only objects that are active in the hierarchy, and Set finds its
 * target through GameObject.Find, which also sees active objects only, so anything inside a hidden
 * panel is out of reach; results and failures are printed to standard output.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The user's commands: wait S, click NAME, call TARGET METHOD [ARGS], set NAME VALUE, show.
/// </summary>
public static class Commands
{
    public const float Frame = 0.02f;

    public static void Start()
    {
        Scenes.Register();
        SceneManager.LoadScene(0);
        // LoadScene only queues the index and the load happens inside Step, so without this frame
        // the first command would find no scene objects.
        Engine.Step(Frame);
    }

    public static void Execute(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return;
        switch (words[0])
        {
            case "wait":
                // The seconds become a frame count rounded to the nearest whole number: "wait 1"
                // gives 1 / 0.02 = 50 frames, while "wait 0.005" gives 0.25, which rounds to 0, so
                // no frame runs.
                for (int i = (int)Math.Round(Parse(words[1]) / Frame); i > 0 && !Engine.quit; i--) Engine.Step(Frame);
                break;
            case "click":
                Click(words[1]);
                break;
            case "call":
                Call(words[1], words[2], words.Skip(3).ToArray());
                break;
            case "set":
                // The rest of the line is rejoined with single spaces, so a value may hold spaces
                // but runs of them collapse: "set nameValue Ann   Lee" sets "Ann Lee".
                Set(words[1], string.Join(" ", words.Skip(2)));
                break;
            case "show":
                Show();
                break;
            default:
                Console.WriteLine("Unknown command " + words[0]);
                break;
        }
    }

    static float Parse(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

    static void Click(string name)
    {
        // A Button's name is copied from its object's name when it is attached, so this matches
        // the object name; with duplicate names the first active object in creation order wins.
        Button button = Engine.Active().Select(g => g.GetComponent<Button>()).FirstOrDefault(b => b != null && b.name == name);
        if (button == null) Console.WriteLine("No active button " + name);
        else if (!button.interactable) Console.WriteLine(name + " is not interactable");
        else button.onClick.Invoke();
    }

    // A public method of the active object named target (or of its components), or of the active
    // component of that type name; a field or property name with no arguments prints its value.
    static void Call(string target, string method, string[] args)
    {
        foreach (GameObject g in Engine.Active())
        {
            // When target is an object name, the object itself is tried before its components, so
            // "call Player SetActive False" reaches GameObject.SetActive; otherwise target must
            // equal a component's exact type name, on any active object.
            foreach (object c in g.name == target ? g.components.Prepend<object>(g) : g.components.Where(c => c.GetType().Name == target))
            {
                // Overloads are told apart only by parameter count; the first one GetMethods lists
                // wins.
                MethodInfo m = c.GetType().GetMethods().FirstOrDefault(x => x.Name == method && x.GetParameters().Length == args.Length);
                MemberInfo value = c.GetType().GetMember(method).FirstOrDefault(x => x is FieldInfo || x is PropertyInfo);
                if (m == null && value != null && args.Length == 0)
                {
                    Console.WriteLine(value is FieldInfo f ? f.GetValue(c) : ((PropertyInfo)value).GetValue(c));
                    return;
                }
                // A candidate without the member is skipped and the search goes on through later
                // components and objects; the first match ends the command.
                if (m == null) continue;
                Engine.Safe(() =>
                {
                    object result = m.Invoke(m.IsStatic ? null : c, m.GetParameters().Select((p, i) => Convert(args[i], p.ParameterType)).ToArray());
                    // A method returning IEnumerator is run as a coroutine on that component, as
                    // StartCoroutine would run it; any other non-void result is printed.
                    if (result is IEnumerator routine) ((MonoBehaviour)c).StartCoroutine(routine);
                    else if (m.ReturnType != typeof(void)) Console.WriteLine(result);
                });
                return;
            }
        }
        Console.WriteLine("No active " + target + " with " + method);
    }

    // An object or component argument names an object; a Vector3 is "x,y,z" or an object's position.
    static object Convert(string s, Type type)
    {
        GameObject named = GameObject.Find(s);
        if (type == typeof(GameObject)) return named;
        // For a component parameter, the first component on the named object that is an instance
        // of the parameter type is passed.
        if (typeof(Component).IsAssignableFrom(type)) return named.components.FirstOrDefault(type.IsInstanceOfType);
        if (type == typeof(Vector3) && named) return named.transform.position;
        if (type.IsValueType && s.Contains(','))
        {
            // The struct is boxed here so FieldInfo.SetValue changes this copy, which is then
            // returned. Each part is parsed as a float and stored by field declaration order, so
            // "1,2,3" fills x, y and z of a Vector3.
            object value = Activator.CreateInstance(type);
            string[] parts = s.Split(',');
            FieldInfo[] fields = type.GetFields();
            for (int i = 0; i < parts.Length; i++) fields[i].SetValue(value, Parse(parts[i]));
            return value;
        }
        if (type.IsEnum) return Enum.Parse(type, s);
        return System.Convert.ChangeType(s, type, CultureInfo.InvariantCulture);
    }

    static void Set(string name, string value)
    {
        GameObject g = GameObject.Find(name);
        // A slider clamps the parsed number to 0..maxValue and fires onValueChanged only when the
        // value changes; an input field takes the text as is.
        if (g && g.GetComponent<Slider>() != null) g.GetComponent<Slider>().value = Parse(value);
        else if (g && g.GetComponent<InputField>() != null) g.GetComponent<InputField>().text = value;
        else Console.WriteLine("No active slider or input field " + name);
    }

    static void Show()
    {
        Console.WriteLine("Scene " + SceneManager.GetActiveScene().name);
        foreach (GameObject g in Engine.Active())
        {
            Text text = g.GetComponent<Text>();
            if (text != null) Console.WriteLine("  " + g.name + ": " + text.text);
        }
        // Keys are sorted so the listing does not depend on the order the preferences were
        // written.
        Console.WriteLine("PlayerPrefs " + string.Join(", ", PlayerPrefs.prefs.OrderBy(p => p.Key).Select(p => p.Key + "=" + p.Value)));
    }
}
