/*
 * Runs the game's first level on the stub engine and checks what the car's contacts do with
 * traffic, coins, chests, item balls, side blocks, gates, oil, zombies, cones and the tornado.
 * Each test calls Start, places objects as offsets from Away with the helpers, and advances time
 * with Engine.Run or Engine.Frame so the stub physics sends trigger and collision messages.
 * Results are read back from PlayerPrefs, named objects, Text and TextMesh contents, audio clips
 * and rigidbody velocities. A destroyed object is checked through the bool conversion of
 * UnityEngine.Object, as in Assert.False (ball).
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

public class HitsTests
{
	/// <summary>
	/// Tests place their objects as offsets from this point, where Start parks the car.
	/// </summary>
	static readonly Vector3 Away = new Vector3 (0, 0, -100);
	static Transform Player { get { return GameObject.Find ("player").transform; } }
	static CarController Car { get { return Play.Find<CarController> ("player"); } }
	/// <summary>
	/// The first child of the object named carbody; tests read its audio clip, its CollisionHandler
	/// and its oned_shield child.
	/// </summary>
	static GameObject Model { get { return GameObject.Find ("carbody").transform.GetChild (0).gameObject; } }
	/// <summary>
	/// Loads the resource under Perfab/ and instantiates it at the point with identity rotation;
	/// the cast assumes the resource is a GameObject.
	/// </summary>
	static GameObject Make (string prefab, Vector3 at) { return (GameObject)Object.Instantiate (Resources.Load ("Perfab/" + prefab), at, Quaternion.identity); }
	/// <summary>
	/// Reads the TextMesh text on the first child of every live object with the given name, so each
	/// popup still alive gives one entry.
	/// </summary>
	static string[] Texts (string popup) { return Engine.Objects.Where (g => g.name == popup).Select (g => g.transform.GetChild (0).GetComponent<TextMesh> ().text).ToArray (); }

	/// <summary>The run with the car parked away from the street and the start field.</summary>
	static void Start ()
	{
		Play.Start ("lvl0");
		Engine.Run (0.1f);
		Car.run = false;
		Player.position = Away;
	}

	/// <summary>A numbered layout as streetgen makes it, moved to the spot.</summary>
	static Transform Layout (int i, Vector3 at)
	{
		// Tests pick layouts by index into _game_value.objarr: 10 holds the tornado, 14 the gate,
		// 17 and 18 the cones.
		var g = (GameObject)Object.Instantiate (_game_value.objarr[i]);
		g.transform.position = at + new Vector3 (0, 0.45f, 0);
		return g.transform;
	}

	/// <summary>A traffic car from the street, stopped at the spot.</summary>
	static GameObject Traffic (Vector3 at)
	{
		// Only enabled front_detect components are picked, and disabling the chosen one keeps a
		// later call from returning the same car.
		front_detect car = Engine.Objects.Select (g => g.GetComponent<front_detect> ()).First (f => f && f.enabled && f.name.StartsWith ("_en"));
		car.enabled = false;
		car.transform.position = at;
		return car.gameObject;
	}

	static GameObject Block (Vector3 at)
	{
		// The rigidbody keeps the stub physics from skipping the block as a pair of two body-less
		// colliders, and with gravity off it stays put.
		var g = new GameObject ("blk") { tag = "block" };
		g.transform.position = at;
		g.AddComponent<BoxCollider> ();
		g.AddComponent<Rigidbody> ().useGravity = false;
		return g;
	}

	static GameObject Ball (string item)
	{
		// Both the ball and its item are made at Away, so the car touches them on the next physics
		// step.
		GameObject ball = Make ("item_ball", Away);
		Make (item, Away).transform.parent = ball.transform;
		return ball;
	}

	[Fact]
	public void HittingTrafficCostsOneHpPerCarPushesConesAndTheLastHitEndsTheRun ()
	{
		Start ();
		// A loose top-level body near the car, met before the cone in the overlap.
		GameObject crate = Block (Away + new Vector3 (0, 0, 10));
		crate.tag = "Untagged";
		crate.AddComponent<MeshRenderer> ();
		// The first cone of layout 17, twenty units ahead, which the hit is expected to set
		// moving.
		Transform cone = Layout (17, Away + new Vector3 (0, 0, 20)).Find ("__car_ice_cream_cone").GetChild (0);
		Vector3 cam = GameObject.Find ("Main Camera").transform.position;
		GameObject first = Traffic (Away);
		Engine.Run (0.05f);
		// One hit leaves hp at 1, so a run starts with 2, as AShieldedHitKeepsHp also checks.
		Assert.Equal (1, PlayerPrefs.GetInt ("hp"));
		Assert.True (first.GetComponent<front_detect> ().dead);
		Assert.All (first.GetComponentsInChildren<MeshRenderer> (), r => Assert.False (r.enabled));
		Assert.StartsWith ("explo", GameObject.Find ("boom(Clone)").audio.clip.name);
		Assert.True (Play.Find<Image> ("allwhite").enabled);
		Assert.Equal (Color.white, Play.Find<Image> ("allwhite").color);
		Assert.NotEqual (cam, GameObject.Find ("Main Camera").transform.position);
		Assert.True (cone.rigidbody.velocity.magnitude > 0);
		Engine.Run (0.1f);
		// A tenth of a second later the smoke emits at 25 and the run still goes on.
		Assert.Equal (25, GameObject.Find ("smoke").particleSystem.emissionRate);
		Assert.False (Car.dead);
		// A second traffic car on the player takes the last hp and ends the run with the dead
		// clip.
		Traffic (Away);
		Engine.Run (0.05f);
		Assert.Equal (0, PlayerPrefs.GetInt ("hp"));
		Assert.True (Car.dead);
		Assert.Equal ("dead", GameObject.Find ("tempsound").audio.clip.name);
	}

	[Fact]
	public void ACoinPaysItsValueOnceFliesIntoTheCarAndClearsAnItemBallItLandsOn ()
	{
		Start ();
		// A _cc2 coin pays 2: money, Text1 and the pluscoin popup all show it.
		Transform coin = Make ("_cc2", Away + new Vector3 (0, 0, 1)).transform.GetChild (0);
		GameObject ball = Make ("item_ball", Away + new Vector3 (5, 0, 0));
		// A _cc1 coin on the item ball; the ball is expected to be destroyed once the coin lands
		// on it.
		Make ("_cc1", ball.transform.position);
		Engine.Run (0.1f);
		Assert.Equal (2, PlayerPrefs.GetInt ("money"));
		Assert.Equal ("2", Play.Find<Text> ("Text1").text);
		Assert.Equal (new[] { "+ 2" }, Texts ("pluscoin(Clone)"));
		Assert.True (GameObject.Find ("_game_value").audio.isPlaying);
		// Within 0.1 s the coin has shrunk below half scale and moved within half a unit of the
		// car; by 0.6 s it is destroyed.
		Assert.True (coin.localScale.x < 0.5f && Vector3.Distance (coin.position, Away) < 0.5f);
		Assert.False (ball);
		Engine.Run (0.5f);
		Assert.False (coin);
	}

	[Fact]
	public void BlocksInBothSideTriggersPayANearMissAfterAnEighthOfASecond ()
	{
		Start ();
		// Blocks 1.75 to each side and 0.5 up fill both side triggers; a third block at x 0, as in
		// ACrashInTheSameMomentCancelsTheNearMiss, would hit the car.
		GameObject[] blocks = { Block (Away + new Vector3 (-1.75f, 0.5f, 0)), Block (Away + new Vector3 (1.75f, 0.5f, 0)) };
		// At 0.1 s nothing is paid yet; by 0.2 s, past the eighth of a second, error rises to 5
		// and both wow counters to 1.
		Engine.Run (0.1f);
		Assert.Equal (0, PlayerPrefs.GetFloat ("error"));
		Engine.Run (0.1f);
		Assert.Equal (5, PlayerPrefs.GetFloat ("error"));
		Assert.Equal (1, PlayerPrefs.GetInt ("thiswow"));
		Assert.Equal (1, PlayerPrefs.GetInt ("wow_1"));
		string[] texts = Texts ("wow(Clone)");
		Assert.Contains ("+5", texts);
		Assert.Contains (texts, t => new[] { "GREAT!", "WOW!", "PERFECT!", "BRAVO!" }.Contains (t));
		Assert.Contains (Engine.Objects, g => g.name == "wow(Clone)" && g.audio && g.audio.clip.name == "wow");
		// Once the blocks are gone the wow popups are expected to vanish within 2.1 s.
		foreach (GameObject b in blocks)
			Object.Destroy (b);
		Engine.Run (2.1f);
		Assert.Empty (Texts ("wow(Clone)"));
	}

	[Fact]
	public void ItemBallsRepairShieldAndSpeedUpWithTheGiftSound ()
	{
		Start ();
		// hp is set to 1 so the repair can be seen raising it to 2.
		PlayerPrefs.SetInt ("hp", 1);
		Ball ("_spala");
		Engine.Run (0.1f);
		Assert.Equal (2, PlayerPrefs.GetInt ("hp"));
		Assert.Equal ("gift", Model.audio.clip.name);
		Ball ("__speedup");
		Ball ("_shield");
		Engine.Run (0.5f);
		Assert.True (Car.super_spd_bool);
		CollisionHandler handler = Model.GetComponent<CollisionHandler> ();
		Transform shield = Model.transform.Find ("oned_shield");
		Assert.True (handler.god);
		Assert.Equal (1.75f, shield.localScale.x, 3);
		Assert.Equal (new[] { "PROTECTED", "REPAIRED", "SPEEDED" }, Texts ("pluscoin(Clone)").OrderBy (t => t));
		// Seven more seconds end the speed-up; the shield is then waited out frame by frame, up to
		// Time.time 20, and must end between 8.5 and 16 s.
		Engine.Run (7);
		Assert.False (Car.super_spd_bool);
		while (handler.god && Time.time < 20)
			Engine.Frame ();
		Assert.InRange (Time.time, 8.5f, 16);
		Assert.False (shield);
		// Popups reading 1, 2 and 3 are still live once the shield is gone.
		Assert.Equal (new[] { "1", "2", "3" }, Texts ("pluscoin(Clone)").Where (t => t.Length == 1).OrderBy (t => t));
	}

	[Fact]
	public void LeavingTheGateSpeedsUpPopsFiveAndTheGateShrinksAway ()
	{
		Start ();
		Transform gate = Layout (14, Away + new Vector3 (0, 0, 20)).Find ("gate");
		// Putting the car 1.67 beside the gate and then back at Away makes it enter and leave the
		// gate's trigger; the speed-up and +5 come with the leaving.
		Player.position = gate.position + new Vector3 (1.67f, 0, 0);
		Engine.Run (0.1f);
		Player.position = Away;
		Engine.Run (0.1f);
		Assert.True (Car.super_spd_bool);
		Assert.Equal (new[] { "+5" }, Texts ("5"));
		// After the exit the gate has no colliders left and shrinks, and within three more seconds
		// it is destroyed.
		Assert.Empty (gate.GetComponentsInChildren<Collider> ());
		Assert.True (gate.localScale.x < 1);
		Engine.Run (3);
		Assert.False (gate);
	}

	[Fact]
	public void AChestCountsOnceUnderItsNameWithASoundAndFliesIntoTheCar ()
	{
		Start ();
		GameObject chest = Make ("_cc", Away + new Vector3 (0, 0, 1));
		Engine.Run (0.1f);
		// The count is kept under the instance's name, _cc(Clone), with the c01 clip playing.
		Assert.Equal (1, PlayerPrefs.GetInt ("_cc(Clone)"));
		Assert.Equal ("c01", chest.audio.clip.name);
		Assert.True (chest.audio.isPlaying);
		Assert.True (chest.transform.localScale.x < 0.5f && Vector3.Distance (chest.transform.position, Away) < 0.5f);
		Engine.Run (1);
		Assert.False (chest);
	}

	[Fact]
	public void OilSkidsTheCarWithSmokeAndLeavesMarksBehind ()
	{
		Start ();
		Make ("oil", Away);
		Engine.Run (0.1f);
		// The first oil trail is made under obl and is later found under objgroup.
		Transform mark = GameObject.Find ("obl").transform.GetChild (0);
		Assert.Equal ("oiltrail(Clone)", mark.name);
		Engine.Run (3);
		// Both of the car's colliders enter the oil: two skids of 20 turns at once.
		Assert.Equal (40, GameObject.Find ("osmoke").particleSystem.particleCount);
		Assert.NotEqual (0, Player.eulerAngles.y);
		Assert.Equal ("objgroup", mark.parent.name);
	}

	[Fact]
	public void RunningOverAZombieCountsAKillThrowsItAndLeavesBlood ()
	{
		Start ();
		Transform body = Make ("zombie", Away + new Vector3 (0, 0, 1)).transform.Find ("body");
		Engine.Run (0.05f);
		Assert.Equal (1, PlayerPrefs.GetInt ("killed"));
		// The body is thrown forward along +z and the first blood trail starts under bbl.
		Assert.True (body.rigidbody.velocity.z > 0);
		Assert.Contains (Engine.Objects, g => g.name == "blood3(Clone)" && g.transform.parent.name == "objgroup");
		Transform mark = GameObject.Find ("bbl").transform.GetChild (0);
		Assert.Equal ("bloodtrail(Clone)", mark.name);
		Engine.Run (1);
		Assert.Equal ("objgroup", mark.parent.name);
		// About thirty seconds after the kill the body is destroyed.
		Engine.Run (29);
		Assert.False (body);
		// After two seconds a chest tumbling into a zombie does not kill it.
		Transform other = Make ("zombie", Away + new Vector3 (10, 0, 0)).transform;
		Engine.Run (2.1f);
		Make ("_cc", other.Find ("body").position);
		Engine.Run (0.1f);
		Assert.False (other.GetComponent<zombie> ().dead);
	}

	[Fact]
	public void TheCarPushesConesAwayHarderTheFasterItGoes ()
	{
		Start ();
		Transform cones = Layout (18, Away + new Vector3 (0, 0, 20)).Find ("__car_ice_cream_cone");
		var speeds = new float[2];
		for (int i = 0; i < 2; i++) {
			// speed2 is 0 for the first cone and 0.25 for the second; each cone is set 0.5 right,
			// 0.5 up and 1.5 ahead of the car.
			Car.speed2 = i * 0.25f;
			Transform cone = cones.GetChild (i);
			cone.position = Player.position + new Vector3 (0.5f, 0.5f, 1.5f);
			Engine.Run (0.05f);
			Assert.True (cone.rigidbody.velocity.x > 0 && cone.rigidbody.velocity.z > 0);
			speeds[i] = cone.rigidbody.velocity.magnitude;
			// The car moves ten units ahead so the second cone is met on its own.
			Player.position += new Vector3 (0, 0, 10);
		}
		// The push at speed2 0.25 is 3.5 times the push at 0, to two decimals.
		Assert.Equal (3.5f, speeds[1] / speeds[0], 2);
	}

	[Fact]
	public void TheTornadoDriftsSpinsShakesThrowsTrafficAndEndsTheRun ()
	{
		Start ();
		Transform tornado = Layout (10, Away + new Vector3 (0, 0, 20)).Find ("tornado"), col = tornado.GetChild (0);
		Transform cam = GameObject.Find ("Main Camera").transform;
		Vector3 shaken = cam.position;
		GameObject car = Traffic (col.position);
		Engine.Run (1);
		Assert.NotEqual (0, tornado.position.x);
		Assert.NotEqual (0, tornado.eulerAngles.y);
		// The tornado sound's volume is 7.5 divided by the distance from Away to the column.
		Assert.Equal (7.5f / Vector3.Distance (Away, col.position), col.audio.volume, 3);
		Assert.NotEqual (shaken, cam.position);
		Assert.Null (car.transform.parent);
		Assert.True (car.rigidbody.useGravity);
		Assert.Equal (12.5f, car.rigidbody.mass);
		// While _game_value is paused the tornado does not move for half a second.
		Play.Find<_game_value> ("_game_value").paused = true;
		Vector3 at = tornado.position;
		Engine.Run (0.5f);
		Assert.Equal (at, tornado.position);
		Play.Find<_game_value> ("_game_value").paused = false;
		// About ten seconds in, the thrown car is destroyed; then putting the player in the column
		// ends the run with the ko clip.
		Engine.Run (8.7f);
		Assert.False (car);
		Player.position = col.position;
		Engine.Run (0.05f);
		Assert.True (Car.dead);
		Assert.Equal ("ko", GameObject.Find ("tempsound").audio.clip.name);
	}

	[Fact]
	public void AShieldedHitKeepsHp ()
	{
		Start ();
		// godmode is given half a second before the hit, so hp stays at 2 though the traffic car
		// still dies.
		Model.GetComponent<CollisionHandler> ().godmode ();
		Engine.Run (0.5f);
		GameObject car = Traffic (Away);
		Engine.Run (0.1f);
		Assert.True (car.GetComponent<front_detect> ().dead);
		Assert.Equal (2, PlayerPrefs.GetInt ("hp"));
	}

	[Fact]
	public void ASecondHitOnTheSameCarCostsNothing ()
	{
		Start ();
		Traffic (Away);
		Engine.Run (0.1f);
		// A second trigger box added to the model while the same car is still there must not cost
		// more: hp stays at 1 from the first hit.
		var second = Model.AddComponent<BoxCollider> ();
		second.size = new Vector3 (1.5f, 1, 3);
		second.isTrigger = true;
		Engine.Run (0.1f);
		Assert.Equal (1, PlayerPrefs.GetInt ("hp"));
	}

	[Fact]
	public void TheCoinPitchRisesWithinThreeSecondsAndFallsBackAfter ()
	{
		Start ();
		AudioSource sound = GameObject.Find ("_game_value").audio;
		var pitch = new float[3];
		// Each pass picks a coin and then waits 0, 3 and 6 s: the second coin, 0.1 s after the
		// first, raises the pitch by 0.05, and the third, 3.1 s later, finds it back at 1.
		foreach (int i in new[] { 0, 1, 2 }) {
			Make ("_cc1", Away);
			Engine.Run (0.1f);
			pitch[i] = sound.pitch;
			Engine.Run (i * 3);
		}
		Assert.Equal (pitch[0] + 0.05f, pitch[1], 3);
		Assert.Equal (1, pitch[2]);
	}

	[Fact]
	public void ACrashInTheSameMomentCancelsTheNearMiss ()
	{
		Start ();
		// The block at x 0 hits the car while the two at 1.75 to each side fill the side triggers;
		// the crash leaves error and thiswow at 0.
		foreach (float x in new[] { -1.75f, 0, 1.75f })
			Block (Away + new Vector3 (x, 0.5f, 0));
		Engine.Run (0.3f);
		Assert.True (Car.dead);
		Assert.Equal (0, PlayerPrefs.GetFloat ("error"));
		Assert.Equal (0, PlayerPrefs.GetInt ("thiswow"));
	}

	[Fact]
	public void TheGatePaysIntoTheScoreOnce ()
	{
		Start ();
		Transform gate = Layout (14, Away + new Vector3 (0, 0, 20)).Find ("gate");
		// Entering and leaving the gate twice pays 5 only once, both in error and in Text1.
		for (int i = 0; i < 2; i++) {
			Player.position = gate.position + new Vector3 (1.67f, 0, 0);
			Engine.Run (0.1f);
			Player.position = Away;
			Engine.Run (0.1f);
		}
		Assert.Equal (5, PlayerPrefs.GetFloat ("error"));
		Assert.Equal ("5", Play.Find<Text> ("Text1").text);
	}
}
