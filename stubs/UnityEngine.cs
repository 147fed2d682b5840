// Stand-in for the Unity engine (no engine package is served): the objects, components, frame loop,
// coroutines, trigger messages, PlayerPrefs and the other members that the scripts in src/ call, with
// the behaviour they rely on. Engine is the host's side: it registers the scenes and steps the frames.
// Simplifications: a trigger touches a collider whose position lies within 1 unit of its own;
// PlayerPrefs live in memory; art (sprites, materials, clips) is a named placeholder.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        // A destroyed object compares equal to null and reads as false.
        public static implicit operator bool(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }
        public static bool operator ==(Object a, Object b) { return (bool)a == (bool)b && (!a || ReferenceEquals(a, b)); }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override string ToString() { return name; }

        // Takes effect at the end of the frame.
        public static void Destroy(Object obj) { Engine.destroyQueue.Add(obj); }
        /// <summary>
        /// The argument is cast to GameObject, so passing a component throws here, while Unity
        /// keeps that component's whole GameObject.
        /// </summary>
        public static void DontDestroyOnLoad(Object obj) { ((GameObject)obj).keep = true; }
        public static T FindObjectOfType<T>() where T : Object
        {
            return Engine.Active().SelectMany(g => g.components.OfType<T>()).FirstOrDefault();
        }
    }

    public class GameObject : Object
    {
        public Transform transform;
        /// <summary>
        /// Any string can be assigned as a tag in this stub; Unity throws for a tag that is not
        /// defined in the project.
        /// </summary>
        public string tag = "Untagged";
        internal List<Component> components = new List<Component>();
        internal bool keep;
        bool active = true;

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            transform = components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
            Attach(transform);
            Engine.objects.Add(this);
            foreach (Type type in components.Where(t => t != typeof(RectTransform))) AddComponent(type);
        }

        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy
        {
            get { return active && !destroyed && !Engine.loading && (!transform.parent || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            bool was = activeInHierarchy;
            active = value;
            if (was != activeInHierarchy) Engine.Activate(this, !was);
        }

        public Component AddComponent(Type type)
        {
            Component component = (Component)Activator.CreateInstance(type);
            Attach(component);
            if (activeInHierarchy) Engine.Activate(this, true);
            return component;
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        void Attach(Component component)
        {
            component.gameObject = this;
            // The name is copied once, when the component is attached, so renaming the GameObject
            // later leaves its components' names unchanged, unlike Unity, where a component's name
            // is its GameObject's.
            component.name = name;
            components.Add(component);
        }

        public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<T> found = new List<T>();
            Collect(transform, includeInactive, found);
            return found.ToArray();
        }

        static void Collect<T>(Transform t, bool includeInactive, List<T> found)
        {
            if (!includeInactive && !t.gameObject.activeInHierarchy) return;
            found.AddRange(t.gameObject.components.OfType<T>());
            foreach (Transform child in t.children) Collect(child, includeInactive, found);
        }

        public bool CompareTag(string value) { return tag == value; }

        // Find and FindGameObjectWithTag see active objects only.
        public static GameObject Find(string name) { return Engine.Active().FirstOrDefault(g => g.name == name); }
        public static GameObject FindGameObjectWithTag(string tag) { return Engine.Active().FirstOrDefault(g => g.tag == tag); }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public string tag { get { return gameObject.tag; } }

        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public T GetComponentInChildren<T>() { return GetComponentsInChildren<T>(false).FirstOrDefault(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return gameObject.GetComponentsInChildren<T>(includeInactive); }
    }

    public class Transform : Component
    {
        internal List<Transform> children = new List<Transform>();
        Transform parentTransform;

        /// <summary>
        /// Position is a plain stored value: it is neither relative to the parent nor moved with
        /// it, unlike Unity, where a child's world position follows its parent.
        /// </summary>
        public Vector3 position { get; set; }
        public Quaternion rotation { get; set; }
        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                if (parentTransform) parentTransform.children.Remove(this);
                parentTransform = value;
                if (value) value.children.Add(this);
            }
        }

        public Transform GetChild(int index) { return children[index]; }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;

        // Corners of the rect around a centred pivot: bottom left, top left, top right, bottom right.
        public void GetLocalCorners(Vector3[] corners)
        {
            float x = sizeDelta.x / 2, y = sizeDelta.y / 2;
            corners[0] = new Vector3(-x, -y, 0);
            corners[1] = new Vector3(-x, y, 0);
            corners[2] = new Vector3(x, y, 0);
            corners[3] = new Vector3(x, -y, 0);
        }
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;

        public bool enabled
        {
            get { return isEnabled; }
            set
            {
                isEnabled = value;
                if (this is MonoBehaviour && gameObject.activeInHierarchy) Engine.Switch((MonoBehaviour)this, value);
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started, isOn;

        // Runs to the first yield at once; stops when the object is deactivated or destroyed.
        public void StartCoroutine(IEnumerator routine) { Engine.Run(this, routine); }
        public void Invoke(string methodName, float time) { StartCoroutine(InvokeLater(methodName, time, Cancels(methodName))); }

        // CancelInvoke drops the calls of that name still waiting.
        readonly Dictionary<string, int> cancels = new Dictionary<string, int>();
        public void CancelInvoke(string methodName) { cancels[methodName] = Cancels(methodName) + 1; }
        int Cancels(string methodName) { int n; cancels.TryGetValue(methodName, out n); return n; }

        IEnumerator InvokeLater(string methodName, float time, int cancelsBefore)
        {
            yield return new WaitForSeconds(time);
            if (Cancels(methodName) == cancelsBefore) Engine.Call(this, methodName);
        }

        public static void print(object message) { Debug.Log(message); }
    }

    public class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public static class Engine
    {
        class Routine { public MonoBehaviour owner; public IEnumerator routine; public float wait; }

        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<Object> destroyQueue = new List<Object>();
        internal static HashSet<(Collider, Collider)> ignored = new HashSet<(Collider, Collider)>();
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
        static List<Routine> routines = new List<Routine>();
        static SortedDictionary<int, (string name, Action build)> scenes = new SortedDictionary<int, (string, Action)>();
        internal static bool loading;
        internal static int pending = -1;
        internal static Scene activeScene;

        // Set by Application.Quit; the host ends its run.
        public static bool quit;

        // A scene is a build index, a name and the code that builds its objects (they wake once it is built).
        public static void AddScene(int index, string name, Action build) { scenes[index] = (name, build); }

        internal static int IndexOf(string name)
        {
            foreach (var scene in scenes) if (scene.Value.name == name) return scene.Key;
            Debug.LogError("Scene '" + name + "' is not in the build");
            return -1;
        }

        public static List<GameObject> Active() { return objects.Where(g => g.activeInHierarchy).ToList(); }

        // Drops every object, scheduled call, preference and scene load, for a fresh start.
        public static void Reset()
        {
            foreach (GameObject g in objects.Where(o => !o.transform.parent).ToList()) Kill(g);
            routines.Clear();
            destroyQueue.Clear();
            touching.Clear();
            ignored.Clear();
            PlayerPrefs.prefs.Clear();
            Time.timeScale = 1;
            pending = -1;
            quit = false;
        }

        // One frame of the given length: a pending scene load, Start, Update, triggers, timers, destroys.
        public static void Step(float seconds)
        {
            if (pending >= 0) Load();
            foreach (MonoBehaviour mb in Behaviours().Where(b => !b.started))
            {
                mb.started = true;
                Call(mb, "Start");
            }
            foreach (MonoBehaviour mb in Behaviours().Where(b => b.started)) Call(mb, "Update");
            Triggers();
            float scaled = seconds * Time.timeScale;
            foreach (Routine r in routines.ToList())
            {
                if (!r.owner || !r.owner.gameObject.activeInHierarchy) routines.Remove(r);
                else if ((r.wait -= scaled) <= 0.0001f) Next(r);
            }
            // Only GameObjects are removed; a component passed to Destroy stays attached and
            // running in this stub, unlike Unity, which removes it.
            foreach (GameObject g in destroyQueue.OfType<GameObject>().ToList()) if (g) Kill(g);
            destroyQueue.Clear();
        }

        static List<MonoBehaviour> Behaviours()
        {
            return Active().SelectMany(g => g.components.OfType<MonoBehaviour>()).Where(b => b.enabled).ToList();
        }

        static void Load()
        {
            int index = pending;
            pending = -1;
            foreach (GameObject g in objects.Where(o => !o.transform.parent && !o.keep).ToList()) Kill(g);
            activeScene = new Scene { buildIndex = index, name = scenes[index].name };
            int first = objects.Count;
            loading = true;
            try { scenes[index].build(); }
            finally { loading = false; }
            foreach (GameObject g in objects.Skip(first).Where(o => !o.transform.parent).ToList())
                if (g.activeInHierarchy) Activate(g, true);
        }

        // Awake the first time an object is active, then OnEnable; OnDisable when it goes inactive.
        internal static void Activate(GameObject g, bool on)
        {
            foreach (MonoBehaviour mb in g.components.OfType<MonoBehaviour>().ToList())
            {
                if (on && !mb.awoken)
                {
                    mb.awoken = true;
                    Call(mb, "Awake");
                }
                if (mb.enabled) Switch(mb, on);
            }
            foreach (Transform child in g.transform.children.ToList())
                if (child.gameObject.activeSelf) Activate(child.gameObject, on);
        }

        internal static void Switch(MonoBehaviour mb, bool on)
        {
            if (mb.isOn == on) return;
            mb.isOn = on;
            Call(mb, on ? "OnEnable" : "OnDisable");
        }

        static void Kill(GameObject g)
        {
            if (g.activeInHierarchy) Activate(g, false);
            g.transform.parent = null;
            Mark(g);
        }

        static void Mark(GameObject g)
        {
            g.destroyed = true;
            objects.Remove(g);
            foreach (Component c in g.components) c.destroyed = true;
            foreach (Transform child in g.transform.children) Mark(child.gameObject);
        }

        internal static void Run(MonoBehaviour owner, IEnumerator routine)
        {
            Routine r = new Routine { owner = owner, routine = routine };
            routines.Add(r);
            Next(r);
        }

        static void Next(Routine r)
        {
            bool more = false;
            Safe(() => more = r.routine.MoveNext());
            if (!more)
            {
                routines.Remove(r);
                return;
            }
            WaitForSeconds wait = r.routine.Current as WaitForSeconds;
            r.wait = wait != null ? wait.seconds : 0;
        }

        // A script's magic method by name, whatever its access.
        internal static void Call(MonoBehaviour mb, string method, params object[] args)
        {
            MethodInfo m = mb.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (m != null) Safe(() => m.Invoke(mb, m.GetParameters().Length == 0 ? null : args));
        }

        // An exception in a script's callback is logged and play goes on.
        internal static void Safe(Action action)
        {
            try { action(); }
            catch (Exception e)
            {
                if (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
                Debug.LogError(e.GetType().Name + ": " + e.Message + " in " + e.TargetSite?.DeclaringType?.Name + "." + e.TargetSite?.Name);
            }
        }

        static void Triggers()
        {
            List<Collider> colliders = Active().SelectMany(g => g.components.OfType<Collider>()).ToList();
            HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    // No Rigidbody is needed and collider shapes are ignored, unlike Unity, which
                    // sends trigger messages only when one of the two objects has a Rigidbody or
                    // CharacterController.
                    if ((a.isTrigger || b.isTrigger) && a.gameObject != b.gameObject && !ignored.Contains((a, b)) && !ignored.Contains((b, a))
                        && Vector3.Distance(a.transform.position, b.transform.position) < 1) now.Add((a, b));
                }
            foreach (var pair in touching.Where(p => !now.Contains(p) && p.Item1.gameObject.activeInHierarchy && p.Item2.gameObject.activeInHierarchy).ToList())
                Touch(pair, "OnTriggerExit");
            foreach (var pair in now.Where(p => !touching.Contains(p)).ToList()) Touch(pair, "OnTriggerEnter");
            foreach (var pair in now) Touch(pair, "OnTriggerStay");
            touching = now;
        }

        // Trigger messages reach every script on both objects, enabled or not.
        static void Touch((Collider, Collider) pair, string message)
        {
            foreach (MonoBehaviour mb in pair.Item1.gameObject.components.OfType<MonoBehaviour>().ToList()) Call(mb, message, pair.Item2);
            foreach (MonoBehaviour mb in pair.Item2.gameObject.components.OfType<MonoBehaviour>().ToList()) Call(mb, message, pair.Item1);
        }
    }

    public static class PlayerPrefs
    {
        internal static Dictionary<string, object> prefs = new Dictionary<string, object>();

        static T Get<T>(string key, T defaultValue) { return prefs.TryGetValue(key, out object v) && v is T t ? t : defaultValue; }

        public static int GetInt(string key, int defaultValue = 0) { return Get(key, defaultValue); }
        public static float GetFloat(string key, float defaultValue = 0) { return Get(key, defaultValue); }
        public static string GetString(string key, string defaultValue = "") { return Get(key, defaultValue); }
        public static void SetInt(string key, int value) { prefs[key] = value; }
        public static void SetFloat(string key, float value) { prefs[key] = value; }
        public static void SetString(string key, string value) { prefs[key] = value; }
    }

    public static class Time
    {
        public static float timeScale = 1;
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogError(object message) { Console.WriteLine("Error: " + message); }
    }

    public static class Application
    {
        /// <summary>
        /// A fixed value in this stub; in Unity it comes from the project's player settings.
        /// </summary>
        public static string identifier = "com.example.shooter";

        /// <summary>
        /// Only logs the link; Unity opens it.
        /// </summary>
        public static void OpenURL(string url) { Debug.Log("OpenURL " + url); }
        public static void Quit()
        {
            Debug.Log("Application.Quit");
            // Only sets the flag; frames stop because the host loop checks it, while Unity ends
            // the player.
            Engine.quit = true;
        }
    }

    public static class Random
    {
        static System.Random random = new System.Random();

        // The int overload excludes max.
        public static int Range(int min, int max) { return random.Next(min, max); }
    }

    public static class Mathf
    {
        public static float Abs(float f) { return Math.Abs(f); }
    }

    public static class Physics
    {
        public static void IgnoreCollision(Collider a, Collider b, bool ignore)
        {
            if (ignore) Engine.ignored.Add((a, b));
            else Engine.ignored.Remove((a, b));
        }
    }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        internal static float Distance(Vector3 a, Vector3 b) { return (float)Math.Sqrt((a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y) + (a.z - b.z) * (a.z - b.z)); }
        public override string ToString() { return "(" + x + ", " + y + ", " + z + ")"; }
    }

    public struct Quaternion
    {
        public float x, y, z, w;
        public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
        public override string ToString() { return "(" + x + ", " + y + ", " + z + ", " + w + ")"; }
    }

    public class Collider : Component { public bool isTrigger; }
    public class BoxCollider : Collider { }
    public class CapsuleCollider : Collider { }
    public class Rigidbody : Component { public bool isKinematic; }
    public class ParticleSystem : Component { }
    public class Animator : Behaviour { }
    public class SkinnedMeshRenderer : Component { public Material material; }

    public class Camera : Behaviour
    {
        // The camera tagged "MainCamera".
        public static Camera main { get { return GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>(); } }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        public bool isPlaying;

        /// <summary>
        /// Only sets the flag, which then stays true and plays no sound; in Unity, isPlaying turns
        /// false once a clip ends.
        /// </summary>
        public void Play() { isPlaying = true; }
    }

    public class AudioClip : Object { }
    public class Sprite : Object { }
    public class Material : Object { }
    public class Mesh : Object { }
    public class Event { }

    public class SerializeField : Attribute { }
    public class HideInInspector : Attribute { }
    public class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
    public class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }
    public class RequireComponent : Attribute { public RequireComponent(Type type) { } }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent
    {
        List<UnityAction> calls = new List<UnityAction>();

        public void AddListener(UnityAction call) { calls.Add(call); }
        public void RemoveAllListeners() { calls.Clear(); }
        public void Invoke() { foreach (UnityAction call in calls.ToList()) Engine.Safe(() => call()); }
    }

    public class UnityEvent<T0>
    {
        List<UnityAction<T0>> calls = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call) { calls.Add(call); }
        public void Invoke(T0 arg0) { foreach (UnityAction<T0> call in calls.ToList()) Engine.Safe(() => call(arg0)); }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex;
        public string name;
    }

    // LoadScene takes effect at the next frame and destroys all but DontDestroyOnLoad objects.
    public static class SceneManager
    {
        public static void LoadScene(int sceneBuildIndex) { Engine.pending = sceneBuildIndex; }
        public static void LoadScene(string sceneName) { Engine.pending = Engine.IndexOf(sceneName); }
        public static Scene GetActiveScene() { return Engine.activeScene; }
    }
}

namespace UnityEngine.UI
{
    public class Selectable : Behaviour { public bool interactable = true; }
    public class Button : Selectable { public Events.UnityEvent onClick = new Events.UnityEvent(); }
    public class Text : Behaviour { public string text = ""; }
    public class InputField : Behaviour { public string text = ""; }

    public class Image : Behaviour
    {
        public Sprite sprite;
        public float fillAmount = 1;
    }

    // Clamps to 0..maxValue and fires onValueChanged when the value changes.
    public class Slider : Behaviour
    {
        float max = 1, current;
        public Events.UnityEvent<float> onValueChanged = new Events.UnityEvent<float>();

        public float maxValue
        {
            get { return max; }
            set
            {
                max = value;
                this.value = current;
            }
        }

        public float value
        {
            get { return current; }
            set
            {
                float v = Math.Max(0, Math.Min(max, value));
                if (v == current) return;
                current = v;
                onValueChanged.Invoke(v);
            }
        }
    }
}

namespace UnityStandardAssets.ImageEffects
{
    public class MotionBlur : UnityEngine.Behaviour { }
}
