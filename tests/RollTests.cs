/*
 * Checks the roll scene: tapping the machine drops a coin, then a prize ball holding a car is
 * thrown while the camera zooms in. The saved balance is dropped as coins that fly to a collector.
 * Each test starts the scene fresh through Play.Start, so money is whatever the prefs action sets,
 * and 0 when none is given.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class RollTests
{
	[Fact]
	public void TappingTheMachineDropsACoinThenThrowsThePrizeBallAndZooms ()
	{
		Play.Start ("roll");
		Camera cam = Camera.main;
		Transform machine = GameObject.Find ("_monster").transform;
		Assert.NotEqual (Color.white, GameObject.Find ("floor").renderer.material.color);
		Assert.NotEqual (new Color (), cam.backgroundColor);
		// The coin appears at height 20. By 2.1 s it is gone and the machine's first child has no
		// collider. About 1.1 s later the ball sits at achpoint holding a half-scale car, and the
		// machine is squashed to 0.98.
		Engine.Tap (machine.gameObject);
		Assert.Equal (20, GameObject.Find ("rollcoin(Clone)").transform.position.y, 3);
		Engine.Run (2.1f);
		Assert.False (GameObject.Find ("rollcoin(Clone)"));
		Assert.False (machine.GetChild (0).collider);
		Engine.Run (1.1f);
		Transform ball = GameObject.Find ("ball(Clone)").transform;
		Assert.InRange (Vector3.Distance (GameObject.Find ("achpoint").transform.position, ball.position), 0, 0.5f);
		Assert.Equal ("_player02(Clone)", ball.GetChild (0).name);
		Assert.Equal (0.5f, ball.GetChild (0).localScale.x, 3);
		Assert.Equal (0.98f, machine.localScale.x, 3);
		Engine.Run (0.3f);
		// 0.3 s later the ball is thrown up and toward −z, the machine is back to full scale, the
		// ball is near screen x 300–340 and the field of view is still 60.
		Assert.True (ball.rigidbody.velocity.y > 5 && ball.rigidbody.velocity.z < 0);
		Assert.Equal (1, machine.localScale.x, 3);
		Assert.InRange (cam.WorldToScreenPoint (ball.position).x, 300, 340);
		Assert.Equal (60, cam.fieldOfView);
		Engine.Run (3);
		// Once the ball has landed the camera has narrowed to between 10 and 50, and over the next
		// 2 s it narrows by at least 5 more.
		Assert.True (ball.position.y < 1);
		float fov = cam.fieldOfView;
		Assert.InRange (fov, 10, 50);
		Engine.Run (2);
		Assert.InRange (cam.fieldOfView, 10, fov - 5);
	}

	[Fact]
	public void EachOfTwoQuickTapsDropsACoinAndThrowsABall ()
	{
		Play.Start ("roll");
		Engine.Tap (GameObject.Find ("_monster"));
		Engine.Run (0.3f);
		// A second tap 0.3 s after the first is not ignored: both coins are used up and two balls
		// exist.
		Engine.Tap (GameObject.Find ("_monster"));
		Engine.Run (4);
		Assert.False (GameObject.Find ("rollcoin(Clone)"));
		Assert.Equal (2, Engine.Objects.Count (g => g.name == "ball(Clone)"));
	}

	[Fact]
	public void ThePrizeCarIsLooseDebrisOutsideLvl0 ()
	{
		Play.Start ("roll");
		// Outside lvl0 the car prefab loses its CollisionHandler and becomes loose debris with
		// gravity and mass 0.125.
		var prize = (GameObject)Object.Instantiate (Resources.Load ("perfab/_player02"));
		Engine.Frame ();
		Assert.False (prize.GetComponent<CollisionHandler> ());
		Assert.True (prize.rigidbody.useGravity);
		Assert.Equal (0.125f, prize.rigidbody.mass);
	}

	[Fact]
	public void TheBalanceIsDroppedAsCoinsThatFlyToTheCollectorAndCountOneEach ()
	{
		Play.Start ("roll", () => PlayerPrefs.SetInt ("money", 259));
		Assert.Equal (259, PlayerPrefs.GetInt ("money"));
		Engine.Run (2.2f);
		Transform coin = GameObject.Find ("shopcoin3(Clone)").transform.GetChild (0);
		Assert.True (coin.rigidbody.velocity.y > 5);
		Engine.Run (6);
		Assert.False (coin);
		// 259 drops as 2 + 5 + 9 = 16 coins, and each one that reaches the collector adds 1: 259 +
		// 16 = 275.
		Assert.Equal (275, PlayerPrefs.GetInt ("money"));
	}

	[Fact]
	public void TheTextCirclesTheMachineWhileRising ()
	{
		Play.Start ("roll");
		Transform text = GameObject.Find ("text").transform;
		Engine.Run (0.5f);
		// 30 frames: 250 degrees round the machine's axis at radius 3, and 0.375 up.
		Assert.Equal (-1.026f, text.position.x, 2);
		// Check of the radius: 1.026² + 2.819² ≈ 1.053 + 7.947 = 9, which is 3².
		Assert.Equal (2.819f, text.position.z, 2);
		Assert.Equal (0.375f, text.position.y, 3);
	}

	[Fact]
	public void TheDropSplitsTheSavedBalanceIntoHundredsTensAndOnes ()
	{
		Play.Start ("roll", () => PlayerPrefs.SetInt ("money", 123));
		Engine.Run (4.6f);
		int[] drops = new[] { "shopcoin3(Clone)", "shopcoin2(Clone)", "shopcoin1(Clone)" }.Select (n => Engine.Objects.Count (g => g.name == n)).ToArray ();
		// 123 splits by place value into one shopcoin3, two shopcoin2 and three shopcoin1.
		Assert.Equal (new[] { 1, 2, 3 }, drops);
	}

	[Fact]
	public void ACoinTouchingTheCollectorBeforeItFliesCountsNothing ()
	{
		Play.Start ("roll");
		Vector3 collector = GameObject.Find ("collector").transform.position;
		var coin = (GameObject)Object.Instantiate (Resources.Load ("Perfab/shopcoin1"), collector, Quaternion.identity);
		// A coin placed straight onto the collector before it has flown keeps its child and adds
		// nothing to money.
		Engine.Run (0.2f);
		Assert.True (coin.transform.GetChild (0));
		Assert.Equal (0, PlayerPrefs.GetInt ("money"));
	}
}
