/*
 * Builds each level at runtime on the scene's road segments. CreateNewLevel has the LevelSettings
 * work out how many coins, explosives, obstacles and fuel pickups to place, and returns every
 * object placed last time to its pool. SetUpLevel then resets traffic, missiles and police and
 * places the start, the end, the player and the pickups. Hand-built levels skip random placement
 * and take their start and end from marker objects. _availableRoadSegments is the shared state: it
 * is refilled from _roadSegments at each setup, and each random placement removes the segment it
 * used. Start must run first, because it collects the segments, parents and markers that setup
 * needs.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

[RequireComponent(typeof(LevelManager))]
public class LevelCreatorTool : MonoBehaviour
{
    private static LevelCreatorTool _instance;

    /// <summary>
    /// Every RoadSegmentManager found at Start. It is never trimmed, so it is the source each
    /// level's free list is rebuilt from.
    /// </summary>
    public List<RoadSegmentManager> _roadSegments = new List<RoadSegmentManager>();
    /// <summary>
    /// Segments still free for the current level. SetUpLevel refills it as a copy of _roadSegments,
    /// and each placement shrinks it. It keeps the same order as _roadSegments until the first
    /// removal.
    /// </summary>
    public List<RoadSegmentManager> _availableRoadSegments = new List<RoadSegmentManager>();

    /// <summary>
    /// Euler-angle offset added to the rotations of the start, the end and spawned objects on
    /// randomly built levels. At zero, spawn point rotations are used unchanged.
    /// </summary>
    public Vector3 TESTOFFSET = new Vector3(0, 0, 0);

    /// <summary>
    /// Inactive, reusable objects of each kind. PoolAll fills these queues, and PositionObject
    /// drains them before it instantiates any new prefab.
    /// </summary>
    private Queue<GameObject> _pooledObstacles = new Queue<GameObject>();
    private Queue<GameObject> _pooledExplosives = new Queue<GameObject>();
    private Queue<GameObject> _pooledFuel = new Queue<GameObject>();
    private Queue<GameObject> _pooledCoins = new Queue<GameObject>();
    private Queue<GameObject> _pooledObjectives = new Queue<GameObject>();
    /// <summary>
    /// Objects placed in the current level, one list per kind. PoolAllObjects hands them back to
    /// the matching queue when the next level is created.
    /// </summary>
    private List<GameObject> _activeObstacles = new List<GameObject>();
    private List<GameObject> _activeExplosives = new List<GameObject>();
    private List<GameObject> _activeFuel = new List<GameObject>();
    private List<GameObject> _activeCoins = new List<GameObject>();
    private List<GameObject> _activeObjectives = new List<GameObject>();

    public GameObject StartingPosition;
    public GameObject EndOfLevel;
    private LevelManager.LevelSettings _levelSettings;

    [SerializeField] private List<GameObject> _obstaclePrefabs;
    [SerializeField] private List<GameObject> _explosivePrefabs;
    [SerializeField] private List<GameObject> _fuelPrefabs;
    [SerializeField] private List<GameObject> _coinPrefabs;
    [SerializeField] private List<GameObject> _objectivePrefabs;

    private Transform _obstaclesParent;
    private Transform _fuelParent;
    private Transform _coinParent;
    private Transform _objectivesParent;
    /// <summary>
    /// Waypoints collected at Start. ToggleTrafficAI shows or hides them when SelectedTraffic is
    /// not RoadAndTrafficSystem.
    /// </summary>
    public CivilianWayPoint[] CustomTrafficSimpleWaypoint;
    public TrafficType SelectedTraffic = TrafficType.RoadAndTrafficSystem;
    public GameObject[] TaxiPickUpPoints;


    #region Traffic SYstem Things
    /// <summary>
    /// Chooses which path ToggleTraffic drives: the TrafficSystem instance or the CivilianWayPoint
    /// objects.
    /// </summary>
    public enum TrafficType
    {
        RoadAndTrafficSystem =0,
        RandomnationAI = 1
    }
    #endregion
     /// <summary>
     /// Finds the LevelCreatorTool in the scene on first access and caches it. It returns null
     /// while none exists.
     /// </summary>
     public static LevelCreatorTool I 
     {
        get
        {
            if( _instance == null )
            {
                _instance= FindObjectOfType<LevelCreatorTool>();
            }

            return _instance;
        }
    }

    public int TotalRoadSegments
    {
        get
        {
            return _roadSegments.Count;
        }
    }

    /// <summary>
    /// GameObject.Find only returns active objects, so the StartingPosition and EndOfLevel markers
    /// must be active when this runs.
    /// </summary>
    void Start()
    {
        FindRoadPoints();
        FindParents();
        DisablePreMadeLevels();
        StartingPosition = GameObject.Find( "StartingPosition" );
        EndOfLevel = GameObject.Find( "EndOfLevel" );
        FindAllRandomnationVehicleAI();
    }

    
    /// <summary>
    /// Fuel and coins share the _Pickups parent. A missing path makes GameObject.Find return null,
    /// and the .transform access then throws.
    /// </summary>
    void FindParents()
    {
        this._obstaclesParent = GameObject.Find("_A-LevelObjects/_Obstacles").transform;
        this._fuelParent = GameObject.Find("_A-LevelObjects/_Pickups").transform;
        this._coinParent = GameObject.Find("_A-LevelObjects/_Pickups").transform;
        this._objectivesParent = GameObject.Find("_A-LevelObjects/_Objectives").transform;
    }

    void FindRoadPoints( )
    {
        _roadSegments.AddRange( FindObjectsOfType<RoadSegmentManager>() );
        Debug.Log("Road Segment CVount" +_roadSegments.Count);
    }

    /// <summary>
    /// Runs after PoolAllObjects. It hides every hand-built level, refills the free segment list
    /// and turns traffic on unless the layout is Obstacles. It starts missiles and police when the
    /// settings ask for them, then places the level.
    /// </summary>
    void SetUpLevel()
    {
        Debug.Log($"Resetting available road segments: { _availableRoadSegments.Count } | RoadSegments: { _roadSegments.Count}");

        DisablePreMadeLevels();
  
        // Must happen before any placement. PlaceStartPosition removes by the index it drew from
        // _roadSegments, which only matches while this list is an unaltered copy.
        _availableRoadSegments.Clear();
        _availableRoadSegments.AddRange( _roadSegments );

        Debug.Log($"Result: { _availableRoadSegments.Count} | RoadSegments: { _roadSegments.Count}");
        ToggleTraffic( _levelSettings.TrafficLayout != LevelManager.LevelSettings.TrafficLayoutType.Obstacles );

        if(_levelSettings.Missiles.HasMissiles)
        {
            Debug.Log("Inside this one now");
            MissileAvoidance.I.StartCoroutine( MissileAvoidance.I.CreateMissiles( _levelSettings.Missiles.AmountOfMissiles ) );
        }

        if( _levelSettings.AI )
        {
            Debug.Log("Trying to set the target fot eh police");
            Debug.Log(PlayerController.I.transform);
            PoliceAIManager.I.GetAI();
            PoliceAIManager.I.ToggleAI(true);
            PoliceAIManager.I.SetTarget(PlayerController.I.transform);
        }
    
        // A hand-built level brings its own contents, so only the start, end and player are set.
        // The timer reset below is not reached on this path.
        if( _levelSettings.PreMadeLevel )
        {
          
            _levelSettings.PreMadeLevel.SetActive( true );
            PlaceStartPosition();
            PlaceEndPosition();
            PlacePlayer();
            return;
        }
        
        // Start comes first because the end is measured from it and the player is placed on it.
        // Each Position call checks its count against the segments still free, so later kinds see
        // fewer.
        PlaceStartPosition();
        PlaceEndPosition();
        PlacePlayer();
        PositionCoins();
        PositionExplosives();
        PositionObstacles();
        PositionFuel();
        
        if( _levelSettings.TimeToCompleteLevel > 0 )
        {
            Timer.I.ResetTimer();
        }
    }

    /// <summary>
    /// Explosives are only spawned on Obstacles layouts, and they share the obstacles parent.
    /// </summary>
    void PositionExplosives()
    {
        if( _levelSettings.TrafficLayout != LevelManager.LevelSettings.TrafficLayoutType.Obstacles )
        {
            return;
        }

        PositionObject( _explosivePrefabs, _activeExplosives, _pooledExplosives, _levelSettings.NumExplosivesInLevel, _obstaclesParent );
    }
    void PositionFuel()
    {
        PositionObject( _fuelPrefabs, _activeFuel, _pooledFuel, _levelSettings.NumFuelInLevel, _fuelParent );
    }

    void PositionObstacles()
    {
        if( _levelSettings.TrafficLayout != LevelManager.LevelSettings.TrafficLayoutType.Obstacles )
        {
            return;
        }

        PositionObject( _obstaclePrefabs, _activeObstacles, _pooledObstacles, _levelSettings.NumObstaclesInLevel, _obstaclesParent );
    }

    
    
    private int FindAreaToSpawnObstacleAttempts;

    /// <summary>
    /// Picks a free segment uniformly and removes it, so each segment takes at most one object per
    /// level. Throws once none remain.
    /// </summary>
    public RoadSegmentManager ReturnRandomRoadSegment()
    {
        if( _availableRoadSegments.Count == 0 )
        {
            throw new InvalidOperationException( "No road segments left to place object on." );
        }
        
        int randomRoadIndex = UnityEngine.Random.Range(0,_availableRoadSegments.Count);
        
        RoadSegmentManager chosenRoadSegment = _availableRoadSegments[randomRoadIndex];
        _availableRoadSegments.RemoveAt(randomRoadIndex);

        return chosenRoadSegment;
    }

    /// <summary>
    /// Places toPlace at a spawn point chosen by the segment. With a positive
    /// SpawnPointRandomnessRange, the position moves within a horizontal circle of that radius and
    /// a yaw of 0 to 359 degrees is added. For example, a range of 3 can shift an object up to 3
    /// units across X and Z.
    /// </summary>
    void SetSpawnPositionAndRotation(RoadSegmentManager roadSegment, Transform toPlace )
    {
        GameObject spawnPoint = roadSegment.ChooseAndReturnSpawnPoint();

        Vector3 rotation = spawnPoint.transform.eulerAngles + TESTOFFSET;
        Vector3 position = spawnPoint.transform.position;

        if( _levelSettings.SpawnPointRandomnessRange > 0f )
        {
            Vector2 circle = UnityEngine.Random.insideUnitCircle * _levelSettings.SpawnPointRandomnessRange;
            position += new Vector3( circle.x, 0f, circle.y );
            rotation += new Vector3( 0f, UnityEngine.Random.Range( 0, 360 ), 0f );
        }

        toPlace.position = position;
        toPlace.eulerAngles = rotation;
    }

    /// <summary>
    /// Hand-built levels copy the StartPosition marker. Otherwise a segment is drawn from the full
    /// list, and the start goes to its ChosenSpawnPoint.
    /// </summary>
    void PlaceStartPosition( )
    {
        if( _levelSettings.PreMadeLevel )
        {
            StartingPosition.transform.position = _levelSettings.StartPosition.transform.position;
            StartingPosition.transform.eulerAngles = _levelSettings.StartPosition.transform.eulerAngles;

            return;
        }
        
        int index = UnityEngine.Random.Range( 0, _roadSegments.Count );
        RoadSegmentManager road = _roadSegments[index];
        StartingPosition.transform.position = road.ChosenSpawnPoint.transform.position;
        StartingPosition.transform.eulerAngles = road.ChosenSpawnPoint.transform.eulerAngles + TESTOFFSET;
       

        // Uses the same index as in _roadSegments. This holds because SetUpLevel has just made
        // _availableRoadSegments a copy and nothing has been removed yet.
        _availableRoadSegments.RemoveAt( index );
    }

    /// <summary>
    /// Hand-built levels copy the end marker's transform, including its scale, then hide both
    /// markers. Otherwise the end goes on the segment furthest from the start within the distance
    /// cap, with a fixed scale. That segment is then removed from the free list by reference.
    /// </summary>
    void PlaceEndPosition()
    {
        if( _levelSettings.PreMadeLevel )
        {
            
            EndOfLevel.transform.position = _levelSettings.EndPosition.transform.position;
            EndOfLevel.transform.eulerAngles = _levelSettings.EndPosition.transform.eulerAngles;
            EndOfLevel.transform.localScale = _levelSettings.EndPosition.transform.localScale;
            _levelSettings.EndPosition.SetActive(false);
            _levelSettings.StartPosition.SetActive(false);
            return;
        }
        
        RoadSegmentManager furthestRoad = ReturnFurthestRoadSegment( _roadSegments, StartingPosition, EndOfLevel );
        EndOfLevel.transform.position = furthestRoad.ChosenSpawnPoint.transform.position;
        EndOfLevel.transform.eulerAngles = furthestRoad.ChosenSpawnPoint.transform.eulerAngles + TESTOFFSET;
        EndOfLevel.transform.localScale = new Vector3( 2.5f, 1f, 5.5f );

        _availableRoadSegments.Remove( furthestRoad );
    }

    /// <summary>
    /// Measures from each segment's own transform to the start and keeps the largest distance that
    /// is above 0 and below MaxDistanceFromStartingPosition. For example, with a cap of 60,
    /// segments at 20, 55 and 70 yield the one at 55. Throws if no segment qualifies.
    /// </summary>
    RoadSegmentManager ReturnFurthestRoadSegment( List<RoadSegmentManager> roadSegments, GameObject startingPosition, GameObject endOfLevel )
    {
        float distance = float.PositiveInfinity;
        float furthestLengthFromStarting = 0;

        RoadSegmentManager furthestRoadSegment = null;

        foreach( RoadSegmentManager road in roadSegments )
        {
            distance = Vector3.Distance(road.transform.position, startingPosition.transform.position);

            if( distance > furthestLengthFromStarting && distance < _levelSettings.MaxDistanceFromStartingPosition )
            {
                furthestLengthFromStarting = distance;
                furthestRoadSegment = road;
            }
        }

        if( furthestRoadSegment == null )
        {
            throw new InvalidOperationException( "No furthestRoadSegment found!" );
        }

        return furthestRoadSegment;
    }

    /// <summary>
    /// Uses LevelManager.I.Player, which LevelManager finds by tag at its Start.
    /// </summary>
    void PlacePlayer()
    {
        LevelManager.I.Player.transform.position = StartingPosition.transform.position + new Vector3( 0, 2f, 0 );
        LevelManager.I.Player.transform.eulerAngles = StartingPosition.transform.eulerAngles;
    }

    /// <summary>
    /// Places AmountOfObjectsToPlace objects of one kind. Pooled objects are reused first and
    /// turned back on with physics and map icon restored. Only when the pool is empty is a random
    /// prefab instantiated under objectParent. Each object is recorded in SceneObjects so the next
    /// level can pool it again.
    /// </summary>
    void PositionObject(List<GameObject> prefabs, List<GameObject> SceneObjects, Queue<GameObject> PoolingObjects, 
        int AmountOfObjectsToPlace, Transform objectParent )
    {
        // Checked up front because each placement consumes one segment. Without it,
        // ReturnRandomRoadSegment would throw partway through and leave some objects already
        // placed.
        if( AmountOfObjectsToPlace > _availableRoadSegments.Count )
        {
            throw new InvalidOperationException( "Not enough road segments. Trying to add " + AmountOfObjectsToPlace + " to " + _availableRoadSegments.Count + " available road segments." );
        }

        for( int i = 0; i < AmountOfObjectsToPlace; i++ )
        {
            GameObject obj = null;
            if(PoolingObjects.Count != 0 )
            {
                obj = PoolingObjects.Dequeue();
                obj.SetActive( true );
               
                if( obj.GetComponent<Rigidbody>() )
                {
                    obj.GetComponent<Rigidbody>().isKinematic = false;
                }
                
                if( obj.GetComponent<KGFMapIcon>() )
                {
                    obj.GetComponent<KGFMapIcon>().SetVisibility(true);
                } 
            }
            else
            {
                obj = (GameObject)Instantiate( prefabs[ UnityEngine.Random.Range( 0, prefabs.Count ) ], Vector3.zero, Quaternion.identity );
                obj.transform.parent = objectParent; 
            }
            SceneObjects.Add( obj );
            SetSpawnPositionAndRotation( ReturnRandomRoadSegment(), obj.transform );
        }
    }

    void PositionCoins( )
    {
        if( !_levelSettings.HasCoins )
        {
            return;
        }
        PositionObject( _coinPrefabs, _activeCoins, _pooledCoins, _levelSettings.NumCoinsInLevel, _coinParent );
    }
    
    void DisablePreMadeLevels()
    {
        foreach( LevelManager.LevelSettings levelSetting in LevelManager.I.Levels )
        {
            if( levelSetting.PreMadeLevel )
            {
                levelSetting.PreMadeLevel.SetActive( false );
            }
        }
    }

    /// <summary>
    /// Entry point for building a level. The segment budget is the total minus 10, and coverage is
    /// the level's position in the list, raised to at least 0.25. For example, 60 segments and
    /// level 3 of 12 give a budget of 50 at coverage 0.25.
    /// </summary>
    public void CreateNewLevel( LevelManager.LevelSettings levelSettings )
    {
        _levelSettings = levelSettings;
        _levelSettings.CalculateMapInfo( TotalRoadSegments - 10, (float)P_LevelSelection.I.CurrentActiveLevel / (float)P_LevelSelection.I.Levels.Count, 0.25f  );
        // Pooling must come before SetUpLevel so the previous level's objects are off the road and
        // free for reuse.
        PoolAllObjects();

        SetUpLevel();
    }

    void PoolAllObjects()
    {
        PoolAll( _activeObstacles, _pooledObstacles );
        PoolAll( _activeCoins, _pooledCoins );
        PoolAll( _activeFuel, _pooledFuel );
        PoolAll( _activeObjectives, _pooledObjectives );
        PoolAll( _activeExplosives, _pooledExplosives );
    }

    /// <summary>
    /// Before queuing, each object is moved to the origin, its map icon is hidden, its Rigidbody is
    /// frozen and the object is deactivated. The active list is cleared afterwards, so each object
    /// sits in exactly one collection.
    /// </summary>
    void PoolAll(List<GameObject> actives, Queue<GameObject> pool)
    {
        foreach( GameObject obj in actives )
        {
            obj.transform.position = Vector3.zero;

            if( obj.GetComponent<KGFMapIcon>() )
            {
                obj.GetComponent<KGFMapIcon>().SetVisibility( false );
            }

            pool.Enqueue( obj );
            
            if( obj.GetComponent<Rigidbody>() )
            {
                obj.GetComponent<Rigidbody>().isKinematic = true;
            }
            
            obj.SetActive( false );
        }

        actives.Clear();
    }

    /// <summary>
    /// With the TrafficSystem, existing vehicles are destroyed and the per-node spawn flag and
    /// chance are reset. The spawn chance is half of TrafficMapCoverage, so 0.5 gives 0.25. Start
    /// is called again only while the component is enabled. The other traffic type just shows or
    /// hides the waypoints.
    /// </summary>
    void ToggleTraffic( bool isEnabled )
    {
        if(SelectedTraffic == TrafficType.RoadAndTrafficSystem)
        {
            if( TrafficSystem.Instance.VehiclesInScene.Count > 0 )
            {
                foreach( GameObject vehicle in TrafficSystem.Instance.VehiclesInScene )
                {
                    Destroy(vehicle);
                }
        
                TrafficSystem.Instance.VehiclesInScene.Clear();
            }
            TrafficSystem.Instance.m_randomVehicleSpawnPerNode = isEnabled;
            TrafficSystem.Instance.m_randomVehicleSpawnChancePerNode = _levelSettings.TrafficMapCoverage / 2;
    
            if( !TrafficSystem.Instance.enabled )
            {
                return;
            }
        
            TrafficSystem.Instance.Start();
        }
        else
        {
            ToggleTrafficAI(isEnabled);
        }

    }

    public void FindAllRandomnationVehicleAI()
    {
        CustomTrafficSimpleWaypoint = FindObjectsOfType<CivilianWayPoint>();
    }
    
    /// <summary>
    /// Sets each collected waypoint's map icon visibility and active state to value.
    /// </summary>
    public void ToggleTrafficAI(bool value)
    {
        foreach( CivilianWayPoint p in CustomTrafficSimpleWaypoint)
        {
            p.GetComponent<KGFMapIcon>().SetVisibility( value );
            p.transform.gameObject.SetActive( value);
        }
    }

    
}
