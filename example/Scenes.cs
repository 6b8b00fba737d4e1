// The game's scenes, built in code as the loaded scenes would hold them: the names the scripts
// look up, the fields the inspector would set, the tweens' onFinished wiring, prefabs kept out of
// the scene. Art and sound are blank placeholders.
using System;
using UnityEngine;

/// <summary>
/// Builds every object of a level directly in code, and Program installs it as
/// EngineHost.SceneBuilder. Each builder sets the fields the scripts read and wires the tweens'
/// onFinished callbacks, and scripts look objects up by their names, so renaming an object here can
/// break those lookups.
/// </summary>
public static class Scenes
{
	/// <summary>Where the more-games button loads its link and picture: this machine.</summary>
	public static string moreGamesUrl = "http://127.0.0.1:8080/moregames/";
	/// <summary>
	/// A layer index, not a mask: segment grounds are put on layer 8, and every ground raycast mask
	/// below is 1 &lt;&lt; 8 = 256, so those checks hit only the ground.
	/// </summary>
	const int Ground = 8;

	/// <summary>
	/// Called by EngineHost with the name passed to LoadLevel, starting with "Start" from
	/// Program.Start. An unknown name only logs, so that level is left with no objects at all.
	/// </summary>
	public static void Build(string level)
	{
		switch (level)
		{
			case "Start": Add<Start_CS>(Obj("Start")); break;
			// Both test scripts share one object, so each can reach the other through
			// GetComponent.
			case "TestScene": GameObject test = Obj("Test"); Add<Test>(test); Add<Test2>(test); break;
			case "LoadingHomeMenu": Menu(); break;
			case "LoadingTracks": Run(); break;
			default: Debug.Log("No scene named " + level); break;
		}
	}

	/// <summary>
	/// The parent is set before localPosition, so x and y are offsets from the parent, or world
	/// coordinates when there is none. An inactive object keeps its children inactive in the
	/// hierarchy too.
	/// </summary>
	static GameObject Obj(string name, GameObject parent = null, float x = 0, float y = 0, bool active = true)
	{
		var go = new GameObject(name);
		if (parent != null) go.transform.parent = parent.transform;
		go.transform.localPosition = new Vector3(x, y, 0);
		go.SetActive(active);
		return go;
	}

	/// <summary>
	/// A generic wrapper over AddComponent, so builders can chain a field assignment onto the
	/// component they have just added.
	/// </summary>
	static T Add<T>(GameObject go) where T : Component { return go.AddComponent<T>(); }

	static UILabel Label(string name, GameObject parent, string text = "", bool active = true)
	{
		// The active flag is applied before the label is added, so a label built hidden never
		// shows for a frame.
		UILabel label = Add<UILabel>(Obj(name, parent, 0, 0, active));
		label.text = text;
		return label;
	}

	static TextMesh Text(string name, GameObject parent, string text)
	{
		TextMesh mesh = Add<TextMesh>(Obj(name, parent));
		mesh.text = text;
		return mesh;
	}

	/// <summary>A panel that fades in and out; hidden panels start inactive and transparent.</summary>
	static TweenAlpha Panel(string name, GameObject parent, bool shown, out UIPanel panel)
	{
		// The panel object is active only when shown. GeneralControl_CS later activates hidden
		// panels itself before calling PlayForward.
		GameObject go = Obj(name, parent, 0, 0, shown);
		panel = Add<UIPanel>(go);
		TweenAlpha ta = Add<TweenAlpha>(go);
		// Disabled so the fade does not play when the scene starts. It runs only when a script
		// calls PlayForward or PlayReverse.
		ta.enabled = false;
		// Factor 1 sits at the fully faded-in end, ready for PlayReverse. Factor 0 sits at the
		// transparent start, ready for PlayForward.
		ta.tweenFactor = shown ? 1 : 0;
		return ta;
	}

	static TweenScale Pop(GameObject go)
	{
		TweenScale ts = Add<TweenScale>(go);
		// Scales up to 1.2 in x and y with z kept at 1. The tween stays disabled until a script
		// plays it.
		ts.to = new Vector3(1.2f, 1.2f, 1);
		ts.enabled = false;
		return ts;
	}

	/// <summary>
	/// One mono channel at 44100 samples a second, truncated to a whole count. For example, 0.3 s
	/// gives 13230 samples and 120 s gives 5292000.
	/// </summary>
	static AudioClip Clip(string name, float seconds) { return AudioClip.Create(name, (int)(seconds * 44100), 1, 44100, false); }
	/// <summary>
	/// A 1x1 texture with a centred pivot. The name is set because the sprite is otherwise blank,
	/// so it is the only way to tell sprites apart.
	/// </summary>
	static Sprite Art(string name) { Sprite s = Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), new Vector2(0.5f, 0.5f)); s.name = name; return s; }

	static void Sounds()
	{
		// Menu and Run both call Sounds, so each of those levels gets its own managers, and each
		// one's Awake overwrites the static Instance.
		GameObject music = Obj("MusicManager");
		AudioSource source = Add<AudioSource>(music);
		source.clip = Clip("music", 120);
		// Added after the AudioSource because MusicManager's Awake fetches that source with
		// GetComponent. Added first, it would hold null and fail in Start.
		Add<MusicManager>(music);
		// Every clip is assigned right away, since SFXManager plays whichever clip field a call
		// names.
		SFXManager sfx = Add<SFXManager>(Obj("SFXManager"));
		sfx.coinClip = Clip("coin", 0.3f);
		sfx.kaChingClip = Clip("kaChing", 1);
		sfx.workshopClip = Clip("workshop", 1.5f);
		sfx.timerGetClip = Clip("timerGet", 0.5f);
		sfx.splatClip = Clip("splat", 0.8f);
		sfx.coinCounterClip = Clip("coinCounter", 2);
		Add<StartSounds>(Obj("StartSounds"));
		Add<UnityAds_CS>(Obj("UnityAds"));
	}

	static GameObject FlyingCoin()
	{
		// Each call makes a fresh coin prefab, so the store and the run never share one.
		GameObject coin = EngineHost.Prefab(Obj("FlyingCoin"));
		Add<UI2DSprite>(coin).sprite2D = Art("coin");
		return coin;
	}

	// ---------------------------------------------------------------- the home menu

	static void Menu()
	{
		// Builds the home menu. Panels are created hidden or shown, then cross-wired, so that
		// GeneralControl_CS, TracksPopup_CS and the item scripts can fade between one another.
		Sounds();
		GameObject ui = Obj("UI Root");
		GameObject camera = Obj("UICamera", ui);
		Add<UICamera>(camera);
		// GeneralControl_CS fills coinsLabel from the Coins key in Start, so the label has to be
		// assigned before the first frame runs.
		GeneralControl_CS general = Add<GeneralControl_CS>(Obj("GeneralControl"));
		general.coinsLabel = Label("CoinsLabel", ui);
		// Kept in a local because it becomes the store's second coin target further down.
		UI2DSprite menuCoinIcon = Add<UI2DSprite>(Obj("MenuCoinIcon", ui, -400, 300));
		// Set low on screen, and deactivated later by removeBanner.
		general.banner = Obj("Banner", ui, 0, -300);
		Add<RestoreButtonManager_CS>(Obj("RestoreButton", ui));

		// One mid variable is reused: it first receives the tracks' inner panel, then the cars'.
		// Each control copies its value before the next Panel call overwrites it.
		UIPanel popupPanel, storePanel, videoPanel, tracksPanel, carsPanel, upgradesPanel, bundlePanel, mid;
		TracksPopup_CS popup = Add<TracksPopup_CS>(Obj("PopupControl"));
		TweenAlpha popupTa = Panel("Popup", ui, false, out popupPanel);
		popup.thisUIPanel = popupPanel;
		popup.thisTweenAlphaMid = popupTa;
		popup.general = general;
		GameObject p = popupPanel.gameObject;
		popup.titleLabel = Label("PopupTitle", p);
		popup.textLabel = Label("PopupText", p);
		popup.priceLabel = Label("PopupPrice", p);
		popup.needLabel = Label("PopupNeed", p);
		popup.okLabel = Label("PopupOk", p, "OK");
		popup.innerTitleLabel = Label("PopupInnerTitle", p);
		popup.unlockLabel = Label("PopupUnlock", p);
		UI2DSprite preview = Add<UI2DSprite>(Obj("PopupPreview", p));
		// Every menu panel, not just the popup, ends its fade in the popup's TweenEnd, which
		// receives the panel that faded.
		Action<UIPanel, TweenAlpha> hideWhenFaded = (panel, ta) => ta.onFinished = () => popup.TweenEnd(panel);
		hideWhenFaded(popupPanel, popupTa);

		// The store, opened over the popup or the menu.
		TweenAlpha storeTa = Panel("Store", ui, false, out storePanel);
		// The store's own script sits on its panel object, so the panel and the script share one
		// GameObject.
		hideWhenFaded(storePanel, storeTa);
		GameObject s = storePanel.gameObject;
		StorePopup_CS store = Add<StorePopup_CS>(s);
		popup.storePopup = store;
		popup.storePanel = storePanel;
		popup.StorePanelTa = storeTa;
		// The same tween is handed to both the popup and GeneralControl_CS, so StoreClosed
		// reverses the very fade that the popup started.
		general.storePanelTa = storeTa;
		store.general = general;
		store.titleLabel = Label("StoreCoins", s);
		store.coinSpawn = Obj("StoreVideoCoinSpawn", s, 0, -200);
		store.coinPrefab = FlyingCoin();
		store.coinTarget = Add<UI2DSprite>(Obj("StoreCoinIcon", s, -300, 250));
		// Flying coins get two targets: the store's own icon and the menu's coin icon.
		store.coinTargetTastino = menuCoinIcon;
		store.uiCamera = camera;
		store.videoButtonStore = Add<UIButton>(Obj("StoreVideo", s));
		store.videoOff = Art("videoOff");
		store.videoOn = Art("videoOn");
		// Three packs laid out at x = -200, 0 and 200. Pack i gets productId "coins_" plus its
		// value, for example "coins_50000" for the second pack, named CoinPack2.
		int[] packs = { 10000, 50000, 150000 };
		store.moreCoinsItem = new MoreCoinsItem_CS[packs.Length];
		store.coinSpawnsBuy = new Transform[packs.Length];
		for (int i = 0; i < packs.Length; i++)
		{
			MoreCoinsItem_CS item = Add<MoreCoinsItem_CS>(Obj("CoinPack" + (i + 1), s, -200 + 200 * i, 0));
			item.value = packs[i];
			item.productId = "coins_" + packs[i];
			// The index matches the item's slot in both arrays, and the spawn point for slot i is
			// the pack's own transform.
			item.index = i;
			item.storePopup = store;
			store.moreCoinsItem[i] = item;
			store.coinSpawnsBuy[i] = item.transform;
		}
		store.profButton = Add<ProfitButton>(Obj("ProfitButton", s));
		store.profButton.label = Label("ProfitLabel", store.profButton.gameObject);
		Add<VideoRewardSetter>(Obj("StoreVideoReward", s)).label = Label("StoreVideoRewardLabel", s);

		// The menu's own video offer.
		TweenAlpha videoTa = Panel("VideoPanel", ui, true, out videoPanel);
		hideWhenFaded(videoPanel, videoTa);
		general.videoPanelTa = videoTa;
		// This button belongs to the menu's video panel, yet it is stored on the store script next
		// to videoButtonStore, so one script drives both video buttons.
		store.videoButton = Add<UIButton>(Obj("VideoButton", videoPanel.gameObject));
		Add<VideoRewardSetter>(Obj("MenuVideoReward", videoPanel.gameObject)).label = Label("MenuVideoRewardLabel", videoPanel.gameObject);

		TweenAlpha bundleTa = Panel("Bundle", ui, false, out bundlePanel);
		hideWhenFaded(bundlePanel, bundleTa);
		general.bundlePanel = bundlePanel;
		general.bundlePanelTa = bundleTa;

		// Tracks.
		general.tracksPanelTa = Panel("Tracks", ui, true, out tracksPanel);
		hideWhenFaded(tracksPanel, general.tracksPanelTa);
		TracksControl_CS tracksControl = Add<TracksControl_CS>(tracksPanel.gameObject);
		// A nested inner panel, shown from the start, that the tracks control fades by itself
		// while the outer panel stays up.
		tracksControl.thisTweenAlphaMid = Panel("TracksMid", tracksPanel.gameObject, true, out mid);
		tracksControl.thisUIPanel = mid;
		tracksControl.general = general;
		tracksControl.popup = popup;
		tracksControl.popupPanel = popupPanel;
		tracksControl.popupPanelTa = popupTa;
		tracksControl.sprite = preview;
		// The cards go under the grid, and the grid's parent is the scroll view, which receives
		// ScrollTracksCenter_CS further down.
		GameObject tracksGrid = Scroll("Tracks", mid.gameObject);
		string[] trackNames = { "Green Hills", "Desert", "Moon", "Volcano" };
		// Indexed alongside trackNames. For example, Moon is index 2, trackNum 3 and costs 15000,
		// while the free first track is also the only one unlocked.
		int[] trackCosts = { 0, 5000, 15000, 30000 };
		var tracks = new TracksItem_CS[trackNames.Length];
		for (int i = 0; i < tracks.Length; i++)
		{
			GameObject card = Card("Track", tracksGrid, i);
			TracksItem_CS t = tracks[i] = Add<TracksItem_CS>(card);
			t.tracksControl = tracksControl;
			t.trackNum = i + 1;
			t.name = trackNames[i];
			t.description = "Drive as far as you can in the " + trackNames[i] + ".";
			t.cost = trackCosts[i];
			t.isUnlock = i == 0;
			t.isBundle = i == 3;
			t.preview = Art(trackNames[i]);
			// The lock holder starts inactive, and the cost label is its child, so the cost is
			// hidden until the holder is switched on.
			t.unlockLabel = Obj(card.name + "Lock", card, 0, 0, false);
			t.costLabel = Label(card.name + "Cost", t.unlockLabel);
			t.bottone = Obj(card.name + "Buy", card);
			t.bestLabel = Label(card.name + "Best", card);
			t.newLabel = Label(card.name + "New", card, "NEW");
			t.rewardLabel = Label(card.name + "Reward", card);
		}
		Add<ScrollTracksCenter_CS>(tracksGrid.transform.parent.gameObject);

		// Upgrades of the chosen car.
		general.upgradesPanelTa = Panel("Upgrades", ui, false, out upgradesPanel);
		general.upgradesPanel = upgradesPanel;
		hideWhenFaded(upgradesPanel, general.upgradesPanelTa);
		string[] parts = { "ENGINE", "STABILITY", "WHEELS", "TRACTION" };
		var upgrades = new UpgradeItem_CS[parts.Length];
		for (int i = 0; i < parts.Length; i++)
		{
			// Four upgrades placed at x = -300, -100, 100 and 300, named Upgrade plus the part,
			// for example UpgradeENGINE.
			UpgradeItem_CS u = upgrades[i] = Add<UpgradeItem_CS>(Obj("Upgrade" + parts[i], upgradesPanel.gameObject, -300 + 200 * i, 0));
			u.upgradeName = parts[i];
			u.description = "Improves the " + parts[i].ToLower() + ".";
			u.levelLabel = Label(u.name + "Level", u.gameObject);
			u.costLabel = Label(u.name + "Cost", u.gameObject);
			u.popup = popup;
			u.popupPanel = popupPanel;
			u.popupPanelTa = popupTa;
			// One settings entry for each of the four cars, each with a new cost array of five
			// levels, rising from 1000 to 20000.
			u.settings = new UpgradeItemSettings_CS[4];
			for (int car = 0; car < 4; car++)
				u.settings[car] = new UpgradeItemSettings_CS { cost = new[] { 1000, 2500, 5000, 10000, 20000 } };
		}

		// Cars.
		general.carsPanelTa = Panel("Cars", ui, false, out carsPanel);
		general.carsPanel = carsPanel;
		hideWhenFaded(carsPanel, general.carsPanelTa);
		CarsControl_CS carsControl = Add<CarsControl_CS>(carsPanel.gameObject);
		carsControl.thisTweenAlphaMid = Panel("CarsMid", carsPanel.gameObject, true, out mid);
		carsControl.thisUIPanel = mid;
		// The same array the upgrade loop filled, so the cars control reaches each upgrade item
		// directly.
		carsControl.upgradItems = upgrades;
		carsControl.general = general;
		carsControl.popup = popup;
		carsControl.popupPanel = popupPanel;
		carsControl.popupPanelTa = popupTa;
		carsControl.sprite = preview;
		GameObject carsGrid = Scroll("Cars", mid.gameObject);
		// Must hold as many entries as CarNames, because the loop is sized by CarNames.Length and
		// indexes this array.
		int[] carCosts = { 0, 8000, 20000, 40000 };
		var cars = new CarsItem_CS[CarNames.Length];
		for (int i = 0; i < cars.Length; i++)
		{
			GameObject card = Card("Car", carsGrid, i);
			CarsItem_CS c = cars[i] = Add<CarsItem_CS>(card);
			c.carsControl = carsControl;
			c.carNum = i + 1;
			c.name = CarNames[i];
			c.description = "The " + CarNames[i] + ".";
			c.costToUnlock = carCosts[i];
			c.isUnlock = i == 0;
			c.isBundle = i == 3;
			c.preview = Art(CarNames[i]);
			c.unlockLabel = Obj(card.name + "Lock", card, 0, 0, false);
			c.costLabel = Label(card.name + "Cost", c.unlockLabel);
			c.bottone = Obj(card.name + "Buy", card);
			// For cars the new marker is a plain inactive object rather than a label as it is for
			// tracks.
			c.newLabel = Obj(card.name + "New", card, 0, 0, false);
			c.levelslider = Add<CarsExpBar>(Obj(card.name + "Level", card));
		}
		Add<ScrollCarsCenter_CS>(carsGrid.transform.parent.gameObject);
		// One array instance is shared by both controls, so the fourth car and the fourth track
		// form a single bundle seen from both lists.
		tracksControl.bundleCars = carsControl.bundleCars = new[] { cars[3] };
		tracksControl.bundleTracks = carsControl.bundleTracks = new[] { tracks[3] };

		MoreGameButton_CS more = Add<MoreGameButton_CS>(Obj("MoreGames", ui, 400, 300));
		// Read at build time, so this picks up the value Main set from the first argument or
		// MOREGAMES_URL before Start ran.
		more.urlPrefix = moreGamesUrl;
		GameObject moreButton = Obj("MoreGamesButton", more.gameObject);
		more.button = Add<UIButton>(moreButton);
		more.theSprite = Add<UI2DSprite>(moreButton);
	}

	/// <summary>A card of a list, 300 apart; the list starts centred on the first, and a click centres one.</summary>
	static GameObject Card(string name, GameObject grid, int i)
	{
		// Cards sit 300 apart along x, at 0, 300, 600 and 900 for four items. Only the first card
		// receives ScrollViewCenter_CS.
		GameObject card = Obj(name + (i + 1), grid, 300 * i, 0);
		if (i == 0) Add<ScrollViewCenter_CS>(card);
		Add<UICenterOnClick>(card);
		return card;
	}

	/// <summary>A clipped scroll view that centres on its children; returns the grid that holds them.</summary>
	static GameObject Scroll(string name, GameObject parent)
	{
		GameObject view = Obj(name + "Scroll", parent);
		// Soft clipping hides the cards that have scrolled beyond the view's edges.
		Add<UIPanel>(view).clipping = UIDrawCall.Clipping.SoftClip;
		Add<UIScrollView>(view);
		GameObject grid = Obj(name + "Grid", view);
		Add<UICenterOnChild>(grid);
		return grid;
	}

	// ---------------------------------------------------------------- a run

	static readonly string[] CarNames = { "Jeep", "Truck", "Buggy", "Rocket Car" };

	/// <summary>
	/// Builds a run level: managers, the game control with its car prefabs, the HUD, the panels,
	/// the pedals, and finally the track.
	/// </summary>
	static void Run()
	{
		Sounds();
		GameObject ui = Obj("UI Root");
		GameObject camera = Obj("UICamera", ui);
		GameControl_CS game = Add<GameControl_CS>(Obj("GameControl"));
		// PlayerPrefs gives 0 for a missing key, and Math.Max lifts that, or any value below 1, to
		// track 1.
		game.trackNum = Math.Max(1, PlayerPrefs.GetInt("Track_Selected"));
		game.startObj = Obj("StartPoint", null, 0, 2).transform;
		game.cars = new Transform[CarNames.Length];
		// Only index 3, the Rocket Car, gets the speeder flag in its sounds.
		for (int i = 0; i < CarNames.Length; i++) game.cars[i] = Car(CarNames[i], i == 3).transform;
		game.baseReward = 100;
		game.rewardStep = 300;
		game.uiCamera = camera;
		game.coinPrefab = FlyingCoin();
		game.coinTarget = Add<UI2DSprite>(Obj("CoinIcon", ui, -400, 300));
		game.buttonOff = Art("videoOff");

		// The head-up display.
		Label("TotCoinsLable", ui);
		AirTimeLabel_CS air = Add<AirTimeLabel_CS>(Obj("AirTimeLabel", ui));
		air.label = Label("AirTimeText", air.gameObject);
		// The chained assignment stores one tween both on the label script and in the local that
		// the onFinished closure captures, so TweenEnd gets back the tween that just finished.
		TweenScale airPop = air.labelTaScale = Pop(air.label.gameObject);
		airPop.onFinished = () => air.TweenEnd(airPop);
		FlipsLabel_CS flips = Add<FlipsLabel_CS>(Obj("FlipsLabel", ui));
		flips.label = Label("FlipsText", flips.gameObject);
		TweenScale flipsPop = flips.labelTaScale = Pop(flips.label.gameObject);
		flipsPop.onFinished = () => flips.TweenEnd(flipsPop);
		UILabel distance = Label("DinstanceLabel", ui);
		// Put on the distance label's own object, and game.dinstanceTaScale holds that same
		// object's tween, the one whose end calls back into DinstanceScale_CS.
		DinstanceScale_CS distanceScale = Add<DinstanceScale_CS>(distance.gameObject);
		TweenScale distancePop = game.dinstanceTaScale = Pop(distance.gameObject);
		distancePop.onFinished = () => distanceScale.TweenEnd(distancePop);
		Label("DinstanceBestLabel", ui);
		game.dinstanceNewBestEffect = Obj("NewBestEffect", ui, 0, 0, false).transform;
		NextTimerAddLabel_CS next = Add<NextTimerAddLabel_CS>(Obj("NextTimerAddLabel", ui));
		next.label = Add<UILabel>(next.gameObject);
		// The assignment returns the new five-slot array, which Leds then fills with RpmLed1 to
		// RpmLed5. Those objects are created at the root, not under the indicator.
		Leds(Add<RPM_Indicator_CS>(Obj("RPM", ui)).led = new Transform[5], "RpmLed");
		Leds(Add<SpeedIndicator_CS>(Obj("Speed", ui)).led = new Transform[5], "SpeedLed");
		game.rewardLabelString = Label("RewardString", ui, "DISTANCE REWARD");
		game.rewardLabelCoins = Label("RewardCoins", ui);
		game.nextLevelParticle = Add<ParticleSystem>(Obj("NextLevelParticle", ui));
		// Starts inactive, so the lucky text appears only once a script switches it on.
		game.luckyTimer = Label("LuckyTimer", ui, "LUCKY!", false);
		game.confetti = EngineHost.Prefab(Obj("Confetti"));
		Add<ParticleSystem>(game.confetti);
		game.confetti2 = EngineHost.Prefab(Obj("Confetti2"));
		Add<ParticleSystem>(game.confetti2);
		Add<FlashLabel>(Obj("FlashLabel", ui));
		GameObject teapot = Obj("TeapotSounds", ui);
		Add<AudioSource>(teapot);
		Add<TeapotSounds_CS>(teapot);

		// Pause, end and video panels.
		UIPanel panel;
		// The out argument writes straight into game.pausePanel, and the fade's end calls the
		// game's PausePanelTAEnd method.
		game.pausePanelTA = Panel("PausePanel", ui, false, out game.pausePanel);
		game.pausePanelTA.onFinished = game.PausePanelTAEnd;
		PausePopup_CS pause = Add<PausePopup_CS>(game.pausePanel.gameObject);
		pause.thisUIPanel = game.pausePanel;
		pause.thisTweenAlphaMid = game.pausePanelTA;
		// Unlike the pause and video panels, the end panel gets no onFinished callback here.
		game.endPanelTA = Panel("EndPanel", ui, false, out game.endPanel);
		GameObject end = game.endPanel.gameObject;
		ExplodedPopup_CS exploded = game.explodedPopup = Add<ExplodedPopup_CS>(end);
		exploded.finishReward = 5000;
		exploded.dinstanceLabel = Label("EndDistance", end);
		exploded.coinsLabel = Label("EndCoins", end);
		exploded.airTimeLabel = Label("EndAirTime", end);
		exploded.frontFlipsLabel = Label("EndFrontFlips", end);
		exploded.backFlipLabel = Label("EndBackFlips", end);
		exploded.airTimeLabelCoins = Label("EndAirTimeCoins", end);
		exploded.frontFlipsLabelCoins = Label("EndFrontFlipsCoins", end);
		exploded.backFlipLabelCoins = Label("EndBackFlipsCoins", end);
		exploded.finishLineCoins = Label("EndFinishCoins", end);
		game.videoButton = Add<UIButton>(Obj("EndVideoButton", end));
		// The scale tween is left disabled on the button's object. Its return value is not kept,
		// so scripts must fetch it from the object.
		Pop(game.videoButton.gameObject);
		game.videoPanelTa = Panel("VideoPanel", ui, false, out panel);
		game.videoPanel = panel;
		// The closure captures the local panel variable, which is not written again after the
		// video panel is created. A later write would change the panel that TweenEnd receives.
		game.videoPanelTa.onFinished = () => pause.TweenEnd(panel);
		game.videoReward = Label("VideoRewardText", panel.gameObject);

		// Pedals and tuning sliders.
		CarControl control = Add<CarControl>(Obj("CarControl", ui));
		control.leftButton = Add<UIButton>(Obj("LeftPedal", ui, -400, -300));
		control.rightButton = Add<UIButton>(Obj("RightPedal", ui, 400, -300));
		control.leftPedal = control.leftButton.transform;
		control.rightPedal = control.rightButton.transform;
		control.leftLabel = Label("LeftLabel", control.leftButton.gameObject, "BRAKE");
		control.rightLabel = Label("RightLabel", control.rightButton.gameObject, "GAS");
		// The same sprite becomes both the pedal's standard look and the button's normal sprite,
		// and the rocket sprites are kept aside for swapping.
		control.standardLeft = control.leftButton.normalSprite2D = Art("brake");
		control.standardRight = control.rightButton.normalSprite2D = Art("gas");
		control.rocketLeft = Art("rocketLeft");
		control.rocketRight = Art("rocketRight");
		// Each of the five sliders sits on its own child named Slider, so a lookup by name has to
		// go through the named parent.
		foreach (string slider in new[] { "UpgradeEngine", "UpgradeSuspensions", "UpgradeTires", "UpgradeAirControl", "Upgrade4WD" })
			Add<UISlider>(Obj("Slider", Obj(slider, ui)));

		// Built last, once the game control, the cars and the HUD all exist.
		Track();
	}

	static void Leds(Transform[] leds, string name)
	{
		for (int i = 0; i < leds.Length; i++) leds[i] = Obj(name + (i + 1)).transform;
	}

	/// <summary>A car prefab: the body with its bomb and sounds, and two wheels on joints.</summary>
	static GameObject Car(string name, bool speeder)
	{
		// Car prefabs are left out of the scene. Each one is tagged Car, carries a 3x1 box on its
		// body, and gets its own explosion prefab.
		GameObject car = EngineHost.Prefab(Obj(name));
		car.tag = "Car";
		Vehicle_CS vehicle = Add<Vehicle_CS>(car);
		vehicle.body = Add<Rigidbody2D>(car);
		Add<BoxCollider2D>(car).size = new Vector2(3, 1);
		vehicle.explosion = EngineHost.Prefab(Obj("Explosion"));
		Add<ParticleSystem>(vehicle.explosion);
		// One physics material is shared by both wheels' tire colliders.
		var material = new PhysicsMaterial2D();
		vehicle.frontWheel = Wheel("Front", car, 1.2f, 0, material);
		// The front wheel sits at x = 1.2 with start traction 0, and the rear wheel at x = -1.2
		// with traction 1.
		vehicle.rearWheel = Wheel("Rear", car, -1.2f, 1, material);

		GameObject sounds = Obj("CarSounds", car);
		Add<AudioSource>(sounds).loop = true;
		CarSounds carSounds = vehicle.sounds = Add<CarSounds>(sounds);
		carSounds.vehicle = vehicle;
		carSounds.start = Clip("engineStart", 1);
		carSounds.speeder = speeder;
		GameObject slippery = Obj("SlipperySound", sounds);
		Add<AudioSource>(slippery);
		Add<CarSlipperySound>(slippery);

		// The bomb sits one unit above the body on a trigger box, and its countdown text starts at
		// "30".
		GameObject bomb = Obj("CarBomb", car, 0, 1);
		Add<BoxCollider2D>(bomb).isTrigger = true;
		Add<AudioSource>(bomb).clip = Clip("alarm", 1);
		Add<CarBombSoundDeactivator_CS>(bomb);
		Add<CarBomb_CS>(bomb).label = Text("BombTimer", bomb, "30");
		return car;
	}

	static Suspension_CS Wheel(string side, GameObject car, float x, float traction, PhysicsMaterial2D material)
	{
		// Each wheel hangs 0.6 below the body. The tire is a child carrying its own rigidbody,
		// which becomes the WheelJoint2D's connectedBody.
		GameObject wheel = Obj(side + "Wheel", car, x, -0.6f);
		Suspension_CS suspension = Add<Suspension_CS>(wheel);
		suspension.startTraction = traction;
		Add<HingeJoint2D>(wheel);
		WheelJoint2D joint = Add<WheelJoint2D>(wheel);
		GameObject tire = Obj(side + "Tire", wheel);
		// The tire, not the wheel object, carries the CarWheel tag along with the circle collider.
		tire.tag = "CarWheel";
		CircleCollider2D collider = Add<CircleCollider2D>(tire);
		collider.sharedMaterial = material;
		joint.connectedBody = Add<Rigidbody2D>(tire);
		Add<ColliderCheck>(tire);
		Add<AudioSource>(tire).clip = Clip("landing", 0.3f);
		Add<GearSounds>(tire);
		GameObject particles = Obj(side + "Particles", wheel);
		Add<ParticleSystem>(particles);
		suspension.wheelParticles = Add<WheelsParticles_CS>(particles);
		suspension.wheelSprite = Add<SpriteRenderer>(Obj(side + "WheelSprite", wheel));
		// The slippery wheel sprite starts inactive, beside the normal wheel sprite.
		suspension.wheelSpriteSlippery = Add<SpriteRenderer>(Obj(side + "WheelSlippery", wheel, 0, 0, false));
		return suspension;
	}

	/// <summary>The track: ground segments with hills and props, pickups, hazards, a bridge.</summary>
	static void Track()
	{
		// Builds the run's track under one container, plus a separate segments manager that lists
		// the four segments.
		GameObject track = Obj("TrackContainer");
		SegmentsManager_CS segments = Add<SegmentsManager_CS>(Obj("SegmentsManager"));
		segments.segments = new GameObject[4];
		for (int i = 0; i < segments.segments.Length; i++)
		{
			// Segments start every 150 units, at x = 0, 150, 300 and 450. Each ground box is 150
			// wide and centred on its segment, so neighbouring grounds meet edge to edge.
			GameObject segment = segments.segments[i] = Obj("Segment" + i, track, 150 * i, 0);
			GameObject ground = Obj("Ground" + i, segment);
			ground.tag = "TerrainSegment";
			ground.layer = Ground;
			Add<BoxCollider2D>(ground).size = new Vector2(150, 2);
			// The hill node sits at the segment's right edge, x = 75, one unit up.
			Add<EasyHill2DNode>(Obj("HillNode" + i, segment, 75, 1));
			// The track generator set each segment's hills in the editor.
			Add<TrackSegment_CS>(segment).InitSegment(i, 3);
			ObjectHight_CS tree = Add<ObjectHight_CS>(Obj("Tree" + i, segment, 30, 5));
			// Tree and rock masks cover only the ground layer, 256, and each sets its own hight
			// offset.
			tree.mask = 1 << Ground;
			tree.hight = 1.5f;
			ObjectHight_Autogen_CS rock = Add<ObjectHight_Autogen_CS>(Obj("Rock" + i, segment, 60, 3));
			rock.mask = 1 << Ground;
			rock.hight = 0.5f;
		}
		Add<TerrainDinstance_CS>(Obj("Sign", track, 10, 6)).mask = 1 << Ground;

		// Two coins worth 50 and 100, placed at x = 20 and 25. Each shows its value as text and
		// gets its own sparkle prefab.
		Coin("Coin1", track, 20, 50);
		Coin("Coin2", track, 25, 100);
		// Adds 10 to the timer. Its label and shadow start empty, and TimePlus is a prefab holding
		// a TextMesh.
		TimerAdd_CS timer = Trigger<TimerAdd_CS>("TimerAdd1", track, 40);
		timer.timeToAdd = 10;
		timer.label = Text("TimerAdd1Label", timer.gameObject, "");
		timer.shadow = Text("TimerAdd1Shadow", timer.gameObject, "");
		timer.timePref = EngineHost.Prefab(Obj("TimePlus"));
		Add<TextMesh>(timer.timePref);
		Trigger<Rocket_CS>("Rocket", track, 60);
		// Trigger returns the component, and setting tag through it tags the object as RocketOff.
		Trigger<RocketOff_CS>("RocketOff", track, 80).tag = "RocketOff";
		SlipperyStuff_CS slip = Trigger<SlipperyStuff_CS>("Slippery", track, 100);
		slip.color = new Color32(120, 200, 40, 255);
		slip.sprite = Add<SpriteRenderer>(slip.gameObject);
		slip.explosion = Obj("SplatAnimation", slip.gameObject);
		Add<Animator>(slip.explosion);
		// The death effect sits at the trigger's x but down at y = 0, directly under the track
		// container.
		DeathTrigger_CS death = Trigger<DeathTrigger_CS>("DeathTrigger", track, 140);
		death.effect = Obj("DeathEffect", track, 140, 0).transform;
		Add<ParticleSystem>(death.effect.gameObject);

		// The bridge spans x = 200 to 210 at height 1. Both ends get rigidbodies, and each plank
		// is a prefab with 2x0.5 bounds and a rigidbody.
		BridgeConstructor bridge = Add<BridgeConstructor>(Obj("Bridge", track, 200, 1));
		bridge.bridgeStart = Obj("BridgeStart", track, 200, 1).transform;
		bridge.bridgeEnd = Obj("BridgeEnd", track, 210, 1).transform;
		Add<Rigidbody2D>(bridge.bridgeStart.gameObject);
		Add<Rigidbody2D>(bridge.bridgeEnd.gameObject);
		bridge.bridgeElement = EngineHost.Prefab(Obj("BridgePlank"));
		Add<SpriteRenderer>(bridge.bridgeElement).bounds = new Bounds(Vector3.zero, new Vector3(2, 0.5f, 0));
		Add<Rigidbody2D>(bridge.bridgeElement);

		// The sky is put on the Background sorting layer at order -10.
		SetSortingLayer_CS sky = Add<SetSortingLayer_CS>(Obj("Sky"));
		Add<SpriteRenderer>(sky.gameObject);
		sky.sortingLayerName = "Background";
		sky.sortOrder = -10;
		Add<Rotate_CS>(Obj("Gear", track, 120, 8)).rotate = true;
		Add<Rotate_Planet_CS>(Obj("Planet")).planetRotation = new Vector3(0, 0, 10);
		GameObject probe = Obj("Probe", track, 90, 12);
		Add<Rigidbody2D>(probe);
		// The probe starts at (90, 12) with a rigidbody and speed 2.
		Add<SondaMovement>(probe).speed = 2;
	}

	static T Trigger<T>(string name, GameObject parent, float x) where T : Component
	{
		// Every trigger sits 2 units up at the given x. Its trigger collider is added before T, so
		// the collider already exists when T is added.
		GameObject go = Obj(name, parent, x, 2);
		Add<BoxCollider2D>(go).isTrigger = true;
		return Add<T>(go);
	}

	static void Coin(string name, GameObject parent, float x, int value)
	{
		Coin_CS coin = Trigger<Coin_CS>(name, parent, x);
		// The value is written as text, for example "50" for Coin1.
		coin.valTxt = Text(name + "Value", coin.gameObject, "" + value);
		coin.effect = EngineHost.Prefab(Obj("CoinSparkle"));
		Add<ParticleSystem>(coin.effect);
	}
}
