using UnityEngine;

/// <summary>
/// Holds the vehicle chosen in the vehicle selection scene.
/// </summary>
public class VehicleSelection : MonoBehaviour
{
	/// <summary>
	/// The GameObject of the chosen LandVehicle.
	/// </summary>
	public GameObject CurrentVehicle;
}
