/*
 * Keeps a fuel tank that drains each frame by burn rate times frame time while IsUsingFuel is on.
 * Refills are capped at StartingFuel, and running dry fails the level through GameManager.
 */
using UnityEngine;

public class Fuel : MonoBehaviour {
    public bool IsUsingFuel = false;
    public float FuelBurnRate;
    public float RemainingFuel;
    public float StartingFuel;
    public bool InfiniteFuel = false;

    public void AddFuel(float amount)
    {
        RemainingFuel += amount;

        // With StartingFuel 100 and 90 remaining, adding 25 gives 115, which is cut back to 100.
        if (RemainingFuel > StartingFuel)
            RemainingFuel = StartingFuel;
    }

    public void LoseFuel(float amount)
    {
        // The HUD fuel bar is shown or hidden on every call, before the enabled check, so it
        // follows IsUsingFuel each frame.
        P_HUD.I.ToggleFuelBar(IsUsingFuel);

        if (IsUsingFuel == false)
            return;
        if(RemainingFuel >= 0)
        {
            if (InfiniteFuel)
                return;

            RemainingFuel -= amount;
        }
    
        // NoFuel turns IsUsingFuel off, so later calls return early and the level fails only once
        // until fuel is switched back on.
        if (RemainingFuel <= 0)
        {

            NoFuel();

        }
        
    }

    public void NoFuel()
    {
        RemainingFuel = 0;

        IsUsingFuel = false;
       GameManager.I.LevelFailed();

    }

    public void ResetFuel()
    {
        RemainingFuel = StartingFuel;
    }
    public void Update()
    {
        LoseFuel(FuelBurnRate * Time.deltaTime);
        
    }

    
    public void ToggleFuel(bool IsEnabled)
    {
        IsUsingFuel = IsEnabled;
    }
   
}
