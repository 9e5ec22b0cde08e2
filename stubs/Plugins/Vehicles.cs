// Stand-in for the vehicle physics and chase AI plug-ins: VehicleParent and FollowAI.
using UnityEngine;

public class VehicleParent : MonoBehaviour
{
	public bool m_StopVehicle;

	void Update()
	{
		Rigidbody body = GetComponent<Rigidbody>();
		if (m_StopVehicle && body != null)
		{
			body.velocity = Vector3.zero;
			body.angularVelocity = Vector3.zero;
		}
	}
}

public class FollowAI : MonoBehaviour
{
	public Transform target;
	public float speed = 10f;

	void Update()
	{
		if (target == null)
			return;

		transform.position = Vector3.MoveTowards(transform.position, target.position, speed * Time.deltaTime);
		transform.LookAt(target);
	}
}
