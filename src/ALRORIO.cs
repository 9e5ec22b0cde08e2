using UnityEngine;

// ALRORIO - Bezier Master Base
public class ALRORIO : MonoBehaviour
{
    [HideInInspector]
    public Transform ThisT;

    protected virtual void Awake()
    {
        // Cached once so subclasses read ThisT instead of the transform property.
        ThisT = transform;
    }
}
