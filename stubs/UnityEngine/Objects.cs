// A stand-in for the Unity engine, not Unity itself: objects, components, the transform hierarchy
// and the host's scene and frame loop. A parent's scale does not carry to its children here.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public class Object
{
    public string name;

    public static void Destroy(Object obj)
    {
        // Only a GameObject is queued, and it leaves the scene when the frame ends; a component
        // passed here is ignored, while Unity removes it.
        if (obj is GameObject gameObject) Scene.destroyed.Add(gameObject);
    }

    // Copies the whole hierarchy. The copies' public fields take the original's values, and a
    // reference to an object inside the hierarchy points at its copy.
    public static GameObject Instantiate(GameObject original)
    {
        var copies = new Dictionary<Object, Object>();
        GameObject copy = Copy(original, null, copies);
        foreach (var pair in copies)
        {
            if (!(pair.Key is Component from) || from is Transform) continue;
            // Only public fields holding a value, a string or an engine object are copied; Unity
            // also copies serialized private fields, arrays and lists.
            foreach (FieldInfo field in from.GetType().GetFields())
            {
                object value = field.GetValue(from);
                if (value is Object obj) field.SetValue(pair.Value, copies.GetValueOrDefault(obj, obj));
                else if (field.FieldType.IsValueType || value is string) field.SetValue(pair.Value, value);
            }
        }
        return copy;
    }

    static GameObject Copy(GameObject original, Transform parent, Dictionary<Object, Object> copies)
    {
        // The copy keeps the original's name, where Unity adds (Clone) to it.
        var copy = new GameObject(original.name) { tag = original.tag, layer = original.layer, active = original.active };
        copy.transform.parent = parent;
        copy.transform.localPosition = original.transform.localPosition;
        copy.transform.localRotation = original.transform.localRotation;
        copy.transform.localScale = original.transform.localScale;
        copies[original] = copy;
        copies[original.transform] = copy.transform;
        foreach (Component component in original.components)
            if (!(component is Transform)) copies[component] = copy.AddComponent(component.GetType());
        foreach (Transform child in original.transform.children) Copy(child.gameObject, copy.transform, copies);
        return copy;
    }
}

public enum PrimitiveType { Sphere, Cube }

public class GameObject : Object
{
    public string tag = "Untagged";
    public int layer;
    internal bool active = true;
    internal readonly List<Component> components = new List<Component>();

    public GameObject(string name)
    {
        this.name = name;
        transform = (Transform)AddComponent(typeof(Transform));
        Scene.objects.Add(this);
    }

    public Transform transform { get; }
    internal bool live => active && (transform.parent == null || transform.parent.gameObject.live);
    public void SetActive(bool value) => active = value;

    public Component AddComponent(Type componentType)
    {
        var component = (Component)Activator.CreateInstance(componentType);
        component.gameObject = this;
        components.Add(component);
        return component;
    }

    public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

    public static GameObject CreatePrimitive(PrimitiveType type)
    {
        var primitive = new GameObject(type.ToString());
        primitive.AddComponent<Renderer>();
        primitive.AddComponent(type == PrimitiveType.Cube ? typeof(BoxCollider) : typeof(SphereCollider));
        return primitive;
    }
}

public class Component : Object
{
    public GameObject gameObject { get; internal set; }
    public Transform transform => gameObject.transform;
    public T GetComponent<T>() => gameObject.GetComponent<T>();

    public T GetComponentInParent<T>()
    {
        for (Transform t = transform; t != null; t = t.parent)
            if (t.GetComponent<T>() is T found) return found;
        return default;
    }
}

public class Behaviour : Component
{
    public bool enabled = true;
}

public class MonoBehaviour : Behaviour
{
    internal bool started;
}

public class Transform : Component
{
    Transform parentTransform;
    Quaternion local = Quaternion.identity;
    internal readonly List<Transform> children = new List<Transform>();
    public Vector3 localPosition;
    public Vector3 localScale = Vector3.one;

    // Setting it keeps the local values.
    public Transform parent
    {
        get => parentTransform;
        set
        {
            // Unity instead keeps the world position and rotation when the parent changes.
            parentTransform?.children.Remove(this);
            parentTransform = value;
            value?.children.Add(this);
        }
    }

    public Quaternion localRotation
    {
        get => local;
        set => local = value.normalized;
    }

    public Vector3 position
    {
        get => parent == null ? localPosition : parent.position + parent.rotation * localPosition;
        set => localPosition = parent == null ? value : parent.rotation.inverse * (value - parent.position);
    }

    public Quaternion rotation
    {
        get => parent == null ? local : parent.rotation * local;
        set => localRotation = parent == null ? value : parent.rotation.inverse * value;
    }

    // Setting it turns the transform to face that way with no roll; straight up or down gives no NaN.
    public Vector3 forward
    {
        get => rotation * Vector3.forward;
        set => rotation = Quaternion.Euler(
            -MathF.Atan2(value.y, MathF.Sqrt(value.x * value.x + value.z * value.z)) * 180 / MathF.PI,
            MathF.Atan2(value.x, value.z) * 180 / MathF.PI, 0);
    }

    public Vector3 right => rotation * new Vector3(1, 0, 0);

    public void Rotate(Vector3 eulers) => localRotation = local * Quaternion.Euler(eulers.x, eulers.y, eulers.z);

    public void LookAt(Transform target)
    {
        Vector3 way = target.position - position;
        if (way.magnitude > 0) forward = way;
    }
}

public class Camera : Behaviour
{
    public float fieldOfView = 60;
}

public enum CursorLockMode { None, Locked }

public static class Cursor
{
    public static CursorLockMode lockState;
}

public class Material
{
    public Color color;
}

public class Renderer : Component
{
    public Material material = new Material();
}

public class TextMesh : Component
{
    public string text;
}

// The host's side: the scene that Unity would load, and its frame loop.
public static class Scene
{
    public static readonly List<GameObject> objects = new List<GameObject>();
    internal static readonly HashSet<GameObject> destroyed = new HashSet<GameObject>();

    public static void Clear()
    {
        objects.Clear();
        destroyed.Clear();
        Cursor.lockState = CursorLockMode.None;
    }

    // Takes an object and its children out of the scene; a prefab stays there for Instantiate.
    public static void Remove(GameObject gameObject)
    {
        objects.Remove(gameObject);
        foreach (Transform child in gameObject.transform.children) Remove(child.gameObject);
    }

    public static void RunFrame(float deltaTime)
    {
        Time.deltaTime = deltaTime;
        var behaviours = objects.SelectMany(o => o.components).OfType<MonoBehaviour>().ToList();
        foreach (MonoBehaviour behaviour in behaviours)
        {
            if (behaviour.started || !Runs(behaviour)) continue;
            behaviour.started = true;
            Call(behaviour, "Start");
        }
        foreach (MonoBehaviour behaviour in behaviours)
            if (behaviour.started && Runs(behaviour)) Call(behaviour, "Update");
        foreach (GameObject gameObject in destroyed) Remove(gameObject);
        destroyed.Clear();
    }

    static bool Runs(MonoBehaviour behaviour) => behaviour.enabled && behaviour.gameObject.live;

    // Calls the method of that name on the most derived type that has one, private or not.
    static void Call(MonoBehaviour behaviour, string method)
    {
        const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        for (Type type = behaviour.GetType(); type != typeof(MonoBehaviour); type = type.BaseType)
        {
            MethodInfo found = type.GetMethod(method, flags);
            if (found == null) continue;
            found.Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null, null, null);
            return;
        }
    }
}
