// Stand-in for the Unity engine's core (UnityEngine, UnityEngine.SceneManagement): objects,
// components, the frame loop, coroutines, scenes, PlayerPrefs, input, screen and application.
// Nothing is drawn. The host (example/) registers the scenes' builders and calls EngineLoop.Frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        public virtual string name { get; set; }
        internal virtual bool Alive => !destroyed;

        // As in Unity, a destroyed object compares equal to null and tests false.
        public static implicit operator bool(Object o) => !(o is null) && o.Alive;
        public static bool operator ==(Object a, Object b) => a ? ReferenceEquals(a, b) : !b;
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => ReferenceEquals(this, other);
        public override int GetHashCode() => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            var copy = Instantiate(original);
            (copy as GameObject).transform.position = position;
            (copy as GameObject).transform.rotation = rotation;
            return copy;
        }

        /// <summary>Copies a GameObject's hierarchy with its components' field values, points
        /// references inside the hierarchy at the copies, and wakes the copy.</summary>
        public static T Instantiate<T>(T original) where T : Object
        {
            var map = new Dictionary<Object, Object>();
            // Only a GameObject can be copied here: a component passed in gives null and the copy
            // fails, while Unity copies the component's whole object and returns the matching
            // component.
            var copy = GameObject.Copy(original as GameObject, map);
            copy.name += "(Clone)";
            foreach (var component in map.Values.OfType<Component>())
                for (var type = component.GetType(); type != typeof(Component); type = type.BaseType)
                    foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (field.GetValue(component) is Object value && map.TryGetValue(value, out var mapped))
                            field.SetValue(component, mapped);
            EngineLoop.roots.Add(copy);
            EngineLoop.Wake(copy);
            return copy as T;
        }

        public static void Destroy(Object obj, float t = 0f)
        {
            // Destroying a component does nothing here, as it is not a GameObject; Unity removes
            // just that component.
            if (t > 0f) EngineLoop.delayed.Add((obj as GameObject, Time.time + t));
            else EngineLoop.DestroyNow(obj as GameObject);
        }

        public static void DontDestroyOnLoad(Object target) => EngineLoop.kept.Add((target as Component)?.gameObject ?? target as GameObject);

        public static T FindObjectOfType<T>() where T : Object =>
            EngineLoop.All().Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<T>().FirstOrDefault();
    }

    public sealed class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        public string tag { get; set; } = "Untagged";
        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy => activeSelf && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);
        public bool active => activeInHierarchy;
        public GameObject gameObject => this;
        public Transform transform => (Transform)components[0];

        public GameObject(string name = "New Game Object")
        {
            this.name = name;
            // Every object gets a RectTransform here, where Unity gives objects outside a UI
            // layout a plain Transform.
            components.Add(new RectTransform { gameObject = this });
            EngineLoop.roots.Add(this);
        }

        GameObject() { }

        internal static GameObject Copy(GameObject original, Dictionary<Object, Object> map)
        {
            var copy = new GameObject { name = original.name, tag = original.tag, activeSelf = original.activeSelf };
            map[original] = copy;
            foreach (var component in original.components)
            {
                var clone = component.Clone();
                clone.gameObject = copy;
                copy.components.Add(clone);
                map[component] = clone;
            }
            foreach (var child in original.transform.children)
            {
                var childCopy = Copy(child.gameObject, map);
                childCopy.transform.parentTransform = copy.transform;
                copy.transform.children.Add(childCopy.transform);
            }
            return copy;
        }

        public void SetActive(bool value)
        {
            bool was = activeInHierarchy;
            activeSelf = value;
            if (!was && activeInHierarchy) EngineLoop.Wake(this);
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component, new()
        {
            // Awake waits for the next wake pass (a frame, a scene load or SetActive), while Unity
            // calls it inside AddComponent on an active object.
            var component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public static GameObject Find(string name) => EngineLoop.All().FirstOrDefault(g => g.activeInHierarchy && g.name == name);
        public static GameObject[] FindGameObjectsWithTag(string tag) => EngineLoop.All().Where(g => g.activeInHierarchy && g.tag == tag).ToArray();
        public static GameObject FindGameObjectWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();

        /// <summary>Calls the method of that name, private ones included, on every component that has it.</summary>
        public void SendMessage(string methodName, object value = null)
        {
            // With no component having the method nothing happens, where Unity by default logs an
            // error for a message without a receiver.
            foreach (var behaviour in components.OfType<MonoBehaviour>().ToList())
                EngineLoop.Invoke(behaviour, methodName, value);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        internal override bool Alive => !(gameObject is null) && !gameObject.destroyed;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        internal virtual Component Clone() => (Component)MemberwiseClone();
    }

    public class Behaviour : Component { }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public static void print(object message) => Console.WriteLine(message);

        public Coroutine StartCoroutine(IEnumerator routine) => EngineLoop.Run(this, routine, null);

        public Coroutine StartCoroutine(string methodName) =>
            EngineLoop.Run(this, (IEnumerator)GetType().GetMethod(methodName, EngineLoop.AnyMethod, Type.EmptyTypes).Invoke(this, null), methodName);

        /// <summary>Stops the coroutines that were started by this name only.</summary>
        public void StopCoroutine(string methodName) => EngineLoop.Stop(this, methodName);

        internal override Component Clone()
        {
            var copy = (MonoBehaviour)base.Clone();
            copy.awoken = copy.started = false;
            return copy;
        }
    }

    public class Transform : Component
    {
        internal Transform parentTransform;
        internal List<Transform> children = new List<Transform>();
        /// <summary>
        /// Positions are stored per object and never combined with a parent's, so moving a parent
        /// does not move its children, unlike Unity.
        /// </summary>
        public Vector3 position { get; set; }
        public Quaternion rotation { get; set; } = Quaternion.identity;
        public Vector3 localScale { get; set; } = new Vector3(1f, 1f, 1f);
        public Vector3 up => rotation * Vector3.up;
        public Transform parent { get => parentTransform; set => SetParent(value); }
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        public void Rotate(float xAngle, float yAngle, float zAngle) => rotation = rotation * Quaternion.Euler(xAngle, yAngle, zAngle);

        public void SetParent(Transform newParent)
        {
            if (parentTransform is null) EngineLoop.roots.Remove(gameObject);
            else parentTransform.children.Remove(this);
            parentTransform = newParent;
            if (newParent is null) EngineLoop.roots.Add(gameObject);
            else newParent.children.Add(this);
        }

        internal override Component Clone()
        {
            var copy = (Transform)base.Clone();
            copy.children = new List<Transform>();
            copy.parentTransform = null;
            return copy;
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition { get; set; }
        public Vector2 anchorMin { get; set; }
        public Vector2 anchorMax { get; set; }
    }

    public class YieldInstruction { }
    public sealed class Coroutine : YieldInstruction { }
    public sealed class AsyncOperation : YieldInstruction { }

    /// <summary>Waits in scaled time, so it stalls while Time.timeScale is 0.</summary>
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForSecondsRealtime : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSecondsRealtime(float time) { seconds = time; }
    }

    /// <summary>The engine's own part that the host drives: scenes, frames and the player's input.</summary>
    public static class EngineLoop
    {
        public const float FrameTime = 0.02f;
        internal const BindingFlags AnyMethod = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly HashSet<GameObject> kept = new HashSet<GameObject>();
        internal static readonly List<(GameObject target, float at)> delayed = new List<(GameObject, float)>();
        static readonly List<Routine> routines = new List<Routine>();
        static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        internal static string activeScene = "", pendingScene;

        class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public string name;
            public bool done;
            public float until, untilRealtime;
        }

        public static void AddScene(string name, Action build) => builders[name] = build;

        /// <summary>Takes a built object out of the scene, as a prefab that Instantiate copies.</summary>
        public static GameObject Prefab(GameObject gameObject)
        {
            roots.Remove(gameObject);
            return gameObject;
        }

        /// <summary>Finds an object by name, inactive ones too: active first, then those whose parent is.</summary>
        public static GameObject Find(string name) => All().Where(g => g.name == name)
            .OrderBy(g => g.activeInHierarchy ? 0 : g.transform.parent is null || g.transform.parent.gameObject.activeInHierarchy ? 1 : 2).FirstOrDefault();

        public static void Reset()
        {
            foreach (var root in roots.ToList()) DestroyNow(root);
            kept.Clear();
            delayed.Clear();
            routines.Clear();
            activeScene = "";
            pendingScene = null;
            Time.timeScale = 1f;
            Time.time = Time.unscaledTime = 0f;
            Input.keysDown.Clear();
            Application.isPlaying = true;
        }

        public static void Frame()
        {
            Time.time += Time.deltaTime;
            Time.unscaledTime += FrameTime;
            for (bool any = true; any;)
            {
                Wake();
                any = false;
                foreach (var behaviour in Behaviours().Where(b => !b.started))
                {
                    if (!behaviour || !behaviour.gameObject.activeInHierarchy) continue;
                    behaviour.started = any = true;
                    Invoke(behaviour, "Start");
                }
            }
            // Bodies only move by velocity times deltaTime, with no gravity, drag or collision
            // detection, so collision and trigger messages come only from the host.
            foreach (var body in All().Where(g => g.activeInHierarchy).Select(g => g.GetComponent<Rigidbody2D>()).Where(b => b != null))
                body.transform.position += (Vector3)(body.velocity * Time.deltaTime);
            // Only Awake, Start, Update and LateUpdate are ever called here; Unity also runs
            // FixedUpdate, OnEnable, OnDisable and OnDestroy.
            Call("Update");
            StepCoroutines();
            Call("LateUpdate");
            Input.EndFrame();
            foreach (var item in delayed.Where(d => d.at <= Time.time).ToList())
            {
                delayed.Remove(item);
                DestroyNow(item.target);
            }
            if (pendingScene != null) Load();
        }

        static void Call(string message)
        {
            foreach (var behaviour in Behaviours().Where(b => b.started))
                if (behaviour && behaviour.gameObject.activeInHierarchy) Invoke(behaviour, message);
        }

        internal static IEnumerable<GameObject> All()
        {
            foreach (var root in roots.ToList())
                foreach (var gameObject in Tree(root)) yield return gameObject;
        }

        static IEnumerable<GameObject> Tree(GameObject gameObject) =>
            new[] { gameObject }.Concat(gameObject.transform.children.ToList().SelectMany(c => Tree(c.gameObject)));

        static List<MonoBehaviour> Behaviours(IEnumerable<GameObject> objects = null) =>
            (objects ?? All()).Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();

        /// <summary>Calls Awake on every active component not yet awake, under root or in the scene.</summary>
        internal static void Wake(GameObject root = null)
        {
            if (root != null && !All().Contains(root)) return;
            foreach (var behaviour in Behaviours(root == null ? null : Tree(root)).Where(b => !b.awoken))
            {
                behaviour.awoken = true;
                if (behaviour) Invoke(behaviour, "Awake");
            }
        }

        static void Load()
        {
            string name = pendingScene;
            pendingScene = null;
            foreach (var root in roots.Where(r => !kept.Contains(r)).ToList()) DestroyNow(root);
            activeScene = name;
            // A name with no registered builder throws here, after the old scene is already gone;
            // Unity logs an error and keeps the current scene.
            builders[name]();
            Wake();
        }

        internal static void DestroyNow(GameObject gameObject)
        {
            if (!gameObject) return;
            foreach (var each in Tree(gameObject)) each.destroyed = true;
            if (gameObject.transform.parent is null) roots.Remove(gameObject);
            else gameObject.transform.parent.children.Remove(gameObject.transform);
            kept.Remove(gameObject);
        }

        /// <summary>Calls a message method, private ones included; an exception is logged as Unity does.</summary>
        internal static void Invoke(MonoBehaviour behaviour, string methodName, object value = null)
        {
            var method = behaviour.GetType().GetMethod(methodName, AnyMethod);
            if (method == null) return;
            try
            {
                method.Invoke(behaviour, method.GetParameters().Length == 0 ? null : new[] { value });
            }
            catch (TargetInvocationException e)
            {
                Console.WriteLine(e.InnerException);
            }
        }

        internal static Coroutine Run(MonoBehaviour owner, IEnumerator body, string name)
        {
            var routine = new Routine { owner = owner, body = body, name = name };
            routines.Add(routine);
            Advance(routine);
            return new Coroutine();
        }

        internal static void Stop(MonoBehaviour owner, string name)
        {
            foreach (var routine in routines.Where(r => r.owner == owner && r.name == name)) routine.done = true;
        }

        static void Advance(Routine routine)
        {
            try
            {
                routine.done = !routine.body.MoveNext();
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
                routine.done = true;
            }
            if (routine.done) return;
            if (routine.body.Current is WaitForSeconds wait) routine.until = Time.time + wait.seconds;
            // Any other yielded value, a nested Coroutine or an AsyncOperation included, resumes
            // on the next frame here, where Unity waits for it to finish.
            if (routine.body.Current is WaitForSecondsRealtime realtime) routine.untilRealtime = Time.unscaledTime + realtime.seconds;
        }

        static void StepCoroutines()
        {
            foreach (var routine in routines.ToList())
            {
                if (routine.done) continue;
                if (!routine.owner || !routine.owner.gameObject.activeInHierarchy) routine.done = true;
                else if (Time.time >= routine.until && Time.unscaledTime >= routine.untilRealtime) Advance(routine);
            }
            routines.RemoveAll(r => r.done);
        }

        public static IEnumerable<string> Prefs() => PlayerPrefs.Entries();
    }

    public static class Time
    {
        public static float timeScale { get; set; } = 1f;
        /// <summary>
        /// A fixed 0.02 seconds per frame scaled by timeScale; Unity measures the real time since
        /// the last frame.
        /// </summary>
        public static float deltaTime => EngineLoop.FrameTime * timeScale;
        public static float time { get; internal set; }
        public static float unscaledTime { get; internal set; }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    /// <summary>Kept in a file under Application.persistentDataPath, so the next start sees it.</summary>
    public static class PlayerPrefs
    {
        class Store
        {
            public Dictionary<string, int> Ints { get; set; } = new Dictionary<string, int>();
            public Dictionary<string, string> Strings { get; set; } = new Dictionary<string, string>();
        }

        static Store store;
        static string path;

        static Store Current
        {
            get
            {
                string file = Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
                if (file != path)
                {
                    path = file;
                    store = File.Exists(file) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(file)) : new Store();
                }
                return store;
            }
        }

        static void Save()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(path, JsonSerializer.Serialize(store));
        }

        public static int GetInt(string key, int defaultValue = 0) => Current.Ints.TryGetValue(key, out int value) ? value : defaultValue;
        public static string GetString(string key, string defaultValue = "") => Current.Strings.TryGetValue(key, out string value) ? value : defaultValue;

        public static void SetInt(string key, int value)
        {
            Current.Strings.Remove(key);
            Current.Ints[key] = value;
            // Each change writes the whole file at once, while Unity keeps changes in memory until
            // PlayerPrefs.Save or quitting.
            Save();
        }

        public static void SetString(string key, string value)
        {
            Current.Ints.Remove(key);
            Current.Strings[key] = value;
            Save();
        }

        internal static IEnumerable<string> Entries() =>
            Current.Ints.Select(p => p.Key + " = " + p.Value).Concat(Current.Strings.Select(p => p.Key + " = \"" + p.Value + "\"")).OrderBy(s => s, StringComparer.Ordinal);
    }

    public enum KeyCode { None, Escape }

    /// <summary>Set by the host: keys pressed this frame and the mouse position.</summary>
    public static class Input
    {
        internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        static float lastMouseX;
        public static Vector3 mousePosition { get; set; }
        public static void PressKey(KeyCode key) => keysDown.Add(key);
        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);

        /// <summary>"Mouse X" is the mouse's move along x in this frame.</summary>
        public static float GetAxis(string axisName) => axisName == "Mouse X" ? mousePosition.x - lastMouseX : 0f;

        internal static void EndFrame()
        {
            keysDown.Clear();
            lastMouseX = mousePosition.x;
        }
    }

    public static class Screen
    {
        public static int width { get; set; } = 1080;
        public static int height { get; set; } = 1920;
        public static float dpi { get; set; } = 400f;
    }

    public static class Application
    {
        public static string identifier { get; set; } = "";
        public static string productName { get; set; } = "";
        public static string persistentDataPath { get; set; } = ".";
        public static bool isPlaying { get; internal set; } = true;
        /// <summary>
        /// Only prints the address; Unity opens it.
        /// </summary>
        public static void OpenURL(string url) => Console.WriteLine("Application.OpenURL: " + url);

        public static void Quit()
        {
            Console.WriteLine("Application.Quit");
            // Only clears isPlaying, which ends the host's loop; Unity closes the player.
            isPlaying = false;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    /// <summary>A load takes effect at the end of the frame, through the builder the host registered.</summary>
    public static class SceneManager
    {
        public static void LoadScene(string sceneName) => EngineLoop.pendingScene = sceneName;

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            LoadScene(sceneName);
            return new AsyncOperation();
        }

        public static Scene GetActiveScene() => new Scene { name = EngineLoop.activeScene };
    }
}
