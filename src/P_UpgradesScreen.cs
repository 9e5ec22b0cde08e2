/*
 * Buys speed, brake or handling upgrades for the vehicle currently shown in vehicle selection.
 * Each purchase checks money against the stat's cost and the stat against its maximum, then
 * deducts the cost, raises the stat by 5 through the upgrade interface, saves money and the new
 * stat, plays the purchase sound and refreshes the selection GUI. A failed check only plays the
 * failed sound and changes nothing.
 */
using UnityEngine;

public class P_UpgradesScreen : GuiALRORIO<P_UpgradesScreen>
{
	public AudioClip purchaseSound;
	public AudioClip failedPurchaseSound;

	private void PlayPurchaseSound()
	{
		AudioSource.PlayClipAtPoint(purchaseSound, transform.position);
	}

	private void PlayFailedPurchaseSound()
	{
		AudioSource.PlayClipAtPoint(failedPurchaseSound, transform.position);
	}

	public void UpgradeSpeed()
	{
		GameObject vehicle =  VehicleSelectionSceneManager.I.vehicleSelection.CurrentVehicle;
		// Both conditions must hold: with money 60, a cost of 50 and speed below its maximum the
		// purchase goes through; with money 40, or speed already at its maximum, it fails. Money
		// equal to the cost is enough.
		if (CurrencyManager.I.CurrentMoney >= vehicle.GetComponent<LandVehicle>().SpeedCost && vehicle.GetComponent<LandVehicle>().Speed < vehicle.GetComponent<LandVehicle>().MaxSpeed)
		{
            CurrencyManager.I.LoseMoney(vehicle.GetComponent<LandVehicle>().SpeedCost);
            SaveAndLoadSystem.SaveMoney(CurrencyManager.I.CurrentMoney);
			vehicle.GetInterface<IGeneralCarUpgradeable>().UpgradeSpeed(5);
            // Saved under the vehicle's GameObject name plus "speed", so the key changes if the
            // object is renamed.
            SaveAndLoadSystem.SaveVehicleSpeed(vehicle.name + "speed", vehicle.GetComponent<BaseVehicle>().Speed);

			OnSuccessFullPurchase();

			P_VehicleSelection.I.UpdateGUI();
		}
		else
		{
			OnFailedPurchase();
		}
	}

	public void UpgradeBrakes()
	{
        GameObject vehicle = VehicleSelectionSceneManager.I.vehicleSelection.CurrentVehicle;
        if (CurrencyManager.I.CurrentMoney >= vehicle.GetComponent<LandVehicle>().BrakesCost && vehicle.GetComponent<LandVehicle>().Brakes < vehicle.GetComponent<LandVehicle>().MaxBrakes)
        {
            CurrencyManager.I.LoseMoney(vehicle.GetComponent<LandVehicle>().BrakesCost);
            vehicle.GetInterface<IGeneralCarUpgradeable>().UpgradeBrakes(5);
            SaveAndLoadSystem.SaveMoney(CurrencyManager.I.CurrentMoney);
            SaveAndLoadSystem.SaveVehicleBrakes(vehicle.name + "brakes", vehicle.GetComponent<BaseVehicle>().Brakes);

            OnSuccessFullPurchase();

            P_VehicleSelection.I.UpdateGUI();
		}
		else
		{
			OnFailedPurchase();
		}
	}

	public void UpgradeHandling()
	{
        GameObject vehicle = VehicleSelectionSceneManager.I.vehicleSelection.CurrentVehicle;
        if (CurrencyManager.I.CurrentMoney >= vehicle.GetComponent<LandVehicle>().HandlingCost && vehicle.GetComponent<LandVehicle>().Handling < vehicle.GetComponent<LandVehicle>().MaxHandling)
        {
            CurrencyManager.I.LoseMoney(vehicle.GetComponent<LandVehicle>().HandlingCost);
            vehicle.GetInterface<IGeneralCarUpgradeable>().UpgradeHandling(5);
            SaveAndLoadSystem.SaveMoney(CurrencyManager.I.CurrentMoney);
            SaveAndLoadSystem.SaveVehicleHandling(vehicle.name + "handling", vehicle.GetComponent<BaseVehicle>().Handling);

            OnSuccessFullPurchase();

			P_VehicleSelection.I.UpdateGUI();
		}
		else
		{
			OnFailedPurchase();
		}
	}

	/// <summary>
	/// Success and failure feedback are only sounds, played at this panel's position.
	/// </summary>
	private void OnSuccessFullPurchase()
	{
		PlayPurchaseSound();
	}

	private void OnFailedPurchase()
	{
		PlayFailedPurchaseSound();
	}
}
