/*
 * Checks the start of a lvl0 run: the settings and objects written at start, the one-second wait
 * before driving, keys versus touch for steering, a saved long distance not carrying over, and top
 * speed per car.
 */
using UnityEngine;
using Xunit;

public class RunTests
{
	[Fact]
	public void RunStartSetsUpTheCarScoreSettingsAndAd ()
	{
		Play.Start ("lvl0", () => { PlayerPrefs.SetInt ("HS", 42); PlayerPrefs.SetInt ("player", 12); });
		Engine.Run (0.1f);
		// Start writes hp 2 and cam_setting 2, shows the saved best and the _player12 car, and
		// creates the ad, music and tutor objects. By 5.1 s the tutor is gone and the fade is
		// clear.
		Assert.Equal (2, PlayerPrefs.GetInt ("hp"));
		Assert.Equal ("0", Play.Find<UnityEngine.UI.Text> ("Text1").text);
		Assert.Equal ("BEST: 42", Play.Find<UnityEngine.UI.Text> ("HS2").text);
		Assert.Equal ("_player12(Clone)", GameObject.Find ("carbody").transform.GetChild (0).name);
		Assert.Equal (2, PlayerPrefs.GetInt ("cam_setting"));
		Assert.True (GameObject.Find ("fullscreenad(Clone)"));
		Assert.True (GameObject.Find ("bgm(Clone)"));
		Assert.True (GameObject.Find ("tutor"));
		Engine.Run (5);
		Assert.False (GameObject.Find ("tutor"));
		Assert.Equal (0, Play.Find<fadeio> ("allblack").alpha, 3);
	}

	[Fact]
	public void TheCarDrivesAfterOneSecondAndSteersBothWays ()
	{
		Play.Start ("lvl0");
		Transform car = GameObject.Find ("player").transform;
		Engine.Run (1);
		float z = car.position.z;
		Engine.Run (2);
		Assert.True (car.position.z > z + 10);
		// dis is the car's z divided by 4, rounded up; z = 41 gives 11.
		Assert.Equal (Mathf.CeilToInt (car.position.z / 4), PlayerPrefs.GetFloat ("dis"), 0);
		Play.Hold ("right", 0.5f);
		float right = car.eulerAngles.y;
		Assert.InRange (right, 5, 180);
		// Steering right leaves one child under "bl", which is gone 0.1 s later.
		Assert.Equal (1, GameObject.Find ("bl").transform.childCount);
		Engine.Run (0.1f);
		Assert.Equal (0, GameObject.Find ("bl").transform.childCount);
		Play.Hold ("left", 1f);
		// A wrapped difference above 180° means the heading has swung left of where the right turn
		// left it.
		Assert.True (Mathf.Repeat (car.eulerAngles.y - right, 360) > 180);
	}

	[Fact]
	public void ANewRunStartsAtDistanceZeroAfterALongRun ()
	{
		Play.Start ("lvl0", () => PlayerPrefs.SetFloat ("dis", 600));
		Transform car = GameObject.Find ("player").transform;
		Engine.Run (1.5f);
		float z = car.position.z;
		Engine.Run (0.5f);
		// With dis 600 saved from before, no generator sits under a __car_street section and the
		// car still moves forward, as a run at distance zero would.
		Assert.DoesNotContain (Engine.Objects, g => g.name.EndsWith ("_generator(Clone)") && g.transform.parent.GetComponent<__car_street> ());
		Assert.True (car.position.z > z + 2);
	}

	[Fact]
	public void KeysWaitThreeSecondsWhileATouchSteersFromOne ()
	{
		Play.Start ("lvl0");
		Engine.Run (1.5f);
		// At 1.5 s the right key still has no effect, while a touch at three quarters of the
		// screen width steers right.
		Play.Hold ("right", 0.5f);
		Assert.Equal (0, GameObject.Find ("player").transform.eulerAngles.y, 1);
		Engine.SetTouch (Screen.width * 0.75f);
		Engine.Run (0.5f);
		Engine.SetTouch (null);
		Assert.InRange (GameObject.Find ("player").transform.eulerAngles.y, 5, 180);
	}

	[Fact]
	public void TopSpeedFollowsTheCarsSpeedRank ()
	{
		// Each call starts a fresh run with that car and reads speed2 after 4 s: car 8 reaches
		// 0.275 and car 5 reaches 0.255.
		Assert.Equal (0.275f, TopSpeed (8), 3);
		Assert.Equal (0.255f, TopSpeed (5), 3);
	}

	static float TopSpeed (int car)
	{
		Play.Start ("lvl0", () => PlayerPrefs.SetInt ("player", car));
		Engine.Run (4);
		return GameObject.Find ("player").GetComponent<CarController> ().speed2;
	}
}
