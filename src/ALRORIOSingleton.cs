using UnityEngine;
using System;

// Singleton Class of type ALRORIO
public abstract class ALRORIOSingleton<T> : ALRORIO where T : MonoBehaviour
{
    public static T I { get; private set; }

    protected override void Awake()
    {
        base.Awake();

        // A second instance throws instead of replacing the first one.
        if (I != null)
        {
            throw new Exception(this + " is instantiating a singleton that has already been declared, of type " + typeof(T));
        }
        // The cast yields null when T is not this subclass itself, which the check below catches.
        I = this as T;

        if (I == null)
        {
            throw new ArgumentException(GetType() + " generic definition is incorrect! Check " + GetType() + ".cs!");
        }
    }
}
