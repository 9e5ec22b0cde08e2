// Stand-in for the traffic system plug-in: spawns traffic vehicles on its road nodes.
using System.Collections.Generic;
using UnityEngine;

public class TrafficSystem : MonoBehaviour
{
	public static TrafficSystem Instance { get; private set; }

	public GameObject m_vehiclePrefab;
	public Transform[] m_nodes = new Transform[0];
	public bool m_randomVehicleSpawnPerNode;
	public float m_randomVehicleSpawnChancePerNode;
	public List<GameObject> VehiclesInScene = new List<GameObject>();

	void Awake()
	{
		Instance = this;
	}

	/// <summary>
	/// With spawning on, each node gets a vehicle with the spawn chance.
	/// </summary>
	public void Start()
	{
		if (!m_randomVehicleSpawnPerNode)
			return;

		foreach (Transform node in m_nodes)
		{
			if (Random.value < m_randomVehicleSpawnChancePerNode)
				VehiclesInScene.Add((GameObject)Instantiate(m_vehiclePrefab, node.position, node.rotation));
		}
	}
}
