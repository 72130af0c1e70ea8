// Level 1, "lvl0": the run. Only the objects, children, components, names and tags that the
// scripts find, index, tag-test or are attached to.
using UnityEngine;
using UnityEngine.UI;
using static Build;

public static class Lvl0
{
	/// <summary>
	/// Static, so the player and every _playerNN model built from CarModel share these two Material
	/// objects: red for paint1, white for paint2.
	/// </summary>
	static readonly Material paint1 = Mat (new Color (1, 0, 0)), paint2 = Mat (Color.white);

	public static void Build ()
	{
		// The one GoogleAnalyticsV4 made here is handed to both _game_value and CarController.
		var ga = Obj ("GAv4").Add<GoogleAnalyticsV4> ();
		Obj ("_car_data").Add<_car_data> ();

		// Ten units up and pitched 90 degrees, the camera looks straight down; an orthographic
		// size of 10 shows 20 world units from bottom edge to top.
		var cam = Obj ("Main Camera", null, 0, 10, 0).Tagged ("MainCamera");
		cam.transform.eulerAngles = new Vector3 (90, 0, 0);
		var camera = cam.Add<Camera> ();
		camera.orthographic = true;
		camera.orthographicSize = 10;
		Obj ("curtain_top", cam, 0, 5, 10);
		Obj ("curtain_bottom", cam, 0, -5, 10);
		Obj ("Directional light").Add<Light> ();
		Obj ("look");
		Obj ("objgroup");
		Obj ("camfollower").Add<CameraFollower> ();

		var gv = Obj ("_game_value").Add<_game_value> ();
		// "sound/c01" only resolves because Scenes.Setup registered it before any scene is built.
		gv.gameObject.Add<AudioSource> ().clip = (AudioClip)Resources.Load ("sound/c01");
		gv.googleAnalytics = ga;
		gv.floor = Mat (new Color (0.5f, 0.5f, 0.5f));
		gv.city_floor = Mat (new Color (0.5f, 0.5f, 0.5f));
		gv.wall = Street.Wall;
		// Find("floor") returns this object because nothing else here is named "floor"; the street
		// sections built later are tagged "floor" but named "street".
		Obj ("floor", null, 0, -0.5f, 0).Tagged ("floor").Box (100, 1, 100);
		GameObject.Find ("floor").Mesh (gv.floor);

		var player = Obj ("player");
		var car = player.Add<CarController> ();
		player.Add<AudioSource> ();
		car.googleAnalytics = ga;
		car.CarPaintMaterial1 = paint1;
		car.CarPaintMaterial2 = paint2;
		// The obj reference points to a child one unit ahead of the car's origin.
		car.obj = Obj ("obj", player, 0, 0, 1);
		Obj ("carbody", player);
		Obj ("raycaster", player, 0, 0.1f, 0);
		// There are three sets of four corner points; for example, prefix "b" gives bbl, bbr, bfl
		// and bfr, with left at x -0.6, right at 0.6, rear at z -1 and front at 1.
		foreach (string prefix in new[] { "", "b", "o" }) {
			Obj (prefix + "bl", player, -0.6f, 0, -1);
			Obj (prefix + "br", player, 0.6f, 0, -1);
			Obj (prefix + "fl", player, -0.6f, 0, 1);
			Obj (prefix + "fr", player, 0.6f, 0, 1);
		}
		foreach (string name in new[] { "smoke", "hpfire", "smoke2", "smoke3", "osmoke", "osmoke2" })
			Obj (name, player).Particles ();
		Obj ("Spotlight1", player, -0.5f, 0.5f, 1.5f).Add<Light> ();
		Obj ("Spotlight2", player, 0.5f, 0.5f, 1.5f).Add<Light> ();
		// Two side triggers, each 1.5 wide and centred 1.75 to either side, each carrying a
		// BlockTrigger.
		Obj ("_left", player, -1.75f, 0.5f, 0).Box (1.5f, 1, 3, true);
		Obj ("_right", player, 1.75f, 0.5f, 0).Box (1.5f, 1, 3, true);
		GameObject.Find ("_left").Add<BlockTrigger> ();
		GameObject.Find ("_right").Add<BlockTrigger> ();
		Obj ("char_select").Add<char_select> ();

		var canvas = new GameObject ("Canvas", typeof (RectTransform), typeof (CanvasScaler));
		canvas.Add<screenscale> ();
		Label ("Text1", canvas).fontSize = 56;
		Label ("Text2", canvas).fontSize = 56;
		Label ("HS1", canvas);
		Label ("HS2", canvas);
		// The icons start fully transparent and their buttons disabled.
		foreach (string icon in new[] { "icon2", "icon3", "icon4" }) {
			var g = UI (icon, canvas, typeof (RectTransform), typeof (Image), typeof (Button));
			g.GetComponent<Image> ().color = new Color (1, 1, 1, 0);
			g.GetComponent<Button> ().enabled = false;
		}
		UI ("tutor", canvas, typeof (RectTransform), typeof (Image));
		UI ("allwhite", canvas, typeof (RectTransform), typeof (Image)).GetComponent<Image> ().enabled = false;
		UI ("allblack", canvas, typeof (RectTransform), typeof (Image), typeof (fadeio));
		// The street comes last, after the player, camera and canvas exist.
		Street.Scene ();
	}

	public static void Prefabs ()
	{
		// name is declared inside the loop body, so each lambda captures its own value; "00"
		// formatting gives _player01 to _player17.
		for (int i = 1; i <= 17; i++) {
			string name = "_player" + i.ToString ("00");
			Prefab (name, () => CarModel (name));
		}
		Prefab ("fullscreenad", () => { var g = Obj ("fullscreenad"); g.Add<fullscreenad> (); return g; });
		Prefab ("bgm", () => { var g = Obj ("bgm"); g.Add<AudioSource> (); return g; });
		foreach (string name in new[] { "wow", "pluscoin", "plus1", "plus5" })
			Prefab (name, () => Popup (name, name == "plus5" ? "+5" : ""));
		foreach (string name in new[] { "trail", "bloodtrail", "oiltrail" })
			Prefab (name, () => { var g = Obj (name); g.Mesh (); return g; });
		foreach (string name in new[] { "boomsmoke", "carsmoke" })
			Prefab (name, () => { var g = Obj (name); g.Particles (); return g; });
		Prefab ("boom", () => { var g = Obj ("boom"); g.Particles (); g.Add<boom> (); return g; });
		Street.Prefabs ();
	}

	/// <summary>A car model: tag "player", a trigger and a solid collider, a body without gravity.</summary>
	public static GameObject CarModel (string name)
	{
		var g = Obj (name).Tagged ("player");
		// A 1.5×1×3 trigger plus a slightly smaller 1.4×0.9×2.8 solid box, and a body with no
		// gravity that is not kinematic.
		g.Box (1.5f, 1, 3, true);
		g.Box (1.4f, 0.9f, 2.8f);
		g.Body ();
		g.Add<CollisionHandler> ();
		Obj ("paint", g).Mesh (paint1);
		Obj ("trim", g).Mesh (paint2);
		return g;
	}
}
