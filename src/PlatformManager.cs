/*
 * At start, gathers every object tagged MobileControls, shows them and hides the
 * inspector-assigned web objects.
 */
using UnityEngine;

public class PlatformManager : MonoBehaviour {

	public GameObject[] mobileObjects;	
	public GameObject[] webObjects;

	void Start () {
		// This must run before SelectPlatform, or the toggle walks the inspector-assigned array
		// instead of the tagged objects.
		FindPedalsMobileSteering ();
		SelectPlatform ();
	}

	public void FindPedalsMobileSteering() {
		// Replaces the whole array, and Unity's tag search returns only active objects.
		mobileObjects = GameObject.FindGameObjectsWithTag ("MobileControls");
	}

	public void SelectPlatform() {
		ToggleSterringWheelAndPedals (true);
		ToggleWebObjects (false);
	}

	public void ToggleSterringWheelAndPedals(bool value) {
		foreach (GameObject g in mobileObjects) {
			g.SetActive(value);
		}
	}

	public void ToggleWebObjects(bool value) {
		foreach (GameObject g in webObjects) {
			g.SetActive(value);
		}
	}
}
