// Jobs 1-14 and 32: the main menu, vehicle selection and city generator played through the host, then the rules they rest on.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>
/// Drives scenes through Play.Start and ordered Play.Do command strings such as click, wait, move,
/// type, gui and key. It then checks Play.Output lines, object activity, PanelTween visibility and
/// saved preferences. Play.Start takes a scene name, a page address that the site-aware test fills
/// in, and optional (path, body) pairs that the server returns. The first tests play the main menu,
/// vehicle selection and city generator scenes; a few others call library objects directly after
/// Host.Reset.
/// </summary>
public class MenuTests
{
	/// <summary>
	/// Expected addresses, compared against the OpenURL lines in the output.
	/// </summary>
	const string Facebook = "https://www.facebook.com/pages/Sample-Studio/000000000000000", MoreGames = "http://www.games-portal.example/more-games";

	/// <summary>
	/// Uses activeInHierarchy, so an object under an inactive parent counts as inactive.
	/// </summary>
	static bool Active(string name) => Scenes.Find(name).activeInHierarchy;

	/// <summary>
	/// Panels fade, so tests wait before reading visibility.
	/// </summary>
	static bool Visible(string name) => Play.Get<PanelTween>(name).IsVisible;

	/// <summary>
	/// Keeps output lines starting with prefix, in logged order, with the prefix cut off: "OpenURL:
	/// x" gives "x".
	/// </summary>
	static string[] Lines(string prefix) => Play.Output.Split('\n').Where(l => l.StartsWith(prefix)).Select(l => l.Substring(prefix.Length)).ToArray();

	/// <summary>
	/// True when any object of type T exists in the loaded scenes.
	/// </summary>
	static bool Loaded<T>() where T : Object => Object.FindObjectOfType<T>() != null;

	// The 24 bytes of a PNG header that give its size.
	static string Png(int width, int height) => "xPNG\r\n\x1a\n\0\0\0\rIHDR\0\0\0" + (char)width + "\0\0\0" + (char)height;

	[Fact]
	public void StartGameShowsLoadingThenVehicleSelection()
	{
		Play.Start("MainMenu");
		// The loading screen replaces the menu at once. The vehicle selection scene is absent at
		// 1.3 s and loaded by 1.6 s.
		Play.Do("click MainMenuManager StartGame");
		Assert.Contains("MobilePlus: GameplayStarted", Play.Output);
		Assert.True(Active("LoadingScreen"));
		Assert.False(Active("Menu"));
		Play.Do("wait 1.3");
		Assert.False(Loaded<VehicleSelectionSceneManager>());
		Play.Do("wait 0.3");
		Assert.True(Loaded<VehicleSelectionSceneManager>());
	}

	[Fact]
	public void LinksOpenTheirUrls()
	{
		Play.Start("MainMenu");
		// Five clicks give five URL lines in click order; both more-games buttons open the same
		// address.
		Play.Do("click MainMenuManager FaceBook", "click MainMenuManager MoreGames", "click LinkManager ClickedMoreGames", "click LinkManager ClickedLogo", "click SponsorLogo ClickedSponsor");
		Assert.Equal(new[] { Facebook, MoreGames, MoreGames, "http://www.games-portal.example/", "http://www.sponsor.example/" }, Lines("OpenURL: "));
	}

	[Fact]
	public void SiteAwareLinksTagTheHostAndRefuseOnIgnoredDomains()
	{
		// The page host becomes utm_source, and each button adds its own utm_medium.
		Play.Start("MainMenu", "http://www.coolgames.example/p");
		Play.Do("click WebCheck ClickedPreLoader", "click WebCheck ClickedLogo", "click WebCheck ClickedMoreGames");
		string[] opened = Lines("OpenURL: ");
		Assert.Contains("?utm_source=www.coolgames.example&utm_medium=g_preloader", opened[0]);
		Assert.Contains("?utm_source=www.coolgames.example&utm_medium=g_menulogo", opened[1]);
		// More games ignores the host and appends a fixed source instead.
		Assert.Equal(MoreGames + "?utm_source=mobileplus", opened[2]);

		// On this host the more-games button is hidden and the sponsor button's scale effect is
		// off. Of the six clicks, only two open an address.
		Play.Start("MainMenu", "https://www.id.net/x");
		Assert.False(Active("MoreGamesButton"));
		Assert.False(Play.Get<UIButtonScale>("SponsorLogo").enabled);
		Play.Do("click WebCheck ClickedPreLoader", "click WebCheck ClickedLogo", "click WebCheck ClickedMoreGames", "click WebCheck IdnetLink", "click WebCheck FaceBook", "click WebCheck ClickedGoogle");
		Assert.Equal(new[] { Facebook, "https://play.google.com/store/apps/developer?id=SampleStudio" }, Lines("OpenURL: "));
	}

	[Fact]
	public void SceneManagerLoadsInstantAsyncAndAdditive()
	{
		foreach (string how in new[] { "Instant", "Async" })
		{
			Play.Start("MainMenu");
			// Instant and async loads replace the menu scene; the additive load keeps it and adds
			// the city generator's scene.
			Play.Do("click Load" + how + " LoadLevel");
			Assert.True(Loaded<VehicleSelectionSceneManager>());
			Assert.False(Loaded<MainMenuManager>());
		}
		Play.Start("MainMenu");
		Play.Do("click LoadAdditive LoadLevel");
		Assert.True(Loaded<CityGenerator>());
		Assert.True(Loaded<MainMenuManager>());
	}

	[Fact]
	public void MenuRoadLoopsCarSpinsAndMenusSwitch()
	{
		Play.Start("MainMenu");
		Play.Do("wait 1");
		// After 1 s RoadPiece0 has moved about 10 units toward negative z.
		Assert.InRange(Scenes.Find("RoadPiece0").transform.position.z, -11f, -9f);
		Play.Do("wait 3");
		// Unlooped they would be at z 48 and 78.
		Assert.InRange(Scenes.Find("RoadPiece0").transform.position.z, -31.3f, 28.7f);
		Assert.InRange(Scenes.Find("RoadPiece1").transform.position.z, -31.3f, 28.7f);
		// The menu car must have turned away from a yaw of 0.
		Assert.NotEqual(0, Scenes.Find("MenuCar").transform.eulerAngles.y);
		// The first named panel is shown and the second hidden.
		Play.Do("click GUIManager SwitchMenu LoadingScreen Menu");
		Assert.True(Active("LoadingScreen"));
		Assert.False(Active("Menu"));
	}

	[Fact]
	public void EventsCallerSendsTheFiveEvents()
	{
		Play.Start("MainMenu");
		// The five events are logged at scene start, in this order.
		Assert.Equal(new[] { "MoreGames", "GameStart", "Gameended", "LevelComplete", "LevelFailed" }, Lines("Event: "));
	}

	[Fact]
	public void CrossPromoRotatesAdvertsAndHidesThemOnFailure()
	{
		string list = "[{\"ImageLink\":\"http://crosspromo.example/a.png\",\"UrlLink\":\"http://a.example/\"},{\"ImageLink\":\"http://crosspromo.example/b.png\",\"UrlLink\":\"http://b.example/\"}]";
		// Both adverts point at tiny PNG bodies whose header gives a width of 100, which the
		// loaded texture must report.
		Play.Start("Game", "", ("/adverts.json", list), ("/a.png", Png(100, 50)), ("/b.png", Png(100, 50)));
		Play.Do("wait 0.1");
		UITexture image = Play.Get<UITexture>("PromoImage");
		Assert.True(image.gameObject.activeSelf);
		Assert.Equal(100, image.mainTexture.width);
		Play.Do("click CrossPromo ClickedCrossPromoLink", "wait 5", "click CrossPromo ClickedCrossPromoLink");
		string[] opened = Lines("OpenURL: ");
		// Sorted before comparing, so either advert may come first.
		Assert.Equal(new[] { "http://a.example/", "http://b.example/" }.OrderBy(u => u), opened.OrderBy(u => u));
		// While the HUD shows, the advert stays.
		Play.Do("click Level1 LoadLevel", "wait 6", "click CrossPromo ClickedCrossPromoLink");
		Assert.Equal(opened[1], Lines("OpenURL: ")[2]);
		Server.Clear();
		// With the server cleared, the next rotation fails: the image is hidden and "AdvertSpecs
		// disabled" is logged.
		Play.Do("move Player EndOfLevel 180", "wait 11");
		Assert.False(image.gameObject.activeSelf);
		Assert.Contains("AdvertSpecs disabled", Play.Output);

		// An advert without a link is passed over: hidden, and a click still opens the last good one.
		Play.Start("Game", "", ("/adverts.json", list.Replace(",\"UrlLink\":\"http://b.example/\"", "")), ("/a.png", Png(100, 50)), ("/b.png", Png(100, 50)));
		Play.Do("wait 5.1", "click CrossPromo ClickedCrossPromoLink");
		Assert.False(Play.Get<UITexture>("PromoImage").gameObject.activeSelf);
		Assert.Equal("http://a.example/", Lines("OpenURL: ").Last());
	}

	[Fact]
	public void AdNetworkPicksFromDownloadedSettingsAndShowsInterstitials()
	{
		// The downloaded settings give the first network priority 0 and the second priority 2.
		// Within 10.1 s only the second is initialized and shows two interstitials, and the first
		// never appears in the output.
		Play.Start("MainMenu", "", ("/admins/gameadverts/UGHAdNetwork/UGHAdNetwork%20-%20Global%20Settings.json", "{\"AdsEnabled\":true,\"NetworkPriorities\":[{\"Network\":\"ADMOB\",\"Priority\":0},{\"Network\":\"CHARTBOOST\",\"Priority\":2}]}"));
		Play.Do("wait 10.1");
		Assert.Contains("CHARTBOOST: initialized", Play.Output);
		Assert.Equal(2, Lines("CHARTBOOST: interstitial shown").Length);
		Assert.DoesNotContain("ADMOB", Play.Output);
	}

	[Fact]
	public void DecideAdNetworkWithNoneOrNoneAboveZero()
	{
		Host.Reset();
		UGHAdNetwork ads = new GameObject().AddComponent<UGHAdNetwork>();
		// A null Choices list and an empty one both throw.
		Assert.Throws<Exception>(() => ads.DecideAdNetwork());
		ads.Choices = new List<UGHAdNetwork.UGHAdNetworkSettings.AdNetworkPriority>();
		Assert.Throws<Exception>(() => ads.DecideAdNetwork());
		// The second entry leaves Priority unset. With no priority above zero, no network is
		// picked and CanShowAds is false.
		ads.Choices.Add(new UGHAdNetwork.UGHAdNetworkSettings.AdNetworkPriority { Network = "ADMOB", Priority = 0 });
		ads.Choices.Add(new UGHAdNetwork.UGHAdNetworkSettings.AdNetworkPriority { Network = "CHARTBOOST" });
		Assert.Null(ads.DecideAdNetwork());
		Assert.False(ads.CanShowAds);
	}

	[Fact]
	public void VehicleSelectionStartsOnUpgradesWithTheSavedBalance()
	{
		Play.Start("VehicleSelection-Domm");
		// The first load stores a starting balance of 2000.
		Assert.Equal(2000, PlayerPrefs.GetInt("MoneyAvailable"));
		Play.Start("MainMenu");
		// The balance is changed in preferences before the scene loads, so the panel must read 750
		// back from them.
		PlayerPrefs.SetInt("MoneyAvailable", 750);
		Play.Do("click LoadInstant LoadLevel", "wait 1");
		// The upgrades panel is the default, and the disabled state marks its tab as the current
		// one.
		Assert.True(Visible("VehicleSelectionPanel") && Visible("MenuScreen") && Visible("UpgradesScreen"));
		Assert.False(Visible("PaintScreen"));
		Assert.Equal(UIButtonColor.State.Disabled, Play.Get<UIButton>("UpgradeTab").state);
		Assert.True(Play.Get<LandVehicle>("Buggy").IsUnlocked);
		P_VehicleSelection view = Play.Get<P_VehicleSelection>("VehicleSelectionPanel");
		Assert.Equal(750, CurrencyManager.I.CurrentMoney);
		Assert.Equal(new[] { "750", "10", "500" }, new[] { view.MoneyLabel.text, view.SpeedLabel.text, view.SpeedCostLabel.text });
	}

	[Fact]
	public void TabsChooseTheirPanel()
	{
		Play.Start("VehicleSelection-Domm");
		string[] tabs = { "WheelsTab", "PaintTab", "UpgradeTab" }, panels = { "WheelsScreen", "PaintScreen", "UpgradesScreen" };
		for (int i = 0; i < 3; i++)
		{
			// The clicked tab turns disabled and shows its panel; the other two tabs stay normal
			// with their panels hidden.
			Play.Do("click MenuScreen " + tabs[i], "wait 1");
			for (int j = 0; j < 3; j++)
			{
				Assert.Equal(i == j ? UIButtonColor.State.Disabled : UIButtonColor.State.Normal, Play.Get<UIButton>(tabs[j]).state);
				Assert.Equal(i == j, Visible(panels[j]));
			}
			Assert.True(Visible("MenuScreen") && Visible("VehicleSelectionPanel"));
		}
	}

	[Fact]
	public void UpgradesPayRaiseSaveAndShow()
	{
		Play.Start("VehicleSelection-Domm");
		// Worked costs: 2000 − 500 for speed − 300 for brakes − 400 for handling = 800. Each stat
		// rises from 10 to 15.
		Play.Do("click UpgradesScreen UpgradeSpeed", "click UpgradesScreen UpgradeBrakes", "click UpgradesScreen UpgradeHandling");
		Assert.Equal(new[] { "Purchase", "Purchase", "Purchase" }, Lines("Sound: "));
		LandVehicle buggy = Play.Get<LandVehicle>("Buggy");
		Assert.Equal(new[] { 15, 15, 15 }, new[] { buggy.Speed, buggy.Brakes, buggy.Handling });
		Assert.Equal(800, CurrencyManager.I.CurrentMoney);
		// Stats are saved under the vehicle name followed by the stat name.
		Assert.Equal(new[] { 800, 15, 15, 15 }, new[] { "MoneyAvailable", "Buggyspeed", "Buggybrakes", "Buggyhandling" }.Select(k => PlayerPrefs.GetInt(k)));
		P_VehicleSelection view = Play.Get<P_VehicleSelection>("VehicleSelectionPanel");
		Assert.Equal(new[] { "800", "15", "15", "15" }, new[] { view.MoneyLabel.text, view.SpeedLabel.text, view.BrakesLabel.text, view.HandlingLabel.text });
	}

	[Fact]
	public void UpgradesRefusedWhenTooPoorOrAtTheMaximum()
	{
		Play.Start("VehicleSelection-Domm");
		CurrencyManager.I.CurrentMoney = 2600;
		// 2600 − 4 × 500 = 600 after four speed upgrades, which raise speed from 10 to 30.
		Play.Do("click UpgradesScreen UpgradeSpeed", "click UpgradesScreen UpgradeSpeed", "click UpgradesScreen UpgradeSpeed", "click UpgradesScreen UpgradeSpeed");
		// Speed is at its maximum of 30 with 600 left; after handling, 200 is too little for brakes at 300.
		Play.Do("click UpgradesScreen UpgradeSpeed", "click UpgradesScreen UpgradeHandling", "click UpgradesScreen UpgradeBrakes");
		Assert.Equal(new[] { "Purchase", "Purchase", "Purchase", "Purchase", "PurchaseFailed", "Purchase", "PurchaseFailed" }, Lines("Sound: "));
		LandVehicle buggy = Play.Get<LandVehicle>("Buggy");
		Assert.Equal(new[] { 30, 10 }, new[] { buggy.Speed, buggy.Brakes });
		Assert.Equal(200, CurrencyManager.I.CurrentMoney);
		Assert.Equal(200, PlayerPrefs.GetInt("MoneyAvailable"));
		// Brakes were never bought, so no brakes value is saved and it reads 0, while the vehicle
		// keeps its starting 10.
		Assert.Equal(new[] { 30, 0 }, new[] { PlayerPrefs.GetInt("Buggyspeed"), PlayerPrefs.GetInt("Buggybrakes") });
		Assert.Equal("200", Play.Get<P_VehicleSelection>("VehicleSelectionPanel").MoneyLabel.text);
	}

	[Fact]
	public void BuyVehicleWhenAffordable()
	{
		Play.Start("VehicleSelection-Domm");
		// The first purchase leaves 2000 − 1500 = 500; the second attempt reports False.
		Play.Do("click Truck BuyMe", "click Truck BuyMe");
		Assert.Equal(new[] { "True", "False" }, Lines("BuyMe -> "));
		Assert.True(Play.Get<LandVehicle>("Truck").IsUnlocked);
		Assert.Equal(500, CurrencyManager.I.CurrentMoney);
	}

	[Fact]
	public void StoreBackAndGuiManagerHistory()
	{
		Play.Start("VehicleSelection-Domm");
		// Store Back returns to the upgrades panel even with panels recorded for later. GoBack
		// then reopens the recorded Paint and Menu panels.
		Play.Do("click MenuScreen PaintTab", "click GuiManager PanelsToGoBackToLater PaintScreen MenuScreen VehicleSelectionPanel", "click Store Back", "wait 1");
		Assert.True(Visible("UpgradesScreen") && Visible("MenuScreen") && Visible("VehicleSelectionPanel"));
		Assert.False(Visible("PaintScreen"));
		Play.Do("click GuiManager GoBack", "wait 1");
		Assert.True(Visible("PaintScreen") && Visible("MenuScreen"));
		Assert.False(Visible("UpgradesScreen"));
		// FadeOutAll must leave no PanelTween in any scene visible.
		Play.Do("click GuiManager FadeOutAll", "wait 1");
		Assert.DoesNotContain(Object.FindObjectsOfType<PanelTween>(), p => p.IsVisible);
	}

	[Fact]
	public void LoadingScreenGoesThroughSetUpToTheGame()
	{
		Play.Start("VehicleSelection-Domm");
		Play.Do("click LoadingScreen ShowLoadingScreen", "wait 0.3");
		Assert.True(Visible("LoadingScreen"));
		// At 0.3 s the shutter is partway through its move.
		Assert.InRange(Scenes.Find("Shutter").transform.localPosition.y, 1, 399);
		Play.Do("wait 3.5");
		// At 3.8 s the play scene has not yet loaded.
		Assert.False(Loaded<P_LoadPlayScene>());
		// The bar follows the background load; Continue shows once it holds at 0.9.
		Play.Do("wait 0.3");
		Assert.False(Active("ContinueButton"));
		Assert.InRange(Play.Get<UISlider>("LoadingBar").value, 0.1f, 0.8f);
		Play.Do("wait 0.3");
		Assert.True(Active("ContinueButton"));
		Assert.False(Active("LoadingBar"));
		// The game scene loads only when Continue is clicked, not when the bar finishes.
		Assert.False(Loaded<GameManager>());
		Play.Do("click LoadPlayScene Continue");
		Assert.True(Loaded<GameManager>());
	}

	[Fact]
	public void CityGeneratorBuildsDeformsRestoresAndClears()
	{
		Play.Start("CityGenerator");
		TerrainData terrain = Play.Get<Terrain>("Terrain").terrainData;
		// Sums all 65 × 65 height samples, so any deformation changes the total.
		float Height() => terrain.GetHeights(0, 0, 65, 65).Cast<float>().Sum();
		float flat = Height();
		Play.Do("type City Width 60", "gui Generate City");
		Transform city = Scenes.Find("CityParent").transform;
		Bounds zone = Play.Get<Collider>("ClearZone").bounds;
		List<CityGeneratorAsset> assets = city.GetComponentsInChildren<CityGeneratorAsset>().ToList();
		Assert.True(assets.Count > 10);
		// A width of 60 keeps every asset between x −30 and 35, and none may overlap the clear
		// zone's bounds.
		Assert.All(assets, a => Assert.InRange(a.transform.position.x, -30, 35));
		Assert.DoesNotContain(assets, a => a.GetBounds().Intersects(zone));
		// Exactly three distinct prefab names must be used.
		Assert.Equal(3, assets.Select(a => a.name).Distinct().Count());
		Play.Do("gui Deform Terrain", "gui Generate City");
		Assert.NotEqual(flat, Height());
		// Restore brings back exactly the flat sum recorded before deforming.
		Play.Do("gui Restore Previous Terrain");
		Assert.Equal(flat, Height());
		// The terrain is swapped for the Ground object.
		Play.Do("gui Use Terrain");
		Assert.False(Active("Terrain"));
		Assert.True(Active("Ground"));
		city = Scenes.Find("CityParent").transform;
		int count = city.childCount;
		// Moving one shop clone to the origin removes exactly one child from the city.
		Play.Do("move Shop(Clone) 0 0 0");
		Assert.Equal(count - 1, city.childCount);
		Play.Do("key Escape");
		Assert.True(Host.QuitRequested);
	}

	[Fact]
	public void CityAssetsStandOnTheTerrainKeepToTheirRowsAndFollowTheGround()
	{
		Play.Start("CityGenerator");
		// The clear zone is turned off so that no row is broken up.
		Scenes.Find("ClearZone").SetActive(false);
		CityGeneratorAsset[] prefabs = Resources.LoadAll<CityGeneratorAsset>("Active");
		// With no prefab pivot on the ground, each asset has to be seated by its bounds; the
		// bottom of every bound must match the terrain height under its position.
		foreach (CityGeneratorAsset prefab in prefabs)
			prefab.m_pivotIsOnGround = false;
		prefabs[2].m_flipXZ = true;
		Play.Do("gui Generate City");
		Terrain terrain = Play.Get<Terrain>("Terrain");
		CityGeneratorAsset[] assets = Scenes.Find("CityParent").GetComponentsInChildren<CityGeneratorAsset>();
		Assert.All(assets, a => Assert.Equal(terrain.SampleHeight(a.transform.position), a.GetBounds().min.y, 3));
		// Each asset's depth (its x extent when flipped) stays in its row, so the streets between pairs of rows stay 6 wide.
		List<(float lo, float hi)> blocks = new List<(float, float)>();
		// Each asset gives its z span: centre ± half-depth, where half-depth is the x extent when
		// flipped and the z extent otherwise.
		var spans = assets.Select(a => (z: a.transform.position.z, depth: a.m_flipXZ ? a.GetBounds().extents.x : a.GetBounds().extents.z)).Select(a => (lo: a.z - a.depth, hi: a.z + a.depth));
		foreach (var (lo, hi) in spans.OrderBy(s => s.lo))
		{
			// Spans are taken from the lowest start upward; one that begins before the last
			// block's end plus 0.01 widens that block instead of starting a new one.
			if (blocks.Count > 0 && lo < blocks[^1].hi + 0.01f)
				blocks[^1] = (blocks[^1].lo, Math.Max(blocks[^1].hi, hi));
			else
				blocks.Add((lo, hi));
		}
		Assert.True(blocks.Count > 2);
		// Every gap between neighbouring blocks must be 6.
		Assert.All(blocks.Zip(blocks.Skip(1)), p => Assert.Equal(6, p.Second.lo - p.First.hi, 3));

		// Aligned with the flat ground below, the towers keep their random turn and stand upright.
		GameObject ground = new GameObject("Flat");
		// The collider is 1000 wide and sits 20 below the origin, level, so aligned assets should
		// stay upright.
		ground.transform.position = new Vector3(0, -20, 0);
		ground.transform.localScale = new Vector3(1000, 1, 1000);
		ground.AddComponent<BoxCollider>();
		Play.Get<CityGenerator>("CityGenerator").m_alignAssetRotWithTerrain = true;
		prefabs[0].m_randomRotationOnSpawn = true;
		Play.Do("gui Generate City");
		Transform[] towers = Scenes.Find("CityParent").GetComponentsInChildren<Transform>().Where(t => t.name == "Tower(Clone)").ToArray();
		// At least one tower keeps a random yaw above 1°, and every tower's up axis stays within
		// 0.1° of world up.
		Assert.Contains(towers, t => t.eulerAngles.y > 1);
		Assert.All(towers, t => Assert.InRange(Vector3.Angle(t.up, Vector3.up), 0, 0.1f));
	}
}
