/*
 * Holds the per-prefab placement settings that CityGenerator reads: frequency tier, bounds
 * sources, pivot height, rotation rules and whether to flatten terrain. Its bounds helpers prefer
 * the collider, then the renderer, then the object's position. Awake looks up a renderer if none
 * is assigned, and a parent given through SetParent is reapplied at Start.
 */
using UnityEngine;

[ExecuteInEditMode]
public class CityGeneratorAsset : MonoBehaviour
{
	/// <summary>
	/// Chooses which tier list the generator sorts this asset into.
	/// </summary>
	public CityGenerator.AssetFrequency m_assetFrequency;
	public Collider m_collider;
	public Renderer m_renderer;
	public float m_pivotPosY;
	public Vector3 m_randomRotationAxis = new Vector3(0, 1, 0);
	public Vector3 m_spawnRotation = Vector3.zero;
	public Vector3 m_oppositeSpawnRotSubtraction = new Vector3(0, 180, 0);
	/// <summary>
	/// When false, the generator raises the asset by m_pivotPosY or by half its height.
	/// </summary>
	public bool m_pivotIsOnGround = true;
	public bool m_randomRotationOnSpawn;
	public bool m_flipXZ;
	public bool m_flipOnOppositeStreets;
	public bool m_deformTerrain = true;

	Transform m_parent;

	void Awake()
	{
		if(m_renderer == null)
		{
			GameObject renderObj = CityGeneratorGameUtils.FindItem(gameObject, CityGeneratorGameUtils.GameObjectItem.RENDERER);
			if(renderObj && renderObj.GetComponent<Renderer>())
			{
				m_renderer = renderObj.GetComponent<Renderer>();
			}
		}
	}

	void Start()
	{
		// Reapplies the parent set before this clone started.
		if(m_parent)
		{
			transform.parent = m_parent;
		}
	}

	public void SetParent(Transform a_parent)
	{
		transform.parent = a_parent;
		m_parent = a_parent;
	}

	public void Kill()
	{
		// Destroy in play mode, where DestroyImmediate is refused inside the trigger callbacks
		// that call this. DestroyImmediate also works in edit mode, where Destroy is not allowed.
		if(Application.isPlaying)
		{
			Destroy(this.gameObject);
		}
		else
		{
			DestroyImmediate(this.gameObject);
		}
	}

	public Vector3 GetBoundMinPosition()
	{
		if(m_collider)
		{
			return m_collider.bounds.min;
		}
		else if(m_renderer)
		{
			return m_renderer.bounds.min;
		}

		return this.transform.position;
	}

	public Vector3 GetBoundMaxPosition()
	{
		if(m_collider)
		{
			return m_collider.bounds.max;
		}
		else if(m_renderer)
		{
			return m_renderer.bounds.max;
		}

		return this.transform.position;
	}

	/// <summary>
	/// Used by the generator for clear-zone tests.
	/// </summary>
	public Bounds GetBounds()
	{
		if(m_collider)
		{
			return m_collider.bounds;
		}
		else if(m_renderer)
		{
			return m_renderer.bounds;
		}

		// else, a unit-sized Bounds object at our position
		return new Bounds(this.transform.position, new Vector3(1, 1, 1));
	}
}
