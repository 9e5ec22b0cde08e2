/*
 * Both lifecycle hooks on this component are empty, so it does nothing.
 */
using UnityEngine;

public class CheckPointManager : MonoBehaviour {

	void Start () {
	
	}
	
	void Update () {
	
	}
}
