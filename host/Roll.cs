// Level 2, "roll": the capsule machine. Only the objects, children, components, names and tags that
// the scripts find, index, tag-test or are attached to; the prize is lvl0's car model _player02.
using UnityEngine;
using static Build;

public static class Roll
{
	public static void Build ()
	{
		var cam = Obj ("Main Camera", null, 0, 5, -15).Tagged ("MainCamera");
		cam.Add<Camera> ();
		cam.transform.LookAt (new Vector3 (0, 3, 0));
		Obj ("camfollower").Add<CameraFollower> ();
		Obj ("floor").Mesh ();

		var machine = Obj ("_monster", null, 0, 3, 0);
		machine.Box (4, 6, 4);
		Obj ("case", machine).Box (3, 5, 3);
		machine.Add<_roll_sys> ();
		Obj ("achpoint", null, 0, 1.5f, -2.5f);
		Obj ("text", null, 3, 0, 0).Add<textobj> ();

		Obj ("coindropper", null, 0, 1, -4).Add<coindropper> ();
		Obj ("collector", null, -3, 10, -5).Tagged ("collector").Box (2, 2, 2);
		var canvas = new GameObject ("Canvas", typeof (RectTransform));
		Label ("title1", canvas);
		Label ("title2", canvas);
	}

	public static void Prefabs ()
	{
		Prefab ("rollcoin", () => { var g = Obj ("rollcoin"); Obj ("coin", g).Body (true); return g; });
		Prefab ("ball", () => { var g = Obj ("ball"); g.Body (true).mass = 2; return g; });
		foreach (string name in new[] { "shopcoin1", "shopcoin2", "shopcoin3" })
			Prefab (name, () => {
				var g = Obj (name);
				var coin = Obj ("coin", g);
				coin.Body (true);
				coin.Add<money> ();
				coin.Box (0.5f, 0.1f, 0.5f, true);
				return g;
			});
	}
}
