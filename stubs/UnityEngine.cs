// Stand-in for the Unity engine: what src/ calls, and Engine, which the start drives.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public struct Vector2(float x, float y)
{
    public float x = x, y = y;
    public static implicit operator Vector2(Vector3 v) => new(v.x, v.y);
    public static implicit operator Vector3(Vector2 v) => new(v.x, v.y, 0);
}

public struct Vector3(float x, float y, float z)
{
    public float x = x, y = y, z = z;
    public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => new(Mathf.Lerp(a.x, b.x, t), Mathf.Lerp(a.y, b.y, t), Mathf.Lerp(a.z, b.z, t));
    /// <summary>
    /// Prints only x and y, to two places; Unity's Vector3 prints all three components.
    /// </summary>
    public override string ToString() => $"({x:0.00}, {y:0.00})";
}

public static class Mathf
{
    public static float Clamp(float value, float min, float max) => Math.Max(min, Math.Min(max, value));
    public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp(t, 0, 1);
}

public static class Random
{
    static readonly System.Random random = new();
    public static float Range(float min, float max) => min + (max - min) * random.Next(1000001) / 1000000f;
    public static int Range(int min, int max) => random.Next(min, max);
}

/// <summary>
/// A fixed step here; in Unity deltaTime is the measured time of the last frame.
/// </summary>
public static class Time { public const float deltaTime = 0.02f; }
/// <summary>
/// Fixed at 480 by 800; Unity reports the real screen or window size.
/// </summary>
public static class Screen { public const int width = 480, height = 800; }
public static class Debug { public static void Log(object message) => Console.WriteLine(message); }
public enum KeyCode { Space, DownArrow }
public enum TouchPhase { Ended }
public struct Touch { public TouchPhase phase; public Vector2 position; }

public static class Input
{
    public static readonly HashSet<KeyCode> keys = new();
    public static readonly List<Touch> touches = new();
    public static bool GetKeyDown(KeyCode key) => keys.Contains(key);
    public static int touchCount => touches.Count;
    public static Touch GetTouch(int index) => touches[index];
}

public static class PlayerPrefs
{
    // Kept in files PlayerPrefs.<key> in the working folder.
    public static int GetInt(string key, int defaultValue) => File.Exists("PlayerPrefs." + key) ? int.Parse(File.ReadAllText("PlayerPrefs." + key)) : defaultValue;
    public static void SetInt(string key, int value) => File.WriteAllText("PlayerPrefs." + key, value.ToString());
}

public class GameObject
{
    public string name, tag;
    public bool activeSelf = true;
    public readonly Transform transform;
    internal readonly List<Component> components = new();
    public GameObject(string name) { this.name = name; transform = AddComponent<Transform>(); Engine.objects.Add(this); }
    /// <summary>
    /// Only this object's flag changes; unlike Unity, its children stay active and findable.
    /// </summary>
    public void SetActive(bool value) => activeSelf = value;
    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

    public T AddComponent<T>() where T : Component, new() { var component = new T { gameObject = this }; components.Add(component); return component; }

    /// <summary>
    /// A message no script handles is silently dropped; Unity's default SendMessage logs an error
    /// when nothing receives it.
    /// </summary>
    public void SendMessage(string methodName, params object[] args) => Array.ForEach(components.OfType<MonoBehaviour>().ToArray(), s => s.Call(methodName, args));

    // A name or a "Parent/Child" path; active objects only.
    public static GameObject Find(string path) => Engine.objects.FirstOrDefault(o => o.activeSelf && path == (path.Contains('/') ? o.transform.parent?.gameObject.name + "/" : "") + o.name);
    public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.objects.Where(o => o.activeSelf && o.tag == tag).ToArray();
}

public class Component
{
    public GameObject gameObject;
    public Transform transform => gameObject.transform;
    public string tag => gameObject.tag;
    public T GetComponent<T>() => gameObject.GetComponent<T>();
}

/// <summary>
/// Plain fields: a child's position does not follow its parent, unlike a Unity Transform.
/// </summary>
public class Transform : Component { public Vector3 position; public Transform parent; }
public class Light : Component { public float spotAngle; }
public class SpriteRenderer : Component { }
public class Rigidbody2D : Component { public Vector2 velocity; }
public class Collider2D : Component
{
    public Vector2 size = new(1, 1);

    // How far a point lies outside this box grown by a size; 0 inside.
    internal float Distance(Vector2 point, Vector2 grow)
    {
        var c = transform.position;
        float dx = Math.Max(Math.Abs(point.x - c.x) - (size.x + grow.x) / 2, 0), dy = Math.Max(Math.Abs(point.y - c.y) - (size.y + grow.y) / 2, 0);
        return (float)Math.Sqrt(dx * dx + dy * dy);
    }
}

public struct ContactFilter2D { }

public class Animator : Component
{
    public string state; // the last played or triggered
    public void Play(int stateNameHash, int layer, float normalizedTime) => state = stateNameHash.ToString();
    public void Play(string stateName) => state = stateName;
    /// <summary>
    /// Only records the name as the state, whereas Unity sets a trigger parameter that a transition
    /// may consume.
    /// </summary>
    public void SetTrigger(string name) => state = name;
}

public class Camera : Component
{
    public float orthographicSize = 5;
    public static Camera main => Engine.Active<Camera>().FirstOrDefault(c => c.tag == "MainCamera");

    public Vector3 ScreenToWorldPoint(Vector3 p)
    {
        float unit = orthographicSize * 2 / Screen.height;
        var c = transform.position;
        return new(c.x + (p.x - Screen.width / 2f) * unit, c.y + (p.y - Screen.height / 2f) * unit, c.z + p.z);
    }
}

public static class Physics2D
{
    public static int OverlapCircle(Vector2 point, float radius, ContactFilter2D contactFilter, List<Collider2D> results)
    {
        results.Clear();
        results.AddRange(Engine.Active<Collider2D>().Where(col => col.Distance(point, new()) <= radius));
        return results.Count;
    }
}

public class WaitForSeconds(float seconds) { internal readonly float seconds = seconds; }

public class Coroutine(IEnumerator routine)
{
    float wait;

    internal void Step()
    {
        if ((wait -= Time.deltaTime) > 0)
            return;
        if (!routine.MoveNext())
            Engine.coroutines.Remove(this);
        else if (routine.Current is WaitForSeconds w)
            wait = w.seconds;
    }
}

public class MonoBehaviour : Component
{
    internal bool started;

    public Coroutine StartCoroutine(IEnumerator routine)
    {
        var coroutine = new Coroutine(routine);
        Engine.coroutines.Add(coroutine);
        coroutine.Step();
        return coroutine;
    }

    public void StopCoroutine(Coroutine coroutine) => Engine.coroutines.Remove(coroutine);
    internal void Call(string methodName, params object[] args) => GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, args);
}

public static class Engine
{
    public static readonly Dictionary<string, Action> scenes = new();
    public static readonly List<GameObject> objects = new();
    internal static readonly List<Coroutine> coroutines = new();
    internal static string sceneName, nextScene;
    static HashSet<(Collider2D, Collider2D)> touching = new();
    internal static T[] Active<T>() => objects.Where(o => o.activeSelf).SelectMany(o => o.components.OfType<T>()).ToArray();

    public static void Frame()
    {
        foreach (var script in Active<MonoBehaviour>().Where(s => !s.started))
        {
            script.started = true;
            script.Call("Start");
        }
        foreach (var script in Active<MonoBehaviour>())
            script.Call("Update");
        foreach (var coroutine in coroutines.ToArray())
            if (coroutines.Contains(coroutine))
                coroutine.Step();
        foreach (var body in Active<Rigidbody2D>())
            body.transform.position = new(body.transform.position.x + body.velocity.x * Time.deltaTime, body.transform.position.y + body.velocity.y * Time.deltaTime, body.transform.position.z);
        var colliders = Active<Collider2D>();
        var now = (from a in colliders from b in colliders where a != b && a.Distance(b.transform.position, b.size) == 0 select (a, b)).ToHashSet();
        foreach (var (a, b) in now.Except(touching))
            a.gameObject.SendMessage("OnTriggerEnter2D", b);
        touching = now;
        Input.keys.Clear();
        Input.touches.Clear();
        if (nextScene != null)
        {
            objects.Clear();
            coroutines.Clear();
            scenes[sceneName = nextScene]();
            nextScene = null;
        }
    }
}
