/*
 * Singleton that holds the scene's FollowAI components and switches them on or off or points them
 * at a target as a group.
 */
using UnityEngine;
using System.Collections.Generic;

public class PoliceAIManager : ALRORIOSingleton<PoliceAIManager> {

	public List<FollowAI> AI;

	public void GetAI() {
		// Clearing before refilling keeps repeated calls free of duplicates.
		AI.Clear ();
		AI.AddRange (FindObjectsOfType<FollowAI> ());
	}

	public void ToggleAI(bool value) {
		Debug.Log ("Toggled AI");
		foreach (FollowAI f in AI) {
			f.enabled = value;
		}
	}

	public void SetTarget(Transform target) {
		Debug.Log ("All AI should have a target now");
		foreach (FollowAI f in AI) {
			f.target = target;
			Debug.Log (target);
		}
	}

}
