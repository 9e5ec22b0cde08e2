using UnityEngine;
using System.Collections;

public class P_HUD : GuiALRORIO<P_HUD>
{
	public GameObject MiniMap;
	public UILabel MoneyLabel;
	public UISlider FuelBar;
	public UILabel ParkingMessageLabel;
	public float ParkingMessageTime = 4f;

	public void ToggleMiniMap(bool isEnabled)
	{
		MiniMap.SetActive(isEnabled);
	}

	public void ToggleFuelBar(bool isEnabled)
	{
		Fuel fuel = PlayerController.I.GetComponent<Fuel>();
		FuelBar.gameObject.SetActive(isEnabled);
		FuelBar.value = fuel.RemainingFuel / fuel.StartingFuel;
	}

	/// <summary>
	/// Shows the level's message and how to park for ParkingMessageTime seconds.
	/// </summary>
	public IEnumerator ShowParkingMessage()
	{
		ParkingManager parking = ParkingManager.I;
		string[] messages = parking.CurrentParkingRequired == ParkingManager.ParkingType.Reverse ? parking.ReverseParkingMessages : parking.NormalParkingMessages;
		ParkingMessageLabel.text = LevelManager.I.CurrentLevelSettings.ActualLevelMessage + "\n" + messages.Rand();
		ParkingMessageLabel.enabled = true;
		yield return new WaitForSeconds(ParkingMessageTime);
		ParkingMessageLabel.enabled = false;
	}
}
