/*
 * Tests the generated street in lvl0: sections spawning ahead and being cleared behind, traffic
 * cars, obstacle blocks, zombies and items, which layout can follow which, and difficulty by
 * distance. Start turns off the car body's colliders so the car passes through everything and
 * crashes do not end the runs. Dis disables the _game_value component and then sets the dis pref,
 * and tests use it to place generation at a chosen distance. Private members are reached by
 * reflection (SpawnEnemy, difficulty, carchance, mTime) so generator rules can be checked without
 * waiting for them to happen.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class StreetTests
{
	static Transform Player { get { return GameObject.Find ("player").transform; } }
	static GameObject[] Named (string name) { return Engine.Objects.Where (g => g.name == name).ToArray (); }
	static GameObject[] Streets () { return Engine.Objects.Where (g => g.GetComponent<streetgen> ()).ToArray (); }
	static GameObject[] Cars () { return Engine.Objects.Where (g => g.GetComponent<front_detect> ()).ToArray (); }
	/// <summary>
	/// Prefabs are loaded from the "Perfab/" resource folder as written.
	/// </summary>
	static GameObject Make (string prefab, Vector3 at) { return (GameObject)Object.Instantiate (Resources.Load ("Perfab/" + prefab), at, Quaternion.identity); }
	static GameObject Layout (int i) { return (GameObject)Object.Instantiate (_game_value.objarr[i]); }
	static Transform[] Kids (Transform t) { return Enumerable.Range (0, t.childCount).Select (t.GetChild).ToArray (); }
	const BindingFlags Private = BindingFlags.NonPublic | BindingFlags.Instance;
	/// <summary>
	/// Reads a non-public instance field by name and casts it to T.
	/// </summary>
	static T Field<T> (object o, string name) { return (T)o.GetType ().GetField (name, Private).GetValue (o); }

	/// <summary>The run with the player's car passing through everything.</summary>
	static void Start (int seed = 1)
	{
		Play.Start ("lvl0", seed: seed);
		foreach (Collider c in GameObject.Find ("carbody").GetComponentsInChildren<Collider> ())
			c.enabled = false;
	}

	static void Dis (float dis)
	{
		Play.Find<_game_value> ("_game_value").enabled = false;
		PlayerPrefs.SetFloat ("dis", dis);
	}

	[Fact]
	public void SectionsSpawnAheadAndThePusherClearsThemBehind ()
	{
		Start ();
		Engine.Run (0.1f);
		// Four sections sit 20 apart from z 0, and every section after the first carries a
		// __car_street layout as its fifth child.
		Assert.Equal (new float[] { 0, 20, 40, 60 }, Streets ().Select (s => s.transform.position.z));
		Assert.All (Streets ().Skip (1), s => Assert.Equal ("__car_street(Clone)", s.transform.GetChild (4).name));
		Engine.Run (14);
		// After 14 s the pusher trails the player by at most 55, no section remains at z ≤ 0,
		// sections reach more than 25 past the player, and the floor has been removed.
		Assert.InRange (Player.position.z - GameObject.Find ("pusher").transform.position.z, 0, 55);
		Assert.True (Streets ().Min (s => s.transform.position.z) > 0);
		Assert.True (Streets ().Max (s => s.transform.position.z) > Player.position.z + 25);
		Assert.False (GameObject.Find ("floor"));
	}

	[Fact]
	public void TrafficTurnsIntoBlocksThatDriveAndFallWhenTilted ()
	{
		Start (3);
		Engine.Run (0.1f);
		GameObject[] cars = Cars ().Where (c => c.name.StartsWith ("_en")).ToArray ();
		Engine.Run (2.4f);
		// Some of the traffic cars have been destroyed by now, and a destroyed object compares as
		// false, so those are filtered out.
		cars = cars.Where (c => c).ToArray ();
		Assert.NotEmpty (cars);
		float[] z = cars.Select (c => c.transform.position.z).ToArray ();
		Engine.Run (0.5f);
		for (int i = 0; i < cars.Length; i++) {
			GameObject car = cars[i];
			Assert.Equal ("block", car.transform.GetChild (0).tag);
			Assert.Equal (10, car.rigidbody.mass);
			Assert.Equal ("Rubber", car.collider.material.name, true);
			Assert.StartsWith ("honk", car.audio.clip.name);
			// Cars at negative x drive toward +z with right true and yaw 180; the others drive
			// toward −z with yaw 0. Each car's z change must match its direction.
			bool back = car.transform.position.x < 0;
			Assert.Equal (back, car.GetComponent<front_detect> ().right);
			Assert.Equal (back ? 180 : 0, car.transform.eulerAngles.y, 1);
			Assert.True ((car.transform.position.z - z[i]) * (back ? 1 : -1) >= 0);
		}
		Assert.Contains (cars, c => Math.Abs (c.transform.position.z - z[Array.IndexOf (cars, c)]) > 2);
		Transform tilted = cars[0].transform;
		// A 10° roll turns gravity on and adds carsmoke as the last child within 0.1 s.
		tilted.eulerAngles += new Vector3 (0, 0, 10);
		Engine.Run (0.1f);
		Assert.True (tilted.rigidbody.useGravity);
		Assert.Equal ("carsmoke(Clone)", tilted.GetChild (tilted.childCount - 1).name);
	}

	[Fact]
	public void SpawnPointsGetOilAndItemBallsEachHoldingOneItem ()
	{
		Start ();
		GameObject street = Streets ()[0], layout = Layout (7);
		layout.transform.parent = street.transform;
		Transform points = layout.transform.Find ("enemy_spawn_point");
		// Adds 90 spawn points and calls SpawnEnemy 30 times, giving enough samples that oil and
		// all three item types appear. Oil lands below −0.3 under the layout, while item balls are
		// parented to the street.
		for (int i = 0; i < 90; i++)
			new GameObject ("p").transform.parent = points;
		for (int i = 0; i < 30; i++)
			typeof (streetgen).GetMethod ("SpawnEnemy", Private).Invoke (street.GetComponent<streetgen> (), new object[] { layout });
		Assert.InRange (Named ("oil(Clone)").Count (g => g.transform.parent == layout.transform && g.transform.position.y < -0.3f), 3, 20);
		GameObject[] balls = Named ("item_ball(Clone)");
		Assert.InRange (balls.Length, 4, 25);
		Assert.All (balls, b => Assert.Equal (street.transform, b.transform.parent));
		Assert.Equal (new[] { "__speedup(Clone)", "_shield(Clone)", "_spala(Clone)" }, balls.Select (b => b.transform.GetChild (0).name).Distinct ().OrderBy (n => n));
	}

	[Fact]
	public void FarSectionsGetBlocksThatRiseBlinkDropAndExplode ()
	{
		Start ();
		Dis (500);
		Engine.Run (6);
		// From dis 500, blocks are placed under sections, never on layouts whose name matches "_3"
		// or "_7". Their x offset is whole, |z| is at most 9 and the holder scale is 1.5–2.5.
		GameObject[] blocks = Named ("block(Clone)").Where (b => b.transform.parent.GetComponent<streetgen> ()).ToArray ();
		Assert.NotEmpty (blocks);
		foreach (GameObject b in blocks) {
			Transform street = b.transform.parent;
			Assert.DoesNotMatch ("_[37]", street.GetChild (4).name);
			Vector3 d = b.transform.position - street.position;
			Assert.Equal (Math.Round (d.x), d.x, 3);
			Assert.InRange (Math.Abs (d.z), 0, 9);
			Assert.InRange (b.transform.GetChild (0).localScale.x, 1.5f, 2.5f);
		}
		// The run is stopped and the player is put 5 ahead of a grounded traffic car, with a
		// zombie 3 to one side and a fresh block 3 to the other.
		Play.Find<CarController> ("player").run = false;
		GameObject car = Cars ().First (c => c.name.StartsWith ("_en") && c.transform.position.y < 1);
		car.GetComponent<front_detect> ().enabled = false;
		Vector3 at = car.transform.position;
		Player.position = at + new Vector3 (0, -0.375f, 5);
		GameObject zombie = Make ("zombie", at - new Vector3 (3, 0.375f, 0)), block = Make ("block", at + new Vector3 (3, -0.375f, 0));
		Transform holder = block.transform.GetChild (0), marker = block.transform.GetChild (1);
		Engine.Run (0.3f);
		// The block's holder rises above 50 within 0.3 s, its marker stops rendering by 0.6 s, and
		// it lands by 3.3 s with particles and sound. The blast smokes and pushes the car, kills
		// the zombie and spawns blood.
		Assert.True (holder.localPosition.y > 50);
		Engine.Run (0.3f);
		Assert.False (marker.renderer.enabled);
		Engine.Run (2.7f);
		Assert.True (holder.position.y <= 0);
		Assert.True (holder.GetChild (0).GetChild (0).particleSystem.isPlaying);
		Assert.True (holder.GetChild (0).audio.isPlaying);
		Assert.Contains (Kids (car.transform), t => t.name == "carsmoke(Clone)");
		Assert.True (car.rigidbody.velocity.magnitude > 0);
		Assert.True (zombie.GetComponent<zombie> ().dead);
		Assert.NotEmpty (Named ("blood3(Clone)"));
	}

	[Fact]
	public void LayoutsAddGeneratorsCoinsTreesAndZombies ()
	{
		Start ();
		PlayerPrefs.SetInt ("zombie_genable", 1);
		foreach (var (dis, kinds) in new[] { (0f, 0), (50f, 1), (100f, 2), (500f, 3) }) {
			Dis (dis);
			// Over 20 clones of layout 6 the number of distinct fifth children grows with
			// distance: none at 0, then 1 at 50, 2 at 100 and 3 at 500.
			var made = Enumerable.Range (0, 20).Select (i => Layout (6).transform).Where (l => l.childCount > 4).Select (l => l.GetChild (4).name).Distinct ();
			Assert.Equal (kinds, made.Count ());
		}
		Dis (0);
		Transform coins = Layout (7).transform.Find ("coin_generator");
		// At dis 0 the coin generator holds 10 children, and the last five are all _cc1 in one
		// column off x = 0. At 300, ten clones of layout 8 give three different coin names.
		Assert.Equal (10, coins.childCount);
		Assert.All (Kids (coins).Skip (5), c => Assert.Equal ("_cc1(Clone)", c.name));
		Assert.Single (Kids (coins).Skip (5).Select (c => c.position.x).Distinct ());
		Assert.NotEqual (0, coins.GetChild (5).position.x);
		Dis (300);
		Assert.Equal (3, Enumerable.Range (0, 10).SelectMany (i => Kids (Layout (8).transform.Find ("coin_generator")).Skip (5)).Select (t => t.name).Distinct ().Count ());
		GameObject[] areas = Named ("tree_area");
		// Tree areas fill during the next frame with 3 to 8 children each.
		Engine.Frame ();
		Assert.All (areas, a => Assert.InRange (a.transform.childCount, 3, 8));
		// The rare mixed areas hold at most one of the two tall buildings.
		treegener[] mixed = Enumerable.Range (0, 200).Select (i => new GameObject ("tree_area").AddComponent<treegener> ()).ToArray ();
		Engine.Frame ();
		int[] tall = mixed.Select (a => Kids (a.transform).Count (t => t.name == "car___car_hk02(Clone)" || t.name == "car___car_hk03(Clone)")).ToArray ();
		// Across 200 areas at least one holds a tall building and none holds both.
		Assert.Contains (1, tall);
		Assert.All (tall, n => Assert.InRange (n, 0, 1));
		// With zombie_genable set, at least one zombie ends up under a __car_street section.
		Assert.Contains (Named ("zombie(Clone)"), z => z.transform.parent.name.StartsWith ("__car_street"));
	}

	[Fact]
	public void TheStartFieldHasBlocksZombiesChestsAndFallingBlocks ()
	{
		Start ();
		Engine.Frame ();
		// The start field has exactly 25 block2, 150–250 zombies with a tinted body and white
		// head, and 5–50 _cc objects.
		Assert.Equal (25, Named ("block2(Clone)").Length);
		Assert.InRange (Named ("zombie(Clone)").Length, 150, 250);
		Assert.InRange (Named ("_cc(Clone)").Length, 5, 50);
		GameObject z = Named ("zombie(Clone)")[0];
		Assert.NotEqual (Color.white, z.transform.Find ("body").renderer.material.color);
		Assert.Equal (Color.white, z.transform.Find ("head").renderer.material.color);
		z = Make ("zombie", Named ("block2(Clone)")[0].transform.position);
		Engine.Run (0.1f);
		// A zombie spawned on a block2 is removed within 0.1 s.
		Assert.False (z);
		Engine.Run (3);
		GameObject block = Named ("block(Clone)")[0];
		// A falling block appears under objgroup by about 3.1 s, gets a shadow child, and is gone
		// 8 s later.
		Assert.Equal ("objgroup", block.transform.parent.name);
		Engine.Run (1.6f);
		Assert.Equal ("shadow", block.transform.GetChild (1).name);
		Engine.Run (8);
		Assert.False (block);
	}

	[Fact]
	public void CosmeticPartsRunCleanAndPopupsGrowAndShrink ()
	{
		Start ();
		Vector3 away = new Vector3 (0, -50, 0);
		// The two enemy prefabs get different cargo colours, and boom's particles use a Diffuse
		// material.
		Assert.NotEqual (Make ("_enemy05", away).transform.Find ("cargo").renderer.material.color, Make ("_enemy06", away).transform.Find ("cargo").renderer.material.color);
		Assert.Equal ("Diffuse", Make ("boom", away).particleSystem.renderer.material.name);
		GameObject tree = Make ("car_tree1", away);
		Material leaves = tree.transform.GetChild (0).renderer.material;
		Object.DestroyImmediate (tree);
		// The leaves material is destroyed along with the tree.
		Assert.False (leaves);
		GameObject popup = Make ("plus1", Vector3.zero);
		// The plus1 popup renames itself "1" and turns to face the camera. Its first text grows
		// past 1.2 and its second text shrinks below 0.01 within 3.1 s.
		Assert.Equal ("1", popup.name);
		Engine.Run (0.1f);
		Assert.Equal (GameObject.Find ("Main Camera").transform.eulerAngles, popup.transform.eulerAngles);
		Assert.True (popup.transform.GetChild (0).GetComponent<TextMesh> ().characterSize > 1.2f);
		Engine.Run (3);
		Assert.True (popup.transform.GetChild (1).GetComponent<TextMesh> ().characterSize < 0.01f);
	}

	[Fact]
	public void LayoutsFollowEachOtherByStreetgensRules ()
	{
		Start ();
		Engine.Run (2.1f);
		// 3b is always followed by 3c, 3c by 3a or 3c, 7c by 7b, 7b by 7a or 7b, and 5a only by
		// the plain layout; the plain layout can be followed by ten.
		Assert.Equal (new[] { "3c" }, Next ("3b"));
		Assert.Equal (new[] { "3a", "3c" }, Next ("3c"));
		Assert.Equal (new[] { "7b" }, Next ("7c"));
		Assert.Equal (new[] { "7a", "7b" }, Next ("7b"));
		Assert.Equal (new[] { "" }, Next ("5a"));
		Assert.Equal (new[] { "", "1a", "2a", "2b", "3b", "4a", "5a", "6a", "6b", "7c" }, Next (""));
	}

	/// <summary>
	/// Builds a section 30 to the player's right with the given layout and steps a frame, 100
	/// times. Each time it reads the layout of the section spawned 20 ahead, then returns the
	/// sorted distinct results.
	/// </summary>
	static string[] Next (string layout)
	{
		var next = new List<string> ();
		for (int i = 0; i < 100; i++) {
			Vector3 at = Player.position + new Vector3 (30, 0, 0);
			GameObject street = Make ("street", at);
			Make ("__car_street" + (layout == "" ? "" : "_" + layout), at).transform.parent = street.transform;
			Engine.Frame ();
			// The expected z uses (int) truncation of the section's z plus 20.
			GameObject made = Streets ().Last (s => s.transform.position == new Vector3 (at.x, 0, (int)at.z + 20));
			string name = made.transform.GetChild (4).name;
			// Removes the 12-character "__car_street" prefix and the 7-character "(Clone)" suffix,
			// then any leading underscore. "__car_street_3c(Clone)" (22 chars) gives Substring(12,
			// 3) = "_3c", then "3c"; "__car_street(Clone)" gives "".
			next.Add (name.Substring (12, name.Length - 19).TrimStart ('_'));
			// Both are destroyed at once so the next pass does not find this pass's sections.
			Object.DestroyImmediate (street);
			Object.DestroyImmediate (made);
		}
		return next.Distinct ().OrderBy (n => n).ToArray ();
	}

	[Fact]
	public void DifficultyAndCarChanceRiseWithDistance ()
	{
		Start ();
		streetgen street = Streets ()[0].GetComponent<streetgen> ();
		// Difficulty is 0 at 99 and jumps to 2 at 100, then 3, 4 and 5 at 200, 300 and 500.
		// carchance drops by 0.025 from 200 on: 0.925 → 0.9 → 0.875 → 0.85.
		foreach (var (dis, difficulty, chance) in new[] { (99f, 0, 0.925f), (100f, 2, 0.925f), (200f, 3, 0.9f), (300f, 4, 0.875f), (500f, 5, 0.85f) }) {
			Dis (dis);
			Engine.Frame ();
			Assert.Equal (difficulty, Field<int> (street, "difficulty"));
			Assert.Equal (chance, Field<float> (street, "carchance"));
		}
	}

	[Fact]
	public void CarsBrakeForObstaclesAndGoWhenSpawnedOntoOne ()
	{
		Start (3);
		Transform car = null;
		// Waits up to 100 steps of 0.1 s for a traffic car that moved in the last step and whose
		// mTime is more than 2 s old.
		for (int i = 0; i < 100 && car == null; i++) {
			var was = Cars ().Where (c => c.name.StartsWith ("_en")).ToDictionary (c => c.transform, c => c.transform.position.z);
			Engine.Run (0.1f);
			car = was.Keys.FirstOrDefault (c => c && Math.Abs (c.position.z - was[c]) > 0.01f && Time.time > Field<float> (c.GetComponent<front_detect> (), "mTime") + 2);
		}
		// The wall goes 4 ahead of the car along its driving direction, at ground level.
		Vector3 ahead = new Vector3 (0, -car.position.y, car.GetComponent<front_detect> ().right ? 4 : -4);
		GameObject wall = Make ("block2", car.position + ahead);
		Engine.Run (1);
		float z = car.position.z;
		Engine.Run (0.1f);
		// After 1 s the car has stopped, moving no more than 0.05 in 0.1 s. Once the wall is
		// removed it moves more than 0.3 in 0.5 s.
		Assert.InRange (car.position.z - z, -0.05f, 0.05f);
		Object.DestroyImmediate (wall);
		Engine.Run (0.5f);
		Assert.True (Math.Abs (car.position.z - z) > 0.3f);
		GameObject[] old = Cars ();
		// Steps one frame at a time until a traffic car appears that was not in old.
		while (!(car = Cars ().Except (old).FirstOrDefault (c => c.name.StartsWith ("_en"))?.transform))
			Engine.Frame ();
		Make ("block2", car.position + new Vector3 (0, -car.position.y, car.GetComponent<front_detect> ().right ? 3 : -3));
		Engine.Run (1.5f);
		// A car spawned with a block 3 ahead is gone within 1.5 s.
		Assert.False (car);
	}

	[Fact]
	public void AWaterbarThatLandsOnABlockIsRemoved ()
	{
		Start ();
		Engine.Run (0.1f);
		Vector3 car = Cars ()[0].transform.position;
		GameObject[] bars = new[] { new Vector3 (car.x, 0, car.z), new Vector3 (0, 0, -60) }.Select (at => {
			// The seed is reset before each waterbar so both get the same random setup. The one
			// placed on a car's x and z is removed within 0.1 s, while the one at z −60 stays.
			UnityEngine.Random.seed = 1;
			return Make ("__car_waterbar", at);
		}).ToArray ();
		Engine.Run (0.1f);
		Assert.False (bars[0]);
		Assert.True (bars[1]);
	}
}

