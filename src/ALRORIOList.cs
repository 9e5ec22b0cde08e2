/*
 * Keeps static registries of every T instance that has woken and of those currently enabled,
 * updated from Unity's lifecycle callbacks; each closed T gets its own pair of lists.
 */
using UnityEngine;
using System.Collections.Generic;

// Object List of type ALRORIO 

public abstract class ALRORIOList<T> : ALRORIO where T : ALRORIOList<T>
{
    public static List<T> Units { get; private set; }
    public static List<T> ActiveUnits { get; private set; }
    public static int Cnt { get { return Units.Count; } }

    protected override void Awake()
    {
        base.Awake();

        // The lists are created once, by the first instance to wake.
        if (Units == null)
        {
            Units = new List<T>();
            ActiveUnits = new List<T>();
        }

        Units.Add(this as T);
    }

    protected virtual void OnEnable()
    {
        ActiveUnits.Add(this as T);
    }

    protected virtual void OnDisable()
    {
        ActiveUnits.Remove(this as T);
    }

    protected virtual void OnDestroy()
    {
        Units.Remove(this as T);
    }
}
