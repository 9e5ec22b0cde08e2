/*
 * Each frame, measures this vehicle's distance to the player, and past disThreshold teleports it
 * to the player's PoliceSpawn child. Distance checks then pause for one second so it isn't reset
 * again right away.
 */
using UnityEngine;
using System.Collections;

public class PoliceAIController : MonoBehaviour {

	public Vector3 SpawnPos;
	public float disThreshold;
	private bool CanCheckDistance = true;

	public void CheckDistance() {
		float objDis = Vector3.Distance(transform.position, PlayerController.I.transform.position);
		if (CanCheckDistance) {
			// With disThreshold 50, a distance of 60 triggers a reset.
			if (objDis > disThreshold)
			{
				ResetVehicle ();
			}
		}
	}

	public void ResetVehicle() {
		CanCheckDistance = false;

		SpawnPos = PlayerController.I.transform.FindChild ("PoliceSpawn").transform.position;
		transform.position = SpawnPos;
		// Checks resume only when CoolDown finishes.
		StartCoroutine (CoolDown ());
	}

	public IEnumerator CoolDown()
	{
		yield return new WaitForSeconds(1f);
		CanCheckDistance = true;
	}

	public void Update () {
		CheckDistance ();
	}
}
