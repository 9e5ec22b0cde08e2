using UnityEngine;

/// <summary>
/// This component is empty, so attaching it adds no behaviour.
/// </summary>
public class PoliceLight : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
}
