// Stand-in for the KGF minimap plug-in's map icon: keeps whether the icon shows on the map.
using UnityEngine;

public class KGFMapIcon : MonoBehaviour
{
	public bool Visible = true;

	public void SetVisibility(bool visible)
	{
		Visible = visible;
	}
}
