using UnityEngine;

/// <summary>
/// On the player: collects what it touches and counts the objective pickups (PickUpCar) still to
/// collect; the parking spot shows once none are left.
/// </summary>
public class ObjectivePickUp : MonoBehaviour
{
	public int NumberOfPickUps;

	public void Start()
	{
		NumberOfPickUps = FindObjectsOfType<PickUpCar>().Length;
	}

	void OnTriggerEnter(Collider other)
	{
		ICollectable collectable = other.gameObject.GetInterface<ICollectable>();
		if (collectable == null)
		{
			return;
		}

		collectable.PickUp();
		if (collectable is PickUpCar)
		{
			NumberOfPickUps--;
			ParkingManager.I.ToggleParkingSpot();
		}
	}
}
