/*
 * Declares an empty abstract base for objective components on game objects.
 */
using UnityEngine;

public abstract class ObjectiveBaseClass:MonoBehaviour
{
    
}
