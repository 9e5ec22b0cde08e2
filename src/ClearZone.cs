/*
 * Calls Kill on any CityGeneratorAsset whose collider enters this trigger.
 */
using UnityEngine;

[System.Serializable]
[ExecuteInEditMode()]
public class ClearZone : MonoBehaviour 
{
	void OnTriggerEnter(Collider a_obj)
	{
		// Colliders without a CityGeneratorAsset are ignored.
		if(a_obj.GetComponent<CityGeneratorAsset>())
		{
			a_obj.GetComponent<CityGeneratorAsset>().Kill();
		}
	}
}
