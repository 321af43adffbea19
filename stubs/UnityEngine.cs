// Stand-in for the Unity engine's UnityEngine, which can't be had here: only what the game's scripts, the start
// and the tests call, behaving as Unity does where they rely on it. Engine runs the frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using N = System.Numerics;

namespace UnityEngine;

public struct Vector3
{
    public float x, y, z;

    public Vector3(float x, float y, float z = 0) { this.x = x; this.y = y; this.z = z; }

    public static Vector3 zero => new Vector3(0, 0);
    public static Vector3 up => new Vector3(0, 1);
    public Vector3 normalized => Normalize(this);

    public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3 operator -(Vector3 a) => a * -1;
    public static Vector3 operator -(Vector3 a, Vector3 b) => a + -b;
    public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);

    public static Vector3 Normalize(Vector3 v)
    {
        float length = MathF.Sqrt(v.x * v.x + v.y * v.y + v.z * v.z);
        return length > 1e-5f ? v * (1 / length) : zero;
    }

    public static Vector3 Cross(Vector3 a, Vector3 b) =>
        new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);

    public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * Math.Clamp(t, 0, 1);

    public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
}

public struct Quaternion
{
    public float x, y, z, w;

    public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
    Quaternion(N.Quaternion q) : this(q.X, q.Y, q.Z, q.W) { }

    N.Quaternion Q => new N.Quaternion(x, y, z, w);
    public static Quaternion identity => new Quaternion(N.Quaternion.Identity);
    // A zero quaternion normalizes to the identity.
    public Quaternion normalized => Q == default ? identity : new Quaternion(N.Quaternion.Normalize(Q));

    // Degrees, applied about z, then x, then y.
    public static Quaternion Euler(Vector3 angles)
    {
        const float radians = MathF.PI / 180;
        return new Quaternion(N.Quaternion.CreateFromYawPitchRoll(angles.y * radians, angles.x * radians, angles.z * radians));
    }

    // Turns +z to forward, with +y toward up.
    public static Quaternion LookRotation(Vector3 forward, Vector3 up)
    {
        Vector3 f = forward.normalized, r = Vector3.Cross(up, f).normalized, u = Vector3.Cross(f, r);
        return new Quaternion(N.Quaternion.CreateFromRotationMatrix(new N.Matrix4x4(
            r.x, r.y, r.z, 0, u.x, u.y, u.z, 0, f.x, f.y, f.z, 0, 0, 0, 0, 1)));
    }

    public static Quaternion Lerp(Quaternion a, Quaternion b, float t) =>
        new Quaternion(N.Quaternion.Lerp(a.Q, b.Q, Math.Clamp(t, 0, 1)));

    public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(a.Q * b.Q);

    public static Vector3 operator *(Quaternion q, Vector3 v)
    {
        N.Vector3 r = N.Vector3.Transform(new N.Vector3(v.x, v.y, v.z), q.Q);
        return new Vector3(r.X, r.Y, r.Z);
    }

    public override string ToString() => $"({x:F2}, {y:F2}, {z:F2}, {w:F2})";
}

#pragma warning disable 660, 661
public class Object
{
    internal bool destroyed;

    public virtual string name { get; set; }

    // Takes effect at the end of the frame.
    public static void Destroy(GameObject obj) => Engine.doomed.Add(obj);

    public static Object FindObjectOfType(Type type) =>
        Engine.Objects.SelectMany(g => g.components).FirstOrDefault(type.IsInstanceOfType);

    // A destroyed object equals null.
    public static bool operator ==(Object a, Object b) =>
        a is null || a.destroyed ? b is null || b.destroyed : ReferenceEquals(a, b);
    public static bool operator !=(Object a, Object b) => !(a == b);

    public override string ToString() => name;
}

public class GameObject : Object
{
    internal readonly List<Component> components = new();
    /// <summary>
    /// This stub accepts any string as a tag, while Unity throws when it is given a tag that is not
    /// defined in the project.
    /// </summary>
    public string tag = "Untagged";
    public Transform transform { get; }

    public GameObject(string name)
    {
        this.name = name;
        transform = AddComponent<Transform>();
        Engine.Objects.Add(this);
    }

    /// <summary>
    /// Unity calls Awake and OnEnable on a component as soon as it is added; this stub calls
    /// neither, and Start comes only with the next frame.
    /// </summary>
    public T AddComponent<T>() where T : Component, new()
    {
        T component = new T { gameObject = this };
        components.Add(component);
        return component;
    }

    public T GetComponent<T>() => GetComponents<T>().FirstOrDefault();
    public T[] GetComponents<T>() => components.OfType<T>().ToArray();

    // Calls the method, private ones too, on each MonoBehaviour that has it.
    public void SendMessage(string methodName, object value = null)
    {
        // When no component has the method, this stub does nothing, while Unity's SendMessage by
        // default logs an error for a message that has no receiver.
        foreach (MonoBehaviour behaviour in GetComponents<MonoBehaviour>())
        {
            MethodInfo method = Engine.Method(behaviour, methodName);
            method?.Invoke(behaviour, method.GetParameters().Length == 0 ? null : new[] { value });
        }
    }
}

public class Component : Object
{
    public GameObject gameObject { get; internal set; }
    public Transform transform => gameObject.transform;
    public override string name { get => gameObject.name; set => gameObject.name = value; }

    public T GetComponent<T>() => gameObject.GetComponent<T>();
    public bool CompareTag(string tag) => gameObject.tag == tag;
}

public class Transform : Component
{
    Quaternion stored = Quaternion.identity;

    public Vector3 position { get; set; }
    public Quaternion rotation { get => stored; set => stored = value.normalized; }
    public Vector3 up => stored * Vector3.up;
    /// <summary>
    /// Here the parent is only a reference: unlike in Unity, moving or turning the parent does not
    /// move its children.
    /// </summary>
    public Transform parent { get; set; }
}

public class Behaviour : Component
{
    public bool enabled = true;
}

public class MonoBehaviour : Behaviour
{
    internal bool started;

    public void StartCoroutine(IEnumerator routine) => Engine.Resume(this, routine);
}

public class WaitForSeconds
{
    internal readonly float seconds;

    public WaitForSeconds(float seconds) { this.seconds = seconds; }
}

public class Mesh : Object
{
    public Vector3[] vertices;
    public int[] triangles;

    public override string ToString() => $"{name}: {vertices?.Length} vertices, {triangles?.Length / 3} triangles";
}

public class MeshFilter : Component { public Mesh mesh; }
public class MeshRenderer : Behaviour { }
public class Collider : Component { }
public class Canvas : Behaviour { }

public static class Time
{
    public static float time { get; internal set; }
    public static float fixedDeltaTime = 0.02f;
}

public static class Mathf
{
    public static float Sqrt(float f) => MathF.Sqrt(f);
    public static float Pow(float f, float p) => MathF.Pow(f, p);
}

public static class Debug
{
    public static void Log(object message) => Console.WriteLine(message);
}

public static class Application
{
    public static event Action quitting;

    public static void Quit() => quitting?.Invoke();
}

// Does the engine's part: holds the objects of the loaded scene and runs its frames.
public static class Engine
{
    public const float FrameLength = 0.02f;
    public static readonly List<GameObject> Objects = new();
    // Builders by scene name, standing in for the scene files of the build settings.
    public static readonly Dictionary<string, Action> Scenes = new();
    internal static readonly List<GameObject> doomed = new();
    static readonly List<(MonoBehaviour owner, IEnumerator routine, float resumeAt)> routines = new();
    static float fixedTime;

    // Runs the frames of that many seconds.
    public static void Run(float seconds)
    {
        for (int frames = (int)MathF.Round(seconds / FrameLength); frames > 0; frames--)
            Frame();
    }

    static void Frame()
    {
        Time.time += FrameLength;
        List<MonoBehaviour> behaviours = Objects.SelectMany(g => g.GetComponents<MonoBehaviour>()).ToList();
        foreach (MonoBehaviour behaviour in behaviours.Where(b => !b.started))
        {
            behaviour.started = true;
            Call(behaviour, "Start");
        }
        for (; fixedTime + Time.fixedDeltaTime <= Time.time; fixedTime += Time.fixedDeltaTime)
            behaviours.ForEach(b => Call(b, "FixedUpdate"));
        // Unity does not call Start, FixedUpdate or Update on a disabled behaviour; this loop
        // calls them whatever the enabled field holds.
        behaviours.ForEach(b => Call(b, "Update"));
        foreach (var r in routines.ToList().Where(r => r.resumeAt <= Time.time))
        {
            routines.Remove(r);
            Resume(r.owner, r.routine);
        }
        doomed.ForEach(Remove);
        doomed.Clear();
    }

    static void Call(MonoBehaviour behaviour, string name)
    {
        if (!behaviour.destroyed) Method(behaviour, name)?.Invoke(behaviour, null);
    }

    // The most derived method of that name, private ones too, as the engine finds its messages.
    internal static MethodInfo Method(object target, string name)
    {
        for (Type type = target.GetType(); type != null; type = type.BaseType)
        {
            MethodInfo method = type.GetMethod(name, BindingFlags.Instance | BindingFlags.Public |
                BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
            if (method != null) return method;
        }
        return null;
    }

    // Runs the routine to its next yield; a WaitForSeconds holds it that long, anything else a frame.
    internal static void Resume(MonoBehaviour owner, IEnumerator routine)
    {
        if (owner.destroyed || !routine.MoveNext()) return;
        float wait = routine.Current is WaitForSeconds w ? w.seconds : 0;
        routines.Add((owner, routine, Time.time + wait));
    }

    internal static void Remove(GameObject obj)
    {
        Objects.Remove(obj);
        obj.destroyed = true;
        obj.components.ForEach(c => c.destroyed = true);
    }
}
