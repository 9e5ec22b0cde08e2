using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Launches the level's missiles at the player, one every TimeBetweenMissiles.
/// </summary>
public class MissileAvoidance : ALRORIOSingleton<MissileAvoidance>
{
	public GameObject MissilePrefab;
	public float SpawnDistance = 40f;
	public float SpawnHeight = 20f;
	private List<GameObject> _missiles = new List<GameObject>();

	public IEnumerator CreateMissiles(int amount)
	{
		for (int i = 0; i < amount; i++)
		{
			yield return new WaitForSeconds(LevelManager.I.CurrentLevelSettings.Missiles.TimeBetweenMissiles);
			Vector3 playerPosition = PlayerController.I.transform.position;
			Vector2 circle = Random.insideUnitCircle.normalized * SpawnDistance;
			Vector3 position = playerPosition + new Vector3(circle.x, SpawnHeight, circle.y);
			_missiles.Add((GameObject)Instantiate(MissilePrefab, position, Quaternion.LookRotation(playerPosition - position)));
		}
	}

	public void StopMissiles()
	{
		StopAllCoroutines();
		foreach (GameObject missile in _missiles)
		{
			Destroy(missile);
		}
		_missiles.Clear();
	}
}
