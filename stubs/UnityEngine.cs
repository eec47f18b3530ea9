// Stand-in for the Unity engine (UnityEngine): objects, components, the frame loop, value types and the services the scripts call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public class Object
{
    internal bool destroyed;
    public virtual string name { get; set; }
    internal virtual bool Alive => !destroyed;

    public static bool operator ==(Object a, Object b) => a is not null && a.Alive ? ReferenceEquals(a, b) : b is null || !b.Alive;
    public static bool operator !=(Object a, Object b) => !(a == b);
    public static implicit operator bool(Object o) => o != null;

    /// <summary>
    /// This stub takes only a GameObject and marks it to die at the next Reap; Unity's Destroy
    /// accepts any Object, including a single component.
    /// </summary>
    public static void Destroy(GameObject obj, float t = 0f) => obj.dieAt = Math.Min(obj.dieAt, Time.time + t);
    /// <summary>
    /// Here only the components are copied and the clone is always active. Unity also clones the
    /// children, keeps the original's active state, and runs Awake during Instantiate, whereas here
    /// Awake waits for the next frame.
    /// </summary>
    public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
    {
        var copy = new GameObject(original.name + "(Clone)") { tag = original.tag };
        copy.components = original.components.Select(c => c.Copy(copy)).ToList();
        copy.transform = copy.GetComponent<Transform>();
        copy.transform.position = position;
        copy.transform.rotation = rotation;
        return copy;
    }
    public static GameObject Instantiate(GameObject original, Transform parent)
    {
        var copy = Instantiate(original, parent.position, parent.rotation);
        copy.transform.parent = parent;
        return copy;
    }
    public static T[] FindObjectsOfType<T>() => GameObject.all.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToArray();
    public static T FindObjectOfType<T>() => FindObjectsOfType<T>().FirstOrDefault();
    public static void DontDestroyOnLoad(GameObject obj) => obj.kept = true;
}

public class GameObject : Object
{
    internal static List<GameObject> all = new();
    internal List<Component> components = new();
    internal bool kept;
    internal float dieAt = float.PositiveInfinity;
    public string tag = "Untagged";
    public Transform transform;
    public bool activeSelf { get; private set; } = true;
    public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

    public GameObject(string name)
    {
        this.name = name;
        transform = (Transform)Add(typeof(RectTransform));
        all.Add(this);
    }
    /// <summary>
    /// Only the flag changes here; Unity also sends OnEnable or OnDisable to the components.
    /// </summary>
    public void SetActive(bool value) => activeSelf = value;
    /// <summary>
    /// Awake is deferred to the next Engine.Frame here, while Unity calls it inside AddComponent on
    /// an active object.
    /// </summary>
    public T AddComponent<T>() where T : Component => (T)Add(typeof(T));
    Component Add(Type type)
    {
        foreach (RequireComponent need in type.GetCustomAttributes(typeof(RequireComponent), true))
        {
            if (!components.Any(need.type.IsInstanceOfType)) Add(need.type);
        }
        var c = (Component)Activator.CreateInstance(type);
        c.gameObject = this;
        components.Add(c);
        return c;
    }
    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
    public static GameObject[] FindGameObjectsWithTag(string tag) => all.Where(g => g.activeInHierarchy && g.tag == tag).ToArray();
    public static GameObject FindGameObjectWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();
    public void SendMessage(string methodName, params object[] args)
    {
        foreach (var c in components.ToArray()) c.Send(methodName, args);
    }
}

public class Component : Object
{
    internal bool awoken, started;
    public GameObject gameObject;
    public bool enabled = true;
    public Transform transform => gameObject.transform;
    public string tag { get => gameObject.tag; set => gameObject.tag = value; }
    public override string name { get => gameObject.name; set => gameObject.name = value; }
    internal override bool Alive => !gameObject.destroyed;
    public T GetComponent<T>() => gameObject.GetComponent<T>();

    internal Component Copy(GameObject owner)
    {
        var c = (Component)MemberwiseClone();
        c.gameObject = owner;
        return c;
    }
    // Messages are found by name, whatever their access, as Unity finds them.
    internal void Send(string methodName, params object[] args)
    {
        GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, args.Select(a => a.GetType()).ToArray())
            ?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, args, null);
    }
}

public class Behaviour : Component { }

public class MonoBehaviour : Behaviour
{
    public void StartCoroutine(IEnumerator routine) => Engine.Resume(this, routine);
    public void InvokeRepeating(string methodName, float time, float repeatRate) => StartCoroutine(Repeat(methodName, time, repeatRate));
    IEnumerator Repeat(string methodName, float time, float repeatRate)
    {
        for (float wait = time; ; wait = repeatRate)
        {
            yield return new WaitForSeconds(wait);
            Send(methodName);
        }
    }
}

public class WaitForSeconds
{
    internal float seconds;
    public WaitForSeconds(float seconds) => this.seconds = seconds;
}

// The frame loop that Unity runs: the host calls Frame for each frame of 0.02 s times Time.timeScale.
public static class Engine
{
    internal static int frame;
    static List<(MonoBehaviour owner, IEnumerator routine, float due, int frame)> routines = new();
    static HashSet<(BoxCollider, BoxCollider)> touching = new();
    internal static event Action tweens;

    public static void Frame()
    {
        frame++;
        Time.deltaTime = 0.02f * Time.timeScale;
        Time.time += Time.deltaTime;
        Each(c => { if (c.awoken) return; c.awoken = true; c.Send("Awake"); }, true);
        // A scene's objects awake as it loads: what they destroy there is gone before Start.
        Reap();
        Each(c => { if (c.started) return; c.started = true; c.Send("Start"); });
        Each(c => c.Send("FixedUpdate"));
        var colliders = Object.FindObjectsOfType<BoxCollider>().Where(c => c.enabled).ToArray();
        var now = new HashSet<(BoxCollider, BoxCollider)>();
        for (int i = 0; i < colliders.Length; i++)
        {
            for (int j = i + 1; j < colliders.Length; j++)
            {
                var (a, b) = (colliders[i], colliders[j]);
                // Trigger events here need only two enabled, overlapping boxes. Unity also
                // requires a Rigidbody and a trigger collider, and sends OnTriggerStay and
                // OnTriggerExit as well.
                if (a.gameObject != b.gameObject && a.Overlaps(b) && now.Add((a, b)) && !touching.Contains((a, b)))
                {
                    a.gameObject.SendMessage("OnTriggerEnter", b);
                    b.gameObject.SendMessage("OnTriggerEnter", a);
                }
            }
        }
        touching = now;
        Each(c => c.Send("Update"));
        tweens?.Invoke();
        foreach (var r in routines.ToArray().Where(r => r.frame < frame && r.due <= Time.time || !r.owner))
        {
            routines.Remove(r);
            if (r.owner) Resume(r.owner, r.routine);
        }
        Reap();
    }

    // Destroys every object, kept ones too, and sets the clock back, as a new run of the program.
    public static void Reset()
    {
        Unload(true);
        routines.Clear();
        Time.time = 0f;
        Time.timeScale = 1f;
    }

    internal static void Unload(bool kept)
    {
        foreach (var g in GameObject.all.ToArray().Where(g => kept || !g.kept)) Kill(g);
    }

    internal static void Resume(MonoBehaviour owner, IEnumerator routine)
    {
        if (routine.MoveNext()) routines.Add((owner, routine, Time.time + ((routine.Current as WaitForSeconds)?.seconds ?? 0f), frame));
    }

    static void Each(Action<Component> message, bool disabledToo = false)
    {
        foreach (var g in GameObject.all.ToArray())
        {
            foreach (var c in g.components.ToArray().Where(c => g.activeInHierarchy && (disabledToo || c.enabled))) message(c);
        }
    }

    static void Reap()
    {
        foreach (var g in GameObject.all.Where(g => g.dieAt <= Time.time).ToArray()) Kill(g);
    }

    static void Kill(GameObject g)
    {
        g.destroyed = true;
        GameObject.all.Remove(g);
    }
}

public class Transform : Component
{
    public Vector3 position, localScale = new Vector3(1f, 1f, 1f);
    public Quaternion rotation;
    public Transform parent;
    public Vector3 localEulerAngles
    {
        get => rotation.eulerAngles;
        set => rotation = Quaternion.Euler(value.x, value.y, value.z);
    }
    /// <summary>
    /// Only this object's own scale and rotation are used; Unity's TransformPoint applies every
    /// parent's transform as well.
    /// </summary>
    public Vector3 TransformPoint(Vector3 p) => position + rotation * new Vector3(p.x * localScale.x, p.y * localScale.y, p.z * localScale.z);
    public void Translate(Vector3 translation) => position += rotation * translation;
    public void LookAt(Transform target) => LookAt(target.position);
    internal void LookAt(Vector3 point)
    {
        var d = point - position;
        double degrees = 180.0 / Math.PI;
        rotation = Quaternion.Euler((float)(-Math.Atan2(d.y, Math.Sqrt(d.x * d.x + d.z * d.z)) * degrees), (float)(Math.Atan2(d.x, d.z) * degrees), 0f);
    }
}

public class RectTransform : Transform { }

public class Rigidbody : Component { }
public class Collider : Component { }

public class BoxCollider : Collider
{
    public Vector3 size = new Vector3(1f, 1f, 1f);
    /// <summary>
    /// Size is compared in world units, ignoring scale and rotation, whereas Unity scales a
    /// BoxCollider by its transform.
    /// </summary>
    internal bool Overlaps(BoxCollider other)
    {
        var d = transform.position - other.transform.position;
        var reach = (size + other.size) / 2f;
        return Math.Abs(d.x) < reach.x && Math.Abs(d.y) < reach.y && Math.Abs(d.z) < reach.z;
    }
}

public class Animator : Behaviour
{
    readonly Dictionary<int, float> floats = new();
    /// <summary>
    /// string.GetHashCode is randomised for each process in .NET, so these ids are stable only
    /// within one run, unlike Unity's fixed hashes.
    /// </summary>
    public static int StringToHash(string name) => name.GetHashCode();
    public float GetFloat(string name) => floats.GetValueOrDefault(StringToHash(name));
    public void SetFloat(int id, float value, float dampTime, float deltaTime) => floats[id] = Mathf.Lerp(floats.GetValueOrDefault(id), value, deltaTime / dampTime);
    /// <summary>
    /// This does nothing, while Unity's Animator.Update advances the animator by deltaTime.
    /// </summary>
    public void Update(float deltaTime) { }
}

// Loops the clip it plays, a second a loop, and sends the clip's event, if any, to its object once a loop.
public class Animation : Behaviour
{
    Dictionary<string, string> events = new();
    string clip;
    float clipTime;
    public void AddEvent(string clipName, string methodName) => events[clipName] = methodName;
    public bool IsPlaying(string name) => clip == name;
    public void Play(string name)
    {
        if (clip != name) clipTime = 0f;
        clip = name;
    }
    void Update()
    {
        clipTime += Time.deltaTime;
        if (clipTime < 1f) return;
        clipTime -= 1f;
        if (clip != null && events.TryGetValue(clip, out var method)) gameObject.SendMessage(method);
    }
}

public static class Time
{
    public static float deltaTime, time, timeScale = 1f;
}

public static class Mathf
{
    public static float Lerp(float a, float b, float t) => a + (b - a) * Math.Clamp(t, 0f, 1f);
}

public static class Random
{
    static readonly System.Random random = new System.Random();
    public static int Range(int min, int max) => random.Next(min, max);
}

public static class Debug
{
    public static void Log(object message) => Console.WriteLine(message);
    public static void LogWarning(object message, Object context) => Log(message);
}

// Each pref is kept in a small file in the working directory, so that it outlives the program.
public static class PlayerPrefs
{
    public static int GetInt(string key, int defaultValue) => File.Exists("PlayerPrefs." + key) ? int.Parse(File.ReadAllText("PlayerPrefs." + key)) : defaultValue;
    public static void SetInt(string key, int value) => File.WriteAllText("PlayerPrefs." + key, value.ToString());
}

public static class Application
{
    public static event Action quitting;
    /// <summary>
    /// This only raises quitting and returns, while Unity's Quit closes the player.
    /// </summary>
    public static void Quit() => quitting?.Invoke();
    public static void OpenURL(string url) => Console.WriteLine("Opening " + url);
}

public enum KeyCode { Escape }

public static class Input
{
    public static KeyCode? held;
    public static bool GetKey(KeyCode key) => held == key;
}

public enum Space { World, Self }

public class SerializeField : Attribute { }
public class HideInInspector : Attribute { }

public class RequireComponent : Attribute
{
    internal Type type;
    public RequireComponent(Type type) => this.type = type;
}

public struct Vector3
{
    public float x, y, z;
    public Vector3(float x, float y, float z) => (this.x, this.y, this.z) = (x, y, z);
    public static Vector3 zero => new Vector3(0f, 0f, 0f);
    public static Vector3 forward => new Vector3(0f, 0f, 1f);
    internal float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);

    public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
    public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
    public static Vector3 operator /(Vector3 a, float d) => a * (1f / d);
    public static bool operator ==(Vector3 a, Vector3 b) => (a - b).magnitude < 1e-5f;
    public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);

    public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;
    public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * Math.Clamp(t, 0f, 1f);
    public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
    {
        var d = target - current;
        return d.magnitude <= maxDistanceDelta ? target : current + d / d.magnitude * maxDistanceDelta;
    }
    public override string ToString() => $"({x:0.0}, {y:0.0}, {z:0.0})";
}

public struct Vector2
{
    public float x, y;
    public Vector2(float x, float y) => (this.x, this.y) = (x, y);
    public static Vector2 zero => new Vector2(0f, 0f);
    public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.x - b.x, a.y - b.y);
}

// A rotation kept as Euler angles in degrees, applied as Unity does: roll (z), pitch (x), then yaw (y).
public struct Quaternion
{
    public Vector3 eulerAngles { get; private set; }
    public static Quaternion identity => new Quaternion();
    public static Quaternion Euler(float x, float y, float z) => new Quaternion { eulerAngles = new Vector3(Wrap(x), Wrap(y), Wrap(z)) };
    static float Wrap(float degrees) => (degrees % 360f + 360f) % 360f;

    public static Vector3 operator *(Quaternion q, Vector3 v)
    {
        var radians = q.eulerAngles * (MathF.PI / 180f);
        var rotation = System.Numerics.Quaternion.CreateFromYawPitchRoll(radians.y, radians.x, radians.z);
        var r = System.Numerics.Vector3.Transform(new System.Numerics.Vector3(v.x, v.y, v.z), rotation);
        return new Vector3(r.X, r.Y, r.Z);
    }
}

public struct Color
{
    public float r, g, b, a;
    public Color(float r, float g, float b) => (this.r, this.g, this.b, a) = (r, g, b, 1f);
    public static Color red => new Color(1f, 0f, 0f);
    public static Color white => new Color(1f, 1f, 1f);
    public static Color Lerp(Color from, Color to, float t)
    {
        t = Math.Clamp(t, 0f, 1f);
        return new Color(from.r + (to.r - from.r) * t, from.g + (to.g - from.g) * t, from.b + (to.b - from.b) * t);
    }
}
