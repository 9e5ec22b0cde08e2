/*
 * Lets a land vehicle raise its speed, brakes and handling up to their maxima, and lets the player
 * buy it. Each method returns false when nothing changed.
 */
using KGFUtils.Settings;
using UnityEngine;

public class LandVehicle : BaseVehicle, IBuyable, IGeneralCarUpgradeable,  IUpgradeSpeed, IUpgradeBrakes, IUpgradeHandling
{



    public bool UpgradeSpeed(int amount)
    {
        // The last step stops at the max, e.g. 9 + 2 with max 10 gives 10.
        if (Speed < _maxSpeed)
        {
            _speed = Mathf.Min(_speed + amount, _maxSpeed);
            return true;
        }

        return false;
    }

    public bool UpgradeBrakes(int amount)
    {
        // Brakes and handling follow the same capped pattern as speed.
        if (Brakes < _maxBrakes)
        {
            _brakes = Mathf.Min(_brakes + amount, _maxBrakes);
            return true;
        }

        return false;
    }

    public bool UpgradeHandling(int amount)
    {
        if (Handling < _maxHandling)
        {
            _handling = Mathf.Min(_handling + amount, _maxHandling);
            return true;
        }

        return false;
    }

    public bool BuyMe()

    {
        //returns false if couldnt buy
        if (CurrencyManager.I.CurrentMoney >= vehicleCost)
        {
            // Money is taken only when the balance covers the whole cost; an exact balance is
            // enough and leaves zero.
            CurrencyManager.I.CurrentMoney -= vehicleCost;
            IsUnlocked = true;
            return true;
        }
        return false;
    }
}
