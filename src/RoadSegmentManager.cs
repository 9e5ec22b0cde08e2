using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A road piece; its children are the points where things can be placed on it.
/// </summary>
public class RoadSegmentManager : MonoBehaviour
{
	public GameObject ChosenSpawnPoint;
	private List<GameObject> _spawnPoints = new List<GameObject>();

	void Start()
	{
		foreach (Transform child in transform)
		{
			_spawnPoints.Add(child.gameObject);
		}
		ChooseAndReturnSpawnPoint();
	}

	public GameObject ChooseAndReturnSpawnPoint()
	{
		ChosenSpawnPoint = _spawnPoints.Rand();
		return ChosenSpawnPoint;
	}
}
