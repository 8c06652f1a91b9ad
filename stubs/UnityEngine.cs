// Stand-in for the Unity engine (UnityEngine): only the members that the game calls, with a plain
// scene and frame loop in place of the engine's own. Nothing is rendered.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using Num = System.Numerics;

namespace UnityEngine;

public static class Engine
{
    internal static readonly List<GameObject> objects = new List<GameObject>();

    // Drops every object, as when Unity loads another scene.
    public static void NewScene() => objects.Clear();

    // Plays one frame of the given length: Start where it is due, then FixedUpdate, then Update.
    public static void PlayFrame(float seconds)
    {
        // FixedUpdate runs once a frame here with the frame's time, and LateUpdate never runs.
        // Unity instead steps FixedUpdate on its own fixed interval and calls LateUpdate after
        // Update.
        Time.deltaTime = seconds;
        List<MonoBehaviour> behaviours = objects.SelectMany(go => go.components.OfType<MonoBehaviour>()).ToList();
        foreach (MonoBehaviour b in behaviours.Where(b => b.running && !b.started))
        {
            b.started = true;
            b.call("Start");
        }
        foreach (string method in new[] { "FixedUpdate", "Update" })
        {
            behaviours.Where(b => b.running && b.started).ToList().ForEach(b => b.call(method));
        }
    }
}

public class GameObject
{
    public string name;
    internal readonly List<Component> components = new List<Component>();
    bool active = true;

    public GameObject(string name)
    {
        this.name = name;
        transform = AddComponent<Transform>();
        Engine.objects.Add(this);
    }

    public Transform transform { get; }
    public bool activeSelf => active;
    public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

    // Awake runs on each component whose object is active for the first time.
    public void SetActive(bool value)
    {
        // Only Awake is sent here, while Unity also sends OnEnable and OnDisable as the object
        // turns on or off in the hierarchy.
        active = value;
        if (activeInHierarchy)
        {
            awake(transform);
        }
    }

    static void awake(Transform t)
    {
        if (t.gameObject.active)
        {
            t.gameObject.components.OfType<MonoBehaviour>().ToList().ForEach(b => b.awake());
            t.children.ToList().ForEach(awake);
        }
    }

    public T AddComponent<T>() where T : Component, new()
    {
        T c = new T { gameObject = this };
        components.Add(c);
        if (c is MonoBehaviour b && activeInHierarchy)
        {
            b.awake();
        }
        return c;
    }

    public T GetComponent<T>() where T : class => components.OfType<T>().FirstOrDefault();
}

public class Component
{
    public GameObject gameObject { get; internal set; }
    public Transform transform => gameObject.transform;
    public T GetComponent<T>() where T : class => gameObject.GetComponent<T>();
}

public class Behaviour : Component
{
    public bool enabled = true;
}

public class MonoBehaviour : Behaviour
{
    bool awoken;
    internal bool started;

    internal bool running => enabled && gameObject.activeInHierarchy;

    internal void awake()
    {
        if (!awoken)
        {
            awoken = true;
            call("Awake");
        }
    }

    // Calls the script's own message method, such as Update, where it has one.
    internal void call(string method)
    {
        MethodInfo m = GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        m?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, null, null);
    }
}

// Position and rotation are kept local to the parent; the scale is always one.
public class Transform : Component
{
    Transform parentTrans;
    internal readonly List<Transform> children = new List<Transform>();
    public Vector3 localPosition;
    public Quaternion localRotation = Quaternion.identity;

    public Transform parent
    {
        get => parentTrans;
        set
        {
            // The local position and rotation are kept, so the world pose follows the new parent,
            // unlike Unity, whose parent setter keeps the world pose.
            parentTrans?.children.Remove(this);
            parentTrans = value;
            parentTrans?.children.Add(this);
        }
    }

    public Vector3 position => parentTrans == null ? localPosition : parentTrans.position + parentTrans.rotation * localPosition;

    public Quaternion rotation
    {
        get => parentTrans == null ? localRotation : parentTrans.rotation * localRotation;
        set => localRotation = parentTrans == null ? value : Quaternion.Inverse(parentTrans.rotation) * value;
    }

    public Vector3 forward => rotation * Vector3.forward;
    public Vector3 up => rotation * Vector3.up;
    public Vector3 TransformDirection(Vector3 direction) => rotation * direction;
    public Vector3 InverseTransformDirection(Vector3 direction) => Quaternion.Inverse(rotation) * direction;

    // Finds a child, active or not, by name or by a path of names such as "Like/Image".
    public Transform Find(string path)
    {
        Transform t = this;
        foreach (string name in path.Split('/'))
        {
            t = t?.children.Find(c => c.gameObject.name == name);
        }
        return t;
    }

    public List<Transform>.Enumerator GetEnumerator() => children.GetEnumerator();
}

public struct Vector3(float x, float y, float z)
{
    public float x = x, y = y, z = z;

    public static Vector3 up => new Vector3(0f, 1f, 0f);
    public static Vector3 forward => new Vector3(0f, 0f, 1f);
    internal Num.Vector3 num => new Num.Vector3(x, y, z);
    internal static Vector3 from(Num.Vector3 v) => new Vector3(v.X, v.Y, v.Z);
    public static Vector3 operator +(Vector3 a, Vector3 b) => from(a.num + b.num);
    public static Vector3 operator -(Vector3 a, Vector3 b) => from(a.num - b.num);

    public static float Angle(Vector3 from, Vector3 to)
    {
        float lengths = from.num.Length() * to.num.Length();
        return lengths < 1e-15f ? 0f : (float)(Math.Acos(Math.Clamp(Num.Vector3.Dot(from.num, to.num) / lengths, -1f, 1f)) * 180.0 / Math.PI);
    }

    public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2}, {2:F2})", x, y, z);
}

public struct Quaternion
{
    Num.Quaternion q;

    public static Quaternion identity => new Quaternion { q = Num.Quaternion.Identity };
    public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion { q = a.q * b.q };
    public static Vector3 operator *(Quaternion rotation, Vector3 v) => Vector3.from(Num.Vector3.Transform(v.num, rotation.q));
    public static Quaternion Inverse(Quaternion rotation) => new Quaternion { q = Num.Quaternion.Inverse(rotation.q) };

    // A half turn goes about any axis square to the direction.
    public static Quaternion FromToRotation(Vector3 fromDirection, Vector3 toDirection)
    {
        float angle = Vector3.Angle(fromDirection, toDirection);
        Num.Vector3 axis = Num.Vector3.Cross(fromDirection.num, toDirection.num);
        if (axis.Length() < 1e-6f)
        {
            axis = Num.Vector3.Cross(fromDirection.num, Math.Abs(fromDirection.x) < 0.9f ? Num.Vector3.UnitX : Num.Vector3.UnitY);
        }
        return angle < 1e-3f ? identity : new Quaternion { q = Num.Quaternion.CreateFromAxisAngle(Num.Vector3.Normalize(axis), (float)(angle * Math.PI / 180.0)) };
    }
}

public struct Color
{
    public float r, g, b, a;
}

public class Material
{
    public Color color = new Color { r = 1f, g = 1f, b = 1f, a = 1f };
}

public class MeshRenderer : Component
{
    public Material material = new Material();
}

public class LensFlare : Behaviour
{
}

public class Camera : Behaviour
{
    /// <summary>
    /// The first enabled camera on an active object counts as main here, unlike Unity, which takes
    /// only a camera tagged MainCamera.
    /// </summary>
    public static Camera main => Engine.objects.Select(go => go.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled && c.gameObject.activeInHierarchy);
}

public struct Keyframe(float time, float value)
{
    public float time = time, value = value;
}

// Linear between keys, and held at the first and last key outside them.
public class AnimationCurve(params Keyframe[] keys)
{
    public float Evaluate(float time)
    {
        int i = Array.FindIndex(keys, k => k.time >= time);
        if (i <= 0)
        {
            return keys[i < 0 ? keys.Length - 1 : 0].value;
        }
        Keyframe a = keys[i - 1], b = keys[i];
        return a.value + (b.value - a.value) * (time - a.time) / (b.time - a.time);
    }
}

// Plays nothing: it keeps the name of the state last asked for.
public class Animator : Behaviour
{
    public string state { get; private set; }
    public void Play(string stateName) => state = stateName;
}

public static class Time
{
    public static float deltaTime { get; internal set; }
}

public static class Application
{
    /// <summary>
    /// Prints the address instead of opening it, unlike Unity.
    /// </summary>
    public static void OpenURL(string url) => Console.WriteLine("OpenURL " + url);
}

public static class Debug
{
    public static void Log(object message) => Console.WriteLine(message);
}

// Kept in memory, every value as text.
public static class PlayerPrefs
{
    static readonly Dictionary<string, string> values = new Dictionary<string, string>();

    public static int GetInt(string key, int defaultValue = 0) => int.TryParse(GetString(key), out int value) ? value : defaultValue;
    public static void SetInt(string key, int value) => values[key] = value.ToString(CultureInfo.InvariantCulture);
    public static string GetString(string key, string defaultValue = "") => values.GetValueOrDefault(key, defaultValue);
    public static void SetString(string key, string value) => values[key] = value;
    public static void DeleteAll() => values.Clear();
}

public class TextAsset
{
    public string text;
}

// Loads a text file from the Resources folder beside the program.
public static class Resources
{
    public static T Load<T>(string path) where T : class
    {
        // A file with any extension in a Resources folder beside the program counts here, and a
        // missing folder throws. Unity loads assets built into the player and returns null when
        // none is found.
        string file = Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "Resources"), path + ".*").FirstOrDefault();
        return file == null ? null : new TextAsset { text = File.ReadAllText(file) } as T;
    }
}

// Reads public fields, as Unity does.
public static class JsonUtility
{
    public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, new JsonSerializerOptions { IncludeFields = true });
}
