/*
 * Drives the game from a script on standard input. Optional arguments pick the PlayerPrefs file
 * and the first scene. Each non-blank line, cut at '#', is echoed and run as one command. Commands
 * find objects by name and turn world positions into screen points for taps and drags. They can
 * also call public methods by reflection, as a button wired in the editor would, toggle or print
 * objects, and load scenes. Every command, failed or not, ends with an EngineHost.Frame, so a
 * press set by tap or drag and then released is seen released in that closing frame.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The start: does the engine's part and no more. It registers the scenes, loads the first one
/// (SelectLevelScene, the default, or MainMenu; levels and bonus stages are entered from the map)
/// and runs the commands read from standard input, one frame after each.
/// Usage: dotnet run --project example [-- SCENE [PLAYERPREFS_FILE]]
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        // The second argument, when given, points PlayerPrefs at a file, and it is set before
        // Start so it is in place before any scene loads.
        if (args.Length > 1)
        {
            PlayerPrefs.FilePath = args[1];
        }
        Start(args.Length > 0 ? args[0] : "SelectLevelScene");
        string line;
        // Reads until end of input, where Console.ReadLine returns null.
        while ((line = Console.ReadLine()) != null)
        {
            // Everything from the first '#' on is a comment. 'tap PlayButton # go' runs 'tap
            // PlayButton', and a line that is only a comment becomes empty and is skipped.
            line = line.Split('#')[0].Trim();
            if (line.Length > 0)
            {
                Console.WriteLine("> " + line);
                Run(line);
            }
        }
    }

    public static void Start(string scene)
    {
        // Scenes must be registered before LoadScene can build one by name. The handler is
        // attached before the first load, so that load is printed too, as are later ones from the
        // scene command.
        Scenes.Register();
        SceneManager.sceneLoaded += (loaded, mode) => Console.WriteLine("[scene " + loaded.name + "]");
        SceneManager.LoadScene(scene);
        EngineHost.Frame();
    }

    /// <summary>
    /// Runs one command, then one frame.
    /// </summary>
    public static void Run(string line)
    {
        // Empty entries are dropped, so 'tap  PlayButton' still yields two words. A missing word
        // makes words[n] throw, and the catch below turns that into an error line.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        try
        {
            switch (words[0])
            {
                case "wait":
                    // Seconds are parsed with the invariant culture, so '0.5' means half a second
                    // whatever the machine's locale.
                    EngineHost.Run(float.Parse(words[1], CultureInfo.InvariantCulture));
                    break;
                case "tap":
                    // Presses at the point where the main camera sees the object and holds it for
                    // one frame. It then releases, and the frame Run adds after the command sees
                    // the release.
                    Vector3 point = ToScreen(Find(words[1]).transform.position);
                    Input.SetMouse(point, true);
                    EngineHost.Frame();
                    Input.SetMouse(point, false);
                    break;
                case "drag":
                    Drag(new Vector3(Number(words[1]), Number(words[2])), new Vector3(Number(words[3]), Number(words[4])));
                    break;
                case "click":
                    // The optional third word is the method's argument; without it the argument is
                    // the empty string.
                    Click(Find(words[1]), words[2], words.Length > 3 ? words[3] : "");
                    break;
                case "activate":
                case "deactivate":
                    Find(words[1]).SetActive(words[0] == "activate");
                    break;
                case "show":
                    Show(Find(words[1]), "");
                    break;
                case "scene":
                    SceneManager.LoadScene(words[1]);
                    break;
                default:
                    Console.WriteLine("unknown command: " + words[0]);
                    break;
            }
        }
        catch (Exception exception)
        {
            // MethodInfo.Invoke wraps an exception thrown by the called method in a
            // TargetInvocationException, so the inner exception's message is the one printed.
            Console.WriteLine("error: " + (exception.InnerException ?? exception).Message);
        }
        // Runs after the switch and after any error alike, so each command ends with a frame.
        EngineHost.Frame();
    }

    // Presses at one screen point, moves to the other over ten frames, and releases there.
    private static void Drag(Vector3 from, Vector3 to)
    {
        Input.SetMouse(from, true);
        EngineHost.Frame();
        // Steps 1 to 9 move the held point by a tenth each time: 10%, 20% and so on up to 90%.
        // With the first press that makes ten frames, and the release at 'to' is seen in the frame
        // Run adds.
        for (int step = 1; step < 10; step++)
        {
            Input.SetMouse(Vector3.Lerp(from, to, step / 10f), true);
            EngineHost.Frame();
        }
        Input.SetMouse(to, false);
    }

    // What a button wired in the editor does: calls the public method on the object's component that has it.
    private static void Click(GameObject target, string methodName, string argument)
    {
        // The first component in GetComponents order that has a public instance method of that
        // name wins, and later components are not tried.
        foreach (MonoBehaviour behaviour in target.GetComponents<MonoBehaviour>())
        {
            MethodInfo method = behaviour.GetType().GetMethod(methodName, BindingFlags.Public | BindingFlags.Instance);
            if (method == null)
            {
                continue;
            }
            object[] values = new object[method.GetParameters().Length];
            // Only a one-parameter method gets a converted argument. A null from Argument means a
            // non-interactable target, and then nothing is invoked.
            if (values.Length == 1)
            {
                values[0] = Argument(method.GetParameters()[0].ParameterType, argument, target);
                if (values[0] == null)
                {
                    return;
                }
            }
            method.Invoke(behaviour, values);
            return;
        }
        Console.WriteLine("no public method " + methodName + " on " + target.name);
    }

    // The scene's object of that name (one under the clicked object first), and then only if its
    // Button is interactable; else a new object of that name with a Button.
    private static object Argument(Type type, string value, GameObject target)
    {
        // int and string parameters take the text itself. int.Parse throws on text that is not a
        // number, and Run reports that as an error.
        if (type == typeof(int))
        {
            return int.Parse(value);
        }
        if (type == typeof(string))
        {
            return value;
        }
        // Searching under the clicked object first picks the right one of several objects with the
        // same name, such as the Pack1Button that each market panel has.
        GameObject argument = FindUnder(target.transform, value) ?? GameObject.Find(value) ?? EngineHost.FindAny(value);
        if (argument == null)
        {
            argument = new GameObject(value);
            argument.AddComponent<Button>();
        }
        Button button = argument.GetComponent<Button>();
        if (button != null && !button.interactable)
        {
            Console.WriteLine(value + " is not interactable");
            return null;
        }
        // A Button parameter gets the object's Button; any other type gets the GameObject itself.
        return type == typeof(Button) ? button : argument;
    }

    private static void Show(GameObject target, string indent)
    {
        // One line per object: indented name, active flag, position and scale, then a field for
        // each component of a listed type. Children follow, two spaces deeper per level.
        List<string> parts = new List<string> { indent + target.name, "active=" + target.activeSelf,
            "pos=" + target.transform.position, "scale=" + target.transform.localScale };
        foreach (Component component in target.GetComponents<Component>())
        {
            switch (component)
            {
                case Text text: parts.Add("text=\"" + text.text + "\""); break;
                case TextMesh textMesh: parts.Add("text=\"" + textMesh.text + "\""); break;
                case Image image: parts.Add("fill=" + image.fillAmount + " sprite=" + SpriteName(image.sprite)); break;
                case SpriteRenderer renderer: parts.Add("sprite=" + SpriteName(renderer.sprite) + " visible=" + renderer.enabled); break;
                case CanvasGroup group: parts.Add("alpha=" + group.alpha.ToString("0.00")); break;
                case Button button: parts.Add("interactable=" + button.interactable); break;
                case Camera camera: parts.Add("size=" + camera.orthographicSize.ToString("0.00")); break;
                case Animator animator: parts.Add("state=" + animator.currentState); break;
            }
        }
        Console.WriteLine(string.Join(" ", parts));
        for (int i = 0; i < target.transform.childCount; i++)
        {
            Show(target.transform.GetChild(i).gameObject, indent + "  ");
        }
    }

    private static string SpriteName(Sprite sprite)
    {
        return sprite == null ? "none" : sprite.name;
    }

    private static GameObject Find(string name)
    {
        // Throws rather than returning null, so a wrong name in a command ends that command with
        // an error line.
        GameObject found = GameObject.Find(name) ?? EngineHost.FindAny(name);
        if (found == null)
        {
            throw new ArgumentException("no object " + name);
        }
        return found;
    }

    private static GameObject FindUnder(Transform parent, string name)
    {
        // Depth first: each child is matched on its own name before its subtree is searched, and
        // the first hit in child order is returned. The parent itself is never matched.
        for (int i = 0; i < parent.childCount; i++)
        {
            Transform child = parent.GetChild(i);
            GameObject found = child.name == name ? child.gameObject : FindUnder(child, name);
            if (found != null)
            {
                return found;
            }
        }
        return null;
    }

    // The screen point at which the main camera sees a world position.
    private static Vector3 ToScreen(Vector3 world)
    {
        Camera camera = Camera.main;
        // Example with the scenes' size-5 camera at x 0, y 0 on a 1080 by 1920 screen. Height is
        // 10 units and width is 10 * 1080 / 1920 = 5.625. A world point at (0, -3) maps to x = 0.5
        // * 1080 = 540 and y = (-3 / 10 + 0.5) * 1920 = 384, with y growing upward.
        float height = camera.orthographicSize * 2;
        float width = height * Screen.width / Screen.height;
        return new Vector3(((world.x - camera.transform.position.x) / width + 0.5f) * Screen.width,
            ((world.y - camera.transform.position.y) / height + 0.5f) * Screen.height);
    }

    private static float Number(string text)
    {
        // Invariant culture, as for wait, so drag coordinates always use '.' as the decimal point.
        return float.Parse(text, CultureInfo.InvariantCulture);
    }
}
