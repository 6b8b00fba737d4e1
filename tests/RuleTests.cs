// The rules, branches and error paths the jobs rest on.
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

/// <summary>
/// Each test starts from the base constructor: the prefs file is deleted, ads are ready and report
/// finished, and the program is started. Run() then puts a chosen car on the ground of a track.
/// </summary>
public class RunRuleTests : Play
{
	[Fact]
	public void EachMilestonePaysMoreAndOnlyOneAdvancesPerStep()
	{
		Run();
		// One jump past both 300 and 600 pays only 100 coins. The label still names 600 as the
		// goal, though 650 is already past it.
		Do("move Car 650 2\nwait 0.1");
		Assert.Equal(100, Coins);
		Assert.Equal("650m/600m", Text("DinstanceLabel"));
		// One metre more settles the 600 mark for 200 coins and moves the goal to 900, so later
		// marks pay more and each step advances one.
		Do("move Car 651 2\nwait 0.1");
		Assert.Equal(100 + 200, Coins);
		Assert.Equal("651m/900m", Text("DinstanceLabel"));
	}

	[Fact]
	public void TheFirstMarkPassedDecidesTheFlipAndAHalfTurnCountsNothing()
	{
		Run();
		// Lifting both tires puts the car in the air, where turns are counted.
		Do("leave FrontTire Ground0\nleave RearTire Ground0");
		// Out to 270 and back to 0 is a half turn and shows no flip text.
		Turn(270, 0);
		Assert.False(Obj("FlipsText").activeSelf);
		// Going round through 90, 180, 270 and back to 0 counts one flip, shown as BACK FLIP with
		// the count X1.
		Turn(90, 180, 270, 0);
		Assert.Equal("BACK FLIP\nX1", Text("FlipsText"));
		// Landing the rear tire hides the flip text within 2.5 seconds.
		Do("touch RearTire Ground0\nwait 2.5");
		Assert.False(Obj("FlipsText").activeSelf);
	}

	[Fact]
	public void TheBombTurnsRedUnderTenSoundsUnderFiveAndIgnoresExcludedTags()
	{
		Run();
		// From 11 seconds: after 0.5 about 10.5 are left and the text is green. After 1.5 about
		// 9.5 are left: red but silent. After 6.1 about 4.9 are left: the sound plays.
		Get<CarBomb_CS>("CarBomb").SetTimer(11);
		Do("wait 0.5");
		Assert.Equal(Color.green, Get<TextMesh>("BombTimer").color);
		Do("wait 1");
		Assert.Equal(Color.red, Get<TextMesh>("BombTimer").color);
		Assert.False(Get<AudioSource>("CarBomb").isPlaying);
		Do("wait 4.6");
		Assert.True(Get<AudioSource>("CarBomb").isPlaying);
		// Adding 10 brings the timer back over ten, so the sound stops and the text is green
		// again.
		Do("send CarBomb AddTimer 10\nwait 0.1");
		Assert.False(Get<AudioSource>("CarBomb").isPlaying);
		Assert.Equal(Color.green, Get<TextMesh>("BombTimer").color);

		// FrontTire and RocketOff touches leave the car; a Ground0 touch removes it.
		Do("touch CarBomb FrontTire\ntouch CarBomb RocketOff\nwait 0.1");
		Assert.NotNull(Obj("Car"));
		Do("touch CarBomb Ground0\nwait 0.1");
		Assert.Null(Obj("Car"));
	}

	[Fact]
	public void ATimerTakenUnderOneSecondShowsTheLuckyEffect()
	{
		Run();
		// With about 0.9 seconds left, taking a TimerAdd1 pickup shows LuckyTimer and spawns
		// confetti. The effect is hidden again within 2 seconds.
		Get<CarBomb_CS>("CarBomb").SetTimer(1);
		Do("wait 0.1\ntouch TimerAdd1 Car\nwait 0.1");
		Assert.True(Obj("LuckyTimer").activeSelf);
		Assert.NotNull(Obj("Confetti(Clone)"));
		Assert.NotNull(Obj("Car"));
		Do("wait 2");
		Assert.False(Obj("LuckyTimer").activeSelf);
	}

	[Fact]
	public void TheSavedCarIndexIsClampedToTheCars()
	{
		// A saved index of 0 loads the Jeep and 9 loads the Rocket Car. The printed lines name the
		// car used.
		Save("Car_Selected", 0);
		Assert.Contains("LoadingTracks_Jeep_start", Do("load LoadingTracks\nwait 0.1"));
		Assert.Contains("LoadingTracks_Jeep_finish_carLevel_0", Do("send GameControl DestroyFromBomb\nwait 2"));
		Assert.True(Obj("EndPanel").activeInHierarchy);
		Save("Car_Selected", 9);
		Assert.Contains("LoadingTracks_Rocket Car_start", Do("load LoadingTracks\nwait 0.1"));
	}

	[Fact]
	public void SavedUpgradeLevelsTuneTheCarAfterItsWheelsStart()
	{
		// Both upgrades at level 5 are checked through the front tire's spin and its shared
		// material's friction. The precision argument rounds to 2 and 3 decimals.
		Save("Car_1_TRACTION_Level", 5);
		Save("Car_1_WHEELS_Level", 5);
		Run();
		Do("send CarControl SetMoveRight\nwait 0.2");
		Assert.Equal(-1, Get<Rigidbody2D>("FrontTire").angularVelocity, 2);
		Assert.Equal(2, Get<CircleCollider2D>("FrontTire").sharedMaterial.friction, 3);
	}

	[Fact]
	public void WithoutAReadyAdTheVideoButtonsAreOffAndNothingIsPaid()
	{
		// With no ready ad, the end video button is off with the videoOff sprite, and calling
		// videoCoins pays nothing.
		Advertisement.ready = false;
		Run();
		Do("send GameControl DestroyFromBomb\nwait 2\nsend GameControl videoCoins\nwait 0.1");
		Assert.False(Get<UIButton>("EndVideoButton").enabled);
		Assert.Equal("videoOff", Get<UIButton>("EndVideoButton").normalSprite2D.name);
		Assert.Equal(0, Coins);

		Menu();
		OpenStore("Track2");
		Assert.False(Get<UIButton>("StoreVideo").enabled);
		// Once an ad is ready, the store's video button turns on within 5.1 seconds of frames.
		Advertisement.ready = true;
		Do("wait 5.1");
		Assert.True(Get<UIButton>("StoreVideo").enabled);
	}

	[Fact]
	public void ASkippedVideoPaysNothing()
	{
		// A skipped video pays nothing yet leaves the button enabled.
		Advertisement.result = ShowResult.Skipped;
		Run();
		Do("send GameControl DestroyFromBomb\nwait 2\nsend GameControl videoCoins\nwait 0.1");
		Assert.Equal(0, Coins);
		Assert.True(Get<UIButton>("EndVideoButton").enabled);
	}

	[Fact]
	public void MuteFlagsSilenceTheCarTheBombAndTheLandingSound()
	{
		// Sounds_Mute keeps the bomb, the car and the teapot quiet, even with the bomb under five
		// seconds, but the landing sound still plays. Music_Mute stops the landing sound while the
		// car sound plays.
		Save("Sounds_Mute", 1);
		Run();
		Get<CarBomb_CS>("CarBomb").SetTimer(3);
		Do("send CarControl SetMoveRight\nwait 1\ntouch RearTire Ground1");
		Assert.False(Get<AudioSource>("CarBomb").isPlaying);
		Assert.False(Get<AudioSource>("CarSounds").isPlaying);
		Assert.False(Get<AudioSource>("TeapotSounds").isPlaying);
		Assert.True(Get<AudioSource>("RearTire").isPlaying);

		Save("Sounds_Mute", 0);
		Save("Music_Mute", 1);
		Run();
		Do("wait 0.5\ntouch RearTire Ground1");
		Assert.False(Get<AudioSource>("RearTire").isPlaying);
		Assert.True(Get<AudioSource>("CarSounds").isPlaying);
	}

	[Fact]
	public void FlipsAreNotCountedUnderTheRocketWhosePushEndsAfterItsTime()
	{
		Run();
		// During the rocket a full turn shows no flip. After 3 seconds the horizontal speed stays
		// the same over half a second, and the gas pedal sprite and its label are back.
		Do("leave FrontTire Ground0\nleave RearTire Ground0\ntouch Rocket Car");
		Turn(270, 180, 90, 0);
		Assert.False(Obj("FlipsText").activeSelf);
		Do("wait 3");
		Vector2 speed = Get<Rigidbody2D>("Car").velocity;
		Do("wait 0.5");
		Assert.Equal(speed.x, Get<Rigidbody2D>("Car").velocity.x);
		Assert.Equal("gas", Get<UIButton>("RightPedal").normalSprite2D.name);
		Assert.True(Obj("RightLabel").activeSelf);
	}
}

public class MenuRuleTests : Play
{
	[Fact]
	public void TooFewCoinsOpenTheStoreAndOnReturnThePopupSaysHowManyMore()
	{
		// With 1000 coins, Track3 leaves 14000 to find. The popup's need text stays empty until
		// the store is closed. The popup dims to 0.5 behind the store, and cancelling unlocks
		// nothing.
		Save("Coins", 1000);
		Menu();
		Choose("Track3");
		Assert.Equal("", Text("PopupNeed"));
		Do("send PopupControl OkClicked\nwait 0.5");
		Assert.True(Obj("Store").activeInHierarchy);
		Assert.Equal(0.5f, Get<UIPanel>("Popup").alpha);
		Do("send Store CancelClicked\nwait 0.5");
		Assert.Equal("NEED 14000 MORE", Text("PopupNeed"));
		Assert.Equal(1000, Coins);
		Do("send PopupControl CancelClicked\nwait 0.5");
		Assert.False(Obj("Popup").activeInHierarchy);
		Assert.False(DataInterface_CS.GetBool("Track_3"));
	}

	[Fact]
	public void AnUnlockedCarShowsItsLevelBarAndCountsTowardsTheRating()
	{
		Save("Coins", 9000);
		Menu();
		// Car2 is centred and tapped after Track1. It costs 8000 of the 9000 coins, counts one
		// unlock, plays kaChing and prints no rating popup.
		string said = Do("click Track1\nwait 1\nclick Car2\nwait 1.5\nclick Car2\nwait 0.5\nsend PopupControl OkClicked");
		Assert.Equal(1000, Coins);
		Assert.True(DataInterface_CS.GetBool("Car_2"));
		Assert.Equal(1, DataInterface_CS.GetInt("carUnlocksTot"));
		Assert.DoesNotContain("Rating popup", said);
		Assert.Contains(UnityEngine.Object.FindObjectsOfType<PlaySfx_CS>(), s => s.GetComponent<AudioSource>().clip.name == "kaChing");
	}

	[Fact]
	public void AtTheTopLevelAnUpgradeShowsMaxAndOpensNoPopup()
	{
		// Level 5 is the top, so the cost reads MAX and a click opens no popup.
		Save("Car_1_ENGINE_Level", 5);
		Menu();
		Do("click Track1\nwait 1\nclick Car1\nwait 1\nclick UpgradeENGINE\nwait 0.5");
		Assert.Equal("MAX", Text("UpgradeENGINECost"));
		Assert.False(Obj("Popup").activeInHierarchy);
	}

	[Fact]
	public void ABundleWithAPartUnlockedOffersOnlyItsOwnUnlock()
	{
		// With Track_4 already owned, Car4 skips the bundle and offers its own unlock at 40000.
		Save("Track_4", 1);
		Menu();
		Do("click Track1\nwait 1\nclick Car4\nwait 1.5\nclick Car4\nwait 0.5");
		Assert.False(Obj("Bundle").activeInHierarchy);
		Assert.True(Obj("Popup").activeInHierarchy);
		Assert.Equal("40000", Text("PopupPrice"));
	}

	[Fact]
	public void ATrackCardShowsItsBestAndTheNextMultipleOfThreeHundred()
	{
		// A best of exactly 600 points to 900, so the next reward lies strictly above the best. A
		// track with no best points to 300.
		Save("Track_1_Best_Score", 600);
		Save("Track_2", 1);
		Menu();
		Assert.Equal("BEST: 600", Text("Track1Best"));
		Assert.Equal("Next reward at 900 meters", Text("Track1Reward"));
		Assert.False(Obj("Track1New").activeSelf);
		Assert.Equal("Next reward at 300 meters", Text("Track2Reward"));
	}

	[Fact]
	public void PurchasesWaitUntilTheBoughtCoinsHaveFlown()
	{
		Menu();
		OpenStore("Track3");
		// The coins start flying at once. A click then reaches no billing, but one second later it
		// does. On return, 20000 coins leave nothing needed.
		Save("Coins", 20000);
		Get<StorePopup_CS>("Store").PurchaseEnd(true);
		Assert.DoesNotContain("Billing", Do("click CoinPack1"));
		Do("wait 1");
		Assert.Contains("Billing: coins_10000 not paid", Do("click CoinPack1"));
		Do("send Store CancelClicked\nwait 0.5");
		Assert.Equal("", Text("PopupNeed"));
	}

	[Fact]
	public void TheMenuVideoPaysClosesTheStoreAndAProfitPurchaseUpdatesTheRewards()
	{
		Menu();
		OpenStore("Track2");
		// A multiplier of 3 reads +30%, and both reward labels show 13,000. The video pays that,
		// updates the coin label and closes the store and the video panel.
		Save("VideoProfitMultiplier", 3);
		Get<StorePopup_CS>("Store").ProfitEnd(true);
		Assert.Equal("+30%", Text("ProfitLabel"));
		Assert.Equal("13,000", Text("StoreVideoRewardLabel"));
		Assert.Equal("13,000", Text("MenuVideoRewardLabel"));

		Do("send Store startVideoTastino\nwait 1");
		Assert.Equal(13000, Coins);
		Assert.Equal("13,000", Text("CoinsLabel"));
		Assert.False(Obj("Store").activeInHierarchy);
		Assert.False(Obj("VideoPanel").activeInHierarchy);
	}
}

public class MoreGamesRuleTests : Play
{
	[Theory]
	[InlineData(null)]
	[InlineData("not a link")]
	[InlineData("ftp://games.example/one")]
	public void WithoutAnHttpLinkTheButtonStaysHiddenAndNoPictureIsAsked(string link)
	{
		// A local server hands out a link file, or none for null, and a picture. WaitFor lets the
		// link request land, and the extra half second gives time for any picture request.
		using var server = new JobTests.Server();
		if (link != null) server.files["/moregames/android/game_1.txt"] = System.Text.Encoding.UTF8.GetBytes(link);
		server.files["/moregames/android/game_1.png"] = JobTests.Server.Png(8, 8);
		Scenes.moreGamesUrl = server.url + "moregames/";
		Menu();
		WaitFor(() => server.asked.Contains("/moregames/android/game_1.txt"));
		Do("wait 0.5");
		Assert.False(Obj("MoreGamesButton").activeSelf);
		Assert.DoesNotContain("/moregames/android/game_1.png", server.asked);
	}
}
