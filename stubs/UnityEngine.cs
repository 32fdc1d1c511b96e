// A plain stand-in for the Unity engine: the members the scripts call, with no rendering, physics
// or sound. The host registers each scene's builder and runs the frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public enum SendMessageOptions { DontRequireReceiver }

public enum CursorLockMode { None, Locked }

public class Object
{
    public string name;
    internal bool destroyed;

    public static implicit operator bool(Object obj) => (object)obj != null && !obj.destroyed;

    /// <summary>
    /// Only a GameObject original is handled and its child objects are not copied, unlike Unity,
    /// which clones the whole hierarchy.
    /// </summary>
    public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
    {
        GameObject source = original as GameObject;
        GameObject copy = new GameObject(source.name + "(Clone)");
        copy.tag = source.tag;
        copy.transform.position = position;
        copy.transform.rotation = rotation;
        foreach (Component component in source.components.Where(c => !(c is Transform)))
        {
            copy.Add((Component)component.MemberwiseClone());
        }
        return copy as T;
    }

    /// <summary>
    /// Takes effect at once, whereas Unity destroys after the current Update loop; a destroyed
    /// component also stays in its object's list, where Unity removes it.
    /// </summary>
    public static void Destroy(Object obj)
    {
        obj.destroyed = true;
        if (obj is GameObject item && GameObject.scene.Remove(item))
        {
            item.components.ForEach(component => component.destroyed = true);
            item.SendMessage("OnDestroy", null, SendMessageOptions.DontRequireReceiver);
        }
    }

    public static void DontDestroyOnLoad(Object target) => ((Component)target).gameObject.kept = true;

    /// <summary>
    /// Checks activeSelf only, so children of a hidden object are still found, unlike Unity, which
    /// skips objects inactive in the hierarchy.
    /// </summary>
    public static T[] FindObjectsOfType<T>() where T : Object => GameObject.active.SelectMany(item => item.components.OfType<T>()).ToArray();
}

public class GameObject : Object
{
    // A prefab stays out of the scene.
    internal static List<GameObject> scene = new List<GameObject>();
    internal List<Component> components = new List<Component>();
    internal bool kept;
    /// <summary>
    /// Any tag string is accepted, unlike Unity, which throws for a tag that is not defined.
    /// </summary>
    public string tag = "Untagged";

    public GameObject(string name, bool prefab = false)
    {
        this.name = name;
        if (!prefab)
        {
            scene.Add(this);
        }
        transform = AddComponent<Transform>();
    }

    public Transform transform { get; private set; }

    public bool activeSelf { get; private set; } = true;

    internal static GameObject[] active => scene.Where(item => item.activeSelf).ToArray();

    /// <summary>
    /// Only the flag changes: there is no OnEnable or OnDisable, and coroutines keep going, unlike
    /// Unity.
    /// </summary>
    public void SetActive(bool value) => activeSelf = value;

    public T AddComponent<T>() where T : Component, new() => (T)Add(new T());

    internal Component Add(Component component)
    {
        component.gameObject = this;
        components.Add(component);
        if (scene.Contains(this))
        {
            component.Call("Awake", null);
        }
        return component;
    }

    public T GetComponent<T>() where T : Component => components.Find(component => component is T) as T;

    public T GetComponentInChildren<T>() where T : Component => GetComponent<T>() ?? scene.Where(item => item.transform.parent == transform).Select(item => item.GetComponentInChildren<T>()).FirstOrDefault(found => found != null);

    public void SendMessage(string methodName, object value, SendMessageOptions options)
    {
        foreach (Component component in components.ToArray())
        {
            component.Call(methodName, value);
        }
    }

    public static GameObject FindGameObjectWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();

    public static GameObject[] FindGameObjectsWithTag(string tag) => active.Where(item => item.tag == tag).ToArray();
}

public class Component : Object
{
    public GameObject gameObject { get; internal set; }

    public Transform transform => gameObject.transform;

    public string tag => gameObject.tag;

    public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();

    internal void Call(string methodName, object value)
    {
        MethodInfo method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        method?.Invoke(this, method.GetParameters().Length == 0 ? null : new object[] { value });
    }
}

public class MonoBehaviour : Component
{
    internal bool started;

    public void Invoke(string methodName, float time) => Time.Schedule(this, time, () => Call(methodName, null));

    public void StartCoroutine(IEnumerator routine)
    {
        if (routine.MoveNext())
        {
            // Anything yielded but WaitForSeconds counts as a zero-second wait, unlike Unity,
            // which waits a frame for null and waits out a nested routine.
            Time.Schedule(this, (routine.Current as WaitForSeconds)?.seconds ?? 0f, () => StartCoroutine(routine));
        }
    }
}

public class WaitForSeconds
{
    internal float seconds;

    public WaitForSeconds(float seconds) => this.seconds = seconds;
}

public class Transform : Component
{
    public Vector3 position;
    public Quaternion rotation = Quaternion.identity;
    /// <summary>
    /// Positions are world values, and a parent does not carry its children when it moves, unlike
    /// Unity.
    /// </summary>
    public Transform parent;

    public Transform root => parent == null ? this : parent.root;

    public Vector3 forward
    {
        get
        {
            Quaternion q = rotation;
            return new Vector3(2f * (q.x * q.z + q.w * q.y), 2f * (q.y * q.z - q.w * q.x), 1f - 2f * (q.x * q.x + q.y * q.y));
        }
    }
}

public struct Vector3
{
    public float x;
    public float y;
    public float z;

    public Vector3(float x, float y, float z)
    {
        this.x = x;
        this.y = y;
        this.z = z;
    }

    public float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);

    public Vector3 normalized => magnitude > 0f ? this * (1f / magnitude) : this;

    public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);

    public static Vector3 operator -(Vector3 a, Vector3 b) => a + b * -1f;

    public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
}

public struct Quaternion
{
    public float x;
    public float y;
    public float z;
    public float w;

    public static Quaternion identity => new Quaternion { w = 1f };
}

public class Collider : Component
{
}

public class Collision
{
    public Transform transform;
}

public class Rigidbody : Component
{
    public Vector3 velocity;

    // An impulse on a unit mass.
    public void AddForce(Vector3 force) => velocity = velocity + force;
}

public static class Physics
{
    /// <summary>
    /// Measures to each collider's position, not to its shape as Unity does.
    /// </summary>
    public static Collider[] OverlapSphere(Vector3 position, float radius) => Object.FindObjectsOfType<Collider>().Where(c => (c.transform.position - position).magnitude <= radius).ToArray();
}

public static class Time
{
    public static float timeScale = 1f;
    public static float deltaTime;
    public static float time;
    private static List<(float due, Action action)> _timers = new List<(float due, Action action)>();

    internal static void Schedule(MonoBehaviour owner, float delay, Action action)
    {
        _timers.Add((time + delay, () =>
        {
            if (owner)
            {
                action();
            }
        }));
    }

    // The host runs a frame: Start, Update, then the invokes and coroutines due.
    public static void RunFrame(float seconds)
    {
        deltaTime = seconds * timeScale;
        time += deltaTime;
        MonoBehaviour[] behaviours = Object.FindObjectsOfType<MonoBehaviour>();
        foreach (MonoBehaviour behaviour in behaviours.Where(b => !b.started))
        {
            behaviour.started = true;
            behaviour.Call("Start", null);
        }
        foreach (MonoBehaviour behaviour in behaviours.Where(b => b))
        {
            behaviour.Call("Update", null);
        }
        foreach ((float due, Action action) timer in _timers.ToArray().Where(timer => timer.due <= time))
        {
            _timers.Remove(timer);
            timer.action();
        }
    }
}

public static class Application
{
    public static string loadedLevelName = "";
    public static Dictionary<string, Action> scenes = new Dictionary<string, Action>();

    public static void LoadLevel(string name)
    {
        foreach (GameObject item in GameObject.scene.Where(item => !item.kept).ToArray())
        {
            Object.Destroy(item);
        }
        loadedLevelName = name;
        scenes[name]();
    }

    public static void LoadLevelAdditive(string name) => scenes[name]();
}

public static class PlayerPrefs
{
    // Kept in memory only.
    private static Dictionary<string, object> _values = new Dictionary<string, object>();

    public static int GetInt(string key, int defaultValue = 0) => Get(key, defaultValue);

    public static float GetFloat(string key, float defaultValue = 0f) => Get(key, defaultValue);

    private static T Get<T>(string key, T defaultValue)
    {
        object value;
        return _values.TryGetValue(key, out value) && value is T ? (T)value : defaultValue;
    }

    public static void SetInt(string key, int value) => _values[key] = value;

    public static void SetFloat(string key, float value) => _values[key] = value;

    public static void DeleteAll() => _values.Clear();
}

public static class Debug
{
    public static void Log(object message) => Console.WriteLine(message);
}

public static class Cursor
{
    public static CursorLockMode lockState;
    public static bool visible = true;
}

public static class Random
{
    private static System.Random _random = new System.Random();

    public static int Range(int min, int max) => _random.Next(min, max);
}

public static class Mathf
{
    public static int Max(int a, int b) => Math.Max(a, b);
}

public class RuntimeAnimatorController : Object
{
}

public class AudioClip : Object
{
}

// No sound: a clip plays until Stop.
public class AudioSource : Component
{
    public AudioClip clip;

    public bool isPlaying { get; private set; }

    public void Play() => isPlaying = true;

    public void Stop() => isPlaying = false;
}

// No asset files: a load gives an empty asset named after its path.
public static class Resources
{
    public static Object Load(string path, Type systemTypeInstance)
    {
        Object asset = (Object)Activator.CreateInstance(systemTypeInstance);
        asset.name = path;
        return asset;
    }
}
