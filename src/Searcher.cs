/*
 * Static helpers for physics and hierarchy lookups. They find colliders in a sphere filtered by
 * component type, drop those without line of sight from a point, and climb parents to a unit root.
 * The root is the highest ancestor below an ObjectHolder-tagged object, and its children are then
 * searched for components.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class Searcher
{
    public static T[] FindAllTInsideSphere<T>(Vector3 explosionPoint, float radius, float maxDistance) where T : Component
    {
        // OfType keeps only colliders whose own type is T, such as SphereCollider; no GetComponent
        // lookup is made.
        return Physics.OverlapSphere(explosionPoint, radius).WhereCast<Collider, T>().ToArray();
    }

    public static U[] FindAllTInsideSphereAsU<T, U>(Vector3 explosionPoint, float radius, float maxDistance)
        where T : Component
        where U : Component
    {
        // Keeps colliders whose GameObject has a T, then keeps those whose own type is U.
        return Physics.OverlapSphere(explosionPoint, radius)
            .Where(c => c.GetComponent<T>() != null)
            .WhereCast<Collider, U>().ToArray();
    }

    public static T[] FindExplosionVictims<T>(Vector3 explosionPoint, float radius, float maxDistance)
        where T : MonoBehaviour
    {
        var cols = FindAllTInsideSphereAsU<T, Collider>(explosionPoint, radius, maxDistance).ToList();

        var ray = new Ray(explosionPoint, Vector3.zero);
        // The index only advances when a collider is kept, because RemoveAt shifts the next
        // element into slot i.
        for (var i = 0; i < cols.Count;)
        {
            ray.direction = cols[i].bounds.center - explosionPoint;
            Debug.DrawRay(ray.origin, ray.direction, Color.red);
            RaycastHit hit;
            // A collider survives only if the first thing hit on the ray toward its bounds centre
            // is that collider, so any object in between excludes it.
            if (Physics.Raycast(ray, out hit) && hit.collider == cols[i])
            {
                i++;
            }
            else
            {
                cols.RemoveAt(i);
            }
        }

        // An object with several surviving colliders appears once per collider.
        return cols.Select(c => c.GetComponent<T>()).ToArray();
    }


    public static IEnumerable<TT> WhereCast<T, TT>(this IEnumerable<T> source)
        where T : Component
        where TT : Component
    {
        // Materialises the source once so counting and filtering don't enumerate it twice.
        var array = source as T[] ?? source.ToArray();
        var l = new List<TT>(array.Count());
        l.AddRange(array.OfType<TT>());
        return l;
    }

    public static Transform GetRootOfGameObject(Transform current)
    {
        // For example, Holder(tagged) > Car > Body > Wheel starting at Wheel returns Car; with no
        // tagged ancestor, the scene root is returned.
        while (current.parent != null && current.parent.tag != "ObjectHolder")
        {
            current = current.parent;
        }

        return current;
    }

    public static T FindOnUnit<T>(Transform t) where T : Component
    {
        return GetRootOfGameObject(t).GetComponentInChildren<T>();
    }

    /// <summary>
    /// Same lookup, but throws with the given message instead of returning null.
    /// </summary>
    public static T FindOnUnit<T>(Transform t, string exceptionMessage) where T : Component
    {
        var c = GetRootOfGameObject(t).GetComponentInChildren<T>();
        if (c == null)
        {
            throw new Exception(exceptionMessage);
        }

        return c;
    }

    /// <summary>
    /// Returns the first collider in array order that has a T; for an empty array or no match, it
    /// outputs null and returns false.
    /// </summary>
    public static bool GetFirstItemOfType<T>(Collider[] colliders, out T t) where T : Component
    {
        foreach (var c in colliders)
        {
            t = c.GetComponent<T>();
            if (t != null)
            {
                return true;
            }
        }

        t = null;
        return false;
    }

    public static bool GetClosestItemOfType<T>(Collider[] colliders, Vector3 midPoint, out T t) where T : Component
    {
        var minDist = float.PositiveInfinity;
        t = null;
        foreach (var c in colliders)
        {
            var t2 = c.GetComponent<T>();
            if (t2 == null) continue;

            var dist = Vector3.Distance(midPoint, c.transform.position);
            // A strict comparison keeps the earlier collider on ties. Distance is measured to the
            // collider's transform position, not to its bounds.
            if (!(dist < minDist)) continue;

            minDist = dist;
            t = t2;
        }

        return t != null;
    }

    public static T[] FindAllOnUnit<T>(Transform t) where T : Component
    {
        return GetRootOfGameObject(t).GetComponentsInChildren<T>();
    }

    /// <summary>
    /// Checking starts at the parent, so a T on the given transform itself is never found.
    /// </summary>
    public static Transform FindUp<T>(Transform transform) where T : Component
    {
        var t = transform;
        while (t.parent != null)
        {
            t = t.parent;
            if (t.GetComponent<T>() != null)
                //if there is no component it wont find it and t will be the root, which is supposed to happen
                break;
        }

        return t;
    }
}
