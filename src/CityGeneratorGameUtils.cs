using UnityEngine;

public static class CityGeneratorGameUtils
{
	public enum GameObjectItem
	{
		RENDERER
	}

	/// <summary>
	/// Returns the first object in a_obj's hierarchy (a_obj included) that has the item, else null.
	/// </summary>
	public static GameObject FindItem(GameObject a_obj, GameObjectItem a_item)
	{
		Renderer renderer = a_obj.GetComponentInChildren<Renderer>();
		return renderer != null ? renderer.gameObject : null;
	}
}
