/*
 * Holds the list of level settings and the player reference, and works out each level's contents.
 * LevelSettings.CalculateMapInfo, called from LevelCreatorTool.CreateNewLevel, randomises layout
 * values for randomly generated levels. It then turns coverage fractions into object counts for
 * the given number of road segments, and passes parking and fuel rules to ParkingManager and
 * PlayerController. FindReferences runs at Start and fills in the player and the hand-built
 * levels' start and end markers, which are not serialized.
 */
using UnityEngine;
using System;

public class LevelManager : MonoBehaviour 
{
	private static LevelManager _instance;

	public LevelSettings[] Levels;

	public P_LevelSelection LevelSelection;


	public GameObject Player;

    #region Properties

    /// <summary>
    /// Indexes Levels by P_LevelSelection's current level, so that value must be a valid index into
    /// Levels.
    /// </summary>
    public LevelManager.LevelSettings CurrentLevelSettings
    {
        get 
        { 
            return this.Levels[ P_LevelSelection.I.CurrentActiveLevel ]; 
        }
    }

	/// <summary>
	/// Found in the scene on first access and cached, like LevelCreatorTool.I.
	/// </summary>
	public static LevelManager I 
	{
		get
		{
			if( _instance == null )
			{
				_instance = FindObjectOfType<LevelManager>();
			}


			return _instance;
		}
	}

    #endregion
    #region Methods

	public void    FindReferences   () 
    {
		Player = GameObject.FindGameObjectWithTag( "PlayerParent" );
		
		foreach( LevelSettings settings in Levels )
		{
			if( settings.PreMadeLevel )
			{
				// Each hand-built level needs children named LVL_PM_SP and LVL_PM_EP.
				// LevelCreatorTool copies their transforms into the shared start and end objects.
				settings.StartPosition = settings.PreMadeLevel.transform.FindChild( "LVL_PM_SP" ).gameObject;
				settings.EndPosition = settings.PreMadeLevel.transform.FindChild( "LVL_PM_EP" ).gameObject;
			}
		}
	}

    public void     Start()
    {
        FindReferences();
    }


    [System.Serializable]
    public class LevelSettings
    {
        public enum ParkingDirection
        {
            Forward,
            Reverse
        }

        public enum ParkingType
        {
            TriggerStay,
            TriggerEnter
        }

        public enum LevelDifficulty
        {
            Begginer,
            Easy,
            Amatuer,
            Medium,
            Hard,
            Pro
        }

        public enum TrafficLayoutType
        {
            Traffic,
            TrafficWithEmergencyServices,
            Obstacles
        }


        [Header("Level Settings")]
        public string LevelMessage;
        public string ActualLevelMessage { get; private set; }


        public float TimeToCompleteLevel = 0;

        [Header( "For Premade Levels")]
        [Tooltip("Place your levels parent here")]
        public GameObject PreMadeLevel;
        /// <summary>
        /// Filled in at runtime by FindReferences, which is why it is not serialized.
        /// </summary>
        [NonSerialized] public GameObject StartPosition;
        [NonSerialized] public GameObject EndPosition;

        public ParkingType EndOfLevelType;

        [Header( "Missile Settings" )] 
        public Missile  Missiles;
        [Header("Has Police")]
        public bool AI = false;
        [Header( "Mini Map Settings" )]
        public bool MiniMapEnabled = false;
        public float ObstacleMapCoverage = 0f;
        public float CoinMapCoverage = 0f;
        public float ObjectiveMapCoverage = 0f;
        public float FuelMapCoverage       = 0f;
        public float ExplosiveMapCoverage  = 0f;

        public ParkingDirection ParkDirection = ParkingDirection.Forward;

        /// <summary>
        /// When false, CalculateMapInfo keeps the inspector values and only derives the counts and
        /// the parking and fuel settings.
        /// </summary>
        public bool  IsLevelGeneratedRandomly = true;
        public TrafficLayoutType TrafficLayout = TrafficLayoutType.TrafficWithEmergencyServices;
        public float SpawnPointRandomnessRange = 1.5f;
        public float MaxDistanceFromStartingPosition = 60f;
        public float TrafficMapCoverage = 0.5f;
        public float FuelUsageAmount = 1f;
        /// <summary>
        /// Set only by CalculateMapInfo, so these stay zero until it has run.
        /// </summary>
        public int   NumObstaclesInLevel { get; private set; }
        public int   NumCoinsInLevel { get; private set; }
        public int   NumFuelInLevel { get; private set; }
        public int   NumObjectivesInLevel { get; private set; }
        public int   NumExplosivesInLevel { get; private set; }

        #region Methods

        public bool  HasFuel =>        NumFuelInLevel        > 0;
        public bool  HasObjectives =>  NumObjectivesInLevel  > 0;
        public bool  HasCoins =>       NumCoinsInLevel       > 0;

        /// <summary>
        /// availableRoadSegments is the segment budget, and mapCoverage is the share of it to fill,
        /// raised to at least minMapCoverage.
        /// </summary>
        public void  CalculateMapInfo( int availableRoadSegments, float mapCoverage, float minMapCoverage )
        {
            ActualLevelMessage = LevelMessage;
            
            if( IsLevelGeneratedRandomly  )
            {
                if( minMapCoverage < 0f || minMapCoverage > 1f )
                {
                    throw new InvalidOperationException("MinMapCoverage needs to be between 0 and 1");
                }
                if( availableRoadSegments == 0 )
                {
                    throw new InvalidOperationException( "Need road segments!" );
                }

                if( mapCoverage > 1f )
                {
                    throw new InvalidOperationException( "Map coverage must be less than or equal to 1.");
                }

                // The integer Range excludes its max, so this picks Forward or Reverse.
                ParkDirection = (ParkingDirection)UnityEngine.Random.Range( 0, 2 );

                if( UnityEngine.Random.value < 0.5f )
                {
                    // The integer overload gives a whole-number radius from 0 to 5, used half the
                    // time. Otherwise spawn points are used exactly.
                    SpawnPointRandomnessRange = UnityEngine.Random.Range( 0, 6 );
                }
                else
                {
                    SpawnPointRandomnessRange = 0f;
                }

                // Integer Range excludes the max, so one of the three layouts.
                TrafficLayout = (TrafficLayoutType)UnityEngine.Random.Range( 0, 3 );
                // A whole number from 40 to 999. It caps how far from the start
                // ReturnFurthestRoadSegment may place the end.
                MaxDistanceFromStartingPosition = UnityEngine.Random.Range( 40, 1000 );

                // For example, a first level with coverage 0 is raised to 0.25.
                mapCoverage = Mathf.Max( mapCoverage, minMapCoverage );

                Debug.LogError("Map Coverage: " + mapCoverage );

                // About one level in twenty is coin-only, with coin coverage set to 1 whatever
                // mapCoverage is.
                if( UnityEngine.Random.value < 0.05f )
                {
                    ActualLevelMessage = "Over $2500 just sitting around. Finders Keepers";
                    ObstacleMapCoverage = 0f;
                    ExplosiveMapCoverage = 0f;
                    CoinMapCoverage = 1f;
                    FuelMapCoverage = 0f;
                }
                else
                {
                    // These four shares add up to 0.98 of mapCoverage. ObjectiveMapCoverage keeps
                    // its inspector value.
                    ObstacleMapCoverage = mapCoverage * 0.5f;
                    ExplosiveMapCoverage = mapCoverage * 0.3f;
                    CoinMapCoverage = mapCoverage * 0.1f;
                    FuelMapCoverage = mapCoverage * 0.08f;
                }
            }

            // Also runs for hand-built levels, using the inspector's ParkDirection.
            switch( ParkDirection )
            {
                case ParkingDirection.Forward:
                    ParkingManager.I.CurrentParkingRequired = ParkingManager.ParkingType.Normal;
                    break;
                case ParkingDirection.Reverse:
                    ParkingManager.I.CurrentParkingRequired = ParkingManager.ParkingType.Reverse;
                    break;
                default:
                    throw new InvalidOperationException();
            }

            // Comparing each value with its own clamp tests that it lies within 0 to 1.
            if( CoinMapCoverage != Mathf.Clamp01( CoinMapCoverage )
             || ObstacleMapCoverage != Mathf.Clamp01( ObstacleMapCoverage )
             || FuelMapCoverage != Mathf.Clamp01( FuelMapCoverage )
             || ExplosiveMapCoverage != Mathf.Clamp01( ExplosiveMapCoverage )
            )
            {
                throw new InvalidOperationException( "[Value]MapCoverage values must be between 0 and 1." );
            }

            float total = CoinMapCoverage + ObstacleMapCoverage
                        + ObjectiveMapCoverage + FuelMapCoverage + ExplosiveMapCoverage;

            // Coverages are scaled down only when they add up to 1 or more, so the floored counts
            // together never exceed the segment budget. Below 1, they are used as they are.
            float multiplier = total < 1f ? 1f : ( 1 / total );

            // For example, 50 segments at coverage 0.25 give obstacles 0.125, explosives 0.075 and
            // coins 0.025. The total is below 1, so the multiplier is 1, giving floor(6.25)=6
            // obstacles, floor(3.75)=3 explosives and floor(1.25)=1 coin.
            NumCoinsInLevel      = Mathf.FloorToInt( availableRoadSegments * multiplier * CoinMapCoverage );
            NumObstaclesInLevel  = Mathf.FloorToInt( availableRoadSegments * multiplier * ObstacleMapCoverage );
            NumExplosivesInLevel = Mathf.FloorToInt( availableRoadSegments * multiplier * ExplosiveMapCoverage );
            NumFuelInLevel       = Mathf.FloorToInt( availableRoadSegments * multiplier * FuelMapCoverage );
            NumObjectivesInLevel = Mathf.FloorToInt( availableRoadSegments * multiplier * ObjectiveMapCoverage );

            // Any positive FuelUsageAmount turns fuel use on and also serves as the burn rate.
            // Zero or less turns fuel use off.
            PlayerController.I.Fuel.IsUsingFuel   = FuelUsageAmount > 0f;
            PlayerController.I.Fuel.FuelBurnRate = FuelUsageAmount;
        }
        #endregion
        #region Subtypes

        /// <summary>
        /// Read by LevelCreatorTool.SetUpLevel: when HasMissiles is set, AmountOfMissiles is passed
        /// to MissileAvoidance.CreateMissiles.
        /// </summary>
        [Serializable]
        public class Missile
        {
            public int		AmountOfMissiles   = 0;
            public bool       HasMissiles        = false;
            public float	TimeBetweenMissiles;
        }

        #endregion
    }
    #endregion
}
