/*
 * Procedurally fills a rectangle centred on this object with copies of prefabs loaded from a
 * Resources folder. Assets are laid out row by row along x, and each new row moves along z. Rows
 * are split into blocks of random width, with streets between them. Assets are sorted into high,
 * medium and low frequency tiers and picked by a random percentage roll, and clear zones can veto
 * a placement. An optional terrain sets each asset's height and can be tilted to match or
 * flattened under it. A single instance is kept through the static Instance, an on-screen GUI
 * edits the dimensions and starts generation, and terrain heights are backed up at Start and
 * before each generation so they can be restored.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
[ExecuteInEditMode]
public class CityGenerator : MonoBehaviour
{
	/// <summary>
	/// Controls the which AssetFrequency is selected from our PRNG
	/// </summary>
	public enum AssetFrequency
	{
		/// <summary>
		/// The tier taken whenever the roll falls above both percentage thresholds.
		/// </summary>
		HIGH,
		MEDIUM,
		LOW
	}

	#region Instance System
	// static reference to this script for quick PG Access
	static CityGenerator m_instance;
	/// <summary>
	/// Holds the single live generator; Awake sets it and Start compares against it.
	/// </summary>
	public static CityGenerator Instance
	{
		get { return m_instance; }
		set { m_instance = value; }
	}

	/// <summary>
	/// Called on start, sets up the static reference or destroys this object
	/// </summary>
	void Awake( )
	{
		// A second generator removes only its own component, since Destroy on a component leaves
		// the GameObject in place, and the first stays as Instance.
		if ( Instance != null ) // Object Exists
		{
			Destroy( this ); // Ensure that the generator only exists on one gameobject
			return; // Dont continue setting up this object
		}

		// Set as instance
		Instance = this;

		// Size used for any asset that has neither a collider nor a findable renderer: a 5-unit
		// cube at the origin.
		BoundsDefault = new Bounds(Vector3.zero, new Vector3(5, 5, 5) );
		// Resources subfolder that GenerateCityAtRuntime loads every CityGeneratorAsset from.
		DirActiveAssets = "Active";
	}
	#endregion

	/// <summary>
	/// On the first frame, make a backup of the terrain object if we need to restore it later.
	/// </summary>
	void Start()
	{
		// Only the registered instance takes the backup.
		if(Instance != this)
			return;

		// On Start, make backup of terrain values
		if(m_terrain)
		{
			// Full-size copy kept for the whole session; OnApplicationQuit writes it back, undoing
			// every deformation and regeneration.
			m_terrainHeightMapBackupOriginal = m_terrain.terrainData.GetHeights(0, 0, m_terrain.terrainData.heightmapWidth, m_terrain.terrainData.heightmapHeight);
		}
	}

	/// <summary>
	/// This function is called when the application quits.
	/// This build can be quitted, so we must restore the terrain to its original state if it exists
	/// </summary>
	void OnApplicationQuit()
	{
		if(m_terrain != null)
		{
			m_terrain.terrainData.SetHeights(0, 0, m_terrainHeightMapBackupOriginal);
		}
	}

	public bool m_enableGUI = true;
	void OnGUI()
	{
		if(!m_enableGUI)
			return;

		// Immediate-mode layout: v2Pos is the cursor, each row moves down by the 20-unit control
		// height plus a 10-unit gap, and input fields sit 100 units right of their labels.
		Vector2 v2Pos = new Vector2(10, 10), v2Buffer = new Vector2(100, 20);
		float fBuffer = 10;
		float fOffset = 100;

		GUI.Label(new Rect(v2Pos.x, v2Pos.y, v2Buffer.x, v2Buffer.y), "City Generator");
		v2Pos.y += v2Buffer.y + fBuffer;
		GUI.Label(new Rect(v2Pos.x, v2Pos.y, v2Buffer.x, v2Buffer.y), "City Width: ");
		v2Pos.x += fOffset;
		string sWidth = GUI.TextField(new Rect(v2Pos.x, v2Pos.y, v2Buffer.x, v2Buffer.y), m_cityWidth.ToString());
		int iReturn = 0;
		// Only whole numbers parse, so text such as 2.5 leaves the value as it was, while clearing
		// the field sets it to 0; the same rule repeats for each field below.
		if(int.TryParse(sWidth, out iReturn)) { m_cityWidth = iReturn; } else if(string.IsNullOrEmpty(sWidth)) { m_cityWidth = 0; }

		v2Pos.y += v2Buffer.y + fBuffer;
		v2Pos.x -= fOffset;
		GUI.Label(new Rect(v2Pos.x, v2Pos.y, v2Buffer.x, v2Buffer.y), "City Length: ");
		v2Pos.x += fOffset;
		sWidth = GUI.TextField(new Rect(v2Pos.x, v2Pos.y, v2Buffer.x, v2Buffer.y), m_cityLength.ToString());
		iReturn = 0;
		if(int.TryParse(sWidth, out iReturn)) { m_cityLength = iReturn; } else if(string.IsNullOrEmpty(sWidth)) { m_cityLength = 0; }

		v2Pos.y += v2Buffer.y + fBuffer;
		v2Pos.x -= fOffset;
		GUI.Label(new Rect(v2Pos.x, v2Pos.y, v2Buffer.x, v2Buffer.y), "Block Width Min: ");
		v2Pos.x += fOffset;
		sWidth = GUI.TextField(new Rect(v2Pos.x, v2Pos.y, v2Buffer.x, v2Buffer.y), m_blockWidthMin.ToString());
		iReturn = 0;
		if(int.TryParse(sWidth, out iReturn)) { m_blockWidthMin = iReturn; } else if(string.IsNullOrEmpty(sWidth)) { m_blockWidthMin = 0; }

		v2Pos.y += v2Buffer.y + fBuffer;
		v2Pos.x -= fOffset;
		GUI.Label(new Rect(v2Pos.x, v2Pos.y, v2Buffer.x+5, v2Buffer.y), "Block Width Max: ");
		v2Pos.x += fOffset;
		sWidth = GUI.TextField(new Rect(v2Pos.x, v2Pos.y, v2Buffer.x, v2Buffer.y), m_blockWidthMax.ToString());
		iReturn = 0;
		if(int.TryParse(sWidth, out iReturn)) { m_blockWidthMax = iReturn; } else if(string.IsNullOrEmpty(sWidth)) { m_blockWidthMax = 0; }

		v2Pos.y += v2Buffer.y + fBuffer;
		v2Pos.x -= fOffset;
		GUI.Label(new Rect(v2Pos.x, v2Pos.y, v2Buffer.x, v2Buffer.y), "Street Width: ");
		v2Pos.x += fOffset;
		sWidth = GUI.TextField(new Rect(v2Pos.x, v2Pos.y, v2Buffer.x, v2Buffer.y), m_streetWidth.ToString());
		iReturn = 0;
		if(int.TryParse(sWidth, out iReturn)) { m_streetWidth = iReturn; } else if(string.IsNullOrEmpty(sWidth)) { m_streetWidth = 0; }

		v2Pos.y += v2Buffer.y + fBuffer;
		float fResetOffset = 0;
		// Terrain controls appear only when a terrain is assigned; fResetOffset then widens the
		// buttons below so they also span the label column.
		if(m_terrain)
		{
			v2Pos.x -= fOffset;
			fResetOffset = fOffset;
			GUI.Label(new Rect(v2Pos.x, v2Pos.y, v2Buffer.x, v2Buffer.y), "Use Terrain: ");
			v2Pos.x += fOffset;

			if( GUI.Button( new Rect( v2Pos.x, v2Pos.y, v2Buffer.x, v2Buffer.y + 20 ), m_terrain.gameObject.activeSelf.ToString() ) )
			{
				// Toggling needs a ground object, which is always set to the opposite state of the
				// terrain.
				if(m_groundObj)
				{
					m_terrain.gameObject.SetActive( !m_terrain.gameObject.activeSelf );
					if( m_terrain.gameObject.activeSelf )
					{
						m_groundObj.gameObject.SetActive( false );
					}
					else
					{
						m_groundObj.gameObject.SetActive( true );
					}
				}
			}

			v2Pos.y += v2Buffer.y + fBuffer + 20;
			v2Pos.x -= fOffset;

			fResetOffset = fOffset;
			GUI.Label(new Rect(v2Pos.x, v2Pos.y, v2Buffer.x, v2Buffer.y), "Deform Terrain: ");
			v2Pos.x += fOffset;
			if( GUI.Button( new Rect( v2Pos.x, v2Pos.y, v2Buffer.x, v2Buffer.y + 20 ), m_deformTerrain.ToString() ) )
			{
				m_deformTerrain = !m_deformTerrain;
			}

			v2Pos.y += v2Buffer.y + fBuffer + 20;
			// Offered only while a pre-generation backup exists; restoring empties it, so each
			// backup can be applied once.
			if(m_terrain && m_terrain.gameObject.activeSelf && m_terrainHeightMapBackup.Length > 0)
			{
				if(GUI.Button(new Rect(v2Pos.x - fResetOffset, v2Pos.y, v2Buffer.x + fResetOffset, v2Buffer.y * 2), "Restore Previous Terrain"))
				{
					m_terrain.terrainData.SetHeights(0, 0, m_terrainHeightMapBackup);
					m_terrainHeightMapBackup = new float[0, 0];
				}
				v2Pos.y += v2Buffer.y + fBuffer + 20;
			}
		}

		if(GUI.Button(new Rect(v2Pos.x - fResetOffset, v2Pos.y, v2Buffer.x + fResetOffset, v2Buffer.y * 3), "Generate City"))
		{
			DeleteAllCityParents();

			// Undoes the last generation's deformation first, so the backup taken in
			// GenerateCityAtRuntime starts from the earlier terrain instead of stacking flattened
			// patches.
			if(m_terrain && m_terrain.gameObject.activeSelf && m_terrainHeightMapBackup.Length > 0)
			{
				m_terrain.terrainData.SetHeights(0, 0, m_terrainHeightMapBackup);
				m_terrainHeightMapBackup = new float[0, 0];
			}

			GenerateCityAtRuntime();
		}

		if (Input.GetKeyDown(KeyCode.Escape))
			Application.Quit();

		if(m_groundObj)
		{
			// Scales the ground to a tenth of the city size, e.g. width 200 and length 100 give an
			// x scale of 20 and a z scale of 10.
			m_groundObj.localScale = new Vector3(m_cityWidth / 10, m_groundObj.transform.localScale.y, m_cityLength / 10);
		}
	}

	#region Variables
	/// <summary>
	/// Every loaded asset goes into m_allAssets and into one tier list; all four are refilled on
	/// each generation.
	/// </summary>
	List<CityGeneratorAsset> m_allAssets = new List<CityGeneratorAsset>();
	List<CityGeneratorAsset> m_lowAssets = new List<CityGeneratorAsset>();
	List<CityGeneratorAsset> m_mediumAssets = new List<CityGeneratorAsset>();
	List<CityGeneratorAsset> m_highAssets = new List<CityGeneratorAsset>();
	/// <summary>
	/// Root objects of generated cities, destroyed by DeleteAllCityParents.
	/// </summary>
	List<GameObject> AllCityParents = new List<GameObject>();

	/// <summary>
	/// Size of the city along x; with m_cityLength it sets the rectangle centred on this transform.
	/// </summary>
	public float m_cityWidth;
	public float m_cityLength;
	/// <summary>
	/// Vertical offset of the ground level above this transform.
	/// </summary>
	public float m_cityGround;
	/// <summary>
	/// Range for the random block width along x; a minimum of 0 or less turns off street gaps
	/// inside rows.
	/// </summary>
	public float m_blockWidthMin;
	public float m_blockWidthMax;
	/// <summary>
	/// Gap added along x between blocks and along z after every reversed row.
	/// </summary>
	public float m_streetWidth;
	/// <summary>
	/// When set, a spawn vetoed by a clear zone keeps x unchanged and retries with other assets
	/// instead of leaving a gap.
	/// </summary>
	public bool m_enableAdvancedPacking;
	public Bounds BoundsDefault {get;set;}
	public string DirActiveAssets { get; set; }
	#endregion

	#region Position Controllers
	public Vector3 GetCenterPos()
	{
		Vector3 v3Return = transform.position;
		v3Return.y += m_cityGround;

		return v3Return;
	}

	public float GetGroundPos()
	{
		return transform.position.y + m_cityGround;
	}

	/// <summary>
	/// Corner of the city with the smallest x and z, at ground height; e.g. position x 0 and width
	/// 200 give a start x of -100, and GetCityWidthLimit gives 100.
	/// </summary>
	public Vector3 GetStartPos()
	{
		Vector3 v3Return = transform.position;
		v3Return.x -= m_cityWidth / 2;
		v3Return.y = GetGroundPos();
		v3Return.z -= m_cityLength / 2;

		return v3Return;
	}

	public float GetCityWidthLimit()
	{
		return transform.position.x + (m_cityWidth / 2);
	}

	public float GetCityLengthLimit()
	{
		return transform.position.z + (m_cityLength / 2);
	}

	public float GetBlockWidth()
	{
		// Float overload, so any value from min to max inclusive can be drawn.
		return Random.Range(m_blockWidthMin, m_blockWidthMax);
	}
	#endregion

	#region Gizmos
	void OnDrawGizmosSelected()
	{
		Gizmos.color = new Color(1,0,0,0.5f);
		Vector3 centerPos = GetCenterPos();
		float quadHeight = 0.25f;
		// Red translucent slab, 0.25 thick, marking the city area at ground height.
		Gizmos.DrawCube(centerPos, new Vector3(m_cityWidth, quadHeight, m_cityLength));
	}
	#endregion

	#region Terrain
	/// <summary>
	/// Tilts each asset to the terrain normal under it.
	/// </summary>
	public bool m_alignAssetRotWithTerrain;
	/// <summary>
	/// Global switch; an asset flattens terrain only if its own m_deformTerrain is also set.
	/// </summary>
	public bool m_deformTerrain;
	public Transform m_groundObj;
	public Terrain m_terrain;
	#endregion

	/// <summary>
	/// Heights from just before the last generation, empty when there is nothing to restore; both
	/// arrays are indexed [z, x] as GetHeights returns them.
	/// </summary>
	public float[,] m_terrainHeightMapBackup = new float[0,0];
	public float[,] m_terrainHeightMapBackupOriginal = new float[0,0];
	
	/// <summary>
	/// Iterates through each of our new city objects, destroys them, and then removes them from our list of parents.
	/// </summary>
	public void DeleteAllCityParents()
	{
		for(int i = 0; i < AllCityParents.Count; i++)
		{
			Destroy(AllCityParents[i]);
		}

		AllCityParents.Clear();
	}

	/// <summary>
	/// Roll thresholds for a roll of 0 to 99: at or below the low value picks a low asset, at or
	/// below the medium value a medium one, otherwise a high one. With 5 and 30, rolls 0-5 are low,
	/// 6-30 medium and 31-99 high.
	/// </summary>
	[Range(0, 100)]
	public float m_assetFrequencyLowPercentage = 5;
	[Range(0, 100)]
	public float m_assetFrequencyMediumPercentage = 30;

	/// <summary>
	/// Lays out one city. The outer loop walks rows along z, and the inner loop places assets along
	/// x up to the width limit, advancing x by each footprint and inserting streets when a block
	/// fills. blockLength tracks the deepest asset so the next row starts past it.
	/// </summary>
	public void GenerateCityAtRuntime()
	{
		m_highAssets.Clear();
		m_mediumAssets.Clear();
		m_lowAssets.Clear();

		m_allAssets.Clear();

		// Get All City Generator Assets From Active Folder
		CityGeneratorAsset[] aAssets = Resources.LoadAll<CityGeneratorAsset>( DirActiveAssets );
		// An empty folder stops here, before any parent object or terrain backup is made.
		if(aAssets.Length <= 0)
		{
			Debug.LogError("No assets with the CityGeneratorAsset.cs script attached found in \"Assets\\City Generator\\Resources\\Active\". City Generation Cancelled.");
			return;
		}

		for(int i = 0; i < aAssets.Length; i++)
		{
			CityGeneratorAsset a = aAssets[i];
			if(a)
			{
				if(a.m_assetFrequency == AssetFrequency.HIGH)
				{
					m_highAssets.Add(a);
				}
				else if(a.m_assetFrequency == AssetFrequency.MEDIUM)
				{
					m_mediumAssets.Add(a);
				}
				else if(a.m_assetFrequency == AssetFrequency.LOW)
				{
					m_lowAssets.Add(a);
				}

				m_allAssets.Add(a);
			}
		}

		// Gathered once; every candidate position is checked against these zones' colliders.
		ClearZone[] allZones = FindObjectsOfType(typeof(ClearZone)) as ClearZone[];

		float groundHeightPos = GetGroundPos();
		Vector3 centerPos = GetCenterPos();
		Vector3 startPos = GetStartPos();

		GameObject newCityParent = new GameObject("CityParent");
		newCityParent.transform.position = centerPos;
		newCityParent.transform.localRotation = Quaternion.identity;
		newCityParent.transform.localScale = Vector3.one;
		// Tracked so the next generation can destroy this city.
		AllCityParents.Add(newCityParent);

		float maxPosX = startPos.x;
		float maxPosZ = startPos.z;
		float blockLength = 0;

		if(m_terrain)
		{
			if(m_terrain.gameObject.activeSelf)
			{
				// Taken before any deformation so the GUI can restore it or regenerate from it.
				m_terrainHeightMapBackup = m_terrain.terrainData.GetHeights(0, 0, m_terrain.terrainData.heightmapWidth , m_terrain.terrainData.heightmapHeight);
			}
		}

		int blockCounter = 0;
		while(maxPosZ < GetCityLengthLimit() )
		{
			bool reverseRotation = false;
			// Odd-numbered rows (blockCounter 1, 3, ...) are reversed: they get the
			// opposite-street rotation, sit against the row's far z edge, and are followed by a
			// street.
			if((blockCounter+1)%2 == 0)
			{
				reverseRotation = true;
			}

			// Right edge of the current block along x in this row.
			float newLimit = maxPosX + GetBlockWidth();

			// Last index drawn per tier, reset for each row, so the no-repeat rule holds only
			// within a row.
			int lastRandomAssetLow = -1;
			int lastRandomAssetMed = -1;
			int lastRandomAssetHigh = -1;
			int lastRandomAssetMix = -1;

			bool disableAvoidRepeated = false;

			// With one asset or none in total there is nothing to alternate with, so repeats are
			// allowed.
			if(m_lowAssets.Count + m_mediumAssets.Count + m_highAssets.Count <= 1)
			{
				disableAvoidRepeated = true;
			}

			// Per-row pool for advanced-packing retries; drawn assets are removed so each is tried
			// once per row.
			List<CityGeneratorAsset> tempAssets = new List<CityGeneratorAsset>();
			for(int i = 0; i < m_allAssets.Count; i++)
			{
				tempAssets.Add(m_allAssets[i]);
			}

			bool lastAssetWasSuccessfulSpawn = true;
			while(maxPosX < GetCityWidthLimit())
			{
				// Integer overload: 0 to 99.
				int frequencyNumber = Random.Range(0, 100);
				CityGeneratorAsset instantiatedAsset = null;

				// With advanced packing, a spawn blocked by a clear zone is retried at the same x
				// with other assets. Each is drawn at most once per row from tempAssets. When
				// none remain, x steps forward one unit.
				if(!lastAssetWasSuccessfulSpawn && m_enableAdvancedPacking)
				{
					if(tempAssets.Count > 0)
					{
						int gatherNextBestAsset = Random.Range(0, tempAssets.Count);

						if(tempAssets.Count > 1)
						{
							while(gatherNextBestAsset == lastRandomAssetMix && !disableAvoidRepeated)
								gatherNextBestAsset = Random.Range(0, tempAssets.Count);
						}
						lastRandomAssetMix = gatherNextBestAsset;

						instantiatedAsset = tempAssets[gatherNextBestAsset];
						tempAssets.Remove(instantiatedAsset);
					}
					else
					{
						maxPosX += 1;
						// Stepping past the block edge also starts a new block after a street, as
						// in the normal advance.
						if(maxPosX > newLimit && m_blockWidthMin > 0)
						{
							maxPosX += m_streetWidth;
							newLimit = maxPosX + GetBlockWidth();
						}
						
						// Marks the step as done so the next pass rolls normally.
						lastAssetWasSuccessfulSpawn = true;
						continue;
					}
				}

				// Low Frequency
				else if(frequencyNumber <= m_assetFrequencyLowPercentage && m_lowAssets.Count > 0)
				{
					int gatherNextBestAsset = Random.Range(0, m_lowAssets.Count);

					if(m_lowAssets.Count > 1)
					{
						// Redraws until the index differs from the last low pick in this row; the
						// tier holds more than one asset here, so another index exists.
						while(gatherNextBestAsset == lastRandomAssetLow && !disableAvoidRepeated)
							gatherNextBestAsset = Random.Range(0, m_lowAssets.Count);
					}
					lastRandomAssetLow = gatherNextBestAsset;

					instantiatedAsset = m_lowAssets[gatherNextBestAsset];
				}

				// Medium Frequency
				else if(frequencyNumber <= m_assetFrequencyMediumPercentage && m_mediumAssets.Count > 0)
				{
					int gatherNextBestAsset = Random.Range(0, m_mediumAssets.Count);
					if(m_mediumAssets.Count > 1)
					{
						while(gatherNextBestAsset == lastRandomAssetMed && !disableAvoidRepeated)
							gatherNextBestAsset = Random.Range(0, m_mediumAssets.Count);
					}

					lastRandomAssetMed = gatherNextBestAsset;

					instantiatedAsset = m_mediumAssets[gatherNextBestAsset];
				}

				// High Frequency
				else if(m_highAssets.Count > 0)
				{
					int gatherNextBestAsset = Random.Range(0, m_highAssets.Count);

					if(m_highAssets.Count > 1)
					{
						while(gatherNextBestAsset == lastRandomAssetHigh && !disableAvoidRepeated)
							gatherNextBestAsset = Random.Range(0, m_highAssets.Count);
					}

					lastRandomAssetHigh = gatherNextBestAsset;
					instantiatedAsset = m_highAssets[gatherNextBestAsset];
				}

				// Medium is tried before low here, whatever the roll was.
				if(instantiatedAsset == null)
				{
					// If we're dealing with a city generation with no high freq.. Make sure our objects are spawning! Otherwise our loop is forever
					if(m_highAssets.Count <= 0)
					{
						if(m_mediumAssets.Count > 0)
						{
							int gatherNextBestAsset = Random.Range(0, m_mediumAssets.Count);
							if(m_mediumAssets.Count > 1)
								while(gatherNextBestAsset == lastRandomAssetMed && !disableAvoidRepeated)
									gatherNextBestAsset = Random.Range(0, m_mediumAssets.Count);

							lastRandomAssetMed = gatherNextBestAsset;

							instantiatedAsset = m_mediumAssets[gatherNextBestAsset];
						}
						else if(m_lowAssets.Count > 0)
						{
							int gatherNextBestAsset = Random.Range(0, m_lowAssets.Count);

							if(m_lowAssets.Count > 1)
								while(gatherNextBestAsset == lastRandomAssetLow && !disableAvoidRepeated)
									gatherNextBestAsset = Random.Range(0, m_lowAssets.Count);

							lastRandomAssetLow = gatherNextBestAsset;
							instantiatedAsset = m_lowAssets[gatherNextBestAsset];
						}
					}
				}

				// Spawn new asset
				if(instantiatedAsset)
				{
					CityGeneratorAsset asset = instantiatedAsset;

					// Check to see if we can find the objects Bounds
					Bounds instantiatedAssetBounds = BoundsDefault;
					if(asset.m_collider)
					{
						instantiatedAssetBounds = asset.m_collider.bounds;
					}
					else
					{
						instantiatedAssetBounds = FindAssetBounds(asset);
					}

					// Standard Positioning
					float instantiatedPivotPosition = 0;
					// Lifts assets whose pivot is not at their base, by m_pivotPosY if positive or
					// else by half the bounds height; e.g. a 10-high centred mesh is raised by 5.
					if(!asset.m_pivotIsOnGround)
					{
						if(asset.m_pivotPosY > 0)
						{
							instantiatedPivotPosition = asset.m_pivotPosY;
						}
						else
						{
							instantiatedPivotPosition = instantiatedAssetBounds.extents.y;
						}
					}

					// Placement is written onto the loaded asset itself and copied by Instantiate
					// later. Adding the extents puts the asset's near x and z edges at maxPosX and
					// maxPosZ when its pivot is centred, and flipXZ swaps which extent goes on
					// which axis.
					if(asset.m_flipXZ)
					{
						asset.transform.position = new Vector3(maxPosX + instantiatedAssetBounds.extents.z, groundHeightPos + instantiatedPivotPosition, maxPosZ + instantiatedAssetBounds.extents.x);
					}
					else
					{
						asset.transform.position = new Vector3(maxPosX + instantiatedAssetBounds.extents.x, groundHeightPos + instantiatedPivotPosition, maxPosZ + instantiatedAssetBounds.extents.z);
					}

					Vector3 v3AssetRotation = asset.transform.eulerAngles;
					if(asset.m_randomRotationOnSpawn)
					{
						Vector3 v3RotationTogether = new Vector3(Random.Range(0, 360f), Random.Range(0, 360f), Random.Range(0, 360f));
						if(asset.m_randomRotationAxis.x != 0) { v3AssetRotation.x = v3RotationTogether.x; }
						if(asset.m_randomRotationAxis.y != 0) { v3AssetRotation.y = v3RotationTogether.y; }
						if(asset.m_randomRotationAxis.z != 0) { v3AssetRotation.z = v3RotationTogether.z; }
					}
					else
					{
						v3AssetRotation = asset.m_spawnRotation;
					}

					// Reversed rows subtract the asset's opposite rotation, 180 on y by default.
					if(reverseRotation)
					{
						if(asset.m_flipOnOppositeStreets)
						{
							v3AssetRotation -= asset.m_oppositeSpawnRotSubtraction;
						}
					}


					asset.transform.eulerAngles = v3AssetRotation;
						
					RaycastHit hit;
					if(m_terrain)
					{
						if(m_terrain.gameObject.activeSelf)
						{
							if(m_alignAssetRotWithTerrain)
							{
								// Casts down from the placed position and turns the asset's up
								// axis onto the hit normal, keeping the rest of its rotation.
								if (Physics.Raycast(asset.transform.position , -Vector3.up , out hit))
								{
									asset.transform.rotation = Quaternion.FromToRotation(asset.transform.up , hit.normal) * asset.transform.rotation;
								}
							}
						}
					}

					// Candidate advance: x moves past this asset's footprint, and the row depth
					// grows to the asset's z footprint if that is larger.
					float newBuffer = maxPosX;
					float newBlockLimit = newLimit;

					if(asset.m_flipXZ)
					{
						newBuffer = newBuffer + instantiatedAssetBounds.extents.z * 2;
						if(instantiatedAssetBounds.extents.x * 2 > blockLength)
						{
							blockLength = instantiatedAssetBounds.extents.x * 2;
						}
					}
					else
					{
						newBuffer = newBuffer + instantiatedAssetBounds.extents.x * 2;
						if(instantiatedAssetBounds.extents.z * 2 > blockLength)
						{
							blockLength = instantiatedAssetBounds.extents.z * 2;
						}
					}

					// Example: block limit -30, an asset 12 wide starting at -38 gives newBuffer
					// -26, and with street width 5, x jumps to -21 and a new block width is drawn
					// from there.
					if(newBuffer > newBlockLimit && m_blockWidthMin > 0)
					{
						newBuffer += m_streetWidth;
						newBlockLimit = newBuffer + GetBlockWidth();
					}

					if(reverseRotation && asset)
					{
						Vector3 newPos = asset.transform.position;
						// Moves the asset so its far z edge sits at maxPosZ + blockLength, the
						// row's current depth.
						newPos.z = maxPosZ + (blockLength - (asset.m_flipXZ ? instantiatedAssetBounds.extents.x : instantiatedAssetBounds.extents.z) );
						asset.transform.position = newPos;
					}

					// Tested with the asset's bounds at its new position; any intersecting clear
					// zone vetoes it.
					bool colliding = false;
					for(int i = 0; i < allZones.Length; i++)
					{
						ClearZone c = allZones[i];
						if(c.GetComponent<Collider>())
						{
							if(c.GetComponent<Collider>().bounds.Intersects( asset.GetBounds() ) )
							{
								colliding = true;
								break;
							}
						}
					}

					if(!colliding)
					{
						// Terrain Position Adjuster
						if(m_terrain)
						{
							if(m_terrain.gameObject.activeSelf)
							{
								// Final height follows the terrain at the asset's x and z plus the
								// pivot offset, replacing the flat ground height.
								float fReturn = m_terrain.SampleHeight( asset.transform.position);
								Vector3 newPos = asset.transform.position;
								newPos.y = fReturn + instantiatedPivotPosition;
								asset.transform.position = newPos;

								if(m_deformTerrain && asset.m_deformTerrain)
								{
									// Flattens the footprint to the asset's base height, rounded
									// up to a whole unit.
									DeformTerrain(asset.transform.position, (int)instantiatedAssetBounds.size.x, (int)instantiatedAssetBounds.size.z, m_terrain, Mathf.CeilToInt(asset.transform.position.y - instantiatedPivotPosition));
								}
							}
						}

						// The clone takes the transform set above; SetParent also stores the
						// parent for the clone's Start.
						asset = Instantiate(asset);
						asset.SetParent(newCityParent.transform);
					}

					// With advanced packing a vetoed asset leaves x in place for a retry;
					// otherwise x moves on anyway, leaving an empty gap where the zone is.
					if(m_enableAdvancedPacking)
					{
						lastAssetWasSuccessfulSpawn = !colliding;
						if(!colliding)
						{
							maxPosX = newBuffer;
							newLimit = newBlockLimit;
						}
					}
					else
					{
						maxPosX = newBuffer;
						newLimit = newBlockLimit;
					}
				}
				else
				{
					Debug.LogError("Cancel City Generation as we should never get stuck finding an asset to spawn! This can be caused by not having any CityGeneratorAssets in the \"Assets\\City Generator\\Prefabs\\Active\" folder...");
					break;
				}
			}

			// A row ends only after its last step succeeded: x returns to the start, z moves past
			// the deepest asset, and a street follows each reversed row.
			if(lastAssetWasSuccessfulSpawn)
			{
				maxPosX = startPos.x;
				maxPosZ += blockLength;
				blockLength = 0;
				blockCounter++;

				if(reverseRotation)
				{
					maxPosZ += m_streetWidth;
				}
			}
		}
	}

	#region ObjectFinder
	/// <summary>
	/// Returns renderer bounds when a renderer is set or found under the asset, caching a found
	/// renderer on the asset for later calls; otherwise returns BoundsDefault.
	/// </summary>
	public Bounds FindAssetBounds(CityGeneratorAsset a_asset)
	{
		Bounds assetBounds = BoundsDefault;
		if(a_asset.m_renderer)
		{
			assetBounds = a_asset.m_renderer.bounds;
		}
		else
		{
			GameObject renderObj = CityGeneratorGameUtils.FindItem(a_asset.gameObject, CityGeneratorGameUtils.GameObjectItem.RENDERER);
			if(renderObj && renderObj.GetComponent<Renderer>())
			{
				a_asset.m_renderer = renderObj.GetComponent<Renderer>();
				assetBounds = a_asset.m_renderer.bounds;
			}
		}

		return assetBounds;
	}
	#endregion
	
	/// <summary>
	/// Sets a rectangle of heightmap samples centred on pos to one height; sizes come in world
	/// units and are grown by one before conversion.
	/// </summary>
	public void DeformTerrain(Vector3 pos, int sizeX, int sizeZ, Terrain terr, int a_height)
	{
		//get the terrain data
		int terrainMapWidth = terr.terrainData.heightmapWidth;
		int terrainMapHeight = terr.terrainData.heightmapHeight;
		sizeX++;
		sizeZ++;

		//position relatively to terrain
		Vector3 tempCoord = GetRelativeTerrainPositionFromPos(pos, terr, terrainMapWidth, terrainMapHeight);
		Vector2 coord;
		coord.x = tempCoord.x;
		coord.y = tempCoord.z;

		//get the heights of the terrain under this game object
		int terrainRectSizeX = (int)(sizeX * (terrainMapWidth / terr.terrainData.size.x));
		int terrainRectSizeZ = (int)(sizeZ * (terrainMapHeight / terr.terrainData.size.z));
		int startX = (int)(coord.x - (terrainRectSizeX / 2));
		int startZ = (int)(coord.y - (terrainRectSizeZ / 2));

		// A patch reaching past any heightmap edge is skipped entirely, not clipped.
		if(startX < 0 || startX + terrainRectSizeX > terrainMapWidth)
			return;
		if(startZ < 0 || startZ + terrainRectSizeZ > terrainMapHeight)
			return;

		float[,] heights = terr.terrainData.GetHeights(startX, startZ, terrainRectSizeX, terrainRectSizeZ);
		// Heights are 0 to 1 fractions of the terrain's height, e.g. 20 on a 600-high terrain
		// gives about 0.033.
		float heightNormalized = a_height / terr.terrainData.size.y;

		//loop over the terrain data and set it to the height of the game object
		for (int y = 0; y < terrainRectSizeZ; y++)
		{
			for (int x = 0; x < terrainRectSizeX; x++)
			{
				// GetHeights returns [z, x], so y here indexes rows along z.
				heights[y, x] = heightNormalized;
			}
		}

		//finally, set the height values of the terrain data
		terr.terrainData.SetHeights(startX, startZ, heights);
		return;
	}

	/// <summary>
	/// Gives 0 to 1 on each axis inside the terrain, measured from its origin corner.
	/// </summary>
	private Vector3 GetNormalizedPositionRelativeToTerrain(Vector3 pos, Terrain terrain)
	{
		// get the normalized position of this game object relative to the terrain
		Vector3 tempCoord = (pos - terrain.gameObject.transform.position);
		Vector3 coord;
		coord.x = tempCoord.x / terrain.terrainData.size.x;
		coord.y = tempCoord.y / terrain.terrainData.size.y;
		coord.z = tempCoord.z / terrain.terrainData.size.z;
		return coord;
	}

	private Vector3 GetRelativeTerrainPositionFromPos(Vector3 pos, Terrain terrain, int mapWidth, int mapHeight)
	{
		Vector3 terrainCoord = GetNormalizedPositionRelativeToTerrain(pos, terrain);
		// Scales the normalized position to heightmap sample units; y is dropped.
		return new Vector3(terrainCoord.x * mapWidth, 0, terrainCoord.z * mapHeight);
	}
}
