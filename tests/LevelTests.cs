// The "Game" scene's jobs (15-31) played through the host, then the level rules they rest on.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;
using Settings = LevelManager.LevelSettings;

/// <summary>
/// Each test begins with Play.Start, which clears the local web server's pages, resets the host,
/// registers the scenes, swaps in a fresh console capture and runs one frame of the loaded scene,
/// so no prefs, output or objects carry over from an earlier test; the assembly attribute in the
/// harness runs the tests one at a time because the engine and PlayerPrefs are static.
/// </summary>
public class LevelTests
{
	// Starts level n (1-based) as the level selection does, also when its button is still locked.
	static void Level(int n)
	{
		// CurrentActiveLevel is zero-based, so Level(4) sends index 3 and ReloadLevel then starts
		// that level.
		Play.Do("click LevelSelection CurrentActiveLevel " + (n - 1), "click LevelSelection ReloadLevel");
	}

	static void Park()
	{
		// The tests below use this to win whichever level is loaded; the loop in
		// ParkingWinsEachLevel expects one more LevelComplete line after every call.
		Play.Do("move Player EndOfLevel 180", "wait 1");
	}

	/// <summary>
	/// The assertions treat alpha 1 as a screen being shown and 0 as one being hidden.
	/// </summary>
	static float Alpha(string panel) => Play.Get<UIPanel>(panel).alpha;

	/// <summary>
	/// Names are matched exactly, so clones are counted under names such as "Cone(Clone)". The
	/// default includeInactive false leaves switched-off objects out of the count.
	/// </summary>
	static int Count(string name) => Object.FindObjectsOfType<Transform>().Count(t => t.name == name);

	/// <summary>
	/// The whole trimmed line must match, so Lines("Paused") does not count a "Paused Not" line.
	/// Trimming also drops a trailing '\r' left by splitting on '\n'.
	/// </summary>
	static int Lines(string text) => Play.Output.Split('\n').Count(l => l.Trim() == text);

	/// <summary>
	/// After a button changes scenes, this tells which scene's manager now exists.
	/// </summary>
	static bool Loaded<T>() where T : Object => Object.FindObjectOfType<T>() != null;

	[Fact]
	public void LevelSelectionShowsLocksAndSavedScoresAndStartsTheChosenLevel()
	{
		Play.Start("Game");
		// The keys are set after the first load, so the scene is loaded again below and its
		// objects start with both keys present.
		PlayerPrefs.SetInt("ScoreForLevel 1", 640);
		PlayerPrefs.SetInt("Level2", 1);
		Host.Load("Game");
		Play.Do("wait 1");
		Assert.Equal(1, Alpha("LevelSelection"));
		LevelButton one = Play.Get<LevelButton>("Level1");
		Assert.Equal("640", one.LevelScoreLabel.text);
		Assert.True(one.HighScoreTitleLabel.enabled);
		Assert.False(Play.Get<UIButton>("Level3").isEnabled);
		Play.Do("click Level3 LoadLevel");
		// A locked level's button only logs that it is disabled, and no level starts.
		Assert.Contains("Level3 is disabled", Play.Output);
		Assert.DoesNotContain("LevelStarted", Play.Output);
		Play.Do("click Level2 LoadLevel", "wait 1");
		// Level2's button gives CurrentActiveLevel 1 because the index is zero-based.
		Assert.Equal(1, P_LevelSelection.I.CurrentActiveLevel);
		Assert.Equal(1, Lines("MobilePlus: LevelStarted"));
		Assert.Equal(0, Alpha("LevelSelection"));
	}

	[Fact]
	public void LevelCreationScattersPooledObjectsOnDistinctSegmentsOrPlacesThePremadeLevel()
	{
		Play.Start("Game");
		Level(2);
		LevelCreatorTool creator = LevelCreatorTool.I;
		Transform obstacles = Scenes.Find("_Obstacles").transform, pickups = Scenes.Find("_Pickups").transform;
		// 30 counted segments: obstacles 0.2 and explosives 0.1 -> 6 + 3; coins and fuel 0.1 each -> 3 + 3.
		Assert.Equal(9, obstacles.childCount);
		Assert.Equal(6, pickups.childCount);
		Assert.Equal(3, Count("FuelCan(Clone)"));
		// Start, end and the 15 objects each took a segment of 40.
		Assert.Equal(23, creator._availableRoadSegments.Count);
		Assert.False(TrafficSystem.Instance.m_randomVehicleSpawnPerNode);
		Assert.Equal(creator.StartingPosition.transform.position + new Vector3(0, 2, 0), Play.Get<Transform>("Player").position);

		// A level that isn't random shows the premade layout, with a fixed end spot and no
		// scattered cones or coins.
		Level(5);
		Assert.True(Scenes.Find("PremadeLevel").activeSelf);
		Assert.Equal(new Vector3(0, 0, 530), creator.EndOfLevel.transform.position);
		Assert.Equal(new Vector3(3, 1, 6), creator.EndOfLevel.transform.localScale);
		Assert.False(Scenes.Find("LVL_PM_EP").activeSelf);
		Assert.Equal(0, Count("Cone(Clone)") + Count("Coin(Clone)"));
		Assert.True(TrafficSystem.Instance.m_randomVehicleSpawnPerNode);

		Level(2);
		// The pooled objects come back instead of new ones.
		Assert.Equal(9, obstacles.childCount);
		Assert.Equal(6, pickups.childCount);
		Assert.Equal(6, Count("Cone(Clone)"));
	}

	[Fact]
	public void LevelStartShowsTheHudAndStartsScoreTimerAndParkingSpot()
	{
		Play.Start("Game");
		// Levels is zero-based, so index 3 is the level that Level(4) starts next.
		LevelManager.I.Levels[3].MiniMapEnabled = true;
		Level(4);
		Play.Do("wait 1");
		Assert.Equal(1, Alpha("HUD"));
		Assert.True(Scenes.Find("MiniMap").activeSelf);
		// Level 4 wants reverse parking, and the HUD's message says so.
		Assert.Equal("Reverse in before the time runs out\nBack into the bay", P_HUD.I.ParkingMessageLabel.text);
		Assert.InRange(ScoreManager.I.Score, 980, 999);
		Assert.InRange(Timer.I.TimeLeft, 28, 29.5f);
		Assert.True(Timer.I.TimerLabel.enabled);
		Assert.True(Play.Get<MeshRenderer>("EndOfLevel").enabled);
		Assert.Equal(ParkingManager.ParkingType.Reverse, ParkingManager.I.CurrentParkingRequired);
		Assert.Same(Scenes.Find("EndOfLevel").transform, Play.Get<LookAtEndZone>("Arrow").Target);
		Assert.False(Play.Get<VehicleParent>("Player").m_StopVehicle);
	}

	[Fact]
	public void ParkingWinsEachLevelUnlocksTheNextAndCompletesTheGameAfterTheLast()
	{
		Play.Start("Game");
		// Level 1 is started here, so the loop clicks a button only for levels 2 to 6. A 90°
		// heading on the spot fails, as Parks(0, 90) does further down.
		Play.Do("click Level1 LoadLevel", "move Player EndOfLevel 90", "wait 1");
		Assert.DoesNotContain("LevelComplete", Play.Output);
		for (int i = 1; i <= 6; i++)
		{
			if (i > 1)
				Play.Do("click Level" + i + " LoadLevel");
			Park();
			Assert.Equal(i, Lines("MobilePlus: LevelComplete"));
			Assert.InRange(PlayerPrefs.GetInt("ScoreForLevel " + i), 900, 1000);
			// Only the last level skips the success screen and the next unlock; the game-completed
			// screen is checked after the loop.
			if (i < 6)
			{
				Assert.Equal(1, Alpha("SuccessScreen"));
				Assert.True(Play.Get<LevelButton>("Level" + (i + 1)).IsUnlocked);
				Assert.DoesNotContain("GameComplete", Play.Output);
			}
		}
		Assert.Contains("MobilePlus: GameComplete", Play.Output);
		Assert.Equal(1, Alpha("GameCompletedScreen"));
	}

	[Fact]
	public void FuelBurnsAPickupRefuelsToTheCapAndEmptyFuelFailsTheLevel()
	{
		Play.Start("Game");
		Level(2);
		// After 20 s the tank holds 79 to 81 of 100, so it burns about 1 a second.
		Play.Do("wait 20");
		Fuel fuel = Play.Get<Fuel>("Player");
		Assert.InRange(fuel.RemainingFuel, 79, 81);
		Assert.True(Scenes.Find("FuelBar").activeSelf);
		Play.Do("move Player FuelCan(Clone)");
		Assert.Contains("Sound: FuelPickUp", Play.Output);
		// The pickup refills to the 100 cap, and one of the level's three fuel cans is gone.
		Assert.InRange(fuel.RemainingFuel, 99.9f, 100);
		Assert.Equal(2, Count("FuelCan(Clone)"));
		// From full, at about 1 a second the tank empties after roughly 100 s: still running at
		// 99, failed by 101.
		Play.Do("wait 99");
		Assert.DoesNotContain("LevelFailed", Play.Output);
		Play.Do("wait 2");
		Assert.Contains("MobilePlus: LevelFailed", Play.Output);
		Assert.Equal(0, fuel.RemainingFuel);
		Assert.Equal(1, Alpha("FailureScreen"));
	}

	[Fact]
	public void TheTimeLimitFailsTheLevelWhenItRunsOut()
	{
		Play.Start("Game");
		Level(4);
		Play.Do("wait 29");
		Assert.DoesNotContain("LevelFailed", Play.Output);
		// With one second left after 29 s, the limit is about 30 s, and 2 s more run it out.
		Assert.Equal("1", Timer.I.TimerLabel.text);
		Play.Do("wait 2");
		Assert.Contains("MobilePlus: LevelFailed", Play.Output);
		Assert.False(Timer.I.canCount);
		// Fuel above 60 shows that the timer, not an empty tank, failed the level.
		Assert.True(Play.Get<Fuel>("Player").RemainingFuel > 60);
		Assert.False(Play.Get<MeshRenderer>("EndOfLevel").enabled);
	}

	[Fact]
	public void FailureScreenRetriesOrGoesToLevelSelectionVehicleSelectionOrMainMenu()
	{
		Play.Start("Game");
		Level(4);
		// Waiting 31 s lets the time limit fail the level so the failure screen is up before its
		// buttons are clicked. Retry must start the level a second time and restart the timer.
		Play.Do("wait 31", "click FailureScreen Retry", "wait 1");
		Assert.Equal(2, Lines("MobilePlus: LevelStarted"));
		Assert.Equal(1, Alpha("HUD"));
		Assert.True(Timer.I.canCount);
		Play.Do("wait 31", "click FailureScreen LevelSelection", "wait 1");
		Assert.Equal(1, Alpha("LevelSelection"));
		Play.Do("click FailureScreen VehicleSelection");
		Assert.True(Loaded<VehicleSelectionSceneManager>());

		// The main-menu button leaves the Game scene, so a fresh start is needed to try it.
		Play.Start("Game");
		Level(4);
		Play.Do("wait 31", "click FailureScreen MainMenu");
		Assert.True(Loaded<MainMenuManager>());
	}

	[Fact]
	public void GameCompletedScreenGoesToVehicleSelectionOrMainMenu()
	{
		foreach (string button in new[] { "VehicleSelection", "MainMenu" })
		{
			// Either button leaves the Game scene, so each pass starts it again; no GameManager
			// afterwards shows that the scene was left.
			Play.Start("Game");
			Level(6);
			Park();
			Assert.Equal(1, Alpha("GameCompletedScreen"));
			Play.Do("click GameCompletedScreen " + button);
			Assert.False(Loaded<GameManager>());
			Assert.True(button == "MainMenu" ? Loaded<MainMenuManager>() : Loaded<VehicleSelectionSceneManager>());
		}
	}

	[Fact]
	public void RatingPromptAfterEightLevelsPaysForGoodRatingsAndResetsOnPoorOnes()
	{
		Play.Start("Game");
		// Seven level loads are not yet enough for the prompt, and the game keeps running.
		for (int i = 0; i < 7; i++)
			Play.Do("click Level1 LoadLevel");
		Assert.Equal(1, Time.timeScale);
		// The eighth load brings up the prompt and pauses the game with timeScale 0.
		Play.Do("click Level1 LoadLevel", "wait 1");
		Assert.Equal(0, Time.timeScale);
		Assert.Equal(1, Alpha("RateThisApp"));
		// A 3-star rating apologises, resets the count of levels played, pays nothing (money stays
		// at 2000) and does not mark the app as rated.
		Play.Do("click RatingList value 3 Star", "click RateThisApp RateApp");
		Assert.StartsWith("We're sorry", RateThisApp.I.RatingLabel.text);
		Assert.Equal(0, GameManager.I.LevelsPlayedConcurrently);
		Assert.Equal(2000, CurrencyManager.I.CurrentMoney);
		Assert.False(PlayerPrefs.HasKey("Rated"));
		Play.Do("click RateThisApp Continue", "wait 1");
		Assert.Equal(1, Alpha("HUD"));
		// The count was reset by the poor rating, so another eight loads are needed before the
		// prompt shows again.
		for (int i = 0; i < 8; i++)
			Play.Do("click Level1 LoadLevel");
		Play.Do("wait 1");
		Assert.Equal(1, Alpha("RateThisApp"));
		// A 5-star rating pays 5000 on top of 2000, giving 7000, marks the app as rated and opens
		// the store page.
		Play.Do("click RatingList value 5 Star", "click RateThisApp RateApp");
		Assert.Equal(7000, PlayerPrefs.GetInt("MoneyAvailable"));
		Assert.Equal(1, PlayerPrefs.GetInt("Rated"));
		Assert.Contains("OpenURL: https://play.google.com/store/apps/details?id=com.samplestudio.parking", Play.Output);
		// A second good rating pays nothing more: the money stays at 7000.
		Play.Do("click RatingList value 4 Star", "click RateThisApp RateApp");
		Assert.Equal(7000, CurrencyManager.I.CurrentMoney);
		Play.Do("click RateThisApp Continue", "wait 1");
		Assert.Equal(1, Time.timeScale);
		// Once the app is rated, the next load shows no prompt and leaves the game running.
		Play.Do("click Level1 LoadLevel", "wait 1");
		Assert.Equal(0, Alpha("RateThisApp"));
		Assert.Equal(1, Time.timeScale);
		Assert.Equal(7000, PlayerPrefs.GetInt("MoneyAvailable"));
	}

	[Fact]
	public void SiteLockBlocksAListedSiteButNotAnUnlistedOne()
	{
		foreach (string site in new[] { "www.coolgames.example", "www.freegames.example" })
		{
			Play.Start("Game", "http://" + site + "/play", ("/blacklist.json", "[\"freegames.example\"]"));
			Level(6);
			Play.Do("wait 1");
			bool listed = site == "www.freegames.example";
			Assert.Equal(listed, Play.Output.Contains("This game is being played on a site for free"));
			// A blocked site gets the blocked window in place of the HUD.
			Assert.Equal(listed ? 1 : 0, Alpha("SiteBlockedWindow"));
			Assert.Equal(listed ? 0 : 1, Alpha("HUD"));
		}
	}

	[Fact]
	public void PoliceChaseThePlayerAndAreBroughtBackWhenTooFarBehind()
	{
		Play.Start("Game");
		Level(3);
		List<FollowAI> cars = PoliceAIManager.I.AI;
		Transform player = Play.Get<Transform>("Player");
		// Level 3 brings two police cars, each enabled and aimed at the player.
		Assert.Equal(2, cars.Count);
		Assert.All(cars, c => Assert.True(c.enabled && c.target == player));
		// After the one-second cool-down of the reset at the level's start.
		Play.Do("wait 1", "move Player 0 0 -300");
		Vector3 spawn = Scenes.Find("PoliceSpawn").transform.position;
		Assert.Equal(new Vector3(0, 0, -315), spawn);
		// After the player moves 300 back, the cars are expected within 1 unit of the spawn point,
		// which sits at (0, 0, -315).
		Assert.All(cars, c => Assert.InRange(Vector3.Distance(c.transform.position, spawn), 0, 1));
	}

	[Fact]
	public void MissilesComeOnTheirLevelAndStopWhenItEnds()
	{
		Play.Start("Game");
		Level(1);
		Play.Do("wait 5");
		// Level 1 sends no missiles; level 2 has two out after 5 s; once it is won, none are left
		// 5 s later.
		Assert.Equal(0, Count("Missile(Clone)"));
		Level(2);
		Play.Do("wait 5");
		Assert.Equal(2, Count("Missile(Clone)"));
		Park();
		Play.Do("wait 5");
		Assert.Equal(0, Count("Missile(Clone)"));
	}

	[Fact]
	public void TaxiPassengersSpawnOnDistinctPointsAndAPickedUpOneIsPooled()
	{
		Play.Start("Game");
		LevelManager.I.Levels[0].ObjectiveMapCoverage = 0.5f;
		Play.Do("click Level1 LoadLevel", "click TaxiPassengerManager CreatePassenger");
		// Objective coverage 0.5 -> 5 passengers, one on each of the 5 "TaxiPassengerPoint"s.
		Transform[] passengers = Object.FindObjectsOfType<Transform>().Where(t => t.name == "Passenger(Clone)").ToArray();
		Assert.Equal(5, passengers.Length);
		// Five passengers share x = -10 and have five different z values, so no two stand on the
		// same point.
		Assert.All(passengers, p => Assert.Equal(-10, p.position.x));
		Assert.Equal(5, passengers.Select(p => p.position.z).Distinct().Count());
		Play.Do("click TaxiPassengerManager ClearPickedUpPassenger Passenger(Clone)");
		// The picked-up passenger goes into the pool, and it is the only one there.
		Assert.Equal("Passenger(Clone)", Assert.Single(TaxiPassengerManager.I.PooledPassengers).name);
	}

	[Fact]
	public void ObjectivesAreSetUpSteppedAndReset()
	{
		Play.Start("Game");
		ObjectiveManager objectives = ObjectiveManager.I;
		MeshRenderer spot = Play.Get<MeshRenderer>("EndOfLevel");
		ObjectivePickUp pickups = Play.Get<ObjectivePickUp>("Player");
		// Before any setup the objective list counts as complete.
		Assert.True(objectives.IsAllOBjectivesComplete);
		// A passenger still to pick up hides the parking spot when the objectives are set up again.
		pickups.NumberOfPickUps = 1;
		Play.Do("click ObjectiveManager ResetObjectives");
		Assert.Equal(0, objectives.ObjectiveIndex);
		Assert.False(objectives.IsAllOBjectivesComplete);
		Assert.False(spot.enabled);
		pickups.NumberOfPickUps = 0;
		// With no pickups left, setting the objective again shows the parking spot, and the new
		// current objective starts out not complete.
		Play.Do("click ObjectiveManager SetObjective");
		Assert.True(spot.enabled);
		Assert.False(objectives.IsCurrentObjectiveComplete);
	}

	[Fact]
	public void ActionCamPausesAndSpinsForTwoAndAHalfSecondsByKeyOrZone()
	{
		Play.Start("Game");
		Transform cam = Play.Get<Transform>("MainCamera");
		// Key Q starts the action cam: "Paused" is printed once, timeScale drops to 0, and the
		// camera's yaw moves off 0.
		Play.Do("key Q", "wait 1");
		Assert.Equal(1, Lines("Paused"));
		Assert.Equal(0, Time.timeScale);
		Assert.NotEqual(0, cam.eulerAngles.y);
		// 1 s plus 1.6 s is 2.6 s, past the 2.5 s spin, so "Paused Not" is printed and time runs
		// again.
		Play.Do("wait 1.6");
		Assert.Equal(1, Lines("Paused Not"));
		Assert.Equal(1, Time.timeScale);
		float yaw = cam.eulerAngles.y;
		Play.Do("wait 1");
		// Once the spin is over, the camera's yaw stays where it stopped.
		Assert.Equal(yaw, cam.eulerAngles.y);
		Play.Do("move Player ActionCamZone");
		Assert.Equal(2, Lines("Paused"));
		Assert.Equal(0, Time.timeScale);
		// Entering the zone gives a second spin, and 2.7 s is again past 2.5 s.
		Play.Do("wait 2.7");
		Assert.Equal(2, Lines("Paused Not"));
	}

	// The states a light takes over 0.5 s.
	static int States(Behaviour light)
	{
		HashSet<bool> seen = new HashSet<bool>();
		for (int i = 0; i < 15; i++)
		{
			// Each "wait 0" advances one frame. A result of 2 means the light was both on and off,
			// so it flashed, and 1 means it held steady.
			Play.Do("wait 0");
			seen.Add(light.enabled);
		}
		return seen.Count;
	}

	[Fact]
	public void LightsFlashUntilToggledMobileControlsShowTheWheelSteersAndTrafficToggles()
	{
		Play.Start("Game");
		Light light = Play.Get<Light>("Light1");
		Assert.Equal(2, States(light));
		// Toggling the lights on the police car stops the flashing, and toggling them again starts
		// it.
		Play.Do("click PoliceCar1 ToggleLights");
		Assert.Equal(1, States(light));
		Play.Do("click PoliceCar1 ToggleLights");
		Assert.Equal(2, States(light));

		// Hidden keyboard help and shown pedals mean the mobile controls are active.
		Assert.False(Scenes.Find("KeyboardHelp").activeSelf);
		Assert.True(Scenes.Find("Pedals").activeSelf);
		WheelRotation wheel = Play.Get<WheelRotation>("SteeringWheel");
		Play.Do("touch 148 278 Began", "wait 0.2");
		Assert.Equal(0, wheel.GetAngle());
		// The touch moved from where it began turns the wheel to 90°. Once the touch ends, 0.5 s
		// later the wheel is back at 0.
		Play.Do("touch 300 178 Moved", "wait 0.2");
		Assert.Equal(90, wheel.GetAngle());
		Play.Do("touch 300 178 Ended", "wait 0.5");
		Assert.Equal(0, wheel.GetAngle());

		// Switching traffic off deactivates its waypoints.
		Play.Do("click LevelManager ToggleTrafficAI false");
		Assert.False(Scenes.Find("WayPoint0").activeSelf);
	}

	[Fact]
	public void EffectsEndFlickerFaceTheCameraAndSpawnWhereClicked()
	{
		Play.Start("Game");
		// (512, 384) is the centre of the fixed 1024×768 screen, so the click casts straight along
		// the camera's forward axis, and the hit effect appears at (0, 10, -0.5).
		Play.Do("mouse 512 384");
		Transform hit = Scenes.Find("Hit(Clone)").transform;
		Assert.Equal(new Vector3(0, 10, -0.5f), hit.position);
		Assert.Equal(2, States(Play.Get<Light>("FlickerLight")));
		Play.Do("wait 5.5");
		Assert.Equal(0, Count("Hit(Clone)"));
		// No object named "Explosion" is left to find, so Find throws.
		Assert.Throws<ArgumentException>(() => Scenes.Find("Explosion"));
		Assert.False(Scenes.Find("Sparks").activeSelf);
		Mesh smoke = Play.Get<ParticleSystemRenderer>("Smoke").mesh;
		Vector3 before = smoke.vertices[0];
		// The action cam turns the camera, and the smoke's mesh vertices move with it to keep
		// facing the camera.
		Play.Do("key Q", "wait 1");
		Assert.NotEqual(before, smoke.vertices[0]);
	}

	[Fact]
	public void MapInfoRejectsBadCoverageAndSegmentsAndSharesTheSegments()
	{
		Play.Start("Game");
		Settings random = new Settings();
		void Rejects(string message, Settings s, int segments, float coverage, float min) => Assert.Equal(message, Assert.Throws<InvalidOperationException>(() => s.CalculateMapInfo(segments, coverage, min)).Message);
		// Each rule throws InvalidOperationException with its own message: a min coverage outside
		// 0 to 1, zero segments, a total coverage above 1, or a per-kind coverage above 1 on a
		// level that isn't random.
		Rejects("MinMapCoverage needs to be between 0 and 1", random, 100, 0.5f, -0.1f);
		Rejects("MinMapCoverage needs to be between 0 and 1", random, 100, 0.5f, 1.1f);
		Rejects("Need road segments!", random, 0, 0.5f, 0.25f);
		Rejects("Map coverage must be less than or equal to 1.", random, 100, 1.5f, 0.25f);
		Rejects("[Value]MapCoverage values must be between 0 and 1.", new Settings { IsLevelGeneratedRandomly = false, CoinMapCoverage = 1.5f }, 100, 0, 0);

		Settings fixedLevel = new Settings { IsLevelGeneratedRandomly = false, CoinMapCoverage = 0.1f, ObstacleMapCoverage = 0.2f, FuelMapCoverage = 0.1f, ExplosiveMapCoverage = 0.1f, ParkDirection = Settings.ParkingDirection.Reverse };
		// 100 segments with coverages 0.1, 0.2, 0.1 and 0.1 give 10 coins, 20 obstacles, 10 fuel
		// cans and 10 explosives. The level's reverse direction is passed on to the parking
		// manager.
		fixedLevel.CalculateMapInfo(100, 0.9f, 0.25f);
		Assert.Equal(new[] { 10, 20, 10, 10 }, new[] { fixedLevel.NumCoinsInLevel, fixedLevel.NumObstaclesInLevel, fixedLevel.NumFuelInLevel, fixedLevel.NumExplosivesInLevel });
		Assert.Equal(ParkingManager.ParkingType.Reverse, ParkingManager.I.CurrentParkingRequired);
		// Coverages summing to 2 share the segments: half of each.
		Settings over = new Settings { IsLevelGeneratedRandomly = false, CoinMapCoverage = 1, ObstacleMapCoverage = 0.5f, ObjectiveMapCoverage = 0.5f };
		over.CalculateMapInfo(100, 0, 0);
		// With a total of 2, each count is halved: 1 × 100 / 2 = 50 coins, and 0.5 × 100 / 2 = 25
		// each for obstacles and objectives.
		Assert.Equal(new[] { 50, 25, 25, 0 }, new[] { over.NumCoinsInLevel, over.NumObstaclesInLevel, over.NumObjectivesInLevel, over.NumFuelInLevel });

		// Coverage 0.1 is raised to the floor 0.25, then split 0.5/0.3/0.1 into obstacles, explosives and coins.
		random.CalculateMapInfo(200, 0.1f, 0.25f);
		int[] counts = { random.NumObstaclesInLevel, random.NumExplosivesInLevel, random.NumCoinsInLevel };
		// 0.25 of 200 gives 50 segments: 0.5, 0.3 and 0.1 of that are 25, 15 and 5. A random coin
		// coverage of 1 instead puts coins on all 200.
		Assert.Equal(random.CoinMapCoverage == 1 ? new[] { 0, 0, 200 } : new[] { 25, 15, 5 }, counts);
		Assert.InRange(random.MaxDistanceFromStartingPosition, 40, 999);
		// The parking manager's type follows whichever direction the random settings picked.
		Assert.Equal(random.ParkDirection == Settings.ParkingDirection.Reverse ? ParkingManager.ParkingType.Reverse : ParkingManager.ParkingType.Normal, ParkingManager.I.CurrentParkingRequired);
		// Each random level gets one of the three layouts.
		for (int i = 0; i < 20; i++)
		{
			random.CalculateMapInfo(200, 0.1f, 0.25f);
			Assert.True(Enum.IsDefined(random.TrafficLayout));
		}
	}

	[Fact]
	public void PlacingRunsOutOfRoadSegmentsWithAnErrorAndNothingPlaced()
	{
		Play.Start("Game");
		Play.Do("click Level1 LoadLevel");
		LevelCreatorTool creator = LevelCreatorTool.I;
		// PositionObject is private, so it is called by reflection, and its exception comes back
		// wrapped in TargetInvocationException.
		MethodInfo position = typeof(LevelCreatorTool).GetMethod("PositionObject", BindingFlags.Instance | BindingFlags.NonPublic);
		List<GameObject> prefabs = new List<GameObject> { Host.Prefab("Box") }, placed = new List<GameObject>();
		int free = creator._availableRoadSegments.Count;
		void Place(int amount) => position.Invoke(creator, new object[] { prefabs, placed, new Queue<GameObject>(), amount, null });
		// Asking for one more object than there are free segments fails before anything is placed,
		// and no segment is used up.
		Exception e = Assert.Throws<TargetInvocationException>(() => Place(free + 1)).InnerException;
		Assert.IsType<InvalidOperationException>(e);
		Assert.StartsWith("Not enough road segments.", e.Message);
		Assert.Empty(placed);
		Assert.Equal(free, creator._availableRoadSegments.Count);
		// Exactly the free count fits, uses every segment, and leaves the next request for a
		// segment with an error.
		Place(free);
		Assert.Equal(free, placed.Count);
		Assert.Empty(creator._availableRoadSegments);
		Assert.Equal("No road segments left to place object on.", Assert.Throws<InvalidOperationException>(() => creator.ReturnRandomRoadSegment()).Message);
	}

	[Fact]
	public void TheEndIsTheFurthestSegmentInRangeAndNoneInRangeIsAnError()
	{
		Play.Start("Game");
		P_LevelSelection.I.CurrentActiveLevel = 1;
		Settings settings = LevelManager.I.Levels[1];
		LevelCreatorTool creator = LevelCreatorTool.I;
		creator.CreateNewLevel(settings);
		// Segments lie 10 apart: the furthest within 60 of the start is 5 segments away.
		Assert.InRange(Math.Abs(creator.EndOfLevel.transform.position.z - creator.StartingPosition.transform.position.z), 49.9f, 50.1f);
		settings.MaxDistanceFromStartingPosition = 1;
		// With a range of 1, no segment lies close enough to be the end.
		Assert.Equal("No furthestRoadSegment found!", Assert.Throws<InvalidOperationException>(() => creator.CreateNewLevel(settings)).Message);
	}

	// Puts the player offset from the spot's centre, turned by yaw, at a speed; true once parked.
	static bool Parks(float offset, float yaw, float speed = 0)
	{
		Transform player = Play.Get<Transform>("Player"), spot = Scenes.Find("EndOfLevel").transform;
		player.position = spot.position + spot.forward * offset;
		player.eulerAngles = spot.eulerAngles + new Vector3(0, yaw, 0);
		Play.Get<Rigidbody>("Player").velocity = player.forward * speed;
		// The body keeps the speed for two frames and is then stopped, so the next call starts
		// from rest.
		Play.Do("wait 0", "wait 0");
		Play.Get<Rigidbody>("Player").velocity = Vector3.zero;
		return ParkingManager.I.IsParked;
	}

	[Fact]
	public void ParkingNeedsTheSpotTheHeadingAndAStopForNormalAndReverse()
	{
		Play.Start("Game");
		Level(2);
		Assert.Equal(ParkingManager.ParkingType.Normal, ParkingManager.I.CurrentParkingRequired);
		// On a normal spot, an offset of 2.5 fails and 1.5 passes; a yaw of 10 fails and 4 passes;
		// moving at 3 fails.
		Assert.False(Parks(2.5f, 0));
		Assert.False(Parks(0, 10));
		Assert.False(Parks(0, 90));
		Assert.False(Parks(0, 0, 3));
		Assert.True(Parks(1.5f, 4));
		Assert.Equal(1, Lines("MobilePlus: LevelComplete"));

		Level(4);
		Assert.Equal(ParkingManager.ParkingType.Reverse, ParkingManager.I.CurrentParkingRequired);
		// The limits of a spot that starts out reverse, as its Start sets them.
		Play.Do("click EndOfLevel SwitchParkingRequired");
		// On a reverse spot, a yaw of 176 passes but 170 and 0 fail, and 180 still fails while
		// moving at 3.
		Assert.False(Parks(0, 0));
		Assert.False(Parks(0, 170));
		Assert.False(Parks(0, 180, 3));
		Assert.True(Parks(0, 176));
	}

	[Fact]
	public void FuelCanBeInfiniteOrUnusedAndRunningOutFailsOnce()
	{
		Play.Start("Game");
		Level(2);
		Fuel fuel = Play.Get<Fuel>("Player");
		fuel.InfiniteFuel = true;
		float full = fuel.RemainingFuel;
		Play.Do("wait 110");
		// With infinite fuel, 110 s burns nothing and the level does not fail.
		Assert.Equal(full, fuel.RemainingFuel);
		Assert.DoesNotContain("LevelFailed", Play.Output);
		fuel.InfiniteFuel = false;
		Play.Do("wait 110");
		// With infinite fuel off, 110 s drains the full tank and fails the level once; after that,
		// fuel stops being used.
		Assert.Equal(1, Lines("MobilePlus: LevelFailed"));
		Assert.False(fuel.IsUsingFuel);
		// From empty, 30 gives 30, and adding 80 more is capped at 100 rather than 110.
		fuel.AddFuel(30);
		Assert.Equal(30, fuel.RemainingFuel);
		fuel.AddFuel(80);
		Assert.Equal(100, fuel.RemainingFuel);

		// A usage of 0 keeps the tank at 100, hides the fuel bar, and adds no new failure.
		LevelManager.I.Levels[1].FuelUsageAmount = 0;
		Level(2);
		Play.Do("wait 5");
		Assert.Equal(100, fuel.RemainingFuel);
		Assert.False(Scenes.Find("FuelBar").activeSelf);
		Assert.Equal(1, Lines("MobilePlus: LevelFailed"));
	}

	/// <summary>
	/// Counts how often the objective manager calls its setup, so the test can see which step set
	/// up which objective.
	/// </summary>
	public class Step : MonoBehaviour, IObjective
	{
		public int Setups;
		public void ObjectiveSetup() => Setups++;
		public void AfterObjectiveIsComplete() { }
	}

	[Fact]
	public void SteppingPastTheLastObjectiveCompletesThemAll()
	{
		Play.Start("Game");
		ObjectiveManager objectives = ObjectiveManager.I;
		Play.Do("click ObjectiveManager ResetObjectives");
		// With no extra objectives, three steps end with all objectives complete and the index
		// back at 0.
		for (int i = 0; i < 3; i++)
			Play.Do("click ObjectiveManager GetNextObjective");
		Assert.True(objectives.IsAllOBjectivesComplete);
		Assert.Equal(0, objectives.ObjectiveIndex);

		// A level with two more objectives starts with them open, and each step sets the next one up.
		Host.Load("Game");
		objectives = ObjectiveManager.I;
		Step second = new GameObject("Second").AddComponent<Step>(), third = new GameObject("Third").AddComponent<Step>();
		second.transform.parent = objectives.transform;
		third.transform.parent = objectives.transform;
		// One frame lets the two new objectives start before the manager is stepped.
		Play.Do("wait 0");
		Assert.False(objectives.IsAllOBjectivesComplete);
		Play.Do("click ObjectiveManager GetNextObjective");
		// One step moves the index to 1, and the second objective has been set up twice by then;
		// the next step moves it to 2 and completes them all.
		Assert.Equal((1, 2), (objectives.ObjectiveIndex, second.Setups));
		Assert.False(objectives.IsAllOBjectivesComplete);
		Play.Do("click ObjectiveManager GetNextObjective");
		Assert.Equal((2, 2), (objectives.ObjectiveIndex, third.Setups));
		Assert.True(objectives.IsAllOBjectivesComplete);
	}
}
