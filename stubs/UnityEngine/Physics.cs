// A stand-in for the Unity engine, not Unity itself: colliders, physics queries, layers and input.
// Every collider is an oriented box of its transform.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine;

public class Collider : Component
{
    public bool enabled = true;
    internal virtual Vector3 size => transform.localScale;
}

public class BoxCollider : Collider { }

public class SphereCollider : Collider { }

// Bounds Unity's default capsule; moves without collision.
public class CharacterController : Collider
{
    internal override Vector3 size => new Vector3(1, 2, 1);
    public void Move(Vector3 motion) => transform.position += motion;
}

public struct RaycastHit
{
    /// <summary>
    /// Only the transform is filled; Unity's hit also carries the point, normal, distance and
    /// collider.
    /// </summary>
    public Transform transform;
}

public static class Physics
{
    static IEnumerable<Collider> Colliders() =>
        Scene.objects.Where(o => o.live).SelectMany(o => o.components).OfType<Collider>().Where(c => c.enabled);

    // The nearest collider that the ray enters within maxDistance; one that holds the origin is not hit.
    public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity)
    {
        // No layer mask is taken: every enabled collider on a live object can be hit, where
        // Unity's default skips the Ignore Raycast layer.
        hitInfo = default;
        float nearest = maxDistance;
        direction = direction * (1 / direction.magnitude);
        foreach (Collider collider in Colliders())
        {
            Quaternion back = collider.transform.rotation.inverse;
            Vector3 o = back * (origin - collider.transform.position), d = back * direction, h = collider.size * .5f;
            float[] start = { o.x, o.y, o.z }, way = { d.x, d.y, d.z }, half = { h.x, h.y, h.z };
            float enter = 0, exit = float.PositiveInfinity;
            bool inside = true;
            for (int i = 0; i < 3; i++)
            {
                inside &= Math.Abs(start[i]) <= half[i];
                float a = (-half[i] - start[i]) / way[i], b = (half[i] - start[i]) / way[i];
                enter = Math.Max(enter, Math.Min(a, b));
                exit = Math.Min(exit, Math.Max(a, b));
            }
            if (inside || !(enter <= exit && enter <= nearest)) continue;
            nearest = enter;
            hitInfo.transform = collider.transform;
        }
        return hitInfo.transform != null;
    }

    public static bool CheckSphere(Vector3 position, float radius, int layerMask)
    {
        foreach (Collider collider in Colliders())
        {
            if ((layerMask & 1 << collider.gameObject.layer) == 0) continue;
            Vector3 p = collider.transform.rotation.inverse * (position - collider.transform.position), h = collider.size * .5f;
            var outside = new Vector3(Math.Max(Math.Abs(p.x) - h.x, 0), Math.Max(Math.Abs(p.y) - h.y, 0), Math.Max(Math.Abs(p.z) - h.z, 0));
            if (outside.magnitude <= radius) return true;
        }
        return false;
    }
}

public struct LayerMask
{
    /// <summary>
    /// Read from the build folder the first time LayerMask is used; without that file that use
    /// throws, where Unity needs no file.
    /// </summary>
    static readonly string[] lines = File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "ProjectSettings", "TagManager.asset"));
    int mask;

    public static implicit operator int(LayerMask layerMask) => layerMask.mask;
    public static implicit operator LayerMask(int mask) => new LayerMask { mask = mask };

    // The index of the name in the layers of ProjectSettings/TagManager.asset, -1 where it is absent.
    public static int NameToLayer(string layerName)
    {
        int layers = Array.FindIndex(lines, line => line.Trim() == "layers:");
        for (int i = layers + 1; layers >= 0 && i < lines.Length && lines[i].TrimStart().StartsWith("-"); i++)
            if (lines[i].Trim().TrimStart('-').Trim() == layerName) return i - layers - 1;
        return -1;
    }
}

public enum TouchPhase { Began, Moved, Stationary, Ended }

public struct Touch
{
    public TouchPhase phase;
    public Vector2 position;
    public int fingerId;
}

// The host sets each frame's state; the scripts only read it.
public static class Input
{
    public static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
    public static readonly HashSet<string> buttonsDown = new HashSet<string>();
    public static readonly HashSet<int> mouseButtonsDown = new HashSet<int>(), mouseButtonsUp = new HashSet<int>();
    public static readonly List<Touch> touches = new List<Touch>();

    public static void Clear()
    {
        axes.Clear();
        buttonsDown.Clear();
        mouseButtonsDown.Clear();
        mouseButtonsUp.Clear();
        touches.Clear();
    }

    /// <summary>
    /// The value set for this frame, or 0; Unity smooths keyboard axes over several frames.
    /// </summary>
    public static float GetAxis(string axisName) => axes.GetValueOrDefault(axisName);
    public static bool GetButtonDown(string buttonName) => buttonsDown.Contains(buttonName);
    public static bool GetMouseButtonDown(int button) => mouseButtonsDown.Contains(button);
    public static bool GetMouseButtonUp(int button) => mouseButtonsUp.Contains(button);
    public static int touchCount => touches.Count;
    public static Touch GetTouch(int index) => touches[index];
}
