/*
 * Drives the shop scene: browsing cars, coin and store purchases, the rewarded ad, the
 * light-sequence easter egg, the leaderboard and info buttons, and the rank shown per car. Open
 * sets the shop's static fields itself, because Play.Start only resets the engine, prefs and seed,
 * and otherwise the selection, egg progress and loading flag would carry over between tests.
 * Output points console output at a buffer for the length of one action and restores the old
 * writer in finally, so logged analytics, store and social messages can be asserted.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

public class ShopTests
{
	/// <summary>
	/// The paint that unowned cars show.
	/// </summary>
	static readonly Color grey = new Color (0.25f, 0.25f, 0.25f);

	/// <summary>The shop with cleared prefs, then the given ones, and the static shop state reset.</summary>
	static void Open (Action prefs = null, int seed = 1)
	{
		_shop_sys.SelectedPlayer = 0;
		// The list starts with nine entries, as many as the light taps in Egg.
		_shop_sys.eastereggarr = new List<int> { 8, 8, 8, 8, 8, 8, 8, 8, 8 };
		PurchaseButton.loading = false;
		Play.Start ("shop", prefs, seed);
	}

	static void Tap (string name) { Engine.Tap (GameObject.Find (name)); }
	static string Text (string name) { return Play.Find<TextMesh> (name).text; }
	/// <summary>
	/// The price label is the fourth child of the button's parent.
	/// </summary>
	static string Price (string button) { return GameObject.Find (button).transform.parent.GetChild (3).GetComponent<TextMesh> ().text; }
	static Color Paint (int car) { return GameObject.Find (car.ToString ()).transform.GetChild (0).renderer.material.color; }
	static string Popup () { return GameObject.Find ("wow(Clone)").transform.GetChild (0).GetComponent<TextMesh> ().text; }
	static string Sound () { return GameObject.Find ("_shop_sys").audio.clip.name; }

	/// <summary>
	/// The finally block restores the previous writer even when run throws, so a failed assert
	/// inside it does not leave later output captured.
	/// </summary>
	static string Output (Action run)
	{
		TextWriter console = Console.Out;
		var log = new StringWriter ();
		Console.SetOut (log);
		try {
			run ();
		} finally {
			Console.SetOut (console);
		}
		return log.ToString ();
	}

	static void Egg ()
	{
		foreach (string light in new[] { "red", "green", "yellow", "yellow", "red", "green", "green", "yellow", "red" })
			Tap (light);
	}

	[Fact]
	public void ShopStartGreysUnownedCarsAndGlidesToTheSavedCar ()
	{
		// Clears the advertisement's private initialized flag so that this shop start performs the
		// setup checked below.
		typeof (Advertisement).GetField ("initialized", BindingFlags.NonPublic | BindingFlags.Static).SetValue (null, false);
		Open (() => { PlayerPrefs.SetInt ("player", 3); PlayerPrefs.SetInt ("Unlock_3", 1); });
		// Start writes Unlock_1 = 1 even though only Unlock_3 was given.
		Assert.Equal (1, PlayerPrefs.GetInt ("Unlock_1"));
		Assert.Equal (grey, Paint (2));
		Assert.NotEqual (grey, Paint (1));
		Assert.NotEqual (grey, Paint (3));
		Assert.Equal (3, _shop_sys.SelectedPlayer);
		Transform cam = GameObject.Find ("Main Camera").transform;
		// After 0.45 s the camera is still at −20 and the title at −25. By that time the
		// configured and activated lines are logged, ads are ready and the restore callback is
		// registered on this _shop_sys.
		string log = Output (() => Engine.Run (0.45f));
		Assert.Equal (-20, cam.position.x);
		Assert.Equal (-25, GameObject.Find ("title").transform.localPosition.x);
		Assert.Contains ("play games: configured", log);
		Assert.Contains ("play games: activated", log);
		Assert.True (Advertisement.isReady ());
		var restore = (Delegate)typeof (Unibiller).GetField ("onTransactionsRestored", BindingFlags.NonPublic | BindingFlags.Static).GetValue (null);
		Assert.Contains (Play.Find<_shop_sys> ("_shop_sys"), restore.GetInvocationList ().Select (d => d.Target));
		Engine.Run (1.5f);
		// By 1.95 s the camera has moved to x 8 for car 3, and the title and board have slid to 0.
		Assert.Equal (8, cam.position.x, 1);
		Assert.Equal (0, GameObject.Find ("title").transform.localPosition.x, 1);
		Assert.Equal (0, GameObject.Find ("board_arc").transform.localPosition.x, 1);
		// The shop adds no second music object.
		Assert.Single (Engine.Objects, g => g.name == "bgm(Clone)");
		Transform chosen = GameObject.Find ("3").transform, other = GameObject.Find ("2").transform;
		// The chosen car is raised, scaled to 1.5 and turned to 60°; other cars stay at 0.125
		// height and 90°.
		Assert.InRange (chosen.position.y, 0.37f, 0.38f);
		Assert.Equal (1.5f, chosen.localScale.x, 2);
		Assert.Equal (60, chosen.eulerAngles.y, 0);
		Assert.Equal (0.125f, other.position.y, 3);
		Assert.Equal (90, other.eulerAngles.y, 0);
	}

	[Fact]
	public void BrowsingShowsTheCarItsPriceAndStatsAfterTheArrowsDip ()
	{
		Open (() => { PlayerPrefs.SetInt ("hello", 150); PlayerPrefs.SetInt ("HS", 12345); });
		Engine.Run (1.5f);
		Assert.False (GameObject.Find ("arrow-"));
		Tap ("arrow+");
		Tap ("arrow+");
		Assert.Equal (2, _shop_sys.SelectedPlayer);
		Engine.Run (1.5f);
		Assert.True (GameObject.Find ("arrow-"));
		Assert.Equal (4, GameObject.Find ("Main Camera").transform.position.x, 1);
		Assert.Equal ("Bus", Text ("name_text"));
		Assert.False (GameObject.Find ("Play"));
		// The price is padded with five spaces, a best of 12345 shows as 9999, a car never played
		// shows rank "?", and the three stat bars read 0.4, 0.6 and 0.2.
		Assert.Equal ("     200", Price ("bfc"));
		Assert.Equal ("150", Text ("money_text01"));
		Assert.Equal ("150", Text ("money_text02"));
		Assert.Equal ("9999", Text ("HS2"));
		Assert.Equal ("?", Text ("rank2"));
		Assert.Equal (0.4f, GameObject.Find ("SPD_bar").transform.localScale.x, 2);
		Assert.Equal (0.6f, GameObject.Find ("ACC_bar").transform.localScale.x, 2);
		Assert.Equal (0.2f, GameObject.Find ("HDL_bar").transform.localScale.x, 2);
		Tap ("arrow-");
		Engine.Run (0.1f);
		Assert.Equal ("Truck", Text ("name_text"));
		Assert.True (GameObject.Find ("Play"));
		Assert.False (GameObject.Find ("Unlock"));
	}

	[Fact]
	public void BuyingWithCoinsUnlocksTheCarAndRefusesWithoutThem ()
	{
		Open (() => PlayerPrefs.SetInt ("player", 2));
		Engine.Run (1.5f);
		// Without coins, the button tints to 0.75 red, a popup and the error2 sound play, the
		// colour comes back within 0.3 s and the car stays locked.
		Tap ("bfc");
		Engine.Run (0.1f);
		Renderer button = GameObject.Find ("bfc").renderer;
		Assert.Equal (0.75f, button.material.color.r, 2);
		Assert.Equal ("not enough coins", Popup ());
		Assert.Equal ("error2", Sound ());
		Engine.Run (0.3f);
		Assert.Equal (1, button.material.color.r);
		Assert.Equal (0, PlayerPrefs.GetInt ("Unlock_2"));
		Assert.Equal (grey, Paint (2));
		PlayerPrefs.SetInt ("hello", 250);
		string log = Output (() => { Tap ("bfc"); Engine.Run (0.2f); });
		// With 250 in "hello", buying charges the 200 price: 250 − 200 = 50. The car is unlocked
		// and repainted, the particles and purchase sound play, and the purchase is logged with
		// the car's name.
		Assert.Equal (50, PlayerPrefs.GetInt ("hello"));
		Assert.Equal (1, PlayerPrefs.GetInt ("Unlock_2"));
		Assert.NotEqual (grey, Paint (2));
		Assert.True (GameObject.Find ("bought").particleSystem.isPlaying);
		Assert.Equal ("purchase", Sound ());
		Assert.Contains ("analytics: bought_car Bus", log);
		Assert.True (GameObject.Find ("Play"));
	}

	[Fact]
	public void PlayFadesOutAndLoadsTheRunWithTheChosenCar ()
	{
		Open (() => PlayerPrefs.SetInt ("Unlock_2", 1));
		Engine.Run (1.5f);
		Tap ("arrow+");
		Engine.Run (0.5f);
		Tap ("play");
		// The play button squashes to 0.95 at once. By 0.5 s the player pref is saved and the fade
		// is full while level 0 is still loaded; by 1.5 s level 1 has loaded with the chosen car.
		Assert.Equal (0.95f, GameObject.Find ("Play").transform.localScale.x, 3);
		Engine.Run (0.5f);
		Assert.Equal (2, PlayerPrefs.GetInt ("player"));
		Assert.Equal (1, Play.Find<fadeio> ("allblack").alpha, 3);
		Assert.Equal (0, Application.loadedLevel);
		Engine.Run (1);
		Assert.Equal (1, Application.loadedLevel);
		Assert.Equal ("_player02(Clone)", GameObject.Find ("carbody").transform.GetChild (0).name);
	}

	[Fact]
	public void RewardedAdPaysCoinsWithAPopup ()
	{
		// Seed 146 rolls the 0 that Range(0, 101) allowed, which paid nothing.
		Open (seed: 146);
		Engine.Run (1);
		string log = Output (() => { Tap ("ad"); Engine.Run (0.2f); });
		Assert.Contains ("analytics: btn_pressed_times video_ad", log);
		Assert.Contains ("analytics: ad video_ad", log);
		Assert.Contains ("ad shown: rewardedVideoZone", log);
		int coins = PlayerPrefs.GetInt ("hello");
		Assert.InRange (coins, 25, 150);
		// The popup shows "+" followed by exactly the amount added to "hello".
		Assert.Equal ("+" + coins, Popup ());
		Assert.Equal ("coin5", Sound ());
	}

	[Fact]
	public void EasterEggFlaresTheLightsAndPaysAThousand ()
	{
		Open ();
		Engine.Run (1.5f);
		Tap ("red");
		Light red = GameObject.Find ("Point light1").light;
		// One light tap flares it to intensity 4.5–5 and range 14–15 and pays nothing; after 2 s
		// it is back to 1 and 5. The full sequence pays 1000, sets easteregg, and plays the popup,
		// the buy sound and the particles.
		Assert.InRange (red.intensity, 4.5f, 5);
		Assert.InRange (red.range, 14, 15);
		Assert.Equal (0, PlayerPrefs.GetInt ("hello"));
		Engine.Run (2);
		Assert.Equal (1, red.intensity, 2);
		Assert.Equal (5, red.range, 2);
		Egg ();
		Assert.Equal (1000, PlayerPrefs.GetInt ("hello"));
		Assert.Equal (1, PlayerPrefs.GetInt ("easteregg"));
		Assert.Equal ("+1000", Popup ());
		Assert.Equal ("buy", Sound ());
		Assert.True (GameObject.Find ("bought").particleSystem.isPlaying);
	}

	[Fact]
	public void StorePurchasesFailUnpaidAndOnlyATestCanCompleteOne ()
	{
		Open (() => PlayerPrefs.SetInt ("player", 2));
		Engine.Run (1.5f);
		var shop = Play.Find<_shop_sys> ("_shop_sys");
		// With no store connection both price labels read NO NETWORK. The attempts below are
		// logged but fail unpaid, so the loading flag is cleared and nothing is unlocked.
		Assert.Equal ("NO NETWORK", Price ("buy"));
		Assert.Equal ("NO NETWORK", Price ("unlockall"));
		string log = Output (() => {
			Tap ("buy");
			Assert.True (PurchaseButton.loading);
			Assert.Equal (0.95f, GameObject.Find ("buy").transform.localScale.x, 3);
			Engine.Run (0.2f);
			Tap ("unlockall");
			Engine.Run (0.2f);
			shop.noads_btn ();
			shop.restore_btn ();
		});
		Assert.Contains ("activity indicator: on", log);
		Assert.Contains ("store: purchase car_2", log);
		Assert.Contains ("store: purchase Unlock_All", log);
		Assert.Contains ("store: purchase noads", log);
		Assert.False (PurchaseButton.loading);
		Assert.Equal (0, PlayerPrefs.GetInt ("Unlock_2") + PlayerPrefs.GetInt ("Unlock_17") + PlayerPrefs.GetInt ("noads"));
		// Each approval call lets exactly one following purchase succeed, so it is repeated before
		// each of the three buys.
		Unibiller.ApproveNextPurchaseForTest ();
		Tap ("buy");
		Engine.Run (0.2f);
		Assert.Equal (1, PlayerPrefs.GetInt ("Unlock_2"));
		// Buying car 2 unlocks only car 2. Unlock_All sets Unlock_17 and repaints car 17.
		Assert.Equal (0, PlayerPrefs.GetInt ("Unlock_3"));
		Unibiller.ApproveNextPurchaseForTest ();
		Tap ("unlockall");
		Engine.Run (0.2f);
		Assert.Equal (1, PlayerPrefs.GetInt ("Unlock_17"));
		Assert.NotEqual (grey, Paint (17));
		Unibiller.ApproveNextPurchaseForTest ();
		shop.noads_btn ();
		Assert.Equal (1, PlayerPrefs.GetInt ("noads"));
	}

	[Fact]
	public void InfoOpensTheInfoPage ()
	{
		Open ();
		string log = Output (() => Play.Find<_shop_sys> ("_shop_sys").i_btn ());
		Assert.Contains ("analytics: btn_pressed_times info", log);
		Assert.Contains ("open url: http://studio.example/info/redirect.html", log);
	}

	[Fact]
	public void LeaderboardSignsInFirstThenReportsTheBestScore ()
	{
		Open (() => PlayerPrefs.SetInt ("HS", 77));
		var shop = Play.Find<_shop_sys> ("_shop_sys");
		// The first press only signs in; the second reports the best of 77 and shows the
		// leaderboard.
		string first = Output (shop.gamecenter_btn), second = Output (shop.gamecenter_btn);
		Assert.Contains ("analytics: btn_pressed_times gamecenter", first);
		Assert.Contains ("social: signed in", first);
		Assert.DoesNotContain ("social: score", first);
		Assert.Contains ("social: score 77 to YOUR_LEADERBOARD_ID", second);
		Assert.Contains ("social: leaderboard shown", second);
	}

	[Fact]
	public void ArrowsKeepTheSelectionWithinOneToSeventeen ()
	{
		Open ();
		GameObject minus = GameObject.Find ("arrow-");
		Engine.Run (1.5f);
		// At car 1, arrow- leaves the selection at 1. From 16, one arrow+ tap reaches 17 and hides
		// the arrow, and a further tap on it changes nothing.
		Engine.Tap (minus);
		Assert.Equal (1, _shop_sys.SelectedPlayer);
		Open (() => PlayerPrefs.SetInt ("player", 16));
		GameObject plus = GameObject.Find ("arrow+");
		Engine.Run (1.5f);
		Engine.Tap (plus);
		Engine.Run (0.5f);
		Assert.Equal (17, _shop_sys.SelectedPlayer);
		Assert.False (plus.activeInHierarchy);
		Engine.Tap (plus);
		Engine.Run (0.5f);
		Assert.Equal (17, _shop_sys.SelectedPlayer);
		Assert.Equal ("Cabriolet", Text ("name_text"));
	}

	[Fact]
	public void RankAveragesOnlyTheNonZeroGrades ()
	{
		Open (() => {
			PlayerPrefs.SetInt ("player", 2);
			PlayerPrefs.SetInt ("player_2_played", 1);
			PlayerPrefs.SetFloat ("totaldis_2", 30);
			PlayerPrefs.SetFloat ("player_2_grade_1", 240);
			PlayerPrefs.SetFloat ("player_2_grade_3", 180);
		});
		Engine.Run (0.1f);
		Assert.Equal ("S", Text ("rank2"));
	}

	[Fact]
	public void PurchaseFailureClearsTheLoadingFlag ()
	{
		Open (() => PlayerPrefs.SetInt ("player", 2));
		Engine.Run (1.5f);
		Tap ("buy");
		// The arrow tap is ignored while the buy is loading, so the selection stays 2. Once the
		// failure has cleared the flag 0.1 s later, the arrow works and the selection reaches 3.
		Tap ("arrow+");
		Assert.Equal (2, _shop_sys.SelectedPlayer);
		Engine.Run (0.1f);
		Assert.False (PurchaseButton.loading);
		Tap ("arrow+");
		Assert.Equal (3, _shop_sys.SelectedPlayer);
	}

	[Fact]
	public void EasterEggPaysOnlyOnce ()
	{
		Open ();
		Engine.Run (1.5f);
		Egg ();
		// Finishing the sequence a second time pays nothing, so the total stays at 1000.
		Egg ();
		Assert.Equal (1000, PlayerPrefs.GetInt ("hello"));
	}
}
