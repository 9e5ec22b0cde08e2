using UnityEngine;

public class P_VehicleSelection : GuiALRORIO<P_VehicleSelection>
{
	public UILabel SpeedLabel, HandlingLabel, BrakesLabel;
	public UILabel SpeedCostLabel, HandlingCostLabel, BrakesCostLabel;
	public UILabel MoneyLabel;

	/// <summary>
	/// Shows the current vehicle's stats, their upgrade costs and the balance.
	/// </summary>
	public void UpdateGUI()
	{
		BaseVehicle vehicle = VehicleSelectionSceneManager.I.vehicleSelection.CurrentVehicle.GetComponent<BaseVehicle>();

		SpeedLabel.text = vehicle.Speed.ToString();
		HandlingLabel.text = vehicle.Handling.ToString();
		BrakesLabel.text = vehicle.Brakes.ToString();
		SpeedCostLabel.text = vehicle.SpeedCost.ToString();
		HandlingCostLabel.text = vehicle.HandlingCost.ToString();
		BrakesCostLabel.text = vehicle.BrakesCost.ToString();
		MoneyLabel.text = CurrencyManager.I.CurrentMoney.ToString();
	}
}
