/*
 * Wraps PlayerPrefs for the money balance, per-vehicle unlock flags and stats, and booleans stored
 * as 1 or 0. Each value is kept under a string key. Reading a missing key gives PlayerPrefs'
 * default of 0, so a missing boolean reads false unless the two-argument GetBool is used.
 */
using UnityEngine;

public static class SaveAndLoadSystem
{

    public static void SaveMoney(int currentMoney)
    {
        PlayerPrefs.SetInt("MoneyAvailable", currentMoney);
    }
    public static int LoadMoney()
    {
        // Returns 0 when no money has been saved yet.
        return PlayerPrefs.GetInt("MoneyAvailable");
    }

    public static void SaveUnlockedVehicles(string vehicleName, bool vehicleUnlocked)
    {
        // The vehicle name is the key. Speed, brakes and handling are saved under the name plus
        // "speed", "brakes" or "handling", so they don't overwrite it.
        PlayerPrefs.SetInt(vehicleName, vehicleUnlocked ? 1 :0);
    }


    public static bool LoadUnlockedVehicles(string vehicleName)
    {
        return PlayerPrefs.GetInt(vehicleName) == 1;
    }

    /// <summary>
    /// Writes under the bare vehicle name, the same key that SaveUnlockedVehicles and
    /// LoadUnlockedVehicles use; brakes and handling below do the same.
    /// </summary>
    public static void SaveVehicleSpeed(string vehicleName,int speed)
    {
        PlayerPrefs.SetInt(vehicleName, speed);
    }

    public static void SaveVehicleBrakes(string vehicleName, int brakes)
    {
        PlayerPrefs.SetInt(vehicleName, brakes);
    }

    public static void SaveVehicleHandling(string vehicleName, int handling)
    {
        PlayerPrefs.SetInt(vehicleName, handling);
    }

    public static void DeleteAll()
    {
        PlayerPrefs.DeleteAll();
    }

    public static void SetBool(string name, bool booleanValue)
    {
        PlayerPrefs.SetInt(name, booleanValue ? 1 : 0);
    }

    //Returns true if value is 1
    public static bool GetBool(string name)
    {
        return PlayerPrefs.GetInt(name) == 1;
    }

    /// <summary>
    /// Falls back to defaultValue only when the key is absent; a stored 0 still reads false.
    /// </summary>
    public static bool GetBool(string name, bool defaultValue)
    {
        if (PlayerPrefs.HasKey(name))
        {
            return GetBool(name);
        }
        return defaultValue;
    }
}
