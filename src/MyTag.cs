/*
 * Marks an object with one of two tag kinds, set per instance.
 */
using UnityEngine;

public class MyTag : MonoBehaviour
{
  public enum TagType
  {
    idNet,
    mobilePlus
  }

  public TagType tagType;
}
