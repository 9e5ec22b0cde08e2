/*
 * A singleton on the player's vehicle. Start caches its Fuel, PlayerHealth and VehicleParent
 * components and resets health and fuel. Turning input off or on sets or clears the VehicleParent
 * stop flag.
 */
using UnityEngine;

public class PlayerController : ALRORIOSingleton<PlayerController> {

    public Fuel Fuel;
    public PlayerHealth Health;
    public ObjectivePickUp ObjectivePickups;
   
    public VehicleParent vp;

    public void Start()
    {
        Fuel = GetComponent<Fuel>();
        Health = GetComponent<PlayerHealth>();
       
        vp = GetComponent<VehicleParent>();
        // This must run after the lookups above, because it calls into Health and Fuel.
        ResetPlayersStats();
    }

    public void ResetPlayersStats()
    {
        Health.ResetHealth();
        Fuel.ResetFuel();
    }

    public void ToggleUserInput(bool value)
    {
        if(value == false)
        {
            vp.m_StopVehicle = true;
        }
        else
        {
            vp.m_StopVehicle = false;
        }
    }



	
}
