// Jobs 33-40: the library calls used directly, on objects made for them, then the downloaders' error paths.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using KGFUtils.Settings;
using UnityEngine;
using Xunit;

/// <summary>
/// Exercises library helpers directly on objects built inside each test, without loading scenes:
/// stored values, JSON round trips, web downloads, physics searches, random picks, interface
/// lookups, real-time waits and unit lists. Every test except the JSON one calls Reset, which
/// resets Host and sends Console output to a StringWriter that some tests then search. Host.Frame
/// and Host.Run advance the engine so coroutines, downloads and destroys finish before the asserts.
/// Server.Page registers the bodies that the downloads receive.
/// </summary>
public class LibraryTests
{
	/// <summary>
	/// Component with no members, used as the MonoBehaviour host that both downloaders are given.
	/// </summary>
	public class Runner : MonoBehaviour
	{
	}

	/// <summary>
	/// Concrete subclass of ALRORIOList&lt;Unit&gt;, so the static Units, ActiveUnits and Cnt
	/// members can be checked on plain components in the last test.
	/// </summary>
	public class Unit : ALRORIOList<Unit>
	{
	}

	// A fresh engine with the console captured.
	static StringWriter Reset()
	{
		Host.Reset();
		StringWriter log = new StringWriter();
		Console.SetOut(log);
		return log;
	}

	/// <summary>
	/// Creates an object with a BoxCollider at (x, 0, z) so the physics searches can hit it. The
	/// parent is set before the position, and position is in world space, so a child still ends up
	/// exactly at the given coordinates.
	/// </summary>
	static GameObject Box(string name, float x, float z, Transform parent = null)
	{
		GameObject g = new GameObject(name);
		g.transform.parent = parent;
		g.transform.position = new Vector3(x, 0, z);
		g.AddComponent<BoxCollider>();
		return g;
	}

	[Fact]
	public void SaveAndLoadSystemKeepsMoneyUnlocksAndFlags()
	{
		// An empty store gives 0 money, a locked vehicle and GetBool's default argument; DeleteAll
		// returns money and unlocks to those defaults.
		Reset();
		Assert.Equal(0, SaveAndLoadSystem.LoadMoney());
		SaveAndLoadSystem.SaveMoney(1234);
		Assert.Equal(1234, SaveAndLoadSystem.LoadMoney());
		Assert.False(SaveAndLoadSystem.LoadUnlockedVehicles("Truck"));
		SaveAndLoadSystem.SaveUnlockedVehicles("Truck", true);
		Assert.True(SaveAndLoadSystem.LoadUnlockedVehicles("Truck"));
		Assert.True(SaveAndLoadSystem.GetBool("Rated", true));
		SaveAndLoadSystem.SetBool("Rated", false);
		Assert.False(SaveAndLoadSystem.GetBool("Rated", true));
		SaveAndLoadSystem.DeleteAll();
		Assert.Equal(0, SaveAndLoadSystem.LoadMoney());
		Assert.False(SaveAndLoadSystem.LoadUnlockedVehicles("Truck"));
	}

	[Fact]
	public void JsonSerializerWrapperRoundTripsAndDeepCopies()
	{
		JsonSerializerWrapper json = new JsonSerializerWrapper();
		UGHAdNetwork.UGHAdNetworkSettings settings = new UGHAdNetwork.UGHAdNetworkSettings { AdsEnabled = true, NetworkPriorities = new[] { new UGHAdNetwork.UGHAdNetworkSettings.AdNetworkPriority { Network = "ADMOB", Priority = 2 } } };
		// The text must be indented by two spaces per level. The expected Priority is written as a
		// float although the initializer gives 2.
		string text = json.SerializeToString(settings);
		Assert.Contains("\n  \"AdsEnabled\": true,", text);
		UGHAdNetwork.UGHAdNetworkSettings back = json.DeserializeFromString<UGHAdNetwork.UGHAdNetworkSettings>(text);
		Assert.True(back.AdsEnabled);
		Assert.Equal(("ADMOB", 2f), (back.NetworkPriorities[0].Network, back.NetworkPriorities[0].Priority));
		// DeepCopy must build new nested priority objects rather than share them with the source.
		UGHAdNetwork.UGHAdNetworkSettings copy = json.DeepCopy(settings);
		Assert.NotSame(settings.NetworkPriorities[0], copy.NetworkPriorities[0]);
		Assert.Equal(("ADMOB", 2f), (copy.NetworkPriorities[0].Network, copy.NetworkPriorities[0].Priority));
	}

	[Fact]
	public void DownloadersHandTheBodyOn()
	{
		// The page is registered before Reset and is still served after it. One Host.Frame lets
		// both downloaders finish: the JSON one parses the body into int[], the plain one hands
		// over the raw text.
		Server.Page("/list.json", "[1,2,3]");
		Reset();
		Runner host = new GameObject("Host").AddComponent<Runner>();
		int[] list = null;
		string text = null;
		new JsonWwwDownloader().Download<int[]>(host, "http://lib.example/list.json", (l, www) => list = l, e => throw e);
		new WwwDownloader(host, new WWW("http://lib.example/list.json"), www => text = www.text, e => throw e);
		Host.Frame();
		Assert.Equal(new[] { 1, 2, 3 }, list);
		Assert.Equal("[1,2,3]", text);
	}

	[Fact]
	public void DownloadFailuresReachTheFailureHandler()
	{
		// Each failure kind reaches only its failure handler: an empty body, unparsable JSON and a
		// 500 status for JsonWwwDownloader, and the 500 status for WwwDownloader. An empty body is
		// not a failure for WwwDownloader, so completed ends up holding only "www ", built from
		// the empty text.
		Server.Page("/empty.json", "");
		Server.Page("/bad.json", "{bad");
		Server.Page("/error.json", "{}", 500);
		StringWriter log = Reset();
		Runner host = new GameObject("Host").AddComponent<Runner>();
		Dictionary<string, Exception> failed = new Dictionary<string, Exception>();
		List<string> completed = new List<string>();
		foreach (string name in new[] { "empty", "bad", "error" })
			new JsonWwwDownloader().Download<int[]>(host, "http://lib.example/" + name + ".json", (l, www) => completed.Add(name), e => failed[name] = e);
		new WwwDownloader(host, new WWW("http://lib.example/empty.json"), www => completed.Add("www " + www.text), e => failed["www empty"] = e);
		new WwwDownloader(host, new WWW("http://lib.example/error.json"), www => completed.Add("www error"), e => failed["www error"] = e);
		// With a null failure handler the error is written to the console, naming the exception
		// type, instead of reaching a handler.
		new WwwDownloader(host, new WWW("http://lib.example/error.json"), www => completed.Add("unhandled"), null);
		Host.Frame();
		Assert.Equal(new[] { "www " }, completed);
		Assert.Equal("Json file on server empty!", failed["empty"].GetBaseException().Message);
		// The parse error message starts with the body it failed on and wraps the JSON library's
		// exception as its inner exception.
		Assert.StartsWith("Json Parse Error: Is this JSON correct?: {bad", failed["bad"].Message);
		Assert.IsAssignableFrom<Newtonsoft.Json.JsonException>(failed["bad"].InnerException);
		Assert.All(new[] { failed["error"], failed["www error"] }, e => Assert.Equal(" - 500 X", e.GetBaseException().Message));
		Assert.Contains("Error: WwwDownloader+WwwException", log.ToString());
	}

	[Fact]
	public void SearcherFindsInSpheresClosestFirstAndUnitRoots()
	{
		Reset();
		// Distances from the origin are Near 2, Plain 3 and Far 8, so radius 5 finds Near and
		// Plain, and radius 10 filtered to PlayerHealth finds Far and Near.
		GameObject near = Box("Near", 2, 0), far = Box("Far", 8, 0), plain = Box("Plain", 0, 3);
		near.AddComponent<PlayerHealth>();
		far.AddComponent<PlayerHealth>();
		Assert.Equal(new[] { "Near", "Plain" }, Searcher.FindAllTInsideSphere<BoxCollider>(Vector3.zero, 5, 0).Select(c => c.name).OrderBy(n => n));
		Collider[] all = Searcher.FindAllTInsideSphereAsU<PlayerHealth, Collider>(Vector3.zero, 10, 0);
		Assert.Equal(new[] { "Far", "Near" }, all.Select(c => c.name).OrderBy(n => n));
		// Plain has no PlayerHealth, so the closest match is Near. In the order Plain, Far, Near
		// the first match is Far, and an array holding only Plain gives false.
		Assert.True(Searcher.GetClosestItemOfType(new[] { far, plain, near }.Select(g => g.GetComponent<Collider>()).ToArray(), Vector3.zero, out PlayerHealth closest));
		Assert.Equal("Near", closest.name);
		Assert.True(Searcher.GetFirstItemOfType(new[] { plain, far, near }.Select(g => g.GetComponent<Collider>()).ToArray(), out PlayerHealth first));
		Assert.Equal("Far", first.name);
		Assert.False(Searcher.GetFirstItemOfType(new[] { plain.GetComponent<Collider>() }, out first));

		// Unit sits under a holder tagged ObjectHolder, and Part sits under Unit. The root found
		// from Part is Unit, not the holder, and the unit lookups cover Unit's subtree: Unit and
		// Part each carry a BoxCollider, which gives the count of 2.
		GameObject holder = new GameObject("Holder") { tag = "ObjectHolder" }, unit = Box("Unit", 20, 0, holder.transform), part = Box("Part", 20, 1, unit.transform);
		unit.AddComponent<Rigidbody>();
		GameObject health = new GameObject("Health");
		health.transform.parent = unit.transform;
		health.AddComponent<PlayerHealth>();
		Assert.Same(unit.transform, Searcher.GetRootOfGameObject(part.transform));
		Assert.Equal("Health", Searcher.FindOnUnit<PlayerHealth>(part.transform).name);
		Assert.Equal(2, Searcher.FindAllOnUnit<BoxCollider>(part.transform).Length);
		// A missing component throws a plain Exception whose message is the text passed in.
		Assert.Equal("No fuel", Assert.Throws<Exception>(() => Searcher.FindOnUnit<Fuel>(part.transform, "No fuel")).Message);
		Assert.Same(unit.transform, Searcher.FindUp<Rigidbody>(part.transform));
	}

	// A victim behind another collider is out of the explosion's line of sight.
	[Fact]
	public void ExplosionVictimsAreThoseInLineOfSight()
	{
		Reset();
		// Seen lies 3 along x with a clear path. Hidden lies 6 along z, and the wall, 4 wide and 4
		// high and centred at z 3, stands between it and the origin.
		Box("Seen", 3, 0).AddComponent<PlayerHealth>();
		Box("Hidden", 0, 6).AddComponent<PlayerHealth>();
		Box("Wall", 0, 3).transform.localScale = new Vector3(4, 4, 1);
		Assert.Equal(new[] { "Seen" }, Searcher.FindExplosionVictims<PlayerHealth>(Vector3.zero, 10, 10).Select(v => v.name));
	}

	[Fact]
	public void RandomUtilityPicksByWeightAndMakesStringsAndColours()
	{
		Reset();
		string[] items = { "a", "b" };
		// Weights of 1 for a and 3 for b give b an expected 750 picks out of 1000, checked within
		// 700 to 800. An empty array returns null.
		Assert.InRange(Enumerable.Range(0, 1000).Count(i => items.Rand(s => s == "a" ? 1 : 3) == "b"), 700, 800);
		Assert.Null(new string[0].Rand(s => 1));
		// Unweighted picks must reach both items within 50 draws.
		Assert.Equal(items, Enumerable.Range(0, 50).Select(i => items.Rand()).Distinct().OrderBy(s => s));
		Assert.Matches("^[a-z0-9]{30}$", RandomUtility.RandomAlphaNumericString(30));
		Color[] solid = Enumerable.Range(0, 200).Select(i => RandomUtility.RandColorSolid()).ToArray();
		// Each channel is 0 or 1, so there are 2 × 2 × 2 = 8 colours, and 200 draws are expected
		// to produce all 8.
		Assert.All(solid, c => Assert.True(new[] { c.r, c.g, c.b }.All(v => v == 0 || v == 1)));
		Assert.Equal(8, solid.Distinct().Count());
		// RandVector3(2) keeps every component within ±2.
		Assert.All(Enumerable.Range(0, 50).Select(i => RandomUtility.RandVector3(2)), v => Assert.True(Math.Abs(v.x) <= 2 && Math.Abs(v.y) <= 2 && Math.Abs(v.z) <= 2));
	}

	[Fact]
	public void GameObjectExtensionsFindInterfaces()
	{
		Reset();
		GameObject car = new GameObject("Car"), trailer = new GameObject("Trailer"), spare = new GameObject("Spare");
		// Trailer and Spare are children of Car. Spare is deactivated before the searches.
		trailer.transform.parent = spare.transform.parent = car.transform;
		LandVehicle vehicle = car.AddComponent<LandVehicle>(), towed = trailer.AddComponent<LandVehicle>();
		spare.AddComponent<LandVehicle>();
		spare.SetActive(false);
		car.AddComponent<PlayerDie>();
		Assert.Same(vehicle, car.GetInterface<IGeneralCarUpgradeable>());
		Assert.Equal(new object[] { car.GetComponent<PlayerDie>() }, car.GetInterfaces<IKillable>());
		Assert.Null(trailer.GetInterface<IKillable>());
		// The inactive Spare's LandVehicle is left out, so the child search returns Car's
		// component and then Trailer's.
		Assert.Equal(new IBuyable[] { vehicle, towed }, car.GetInterfacesInChildren<IBuyable>());
		Assert.Same(towed, trailer.GetInterfaceInChildren<IBuyable>());
		// Passing a class type instead of an interface throws SystemException.
		Assert.Throws<SystemException>(() => car.GetInterface<LandVehicle>());
	}

	[Fact]
	public void RealTimeKeepsGoingWhilePausedAndNoiseWanders()
	{
		Reset();
		GameObject clock = new GameObject("Clock");
		PerT stopwatch = clock.AddComponent<PerT>();
		TimeController controller = clock.AddComponent<TimeController>();
		bool waited = false;
		IEnumerator Wait()
		{
			yield return controller.StartCoroutine(CoroutineUtilities.WaitForRealTime(1));
			waited = true;
		}
		// With timeScale 0, Time.deltaTime stays 0 while TimeController.deltaTime still reports
		// the frame time. WaitForRealTime(1) has not finished after 0.9 s but has after 1.1 s.
		Time.timeScale = 0;
		controller.StartCoroutine(Wait());
		Host.Run(0.9f);
		Assert.False(waited);
		Assert.Equal(0, Time.deltaTime);
		Assert.Equal(Host.FrameTime, TimeController.deltaTime, 4);
		Host.Run(0.2f);
		Assert.True(waited);

		// PerT measures wall-clock time: after a 50 ms sleep, Time is at least 50 in milliseconds,
		// and TimeSec matches Time / 1000 within 0.02.
		Thread.Sleep(50);
		float ms = stopwatch.Time;
		Assert.True(ms >= 50);
		Assert.InRange(stopwatch.TimeSec, ms / 1000, ms / 1000 + 0.02f);

		Time.timeScale = 1;
		// Noise is found by name in the same assembly as PerT and built with the argument 2. Its
		// Update is called once per frame for 60 frames.
		Type type = typeof(PerT).Assembly.GetType("Noise");
		object noise = Activator.CreateInstance(type, 2f);
		MethodInfo update = type.GetMethod("Update");
		float[] values = Enumerable.Range(0, 60).Select(i =>
		{
			Host.Frame();
			return (float)update.Invoke(noise, null);
		}).ToArray();
		// The values must reach at least 0.05 on both sides of zero, while consecutive values
		// differ by less than 0.2.
		Assert.InRange(values.Min(), -1, -0.05f);
		Assert.InRange(values.Max(), 0.05f, 1);
		Assert.All(values.Zip(values.Skip(1), (a, b) => Math.Abs(a - b)), d => Assert.True(d < 0.2f));
	}

	[Fact]
	public void PlayerDieLogsAndUnitListsFollowActivation()
	{
		StringWriter log = Reset();
		// Death writes only "Crashed" to the console.
		new GameObject("Player").AddComponent<PlayerDie>().Death();
		Assert.Equal("Crashed", log.ToString().Trim());
		Unit a = new GameObject("A").AddComponent<Unit>(), b = new GameObject("B").AddComponent<Unit>();
		Assert.Contains(a, Unit.ActiveUnits);
		// Units keeps every instance, while ActiveUnits follows activation: deactivating B removes
		// it, and reactivating adds it back.
		b.gameObject.SetActive(false);
		Assert.Contains(b, Unit.Units);
		Assert.DoesNotContain(b, Unit.ActiveUnits);
		Assert.Contains(a, Unit.ActiveUnits);
		Assert.Equal(Unit.Units.Count, Unit.Cnt);
		b.gameObject.SetActive(true);
		Assert.Contains(b, Unit.ActiveUnits);
		// Destroy takes effect at the end of a frame, so the lists are checked only after
		// Host.Frame.
		UnityEngine.Object.Destroy(b.gameObject);
		Host.Frame();
		Assert.DoesNotContain(b, Unit.Units);
		Assert.DoesNotContain(b, Unit.ActiveUnits);
	}
}
