/*
 * Runs the game as a console session: screen size, dpi and data folder come from the arguments,
 * the scene builders are registered and Splash is queued, then each line of standard input runs as
 * one command until end of input, "quit" or Application.Quit. LoadScene only queues the load, so
 * no object exists before the first command that runs a frame. Commands step frames, inject keys,
 * pointer and physics messages straight into components, call a public script method by
 * reflection, or print an object's state or the saved prefs.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The example host: it does the engine's part. Arguments: screen width, height and dpi, and
/// optionally the folder for saved data. It loads Splash, then reads one command a line.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        Screen.width = args.Length > 0 ? int.Parse(args[0]) : 1080;
        Screen.height = args.Length > 1 ? int.Parse(args[1]) : 1920;
        Screen.dpi = args.Length > 2 ? float.Parse(args[2], CultureInfo.InvariantCulture) : 400;
        Scenes.Register();
        // PlayerPrefs keeps its PlayerPrefs.json in this folder and reloads whenever the folder
        // changes, so a fourth argument gives each run its own saved state.
        Application.persistentDataPath = args.Length > 3 ? args[3]
            : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "TopDownDriving");
        SceneManager.LoadScene("Splash");
        for (string line; Application.isPlaying && (line = Console.ReadLine()) != null && line.Trim() != "quit";)
        {
            // A failing command, such as a missing word, a bad number or an unknown name, prints
            // its message and the loop reads the next line.
            try
            {
                Run(line);
            }
            catch (Exception e)
            {
                Console.WriteLine("error: " + e.Message);
            }
        }
    }

    public static void Run(string line)
    {
        string[] word = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (word.Length == 0) return;
        Console.WriteLine("> " + line.Trim());
        switch (word[0])
        {
            case "frames":
                // Each frame is 0.02 seconds of game time at timeScale 1, so "frames 50" is one
                // second; the count stops early once the game quits.
                for (int i = int.Parse(word[1]); i > 0 && Application.isPlaying; i--) Frame();
                break;
            case "key":
                // The key counts as down only for the one frame run here, because the end of each
                // frame clears pressed keys; names are the enum's, as in "key Escape".
                Input.PressKey(Enum.Parse<KeyCode>(word[1]));
                Frame();
                break;
            case "mouse":
                // No frame runs; the next frame's "Mouse X" axis reports the change in x since the
                // last frame ended.
                Input.mousePosition = new Vector3(float.Parse(word[1]), float.Parse(word[2]));
                break;
            case "tap":
                Tap(word[1], word.Length > 2 ? word[2] : null);
                break;
            case "press":
            case "drag":
            case "release":
                // The handler is called at once with the given screen point and no frame runs, so
                // follow with "frames" to see its effect.
                Pointer(word[0], Find(word[1]), new PointerEventData { position = new Vector2(float.Parse(word[2]), float.Parse(word[3])) });
                break;
            case "collide":
                // Goes to every script on the first active object tagged PlayerCar, with the named
                // object, found even when inactive, as the other party.
                PlayerCar().SendMessage("OnCollisionEnter2D", new Collision2D(Find(word[1])));
                break;
            case "trigger":
                PlayerCar().SendMessage("OnTriggerEnter2D", Find(word[1]).GetComponent<Collider2D>());
                break;
            case "show":
                Show(Find(word[1]));
                break;
            case "prefs":
                foreach (string entry in EngineLoop.Prefs()) Console.WriteLine("  " + entry);
                break;
            default:
                Console.WriteLine("unknown command: " + word[0]);
                break;
        }
    }

    static void Frame()
    {
        string scene = SceneManager.GetActiveScene().name;
        EngineLoop.Frame();
        if (SceneManager.GetActiveScene().name != scene) Console.WriteLine("scene: " + SceneManager.GetActiveScene().name);
    }

    static GameObject Find(string name) => EngineLoop.Find(name) ?? throw new ArgumentException("no object named " + name);

    static GameObject PlayerCar() => GameObject.FindGameObjectWithTag("PlayerCar") ?? throw new ArgumentException("no player car in this scene");

    /// <summary>Calls a public method of a script in the scene, as a UI button or event trigger does.</summary>
    static void Tap(string target, string arg)
    {
        // The last dot splits type from method, so the type name may itself contain dots; with no
        // dot at all Substring gets -1 and throws.
        int dot = target.LastIndexOf('.');
        var type = typeof(GameManager).Assembly.GetType(target.Substring(0, dot)) ?? throw new ArgumentException("no script " + target.Substring(0, dot));
        object script = typeof(UnityEngine.Object).GetMethod("FindObjectOfType").MakeGenericMethod(type).Invoke(null, null)
            ?? throw new ArgumentException("no active " + type.Name + " in this scene");
        var method = type.GetMethod(target.Substring(dot + 1)) ?? throw new ArgumentException("no public method " + target);
        // Every int parameter is parsed from the same argument and every other parameter gets the
        // object of that name, so "tap A.B 2" passes 2 to an int parameter.
        object[] values = method.GetParameters().Select(p => p.ParameterType == typeof(int) ? int.Parse(arg) : (object)Find(arg)).ToArray();
        try
        {
            method.Invoke(script, values);
        }
        catch (TargetInvocationException e)
        {
            // An exception thrown inside the called method prints in full with its stack, and the
            // session goes on.
            Console.WriteLine(e.InnerException);
        }
    }

    static void Pointer(string action, GameObject target, PointerEventData data)
    {
        if (action == "press") target.GetComponent<IPointerDownHandler>()?.OnPointerDown(data);
        if (action == "drag") target.GetComponent<IDragHandler>()?.OnDrag(data);
        if (action == "release") target.GetComponent<IPointerUpHandler>()?.OnPointerUp(data);
    }

    static void Show(GameObject target)
    {
        var place = (RectTransform)target.transform;
        Console.WriteLine($"  {target.name}: {(target.activeInHierarchy ? "active" : "inactive")}, position {place.position}, angle {place.rotation.eulerAngles.z:F1}, scale {place.localScale}, anchored {place.anchoredPosition}");
        if (target.GetComponent<Text>() is Text text) Console.WriteLine("  text: " + text.text);
        if (target.GetComponent<Image>() is Image image) Console.WriteLine($"  image: {SpriteName(image.sprite)}, colour {image.color}");
        if (target.GetComponent<SpriteRenderer>() is SpriteRenderer renderer) Console.WriteLine($"  sprite: colour {renderer.color}, order {renderer.sortingOrder}");
        if (target.GetComponent<Animator>() is Animator animator) Console.WriteLine("  animator state: " + animator.state);
        if (target.GetComponent<Camera>() is Camera camera) Console.WriteLine("  background: " + camera.backgroundColor);
        if (place.childCount > 0)
            Console.WriteLine("  children: " + string.Join(", ", Enumerable.Range(0, place.childCount).Select(i => place.GetChild(i).gameObject)
                .Select(child => child.name + (child.activeSelf ? "" : " (off)"))));
    }

    static string SpriteName(Sprite sprite) =>
        sprite == null ? "no sprite" : sprite.name ?? "picture of " + sprite.texture.EncodeToPNG().Length + " bytes";
}
