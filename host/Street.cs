// The endless street of lvl0: sections and their layouts, traffic, pickups, blocks, the layout
// generators and the start field. Only the structure that the scripts index, tag-test or fetch.
using System.Linq;
using UnityEngine;
using static Build;

public static class Street
{
	public static readonly Material Wall = Mat (new Color (0.5f, 0.5f, 0.5f));
	static readonly float[] lanes = { -6.66f, -3.33f, 0, 3.33f, 6.66f };

	public static void Prefabs ()
	{
		Prefab ("street", Section);
		Prefab ("__car_street", () => Layout ("__car_street"));
		foreach (string n in new[] { "1a", "2a", "2b", "3a", "3b", "3c", "4a", "5a", "6a", "6b", "7a", "7b", "7c" }) {
			string name = "__car_street_" + n;
			Prefab (name, () => Layout (name));
		}
		for (int i = 1; i <= 6; i++) {
			string name = "_enemy0" + i;
			bool truck = i >= 5;
			Prefab (name, () => Enemy (name, truck));
		}
		Prefab ("__car_arrow_car", ArrowCar);
		Prefab ("__car_newbar2", () => Bar ("__car_newbar2", false).transform.parent.gameObject);
		Prefab ("__car_waterbar", () => { var col = Bar ("__car_waterbar", true); col.Add<__car_waterbar> (); return col.transform.parent.gameObject; });
		Prefab ("newbar_generator", () => Generator<newbar_generator> ("newbar_generator"));
		Prefab ("waterbar_generator", () => Generator<waterbar_generator> ("waterbar_generator"));
		Prefab ("singlesign_generator", () => Generator<singlesign_generator> ("singlesign_generator"));
		foreach (string name in new[] { "__car_singlesign", "__car_singlesign1" })
			Prefab (name, () => { var g = Obj (name).Tagged ("block"); g.Box (1, 2, 0.5f).center = new Vector3 (0, 1, 0); g.Mesh (); return g; });
		Prefab ("oil", () => { var g = Obj ("oil"); g.Box (2, 0.5f, 2, true); g.Mesh (); g.Add<oil> (); return g; });
		Prefab ("item_ball", () => {
			var g = Obj ("item_ball").Tagged ("item_ball");
			g.Box (1, 1, 1, true);
			g.Body ();
			g.Mesh ();
			g.Add<item_ball> ();
			return g;
		});
		foreach (string name in new[] { "_shield", "_spala", "__speedup", "visible", "car___car_hk01", "car___car_hk02", "car___car_hk03" })
			Prefab (name, () => { var g = Obj (name); g.Mesh (); return g; });
		Prefab ("block", Block);
		Prefab ("block2", () => { var g = Obj ("block2"); Part ("box", g, 1, 0.5f).Add<block> (); return g; });
		for (int i = 1; i <= 3; i++) {
			string name = "_cc" + i;
			Prefab (name, () => { var g = Obj (name).Tagged ("money"); var coin = Part ("coin", g, 1, 0).Tagged ("money"); coin.collider.isTrigger = true; coin.Add<CrashHandler> (); return g; });
		}
		Prefab ("_cc", () => { var g = Obj ("_cc").Tagged ("money"); g.Body (); g.Add<chest> (); Part ("box", g, 1, 0.55f).Tagged ("money"); return g; });
		Prefab ("zombie", () => {
			var g = Obj ("zombie").Tagged ("enemy");
			g.Add<zombie> ();
			// The parts do not touch: blood.cs removes a zombie whose part meets another in its first second.
			foreach (var (part, size, y) in new[] { ("body", 0.8f, 0.5f), ("head", 0.5f, 1.25f) }) {
				var p = Part (part, g, size, y).Tagged ("enemy");
				p.Body ();
				p.Add<blood> ();
			}
			return g;
		});
		foreach (string name in new[] { "car_tree1", "car_tree2" })
			Prefab (name, () => { var g = Obj (name); Obj ("leaves", g, 0, 1.5f, 0).Mesh ().gameObject.Add<mat_leak_fix> (); return g; });
		foreach (string name in new[] { "blood", "blood2", "blood3" })
			Prefab (name, () => { var g = Obj (name); g.Particles (); return g; });
	}

	/// <summary>A section: the road surface on the root (tag "floor", so the pusher clears the whole
	/// section), its walls (tag "block": running into one ends the run), two floor pieces to look at, and the layout that streetgen adds as child 4.</summary>
	static GameObject Section ()
	{
		var g = Obj ("street").Tagged ("floor");
		g.Box (40, 1, 20).center = new Vector3 (0, -0.5f, 0);
		g.Add<streetgen> ();
		foreach (float x in new[] { -20f, 20f }) {
			var wall = Obj ("wall", g, x).Tagged ("block");
			wall.Box (1, 3, 20).center = new Vector3 (0, 1.5f, 0);
			wall.Mesh (Wall);
		}
		foreach (float x in new[] { -10f, 10f })
			Obj ("piece", g, x).Mesh ();
		return g;
	}

	/// <summary>Spawn points in every lane, coin lanes for numbered layouts (coin_generator reads the
	/// digit), tree and zombie areas, and the __car_street part except in the 3x and 7x stretches.</summary>
	static GameObject Layout (string name)
	{
		var g = Obj (name);
		var points = Obj ("enemy_spawn_point", g);
		// Low enough that cars ride at the height of the player's car, which their rays look for.
		foreach (float z in new[] { -5f, 5f })
			foreach (float x in lanes)
				Obj ("point", points, x, -0.2f, z);
		char digit = name.Length > 13 ? name[13] : ' ';
		if (digit != ' ')
			Lanes (Obj ("coin_generator", g)).Add<coin_generator> ();
		if (digit != '3' && digit != '7')
			(digit == ' ' ? g : Obj ("__car_street", g)).Add<__car_street> ();
		foreach (float x in new[] { -14f, 14f }) {
			var trees = Obj ("tree_area", g, x);
			trees.transform.localScale = new Vector3 (8, 1, 20);
			trees.Add<treegener> ();
		}
		var zombies = Obj ("zombie_area", g);
		zombies.transform.localScale = new Vector3 (16, 1, 16);
		zombies.Add<gen_zombie_area> ();
		Hits.Place (g, digit);
		return g;
	}

	static GameObject Lanes (GameObject g)
	{
		for (int i = 0; i < 5; i++)
			Obj ("lane" + (i + 1), g, lanes[i]);
		return g;
	}

	static GameObject Generator<T> (string name) where T : Component
	{
		var g = Lanes (Obj (name));
		g.Add<T> ();
		return g;
	}

	static GameObject Car (string name, GameObject parent = null, float x = 0, float z = 0)
	{
		var g = Obj (name, parent, x, 0, z);
		g.Box (1.5f, 0.7f, 3);
		g.Body ();
		Obj ("body", g).Mesh ();
		return g;
	}

	static GameObject Enemy (string name, bool truck)
	{
		var g = Car (name);
		g.Add<CollisionHandler> ();
		if (truck)
			Obj ("cargo", g, 0, 0.5f, -0.5f).Mesh ().gameObject.Add<truckrcolor> ();
		return g;
	}

	static GameObject ArrowCar ()
	{
		var g = Obj ("__car_arrow_car");
		foreach (var (name, x, z) in new[] { ("_ar01", 0f, 0f), ("_ar02", -2.5f, -3.5f), ("_ar03", 2.5f, -3.5f) }) {
			var car = Car (name, g, x, z).Tagged ("block");
			car.Add<AudioSource> ();
			car.Add<front_detect> ();
		}
		return g;
	}

	/// <summary>A one-lane bar: its "col" part is the obstacle (tag "block") with a body, so
	/// overlaps with coins and blocks are reported.</summary>
	static GameObject Bar (string name, bool trigger)
	{
		var col = Obj ("col", Obj (name), 0, 0.5f, 0).Tagged ("block");
		col.Box (3, 1, 1, trigger);
		col.Body ();
		col.Mesh ();
		return col;
	}

	/// <summary>block.cs's chain: root → holder (scaled) → "roar" (falls and explodes; children 0–2
	/// are particles); root child 1 is the blinking marker, child 2 a shadow.</summary>
	static GameObject Block ()
	{
		var g = Obj ("block");
		var holder = Obj ("holder", g);
		var roar = Part ("roar", holder, 1, 0.5f).Tagged ("block");
		roar.Add<block> ();
		roar.Add<mat_leak_fix> ();
		foreach (string name in new[] { "blast", "dust", "debris" })
			Obj (name, roar).Particles ();
		Obj ("marker", g).Mesh ();
		Obj ("shadow", g).Mesh ();
		return g;
	}

	/// <summary>A cube of the given size centred at height y, with a renderer.</summary>
	static GameObject Part (string name, GameObject parent, float size, float y)
	{
		var g = Obj (name, parent, 0, y, 0);
		g.Box (size, size, size);
		g.Mesh ();
		return g;
	}

	/// <summary>For the host's status line: the sections, traffic cars and coins ahead of the player.</summary>
	public static string Ahead (float z)
	{
		int Count<T> () where T : Component { return Engine.Objects.Count (g => g.GetComponent<T> () && g.transform.position.z > z); }
		return " ahead: sections=" + Count<streetgen> () + " cars=" + Count<front_detect> () + " coins=" + Count<CrashHandler> ();
	}

	public static void Scene ()
	{
		var first = Section ();
		var layout = Layout ("__car_street");
		layout.transform.parent = first.transform;
		layout.transform.localPosition = new Vector3 (0, 0.45f, 0);
		var pusher = Obj ("TriggerPusher", Obj ("pusher", null, 0, 0, -55));
		pusher.Box (60, 10, 1, true);
		pusher.Body (kinematic: true);
		pusher.Add<TriggerPusher> ();
		Obj ("_generator_sys").Add<_generator_sys> ();
		Obj ("_zombie_sys").Add<_zombie_sys> ();
		Obj ("_roar_sys").Add<_roar_sys> ();
	}
}
