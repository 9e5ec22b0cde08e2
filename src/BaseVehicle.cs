/*
 * Holds a vehicle's inspector-set stats, their upper limits and upgrade costs, all exposed
 * read-only; only speed, handling and brakes can change afterwards, through the three setters.
 */
using UnityEngine;

public abstract class BaseVehicle : MonoBehaviour {

    // Stats of one vehicle
    [SerializeField]
    protected int _speed, _handling, _brakes, _maxSpeed, _maxBrakes, _maxHandling, _speedCost, _handlingCost, _brakesCost, vehicleCost;

    // Properties
    public int Speed {
        // Current level, set in the inspector or through SetSpeed; read it alongside MaxSpeed and
        // SpeedCost.
        get { return _speed; }
    }
    public int Handling {
        get { return _handling; }
    }
    public int Brakes {
        get { return _brakes; }
    }
    public int MaxSpeed {
        get { return _maxSpeed; }
    }
    public int MaxBrakes {
        get { return _maxBrakes; }
    }
    public int MaxHandling {
        get { return _maxHandling; }
    }
    public int SpeedCost {
        get { return _speedCost; }
    }
    public int HandlingCost {
        get { return _handlingCost; }
    }
    public int BrakesCost {
        get { return _brakesCost; }
    }
    public int VehicleCost {
        get { return vehicleCost; }
    }

    //Is the player vehicle unlocked ?
    [SerializeField]
    public bool IsUnlocked;

    /// <summary>
    /// Function used for saving GameManager
    /// </summary>
    public void SetSpeed(int speed) {
        // Stores the value as given; nothing here compares it with MaxSpeed.
        _speed = speed;
    }
    public void SetHandling(int handling) {
        _handling = handling;
    }
    public void SetBrake(int brake) {
        _brakes = brake;
    }
}
