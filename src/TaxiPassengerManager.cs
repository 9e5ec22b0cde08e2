using UnityEngine;
using System;
using System.Collections.Generic;
using Object = UnityEngine.Object;

/// <summary>
/// This Clas Is used to create the taxi passengers 
/// </summary>
public class TaxiPassengerManager : ALRORIOSingleton<TaxiPassengerManager>
{
    public List<GameObject> SpawnPoints; // All the spawn points in the scene
    public GameObject[] PassengersToInstantiate; // Passenger we are using randomly to spawn  

    public List<GameObject> ActivePassengers;

    public List<GameObject> PooledPassengers;



    public float AmountOfPassengersToCreate;

    /// <summary>
    /// This determins how many points we need to place a passenger 
    /// Amount of passengers is ten times the objective map coverage of the current level
    /// </summary>
    public void SetAmountOfPassengers()
    {
        AmountOfPassengersToCreate = LevelManager.I.CurrentLevelSettings.ObjectiveMapCoverage * 10f;
        SpawnPoints.Clear();
    }

    public void FindSpawnPoints()
    {
        SpawnPoints.AddRange(GameObject.FindGameObjectsWithTag("TaxiPassengerPoint"));
    }

    public void CreatePassenger()
    {
        // Clearing comes before the search, so repeated calls don't stack duplicate points.
        SetAmountOfPassengers();
        FindSpawnPoints();
        // Float bound, so a fractional amount rounds up: coverage 0.35 gives 3.5, spawning for i =
        // 0..3. Needs at least that many tagged points, or indexing the emptied list fails.
        for (int i = 0; i < AmountOfPassengersToCreate; i++)
        {
            // Integer Range excludes the upper bound, so the index is valid while the list is
            // non-empty.
            var randomPointIndex = UnityEngine.Random.Range(0, SpawnPoints.Count);
            Instantiate(PassengersToInstantiate[UnityEngine.Random.Range(0, PassengersToInstantiate.Length)], SpawnPoints[randomPointIndex].transform.position, Quaternion.identity);
            SpawnPoints.RemoveAt(randomPointIndex); // Once spawned, figured it make sense to not let passenger spawn  in same point 
            SpawnPoints.TrimExcess();
        }
    }


    public void PlaceObjective(int amountToPlace)
    {
    }

    public void ClearPickedUpPassenger(GameObject ObjectToClear)
    {
        PooledPassengers.Add(ObjectToClear);
        ActivePassengers.Remove(ObjectToClear);
        ActivePassengers.TrimExcess();
    }

}
