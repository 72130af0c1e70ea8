/*
 * Drives the run scene and its in-game menu, checking what happens at death, pause, the sound and
 * camera buttons, the zoom for each orientation, best-score announcements and how often the ad
 * appears. Begin points console output at a shared StringWriter before starting the scene, so
 * Reload can search only the text written after a saved position. Crash puts a tagged block on the
 * car and steps frames until the car reports dead, and Reload steps frames until the player object
 * is destroyed. Each fact starts through Play.Start, which resets the engine and clears prefs, so
 * every test begins from the same state.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests
{
	/// <summary>
	/// Each call to Begin replaces this writer, and Reload reads it, so Reload only works in tests
	/// that started through Begin.
	/// </summary>
	static StringWriter log;
	/// <summary>
	/// The object is looked up again on every access, so after a level reload this returns the new
	/// scene's instance.
	/// </summary>
	static _game_value Game { get { return Play.Find<_game_value> ("_game_value"); } }

	/// <summary>
	/// Console output is redirected before Play.Start so that messages logged while the scene
	/// starts are also captured. The prefs action runs after Play.Start has cleared all prefs.
	/// </summary>
	static void Begin (Action prefs = null)
	{
		Console.SetOut (log = new StringWriter ());
		Play.Start ("lvl0", prefs);
	}

	/// <summary>A block at the car: frames until the car is dead.</summary>
	static void Crash ()
	{
		// The block gets the tag "block" and a collider half a unit above the car, so it overlaps
		// the car on the next frames.
		var block = new GameObject ("block") { tag = "block" };
		block.transform.position = GameObject.Find ("player").transform.position + Vector3.up * 0.5f;
		block.AddComponent<BoxCollider> ();
		// Stops after at most 10 frames even if dead never turns true, and the caller's asserts
		// then fail on their own.
		for (int i = 0; i < 10 && !Play.Find<CarController> ("player").dead; i++)
			Engine.Frame ();
	}

	/// <summary>Frames until the level reloads; whether an ad was shown on the way.</summary>
	static bool Reload ()
	{
		// Records the current log length so the ad check below looks only at text logged during
		// this reload, not during earlier runs.
		int mark = log.ToString ().Length;
		GameObject player = GameObject.Find ("player");
		// A destroyed GameObject compares as false, so the loop ends once the scene has unloaded.
		// The 300-frame bound keeps the loop finite, and Assert.False fails the test if the player
		// object was never destroyed.
		for (int i = 0; i < 300 && player; i++)
			Engine.Frame ();
		Assert.False (player);
		// Both lines must appear next to each other, in this order, joined by a single newline.
		return log.ToString ().Substring (mark).Contains ("analytics: ad default_uads\nad shown: defaultZone");
	}

	[Fact]
	public void DeathPaysTheRunBlowsUpTheCarAndFadesIntoTheNextRun ()
	{
		// Player 3, best 50, "hello" 10 and totaldis_3 100 give known starting values, so the
		// payout and running totals at death can be checked exactly.
		Begin (() => { PlayerPrefs.SetInt ("player", 3); PlayerPrefs.SetInt ("HS", 50); PlayerPrefs.SetInt ("hello", 10); PlayerPrefs.SetFloat ("totaldis_3", 100); });
		Engine.Run (2);
		// These are set after two seconds of driving and just before the crash, so the values read
		// at death are these, not the ones present at scene start.
		PlayerPrefs.SetFloat ("error", 7);
		PlayerPrefs.SetInt ("thiswow", 2);
		var cone = new GameObject ("piece");
		cone.transform.parent = new GameObject ("__car_ice_cream_cone").transform;
		cone.transform.position = GameObject.Find ("player").transform.position + new Vector3 (10, 0, 0);
		cone.AddComponent<BoxCollider> ();
		cone.AddComponent<MeshRenderer> ();
		cone.AddComponent<Rigidbody> ().useGravity = false;
		Crash ();
		float t0 = Time.time, dis = PlayerPrefs.GetFloat ("dis");
		Engine.Run (0.05f);
		// The death payout adds "error" to "hello": 10 + 7 = 17.
		Assert.Equal (17, PlayerPrefs.GetInt ("hello"));
		// The car's running total gains this run's dis: 100 + dis.
		Assert.Equal (100 + dis, PlayerPrefs.GetFloat ("totaldis_3"));
		// The grade is dis + 10 × thiswow, here dis + 20. The grade window test shows the newest
		// run lands in slot 3.
		Assert.Equal (dis + 20, PlayerPrefs.GetFloat ("player_3_grade_3"));
		Assert.Contains ("analytics: avg_dis <50\nanalytics: avg_best <100", log.ToString ());
		// Within 0.05 s of death the car body is hidden, every player collider becomes a trigger,
		// the spotlight is removed, smoke is spawned and the white overlay turns red.
		Assert.All (GameObject.Find ("carbody").GetComponentsInChildren<MeshRenderer> (), r => Assert.False (r.enabled));
		Assert.All (GameObject.Find ("player").GetComponentsInChildren<Collider> (), c => Assert.True (c.isTrigger));
		Assert.False (GameObject.Find ("Spotlight1"));
		Assert.True (GameObject.Find ("boomsmoke(Clone)"));
		Assert.Equal (new Color (1, 0, 0), Play.Find<Image> ("allwhite").color);
		// The cone has gravity off and sits 10 units along +x under an object named
		// __car_ice_cream_cone, so a positive x velocity can only come from the blast pushing it
		// away.
		Assert.True (cone.rigidbody.velocity.x > 0);
		fadeio fade = Play.Find<fadeio> ("allblack");
		// 2.65 s after death the black overlay is still clear; 0.2 s later it is partly faded in.
		Engine.Run (2.65f);
		Assert.Equal (0, fade.alpha, 3);
		Engine.Run (0.2f);
		Assert.InRange (fade.alpha, 0.2f, 0.8f);
		Assert.False (Reload ());
		// From death to reload takes between 3 and 3.25 s.
		Assert.InRange (Time.time - t0, 3, 3.25f);
		// The reloaded run keeps player 3's car and still shows BEST: 50, because this run's score
		// of 7 stayed below 50.
		Assert.Equal ("_player03(Clone)", GameObject.Find ("carbody").transform.GetChild (0).name);
		Assert.Equal ("BEST: 50", Play.Find<Text> ("HS2").text);
	}

	[Fact]
	public void TheScoreTextsShowTheScoreEveryStep ()
	{
		Play.Start ("lvl0");
		Engine.Run (1);
		PlayerPrefs.SetFloat ("error", 7);
		Engine.Run (0.05f);
		// Both score texts match the "error" pref within 0.05 s of it changing, so they are
		// refreshed while the run goes on, not only at start.
		Assert.Equal ("7", Play.Find<Text> ("Text1").text);
		Assert.Equal ("7", Play.Find<Text> ("Text2").text);
	}

	[Fact]
	public void PauseFadesTheMenuInAndStopsTimeThenResumes ()
	{
		Play.Start ("lvl0");
		Engine.Run (2);
		Image icon = Play.Find<Image> ("icon4");
		Transform car = GameObject.Find ("player").transform;
		// Pausing takes two frames. After the first, the button is enabled, the icon is half
		// visible and time still runs; after the second, the icon is opaque and timeScale is 0.
		Game.pause ();
		Engine.Frame ();
		Assert.True (Play.Find<Button> ("icon4").enabled);
		Assert.Equal (0.5f, icon.color.a, 3);
		Assert.Equal (1, Time.timeScale);
		Engine.Frame ();
		Assert.Equal (1, icon.color.a, 3);
		Assert.Equal (0, Time.timeScale);
		Vector3 at = car.position;
		float zoom = Camera.main.orthographicSize;
		// With timeScale at 0, a full second moves neither the car nor the camera zoom.
		Engine.Run (1);
		Assert.Equal (at, car.position);
		Assert.Equal (zoom, Camera.main.orthographicSize);
		// Unpausing restores timeScale and disables the button at once; the icon then fades out
		// over 0.1 s and the car moves on.
		Game.pause ();
		Assert.Equal (1, Time.timeScale);
		Assert.False (Play.Find<Button> ("icon4").enabled);
		Engine.Run (0.1f);
		Assert.Equal (0, icon.color.a, 3);
		Assert.True (car.position.z > at.z);
	}

	[Fact]
	public void SoundButtonTogglesTheListenerAndItsIcon ()
	{
		Play.Start ("lvl0");
		Image icon = Play.Find<Image> ("icon3");
		// Each call flips AudioListener.pause, stores 1 (paused) or 0 (playing) in audio_setting,
		// and swaps the icon sprite to match.
		Game.sound ();
		Assert.True (AudioListener.pause);
		Assert.Equal (1, PlayerPrefs.GetInt ("audio_setting"));
		Assert.Same (Resources.Load<Sprite> ("img/icon3a"), icon.sprite);
		Game.sound ();
		Assert.False (AudioListener.pause);
		Assert.Equal (0, PlayerPrefs.GetInt ("audio_setting"));
		Assert.Same (Resources.Load<Sprite> ("img/icon3"), icon.sprite);
	}

	[Fact]
	public void CameraButtonCyclesTheSettingAndTheCameraTurnsToIt ()
	{
		Play.Start ("lvl0", seed: 3);
		Image icon = Play.Find<Image> ("icon2");
		// cam_setting cycles 1→2→3→1, and from 0 the first press gives 1. The sprites icon2,
		// icon2b and icon2c go with settings 1, 2 and 3.
		PlayerPrefs.SetInt ("cam_setting", 0);
		foreach (var (setting, sprite) in new[] { (1, "icon2"), (2, "icon2b"), (3, "icon2c"), (1, "icon2"), (2, "icon2b") }) {
			Game.camonoff ();
			Assert.Equal (setting, PlayerPrefs.GetInt ("cam_setting"));
			Assert.Same (Resources.Load<Sprite> ("img/" + sprite), icon.sprite);
		}
		// After five presses the setting is 2 and the camera turns to about 22.5° yaw. One more
		// press gives setting 3, and the camera turns to about 45°.
		Engine.Run (8);
		Assert.InRange (Camera.main.transform.eulerAngles.y, 22, 23);
		Game.camonoff ();
		Engine.Run (5);
		Assert.InRange (Camera.main.transform.eulerAngles.y, 44.5f, 45.5f);
	}

	[Fact]
	public void ShopAndExitRestoreTimeAndLoadTheShop ()
	{
		foreach (string button in new[] { "shop", "exit" }) {
			Play.Start ("lvl0");
			Engine.Run (1);
			Game.pause ();
			Engine.Run (0.1f);
			// The method is called by reflection so one loop covers both buttons by name. Each is
			// called while paused, and must still leave timeScale at 1 and load level 0.
			typeof (_game_value).GetMethod (button).Invoke (Game, null);
			Engine.Frame ();
			Assert.Equal (1, Time.timeScale);
			Assert.Equal (0, Application.loadedLevel);
		}
	}

	[Fact]
	public void TheCameraZoomsByOrientationAndDeathAndPauseLocksRotation ()
	{
		// For each orientation the tuple gives the alive zoom, the dead zoom and the canvas
		// reference width. The dead check allows a fifth of the gap above the dead size; in
		// portrait that is 10 to 10 + 6.25 / 5 = 11.25.
		foreach (var (side, alive, dead, width) in new[] { (ScreenOrientation.Portrait, 16.25f, 10f, 640), (ScreenOrientation.LandscapeLeft, 9.15f, 6f, 1136) }) {
			Play.Start ("lvl0");
			Screen.orientation = side;
			Engine.Run (6);
			Assert.InRange (Camera.main.orthographicSize, alive - 0.1f, alive + 0.1f);
			Assert.Equal (0, Camera.main.transform.position.y);
			Assert.Equal (width, Play.Find<CanvasScaler> ("Canvas").referenceResolution.x);
			Crash ();
			Engine.Run (2.9f);
			Assert.InRange (Camera.main.orthographicSize, dead, dead + (alive - dead) / 5);
			// Pausing after death turns off autorotation for the current orientation.
			Game.pause ();
			Engine.Frame ();
			Assert.False (Screen.autorotateToPortrait || Screen.autorotateToLandscapeLeft);
		}
		// The shop forces portrait even when landscape was set, and turns off autorotation.
		Play.Start ("shop");
		Screen.orientation = ScreenOrientation.LandscapeLeft;
		Engine.Frame ();
		Assert.Equal (ScreenOrientation.Portrait, Screen.orientation);
		Assert.False (Screen.autorotateToPortrait || Screen.autorotateToLandscapeRight);
	}

	[Fact]
	public void TheCameraFollowerIsKeptAndFollowsTheCamera ()
	{
		Play.Start ("lvl0");
		Engine.Run (2);
		// The same Transform is still alive after Exit and a level load, and it keeps matching the
		// new main camera's position.
		Transform follower = GameObject.Find ("camfollower").transform;
		Assert.Equal (Camera.main.transform.position, follower.position);
		Game.exit ();
		Engine.Frame ();
		Application.LoadLevel (1);
		Engine.Run (2);
		Assert.True (follower);
		Assert.Equal (Camera.main.transform.position, follower.position);
	}

	[Fact]
	public void TheGradeWindowKeepsTheLastThreeRuns ()
	{
		// noads keeps the ad out of these reloads. Each of the four runs crashes with thiswow = i,
		// so its grade is dis + 10 × i.
		Begin (() => { PlayerPrefs.SetInt ("player", 4); PlayerPrefs.SetInt ("noads", 1); });
		var grades = new float[4];
		for (int i = 0; i < 4; i++) {
			Engine.Run (1.5f);
			PlayerPrefs.SetInt ("thiswow", i);
			Crash ();
			grades[i] = PlayerPrefs.GetFloat ("dis") + 10 * i;
			Reload ();
		}
		// After four runs only the last three are kept: run 1 in slot 1 up to run 3 in slot 3, and
		// run 0 has been dropped.
		for (int i = 1; i <= 3; i++)
			Assert.Equal (grades[i], PlayerPrefs.GetFloat ("player_4_grade_" + i));
	}

	[Fact]
	public void TheAdComesOnEveryThirdCountedDeathAndNoadsSkipsIt ()
	{
		Begin ();
		var shown = new bool[4];
		for (int i = 0; i < 4; i++) {
			// Only the second death has noads set. The ad shows on the third death, so the noads
			// death still counted toward the three; it just showed nothing.
			PlayerPrefs.SetInt ("noads", i == 1 ? 1 : 0);
			Engine.Run (1.5f);
			Crash ();
			shown[i] = Reload ();
		}
		Assert.Equal (new[] { false, false, true, false }, shown);
		// Exactly one fullscreen ad object exists after all the reloads.
		Assert.Single (Engine.Objects, g => g.name == "fullscreenad(Clone)");
	}

	[Fact]
	public void PassingTheBestScoreSavesItEachTimeButAnnouncesItOncePerRun ()
	{
		// With HS 10, a score of 10 only ties and shows BEST: 10. A score of 11 saves 11 and
		// announces NEW BEST! with a red Text2 and Text1 at size 128, which shrinks to 96 within
		// 0.2 s.
		Begin (() => PlayerPrefs.SetInt ("HS", 10));
		Engine.Run (1);
		PlayerPrefs.SetFloat ("error", 10);
		Engine.Run (0.05f);
		Assert.Equal ("BEST: 10", Play.Find<Text> ("HS1").text);
		PlayerPrefs.SetFloat ("error", 11);
		Engine.Run (0.05f);
		Assert.Equal (11, PlayerPrefs.GetInt ("HS"));
		Assert.Equal ("NEW BEST!", Play.Find<Text> ("HS1").text);
		Assert.Equal ("NEW BEST!", Play.Find<Text> ("HS2").text);
		Assert.Equal (new Color (1, 0, 0), Play.Find<Text> ("Text2").color);
		Assert.Equal (128, Play.Find<Text> ("Text1").fontSize);
		Engine.Run (0.2f);
		Assert.Equal (96, Play.Find<Text> ("Text2").fontSize);
		Engine.Run (0.25f);
		// Passing the best again with 15 still saves it, but Text1 stays at 96, so there is no
		// second announcement in the same run; after a reload HS1 shows the saved 15.
		PlayerPrefs.SetFloat ("error", 15);
		Engine.Run (0.05f);
		Assert.Equal (15, PlayerPrefs.GetInt ("HS"));
		Assert.Equal (96, Play.Find<Text> ("Text1").fontSize);
		Application.LoadLevel (1);
		Engine.Frame ();
		Assert.Equal ("BEST: 15", Play.Find<Text> ("HS1").text);
	}

	[Fact]
	public void PausedTimeDoesNotCountAndResumingRestoresIt ()
	{
		Play.Start ("lvl0");
		Engine.Run (1);
		Game.pause ();
		// The 10 paused seconds do not count. There is 1 s before the pause plus 3.8 s after, 4.8
		// s of unpaused time, and the tutor is still there; 0.3 s more removes it.
		Engine.Run (10);
		Assert.True (GameObject.Find ("tutor"));
		Game.pause ();
		Engine.Run (3.8f);
		Assert.Equal (1, Time.timeScale);
		Assert.True (GameObject.Find ("tutor"));
		Engine.Run (0.3f);
		Assert.False (GameObject.Find ("tutor"));
	}
}
