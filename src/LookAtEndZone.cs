using UnityEngine;

/// <summary>
/// The arrow that points at the end of the level every frame.
/// </summary>
public class LookAtEndZone : MonoBehaviour
{
	public Transform Target;

	public void SetTarget(Transform target)
	{
		Target = target;
	}

	void Update()
	{
		if (Target != null)
		{
			transform.LookAt(Target);
		}
	}
}
