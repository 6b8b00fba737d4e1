// One test a job of the game, each run from its start as the player runs it.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test drives the game through Do's script lines (wait, click, send, touch, leave, move, key,
/// load, gui) and then checks scene objects, labels and saved values; a Do that returns a string
/// gives back what the game printed, which is how Debug.Log output such as billing and rating lines
/// is checked.
/// </summary>
public class JobTests : Play
{
	[Fact]
	public void StartScreenLoadsTheHomeMenuAfterTwoSeconds()
	{
		Assert.Equal("Start", Application.loadedLevelName);
		// Waiting 1.9 s and then 0.2 s brackets the two-second switch: the level is still Start at
		// 1.9 s and has changed by 2.1 s, because Application.LoadLevel only takes effect at the
		// end of a frame.
		Do("wait 1.9");
		Assert.Equal("Start", Application.loadedLevelName);
		Do("wait 0.2");
		Assert.Equal("LoadingHomeMenu", Application.loadedLevelName);
		Assert.Equal(60, Application.targetFrameRate);
	}

	[Fact]
	public void SavedDataSurvivesARestart()
	{
		Menu();
		Get<GeneralControl_CS>("GeneralControl").SetCoins(4321);
		DataInterface_CS.SetBool("Track_3", true);
		DataInterface_CS.SetInt("Track_1_Best_Score", 777);
		DataInterface_CS.SetInt("Car_1_ENGINE_Level", 2);
		DataInterface_CS.SetBool("Music_Mute", true);
		// The reads below pass after the restart only if the values reached the PlayerPrefs file,
		// since PlayerPrefs.Load empties its in-memory table before reading that file.
		Program.Start();
		Assert.Equal(4321, DataInterface_CS.GetInt("Coins"));
		Assert.True(DataInterface_CS.GetBool("Track_3"));
		Assert.Equal(777, DataInterface_CS.GetInt("Track_1_Best_Score"));
		Assert.Equal(2, DataInterface_CS.GetInt("Car_1_ENGINE_Level"));
		Assert.True(DataInterface_CS.GetBool("Music_Mute"));
	}

	[Fact]
	public void MenuShowsTheBalanceAndHonoursTheMuteFlags()
	{
		Save("Coins", 12345);
		Menu();
		// The balance is shown with a thousands separator: 12345 becomes "12,345".
		Assert.Equal("12,345", Text("CoinsLabel"));
		Assert.True(Get<AudioSource>("MusicManager").isPlaying);
		Assert.Equal(1, NGUITools.soundVolume);
		// With sounds on, a coin message to SFXManager leaves an object named Sfx; with
		// Sounds_Mute set, the same message leaves none, as checked below.
		Do("send SFXManager coin");
		Assert.NotNull(Obj("Sfx"));

		// The mute flags are stored as the int 1, and Menu() is called again so the menu reads
		// them afresh.
		Save("Music_Mute", 1);
		Save("Sounds_Mute", 1);
		Menu();
		Assert.False(Get<AudioSource>("MusicManager").isPlaying);
		Assert.Equal(0, NGUITools.soundVolume);
		Do("send SFXManager coin");
		Assert.Null(Obj("Sfx"));
	}

	[Fact]
	public void ChoosingATrackOpensTheCarsAndIsPreselectedOnReturn()
	{
		Save("Track_2", 1);
		Menu();
		// The first click only centres Track2: UICenterOnChild springs the panel to minus the
		// card's place in it, so x = -300 means the card sits 300 units right of the view's
		// centre. SpringPanel snaps exactly to its target once within 0.1, so after 1.5 s the
		// position is exact.
		Do("click Track2\nwait 1.5");
		Assert.Equal(-300, Obj("TracksScroll").transform.localPosition.x, 1);
		// A click on the card that is already centred opens the cars, and the panel stays where it
		// is.
		Do("click Track2\nwait 1");
		Assert.Equal(-300, Obj("TracksScroll").transform.localPosition.x, 1);
		Assert.Equal(2, DataInterface_CS.GetInt("Track_Selected"));
		Assert.True(Obj("Cars").activeInHierarchy);
		Assert.False(Obj("Tracks").activeInHierarchy);

		Menu();
		// On return, the chosen track is centred without any click.
		Assert.Equal(-300, Obj("TracksScroll").transform.localPosition.x, 1);
		Do("click Track2\nwait 1");
		Assert.True(Obj("Cars").activeInHierarchy);
	}

	[Fact]
	public void UnlockingATrackSpendsTheCoinsSavesItAndTheThirdUnlockAsksForARating()
	{
		// 6000 coins less the 5000 price leaves 1000. Two earlier unlocks make this the third,
		// which opens the rating popup.
		Save("Coins", 6000);
		Save("carUnlocksTot", 2);
		Menu();
		Choose("Track2");
		Assert.True(Obj("Popup").activeInHierarchy);
		Assert.Equal("5000", Text("PopupPrice"));
		// The Ok message buys the track; the 0.5 s wait gives the popup time to close.
		string said = Do("send PopupControl OkClicked\nwait 0.5");
		Assert.Equal(1000, Coins);
		Assert.True(DataInterface_CS.GetBool("Track_2"));
		Assert.False(Obj("Track2Lock").activeInHierarchy);
		Assert.Equal("1,000", Text("CoinsLabel"));
		Assert.Contains("Rating popup opened", said);
		Assert.False(Obj("Popup").activeInHierarchy);
	}

	[Fact]
	public void ChoosingACarOpensItsUpgradesAndIsPreselectedOnReturn()
	{
		Save("Car_2", 1);
		Save("Car_2_WHEELS_Level", 3);
		Menu();
		// Each card is clicked twice, once to centre it and once to open it; the waits let the
		// spring settle in between.
		Do("click Track1\nwait 1\nclick Car2\nwait 1.5\nclick Car2\nwait 1");
		Assert.Equal(2, DataInterface_CS.GetInt("Car_Selected"));
		Assert.True(Obj("Upgrades").activeInHierarchy);
		// Wheels at level 3 read "LEVEL 3/5", and the next level is priced at 10000.
		Assert.Equal("LEVEL 3/5", Text("UpgradeWHEELSLevel"));
		Assert.Equal("10000", Text("UpgradeWHEELSCost"));

		Menu();
		Do("click Track1\nwait 1.5");
		Assert.Equal(-300, Obj("CarsScroll").transform.localPosition.x, 1);
	}

	[Fact]
	public void AnUpgradeIsPaidSavedAndUsedByTheNextRun()
	{
		Save("Coins", 5000);
		Menu();
		// The engine upgrade opens the same popup that track unlocks use, here labelled "Upgrade".
		Do("click Track1\nwait 1\nclick Car1\nwait 1\nclick UpgradeENGINE\nwait 0.5");
		Assert.Equal("Upgrade\n", Text("PopupUnlock"));
		Do("send PopupControl OkClicked\nwait 0.5");
		// Level 1 of the engine costs 1000: 5000 - 1000 = 4000.
		Assert.Equal(4000, Coins);
		Assert.Equal(1, DataInterface_CS.GetInt("Car_1_ENGINE_Level"));
		Assert.Equal("LEVEL 1/5", Text("UpgradeENGINELevel"));
		Assert.Contains(UnityEngine.Object.FindObjectsOfType<PlaySfx_CS>(), s => s.GetComponent<AudioSource>().clip.name == "workshop");

		Run();
		// Physics2D.Step copies the wheel joint's motor speed onto the connected tire every fixed
		// step, so after 0.2 s the tire's angular velocity equals the motor speed rather than
		// still building up.
		Do("key RightArrow down\nwait 0.2");
		// Level 1 of 5: motor speed 1 + 49 x 0.2, at the rear wheel's full traction.
		Assert.Equal(-10.8f, Get<Rigidbody2D>("RearTire").angularVelocity, 2);
	}

	[Fact]
	public void ABundleCardOffersTheBundleAndBuyingItUnlocksAllItsCarsAndTracks()
	{
		Menu();
		Choose("Track4");
		Assert.True(Obj("Bundle").activeInHierarchy);
		// Unlike the store's bundle button, this message to Tracks unlocks the bundle's track and
		// car directly, as the asserts show.
		Do("send Tracks bundleBuy\nwait 0.5");
		Assert.True(DataInterface_CS.GetBool("Track_4"));
		Assert.True(DataInterface_CS.GetBool("Car_4"));
		Assert.False(Obj("Track4Lock").activeInHierarchy);
	}

	[Fact]
	public void StorePaysTheVideoLeavesPurchasesToBillingAndReturnsToTheCaller()
	{
		// A multiplier of 2 shows "+20%", and the video reward is 10,000 × 1.2 = 12,000.
		Save("VideoProfitMultiplier", 2);
		Menu();
		OpenStore("Track2");
		Assert.True(Obj("Store").activeInHierarchy);
		Assert.Equal("0", Text("StoreCoins"));
		Assert.Equal("12,000", Text("StoreVideoRewardLabel"));
		Assert.Equal("+20%", Text("ProfitLabel"));

		// The video pays at once: the balance goes from 0 to 12,000 within 0.1 s.
		Do("send Store startVideo\nwait 0.1");
		Assert.Equal(12000, Coins);
		Assert.Equal("12,000", Text("StoreCoins"));
		// After 2 s five FlyingCoin copies exist, and at least one has reached the store's coin
		// icon; iTween.MoveTo eases linearly and ends exactly on its target.
		Do("wait 2");
		Vector3 target = Obj("StoreCoinIcon").transform.position;
		Assert.Equal(5, UnityEngine.Object.FindObjectsOfType<UI2DSprite>().Count(s => s.name == "FlyingCoin(Clone)"));
		Assert.Contains(UnityEngine.Object.FindObjectsOfType<UI2DSprite>(), s => s.name == "FlyingCoin(Clone)" && (s.transform.position - target).magnitude < 0.01f);

		// Every paid item goes to InAppManager_CS, which only logs "not paid", so the balance
		// stays at 12,000. CoinPack2 maps to coins_50000.
		string said = Do("click CoinPack2\nsend Store ProfitClicked profit_1\nsend Store bundleClicked bundle_1\nsend Store restoreClicked");
		Assert.Contains("Billing: coins_50000 not paid", said);
		Assert.Contains("Billing: profit_1 not paid", said);
		Assert.Contains("Billing: bundle_1 not paid", said);
		Assert.Contains("nothing to restore", said);
		Assert.Equal(12000, Coins);

		// Only a completed purchase, which billing never reports here, credits anything.
		Save("Coins", 62000);
		// 62,000 is 12,000 plus the 50,000 pack. PurchaseEnd(true) shows the saved balance and
		// hides Banner.
		Get<StorePopup_CS>("Store").PurchaseEnd(true);
		Assert.Equal("62,000", Text("StoreCoins"));
		Assert.False(Obj("Banner").activeSelf);

		// Cancel closes the store and clears PopupNeed, the label the caller uses.
		Do("send Store CancelClicked\nwait 0.5");
		Assert.False(Obj("Store").activeInHierarchy);
		Assert.Equal("", Text("PopupNeed"));
	}

	[Fact]
	public void MoreGamesLoadsItsLinkAndPictureAndAClickOpensTheLink()
	{
		// Disposing the server stops its listener at the end of the test.
		using var server = new Server();
		server.files["/moregames/android/game_1.txt"] = System.Text.Encoding.UTF8.GetBytes("https://games.example/one\n");
		server.files["/moregames/android/game_1.png"] = Server.Png(64, 32);
		// Pointing moreGamesUrl at the local server makes the menu request game_1.txt for the link
		// and game_1.png for the picture.
		Scenes.moreGamesUrl = server.url + "moregames/";
		Menu();
		// WaitFor polls until the downloads are finished and the button is shown.
		WaitFor(() => Obj("MoreGamesButton").activeSelf);
		Assert.Equal(64, Get<UI2DSprite>("MoreGamesButton").sprite2D.texture.width);
		string said = Do("click MoreGames");
		Assert.Contains("OpenURL: https://games.example/one", said);
		Assert.False(Obj("MoreGamesButton").activeSelf);
		// After the click, the menu asks for the next entry, game_2.txt.
		WaitFor(() => server.asked.Contains("/moregames/android/game_2.txt"));
	}

	[Fact]
	public void ARunDrivesTheChosenCarAndPaysEveryThreeHundredMetres()
	{
		Save("Car_Selected", 2);
		Save("Car_2_ENGINE_Level", 5);
		// The loading line logs the chosen car and its engine level.
		string said = Do("load LoadingTracks\nwait 0.1");
		Assert.Contains("LoadingTracks_Truck_start_carLevel_5", said);
		Assert.Equal(new Vector3(0, 2, 0).ToString(), Obj("Car").transform.position.ToString());
		// Both tires must touch the ground before driving; after 4 s the right pedal shows pressed
		// at scale 0.8.
		Do("touch FrontTire Ground0\ntouch RearTire Ground0\nsend CarControl SetMoveRight\nwait 4");
		Assert.Equal(0.8f, Obj("RightPedal").transform.localScale.y);
		Assert.True(Get<AudioSource>("TeapotSounds").isPlaying);
		Assert.True(Get<Rigidbody2D>("RearTire").angularVelocity < 0);
		// The pitch rises to 1.7 with the revs' share on top: 50 / 1000 at the top engine level.
		Assert.Equal(1.75f, Get<AudioSource>("CarSounds").pitch, 2);
		Assert.True(Obj("RpmLed5").activeSelf);

		// Passing the 300 m mark once pays 100 coins and moves the goal on to 600 m; 310 also
		// becomes the track's best score.
		Do("move Car 310 2\nwait 3");
		Assert.Equal("310m/600m", Text("DinstanceLabel"));
		Assert.Equal(100, Coins);
		Assert.Equal("100", Text("TotCoinsLable"));
		Assert.True(Obj("NewBestEffect").activeSelf);
		Assert.Equal(310, DataInterface_CS.GetInt("Track_1_Best_Score"));
		// A speed of 10 lights the top speed LED after one frame.
		Get<Rigidbody2D>("Car").velocity = new Vector2(10, 0);
		Do("wait 0.1");
		Assert.True(Obj("SpeedLed5").activeSelf);
	}

	[Fact]
	public void AirTimeAndFlipsAreCountedShownAndPaidAtTheEnd()
	{
		Run();
		// One second with both tires off the ground reads "AIRTIME X2".
		Do("leave FrontTire Ground0\nleave RearTire Ground0\nwait 1");
		Assert.Equal("AIRTIME X2", Text("AirTimeText"));
		// Turning through 270, 180, 90 and 0 degrees makes one full turn, counted as a single
		// front flip.
		Turn(270, 180, 90, 0);
		Assert.Equal("FRONT FLIP\nX1", Text("FlipsText"));
		// At the end, the flip pays +300 and the air time +200, so the balance is 500.
		Do("touch RearTire Ground0\nsend GameControl DestroyFromBomb\nwait 2");
		Assert.Equal("1 Front flips", Text("EndFrontFlips"));
		Assert.Equal("+300", Text("EndFrontFlipsCoins"));
		Assert.Equal("+200", Text("EndAirTimeCoins"));
		Assert.Equal(500, Coins);
	}

	[Fact]
	public void TheBombCountsDownTimersAddTimeAndItExplodesAtZero()
	{
		Run();
		Do("wait 21");
		Assert.Equal("8", Get<TextMesh>("BombTimer").text);
		Assert.Equal(Color.red, Get<TextMesh>("BombTimer").color);
		Assert.Equal("-37 m TO NEXT TIMER", Get<UILabel>("NextTimerAddLabel").text);
		// A timer pickup adds 10 seconds (8 becomes 18) and turns the countdown green; its "+10"
		// copy is placed under FlashLabel.
		Do("touch TimerAdd1 Car\nwait 0.1");
		Assert.Equal("18", Get<TextMesh>("BombTimer").text);
		Assert.Equal(Color.green, Get<TextMesh>("BombTimer").color);
		Assert.Equal("+10", Get<TextMesh>("TimePlus(Clone)").text);
		Assert.Equal(Obj("FlashLabel").transform, Obj("TimePlus(Clone)").transform.parent);

		// Shortly before zero the bomb sound starts; at zero the car is removed and an Explosion
		// copy appears, and the end panel follows 1.5 s later.
		Do("wait 14");
		Assert.True(Get<AudioSource>("CarBomb").isPlaying);
		Do("wait 5");
		Assert.Null(Obj("Car"));
		Assert.NotNull(Obj("Explosion(Clone)"));
		Do("wait 1.5");
		Assert.True(Obj("EndPanel").activeInHierarchy);
	}

	[Fact]
	public void PickupsAndHazardsActOnTheCar()
	{
		Run();
		// A wheel and the body overlap the coin in the same step: it pays once.
		EngineHost.Contact(Obj("Coin1"), "OnTriggerStay2D", Get<Collider2D>("RearTire"));
		Do("touch Coin1 Car\nwait 0.1");
		Assert.Equal(50, Coins);
		Assert.Null(Obj("Coin1"));

		// The rocket swaps the gas pedal's sprite, hides its label and pushes the car forward;
		// RocketOff puts both back.
		Do("touch Rocket Car\nwait 0.5");
		Assert.Equal("rocketRight", Get<UIButton>("RightPedal").normalSprite2D.name);
		Assert.False(Obj("RightLabel").activeSelf);
		Assert.True(Get<Rigidbody2D>("Car").velocity.x > 0);
		Do("touch RocketOff Car\nwait 0.1");
		Assert.Equal("gas", Get<UIButton>("RightPedal").normalSprite2D.name);
		Assert.True(Obj("RightLabel").activeSelf);

		// The slippery patch tints the rear wheel, drops its friction to 0.005 and starts the
		// splat animation; the friction returns to 0.1 after about 10 s.
		Do("touch Slippery Car\nwait 0.1");
		Assert.True(Obj("RearWheelSlippery").activeSelf);
		Assert.Equal(new Color(120 / 255f, 200 / 255f, 40 / 255f, 1), Get<SpriteRenderer>("RearWheelSlippery").color);
		Assert.Equal(0.005f, Get<CircleCollider2D>("RearTire").sharedMaterial.friction, 4);
		Assert.True(Get<Animator>("SplatAnimation").GetBool("splat"));
		Do("send CarControl SetMoveRight\nwait 0.1");
		// The slip sound stays active in each of four short frames while the car drives on the
		// patch.
		for (int i = 0; i < 4; i++)
		{
			Do("wait 0.01");
			Assert.True(Obj("SlipperySound").activeSelf);
		}
		Do("wait 10.1");
		Assert.False(Obj("RearWheelSlippery").activeSelf);
		Assert.Equal(0.1f, Get<CircleCollider2D>("RearTire").sharedMaterial.friction, 4);

		float x = Obj("Car").transform.position.x;
		// The death effect is placed at the car's last x and plays.
		Do("touch DeathTrigger Car\nwait 0.1");
		Assert.Null(Obj("Car"));
		Assert.Equal(x, Obj("DeathEffect").transform.position.x);
		Assert.True(Get<ParticleSystem>("DeathEffect").isPlaying);
	}

	[Fact]
	public void PauseResumeRestartAndExit()
	{
		Run();
		// The pause panel reaches alpha 1 while timeScale is 0, because UITweener advances on
		// unscaled time; the bomb timer, on game time, stays frozen over the 2 s.
		Do("send GameControl PauseClicked\nwait 0.5");
		Assert.Equal(0, Time.timeScale);
		Assert.False(Get<AudioSource>("MusicManager").isPlaying);
		Assert.Equal(1, Get<UIPanel>("PausePanel").alpha);
		string bomb = Get<TextMesh>("BombTimer").text;
		Do("wait 2");
		Assert.Equal(bomb, Get<TextMesh>("BombTimer").text);

		Do("send PausePanel ResumeClicked\nwait 0.5");
		// Resume restores the run's time scale of 2, not 1.
		Assert.Equal(2, Time.timeScale);
		Assert.True(Get<AudioSource>("MusicManager").isPlaying);
		Assert.False(Obj("PausePanel").activeSelf);

		// Restart reloads LoadingTracks from zero, with the first goal at 300 m, and keeps the
		// time scale at 2.
		Do("move Car 50 2\nsend GameControl PauseClicked\nsend PausePanel RestartClicked\nwait 0.1");
		Assert.Equal("LoadingTracks", Application.loadedLevelName);
		Assert.Equal(2, Time.timeScale);
		Assert.Equal("0m/300m", Text("DinstanceLabel"));

		// Exit goes back to the menu at normal speed and sets fromTracks.
		Do("send GameControl PauseClicked\nsend PausePanel ExitClicked\nwait 0.1");
		Assert.Equal("LoadingHomeMenu", Application.loadedLevelName);
		Assert.Equal(1, Time.timeScale);
		Assert.True(DataInterface_CS.GetBool("fromTracks"));
	}

	[Fact]
	public void TheEndPanelTalliesTheBonusesSavesTheBestAndPaysVideoAndFinish()
	{
		Run();
		// The finish bonus of 5,000 plus the 100 collected gives 5,100; the EndCoins label counts
		// up to that total over the next seconds.
		Do("move Car 120 2\ntouch Coin2 Car\nsend GameControl finishPanel\nwait 0.1");
		Assert.True(Obj("EndPanel").activeInHierarchy);
		Assert.Equal("120 Meters", Text("EndDistance"));
		Assert.Equal("100", Text("EndCoins"));
		Assert.Equal("+5,000", Text("EndFinishCoins"));
		Assert.Equal(5100, Coins);
		Do("wait 4");
		Assert.Equal("5,100", Text("EndCoins"));

		Do("send GameControl videoCoins\nwait 2");
		// (10,000 + 10% of the 5,100 collected) once.
		Assert.Equal(5100 + 10510, Coins);
		// The video button is turned off, so the reward can be taken only once; 5,100 + 10,510 =
		// 15,610, of which only the leading digits are checked.
		Assert.False(Get<UIButton>("EndVideoButton").enabled);
		Assert.StartsWith("15,6", Text("EndCoins"));

		Run();
		// The 130 m reached in a second run beats the saved 120 m, even though that run ends by
		// the bomb.
		Do("move Car 130 2\nsend GameControl DestroyFromBomb\nwait 0.1");
		Assert.Equal(130, DataInterface_CS.GetInt("Track_1_Best_Score"));
	}

	[Fact]
	public void TuningSlidersStepTheCarInFives()
	{
		Run();
		// Each Add moves a slider one step of 0.2: two engine steps give 0.4, so the motor speed
		// is 1 + 49 × 0.4 = 20.6, and one four-wheel-drive step gives the front tire 0.2 of that.
		Do("send CarControl EngineAdd\nsend CarControl EngineAdd\nsend CarControl FourWDAdd");
		Assert.Equal(0.4f, Obj("UpgradeEngine").GetComponentInChildren<UISlider>().value, 4);
		Do("send CarControl SetMoveRight\nwait 0.2");
		Assert.Equal(-(1 + 49 * 0.4f), Get<Rigidbody2D>("RearTire").angularVelocity, 2);
		Assert.Equal(-(1 + 49 * 0.4f) * 0.2f, Get<Rigidbody2D>("FrontTire").angularVelocity, 2);
		// Six steps clamp at 1, and three Sub steps from 0.4 stop at 0.
		for (int i = 0; i < 6; i++) Do("send CarControl AirControlAdd");
		Assert.Equal(1, Obj("UpgradeAirControl").GetComponentInChildren<UISlider>().value);
		for (int i = 0; i < 3; i++) Do("send CarControl EngineSub");
		Assert.Equal(0, Obj("UpgradeEngine").GetComponentInChildren<UISlider>().value);
	}

	[Fact]
	public void TheTrackWorldIsSetUp()
	{
		Run();
		Assert.Equal(5, Obj("Sign").GetComponent<TerrainDinstance_CS>().Distance(), 3);
		Assert.False(Obj("Segment2").activeSelf);
		// Segments switch on ahead of the car and off behind it: at 250 m, Segment2 is on and
		// Segment0 is off.
		Do("move Car 250 2\nwait 0.2");
		Assert.True(Obj("Segment2").activeSelf);
		Assert.False(Obj("Segment0").activeSelf);

		Transform bridge = Obj("Bridge").transform;
		// The five planks form a chain: the first hinges to BridgeStart, each later plank to the
		// one before it, and BridgeEnd to the last.
		Assert.Equal(5, bridge.childCount);
		Assert.Equal(Obj("BridgeStart").GetComponent<Rigidbody2D>(), bridge.GetChild(0).GetComponent<HingeJoint2D>().connectedBody);
		Assert.Equal(bridge.GetChild(3).GetComponent<Rigidbody2D>(), bridge.GetChild(4).GetComponent<HingeJoint2D>().connectedBody);
		Assert.Equal(bridge.GetChild(4).GetComponent<Rigidbody2D>(), Get<HingeJoint2D>("BridgeEnd").connectedBody);

		Assert.Equal(2.5f, Obj("Tree2").transform.position.y, 3);
		Assert.Equal(1.5f, Obj("Rock2").transform.position.y, 3);
		// Hill node 2 sits at 1 + 2 × 3 = 7.
		Assert.Equal(1 + 2 * 3, Obj("HillNode2").transform.position.y, 3);
		Assert.Equal("Background", Get<SpriteRenderer>("Sky").sortingLayerName);
		// The gear, planet and probe have moved away from their starting values, so they are being
		// animated.
		Assert.NotEqual(60, Obj("Gear").transform.localEulerAngles.y);
		Assert.NotEqual(0, Obj("Planet").transform.eulerAngles.z);
		Assert.NotEqual(12, Obj("Probe").transform.position.y);

		Do("touch RearTire Ground2");
		Assert.True(Get<AudioSource>("RearTire").isPlaying);
	}

	[Fact]
	public void TestScreenAsksForARatingAndReloadsItself()
	{
		// A gui line makes GUI.Button return true once for the button with that text.
		string said = Do("load TestScene\ngui ShowPopup");
		Assert.Contains("Rating popup opened for app YOUR_APP_ID", said);
		GameObject first = Obj("Test");
		Do("wait 2.1");
		Assert.Equal("TestScene", Application.loadedLevelName);
		// After 2.1 s the scene has loaded itself again, so Test is a new object.
		Assert.NotSame(first, Obj("Test"));
	}

	/// <summary>A web server on this machine that serves the files it is given.</summary>
	public sealed class Server : IDisposable
	{
		readonly HttpListener listener = new HttpListener();
		public readonly System.Collections.Generic.Dictionary<string, byte[]> files = new System.Collections.Generic.Dictionary<string, byte[]>();
		public readonly System.Collections.Concurrent.ConcurrentBag<string> asked = new System.Collections.Concurrent.ConcurrentBag<string>();
		public readonly string url;

		public Server()
		{
			// Port 0 lets the system choose a free port. The probe is stopped right away so that
			// HttpListener can take that port.
			var probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			int port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
			url = "http://127.0.0.1:" + port + "/";
			listener.Prefixes.Add(url);
			listener.Start();
			// A background thread does not keep the process alive after the tests finish.
			new Thread(Serve) { IsBackground = true }.Start();
		}

		void Serve()
		{
			try
			{
				while (true)
				{
					// GetContext blocks until a request arrives; after Dispose stops the listener,
					// it throws, and the catch ends the loop.
					HttpListenerContext c = listener.GetContext();
					// asked is written on this thread and read by the test thread, hence the
					// concurrent bag.
					asked.Add(c.Request.Url.AbsolutePath);
					if (files.TryGetValue(c.Request.Url.AbsolutePath, out byte[] body)) c.Response.OutputStream.Write(body);
					else c.Response.StatusCode = 404;
					c.Response.Close();
				}
			}
			catch (Exception) { }
		}

		public static byte[] Png(int width, int height)
		{
			byte[] png = new byte[33];
			new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G', 13, 10, 26, 10, 0, 0, 0, 13, (byte)'I', (byte)'H', (byte)'D', (byte)'R' }.CopyTo(png, 0);
			png[18] = (byte)(width >> 8); png[19] = (byte)width;
			png[22] = (byte)(height >> 8); png[23] = (byte)height;
			return png;
		}

		public void Dispose() { listener.Stop(); }
	}
}
