/*
 * An abstract base that holds a vehicle's speed, brakes, handling and cost as inspector-set fields
 * behind read-only properties, plus a public unlocked flag.
 */
using UnityEngine;

public abstract class Vehicle : MonoBehaviour
{
    [SerializeField]
    protected float speed;
    public float Speed { get { return speed; } }

    [SerializeField]
    protected float brakes;
    public float Brakes { get { return brakes; } }

    [SerializeField]
    private float handling;
    public float Handling { get { return handling; } }

    [SerializeField]
    protected float costOfVehicle;
    public float CostOfVehicle { get { return costOfVehicle; } }

    [SerializeField]
    public bool VehicleUnlocked = false;
}
