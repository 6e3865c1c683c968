/*
 * Turns text commands into what a person would do to the running scene, and prints what the screen
 * shows. Run splits a line into a command word and the rest. Act either performs an action, after
 * which Run advances one frame of 1/60 s, or inspects the scene without moving the clock. Objects
 * are named by slash paths that Scene.Find resolves, and PathOf prints paths in that same form, so
 * a path read from `screen` can be typed back. Faults in a command print as "Error:", while other
 * exceptions are logged through Unity, and reading goes on. Start must come before the first Run.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using SFB;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Vectrosity;

// What Unity's player does around the scripts: it loads the scene, runs the frames, and passes on what a person
// does, one command a line. The screen is shown as text: `screen`, `show` and `lines`.
public static class Host
{
    /// <summary>
    /// Every action, and every step of `frames`, advances the clock by one sixtieth of a second.
    /// </summary>
    const float frameTime = 1f / 60;
    /// <summary>
    /// `wait` runs coarser frames of this length and rounds up: wait 0.25 gives 0.25 / 0.1 = 2.5,
    /// so 3 frames and 0.3 s pass.
    /// </summary>
    const float waitStep = 0.1f;

    /// <summary>
    /// Numbers are parsed and printed with this culture, so the decimal sign is a dot whatever the
    /// machine's regional settings.
    /// </summary>
    static readonly CultureInfo invariant = CultureInfo.InvariantCulture;

    // Loads the scene and runs its first frame, which starts the scripts.
    public static void Start()
    {
        Scene.Build();
        PlayerLoop.Frame(frameTime);
    }

    // Ends the program: OnApplicationQuit, and the scene is gone.
    public static void Quit()
    {
        PlayerLoop.Quit();
    }

    public static void Run(string line)
    {
        string[] words = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
        // A blank or all-space line does nothing and runs no frame.
        if (words.Length == 0)
        {
            return;
        }
        string rest = words.Length > 1 ? words[1] : "";
        try
        {
            // Only actions return true, so a look at the screen right after an action already sees
            // one frame of the scripts' response.
            if (Act(words[0], rest))
            {
                PlayerLoop.Frame(frameTime);
            }
        }
        catch (HostException e)
        {
            // Faults in the command itself, such as an unknown path or a missing number: printed,
            // and the next line is read.
            Console.WriteLine("Error: " + e.Message);
        }
        catch (Exception e)
        {
            // Anything else, for example an exception thrown by a script's listener while a button
            // is invoked, goes to Debug.LogException instead of ending the input loop.
            Debug.LogException(e);
        }
    }

    // A person's action, followed by a frame; the looks at the screen and the clock are not.
    static bool Act(string command, string rest)
    {
        // Commands that take only a path use the whole rest, so their path may contain spaces.
        // toggle, choose and slide read their path as the rest's first word and their value from
        // args[1].
        string[] args = rest.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        switch (command)
        {
            case "click":
                Click(Target(rest));
                return true;
            case "type":
                // The text is everything after the first space, spaces included: `type A/Field
                // hello world` types "hello world". With no text, the field is emptied.
                Type(Get<InputField>(First(rest)), rest.Contains(' ') ? rest.Substring(rest.IndexOf(' ') + 1) : "");
                return true;
            case "toggle":
                Usable(Get<Toggle>(First(rest))).isOn = Word(args, 1, "on", "off") == "on";
                return true;
            case "choose":
                // The index is parsed as a float and cut toward zero: `choose A/List 2.7` picks
                // option 2.
                Usable(Get<Dropdown>(First(rest))).value = (int)Number(args, 1);
                return true;
            case "slide":
                Usable(Get<Slider>(First(rest))).value = Number(args, 1);
                return true;
            case "call":
                Call(args);
                return true;
            case "file":
                StandaloneFileBrowser.Answer(rest);
                return false;
            case "mouse":
                Mouse(args);
                return true;
            case "key":
                // The state comes first, then the key's name, as in `key down Space`.
                Input.SetKey(Parse<KeyCode>(args, 1), Word(args, 0, "down", "up") == "down");
                return true;
            case "frames":
                // The count is cut to a whole number. Zero or a negative count runs no frame, and
                // no extra frame follows.
                Frames((int)Number(args, 0), frameTime);
                return false;
            case "wait":
                float seconds = Number(args, 0);
                Frames((int)Math.Ceiling(seconds / waitStep), waitStep);
                return false;
            case "screen":
                Screen(rest == "" ? null : Target(rest));
                return false;
            case "show":
                Show(Target(rest).transform);
                return false;
            case "lines":
                Lines();
                return false;
            default:
                throw new HostException("unknown command " + command);
        }
    }

    static void Frames(int count, float deltaTime)
    {
        for (int i = 0; i < count; i++)
        {
            PlayerLoop.Frame(deltaTime);
        }
    }

    // A Button is pressed, a Toggle flipped.
    static void Click(GameObject target)
    {
        // A Button wins over a Toggle on the same object; anything else is refused.
        if (target.GetComponent<Button>() is Button button)
        {
            // Invoking onClick calls its listeners directly; no pointer events pass through the
            // EventSystem.
            Usable(button).onClick.Invoke();
        }
        else if (target.GetComponent<Toggle>() is Toggle toggle)
        {
            Usable(toggle).isOn = !toggle.isOn;
        }
        else
        {
            throw new HostException(PathOf(target.transform) + " is no button or toggle");
        }
    }

    // The field is selected, takes the text, and ends its edit.
    static void Type(InputField field, string text)
    {
        // The field is focused first, then its text is set, then onEndEdit gets that same text. A
        // listener such as the one Scene wires to a name field therefore receives what was typed.
        Usable(field).Select();
        field.text = text;
        field.onEndEdit.Invoke(text);
    }

    // A button wired in the editor to a method of this object, with its one argument, or to the object's SetActive:
    // Unity's persistent call.
    static void Call(string[] args)
    {
        if (args.Length < 2)
        {
            throw new HostException("call needs an object and a method");
        }
        GameObject target = Target(args[0]);
        if (args.Length == 2)
        {
            target.SendMessage(args[1]);
            return;
        }
        // The argument is every word after the method name, joined again with single spaces.
        string argument = string.Join(" ", args, 2, args.Length - 2);
        // SetActive belongs to the GameObject, not to any script, so SendMessage would not reach
        // it. It is handled here and takes only true or false.
        if (args[1] == "SetActive")
        {
            target.SetActive(Word(args, 2, "true", "false") == "true");
            return;
        }
        // Each script on the object is searched for a one-parameter method of that name, public or
        // not, and the argument is converted to that parameter's type; the first match wins. `call
        // A M 2.5` sends 2.5f to a method taking a float, but fails in Convert for one taking an
        // int.
        foreach (MonoBehaviour script in target.GetComponents<MonoBehaviour>())
        {
            foreach (MethodInfo method in script.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                ParameterInfo[] parameters = method.GetParameters();
                if (method.Name == args[1] && parameters.Length == 1)
                {
                    target.SendMessage(args[1], Convert(argument, parameters[0].ParameterType));
                    return;
                }
            }
        }
        // When no such method is found, the argument is sent as the plain string.
        target.SendMessage(args[1], argument);
    }

    static object Convert(string value, System.Type type)
    {
        try
        {
            return System.Convert.ChangeType(value, type, invariant);
        }
        catch (Exception e) when (e is FormatException || e is InvalidCastException || e is OverflowException)
        {
            // Format, cast and range failures all become one message naming the type, e.g. "abc"
            // for an Int32 prints: "abc" is no Int32.
            throw new HostException("\"" + value + "\" is no " + type.Name);
        }
    }

    static void Mouse(string[] args)
    {
        // `mouse down 0` or `mouse up 0` sets a button by its number. Any other first word is read
        // as coordinates, so `mouse 640 360` moves the pointer there, with z at 0.
        if (args.Length > 0 && (args[0] == "down" || args[0] == "up"))
        {
            Input.SetMouseButton((int)Number(args, 1), args[0] == "down");
        }
        else
        {
            Input.mousePosition = new Vector3(Number(args, 0), Number(args, 1), 0);
        }
    }

    // Every active UI element under the target, a line each: its path, and its text, value, state or image, as far
    // as they are switched on, and the focus.
    static void Screen(GameObject target)
    {
        List<Transform> tops = new List<Transform>();
        if (target != null)
        {
            tops.Add(target.transform);
        }
        else
        {
            foreach (GameObject root in PlayerLoop.Roots)
            {
                tops.Add(root.transform);
            }
        }
        foreach (Transform top in tops)
        {
            // An object with nothing to show prints no line, but its children are still visited.
            Walk(top, part =>
            {
                string looks = Looks(part.gameObject);
                if (looks != "")
                {
                    Console.WriteLine(PathOf(part) + " " + looks);
                }
            }, true);
        }
    }

    static string Looks(GameObject element)
    {
        List<string> looks = new List<string>();
        foreach (Component component in element.GetComponents<Component>())
        {
            if (component is Behaviour behaviour && !behaviour.enabled)
            {
                continue;
            }
            switch (component)
            {
                case Button button:
                    looks.Add(button.interactable ? "[button]" : "[button, disabled]");
                    break;
                case Toggle toggle:
                    looks.Add("[toggle " + (toggle.isOn ? "on" : "off") + (toggle.interactable ? "]" : ", disabled]"));
                    break;
                case InputField field:
                    looks.Add("[input \"" + field.text + (field.interactable ? "\"]" : "\", read-only]"));
                    break;
                case Dropdown dropdown:
                    // An index past the options prints an empty option text instead of throwing:
                    // value 3 with 2 options prints [dropdown 3 "" of 2].
                    string option = dropdown.value < dropdown.options.Count ? dropdown.options[dropdown.value].text : "";
                    looks.Add("[dropdown " + dropdown.value + " \"" + option + "\" of " + dropdown.options.Count + "]");
                    break;
                case Slider slider:
                    looks.Add("[slider " + slider.value.ToString(invariant) + " in " + slider.minValue.ToString(invariant) + ".." + slider.maxValue.ToString(invariant) + "]");
                    break;
                case Text text:
                    // Line breaks become " | " so each element stays on one output line.
                    looks.Add("\"" + text.text.Replace("\n", " | ") + "\"");
                    break;
                case TMP_Text text:
                    looks.Add("\"" + text.text.Replace("\n", " | ") + "\"");
                    break;
                case Image image:
                    // The tint is printed as bytes from 0 to 255, and only when the colour is not
                    // white. A fill below 1 shows with two decimals, e.g. [image none, filled
                    // 0.50, colour 255 0 0].
                    Color32 tint = image.color;
                    looks.Add("[image " + (image.sprite == null ? "none" : image.sprite.name) + (image.fillAmount < 1 ? ", filled " + image.fillAmount.ToString("0.00", invariant) : "")
                        + (image.color == Color.white ? "]" : ", colour " + tint.r + " " + tint.g + " " + tint.b + "]"));
                    break;
                case RawImage picture:
                    looks.Add("[picture " + (picture.texture == null ? "none" : picture.texture.width + "x" + picture.texture.height) + "]");
                    break;
            }
        }
        if (EventSystem.current != null && EventSystem.current.currentSelectedGameObject == element)
        {
            looks.Add("[focused]");
        }
        return string.Join(" ", looks);
    }

    // The object and all under it: active state, local position, euler angles and scale, and a light's state.
    static void Show(Transform target)
    {
        // Unlike screen, this walk includes inactive objects. Any object active in the hierarchy
        // with a Collider also prints its screen point from Camera.main, the camera that
        // Scene.Build tags MainCamera, so the numbers can be given to `mouse`.
        Walk(target, part => Console.WriteLine(PathOf(part) + (part.gameObject.activeSelf ? " active" : " inactive")
            + " position " + part.localPosition.ToString("0.###") + " angles " + part.localEulerAngles.ToString("0.###")
            + " scale " + part.localScale.ToString("0.###")
            + (part.GetComponent<Light>() is Light light ? " light " + (light.enabled ? "on" : "off") + " intensity " + light.intensity.ToString(invariant) : "")
            + (part.gameObject.activeInHierarchy && part.GetComponent<Collider>() != null ? " clickable at " + Camera.main.WorldToScreenPoint(part.position).ToString("0") : "")), false);
    }

    // The live lines that are drawn, with their points.
    static void Lines()
    {
        foreach (VectorLine line in VectorLine.Lines)
        {
            if (line.active)
            {
                Console.WriteLine(line.name + ": " + string.Join(" ", line.points3.ConvertAll(p => p.ToString("0.###"))));
            }
        }
    }

    /// <summary>
    /// Visits a part before its children, depth first in child order. activeOnly checks each
    /// object's own activeSelf; because it returns before the children, everything under a
    /// switched-off object is skipped too.
    /// </summary>
    static void Walk(Transform part, Action<Transform> visit, bool activeOnly)
    {
        if (activeOnly && !part.gameObject.activeSelf)
        {
            return;
        }
        visit(part);
        foreach (Transform child in part)
        {
            Walk(child, visit, activeOnly);
        }
    }

    // The names from the root, "name[i]" for one after i others of that name.
    static string PathOf(Transform part)
    {
        if (part.parent == null)
        {
            return part.name;
        }
        // Counts the earlier siblings with the same name. With three children named Row, the first
        // prints as Row and the third as Row[2]; Scene.Child reads that form back.
        int before = 0;
        foreach (Transform sibling in part.parent)
        {
            if (sibling == part)
            {
                break;
            }
            before += sibling.name == part.name ? 1 : 0;
        }
        return PathOf(part.parent) + "/" + part.name + (before > 0 ? "[" + before + "]" : "");
    }

    static string First(string rest)
    {
        return rest.Split(' ', 2)[0];
    }

    static GameObject Target(string path)
    {
        return Scene.Find(path) ?? throw new HostException("no object " + path);
    }

    static T Get<T>(string path) where T : Component
    {
        return Target(path).GetComponent<T>() ?? throw new HostException(path + " has no " + typeof(T).Name);
    }

    // A person reaches only a control that is shown and can be used.
    static T Usable<T>(T control) where T : Selectable
    {
        // All three must hold: active along its whole parent chain, interactable, and the
        // component enabled. Otherwise the command is refused before it reaches any listener.
        if (!control.gameObject.activeInHierarchy || !control.interactable || !control.enabled)
        {
            throw new HostException(PathOf(control.transform) + " cannot be used now");
        }
        return control;
    }

    static float Number(string[] args, int index)
    {
        // A missing argument and an unreadable one give the same message.
        if (index >= args.Length || !float.TryParse(args[index], NumberStyles.Float, invariant, out float number))
        {
            throw new HostException("a number is missing");
        }
        return number;
    }

    static string Word(string[] args, int index, params string[] words)
    {
        // Matching is exact and case-sensitive, and the message lists the allowed words, e.g. say
        // on or off.
        if (index >= args.Length || Array.IndexOf(words, args[index]) < 0)
        {
            throw new HostException("say " + string.Join(" or ", words));
        }
        return args[index];
    }

    static T Parse<T>(string[] args, int index) where T : struct
    {
        // Enum.TryParse is case-sensitive here and also accepts a plain integer, so `key down 32`
        // is taken as whatever KeyCode has that value.
        if (index >= args.Length || !Enum.TryParse(args[index], out T value))
        {
            throw new HostException("no " + typeof(T).Name + " " + (index < args.Length ? args[index] : ""));
        }
        return value;
    }

    /// <summary>
    /// Marks a fault in the typed command, which Run prints rather than logs.
    /// </summary>
    class HostException : Exception
    {
        public HostException(string message) : base(message)
        {
        }
    }
}
