// Level 0, the shop: the cars "1"…"17" in a row and the camera gliding between them, with the
// buttons, texts and lights under the camera. Only what _shop_sys, _car_data, test, PurchaseButton,
// unlockall, fadeio and screenscale find, index or are attached to.
using UnityEngine;
using UnityEngine.UI;
using static Build;

public static class Shop
{
	public static void Build ()
	{
		var ga = Obj ("GAv4").Add<GoogleAnalyticsV4> ();
		Obj ("_car_data").Add<_car_data> ();
		var shop = Obj ("_shop_sys");
		shop.Add<AudioSource> ();
		shop.Add<_shop_sys> ().googleAnalytics = ga;
		Obj ("bought").Particles ();

		for (int i = 1; i <= 17; i++) {
			// The cars are named "1" to "17" and spaced 4 apart along x, so car 1 is at 0 and car
			// 17 at 64; each is turned 90 degrees and scaled by 1.25.
			var car = Obj (i.ToString (), null, 4 * (i - 1), 0.125f, 0);
			car.transform.eulerAngles = new Vector3 (0, 90, 0);
			car.transform.localScale = new Vector3 (1.25f, 1.25f, 1.25f);
			car.Add<test> ();
			// The colour comes from i modulo 3, 5 and 7: for example, i = 4 gives (0.5, 1, 0.67).
			Obj ("body", car).Mesh (Mat (new Color (i % 3 / 2f, i % 5 / 4f, i % 7 / 6f)));
		}
		// The walls sit at -6 before car 1, at 30 between car 8 (28) and car 9 (32), and at 66
		// past car 17 (64).
		Obj ("wall1", null, -6, 1, 3);
		Obj ("wall2", null, 30, 1, 3);
		Obj ("wall3", null, 66, 1, 3);

		// Everything from here on, up to the canvas, is a child of the camera, placed 5 units in
		// front of it.
		var cam = Obj ("Main Camera", null, 0, 1.5f, -7).Tagged ("MainCamera");
		cam.Add<Camera> ();
		Obj ("title", cam, 0, 2, 5);
		Obj ("name_text", cam, 0, 1.4f, 5).Add<TextMesh> ();
		Obj ("rank2", cam, 1.2f, 1.4f, 5).Add<TextMesh> ();
		Obj ("HS2", cam, -1.2f, 1.4f, 5).Add<TextMesh> ();
		Obj ("SPD_bar", cam, -0.6f, 1, 5);
		Obj ("ACC_bar", cam, -0.6f, 0.85f, 5);
		Obj ("HDL_bar", cam, -0.6f, 0.7f, 5);
		Obj ("money01", cam, 0.9f, 2, 5);
		Obj ("money_text01", cam, 1.2f, 2, 5).Add<TextMesh> ();
		Obj ("money02", cam, 0.9f, 1.7f, 5);
		Obj ("money_text02", cam, 1.2f, 1.7f, 5).Add<TextMesh> ();
		string[] colours = { "red", "yellow", "green" };
		for (int i = 0; i < 3; i++) {
			// The lamps are Point light1 to 3 at x -0.5, 0 and 0.5, each with a box child named
			// red, yellow or green in that order.
			var lamp = Obj ("Point light" + (i + 1), cam, 0.5f * (i - 1), 2.5f, 5);
			lamp.Add<Light> ().range = 5;
			Obj (colours[i], lamp).Box (0.3f, 0.3f, 0.1f);
		}

		var board = Obj ("board_arc", cam, 0, -1.2f, 5);
		// The collider is on the inner "play" object, not on its parent "Play".
		Obj ("play", Obj ("Play", board)).Box (1, 0.4f, 0.1f);
		var unlock = Obj ("Unlock", board);
		Priced ("bfc", unlock, 0, 0).Mesh ();
		Priced ("buy", unlock, 0, -0.55f).Add<PurchaseButton> ().googleAnalytics = ga;
		Obj ("arrow-", board, -1.25f).Box (0.4f, 0.4f, 0.1f);
		Obj ("arrow+", board, 1.25f).Box (0.4f, 0.4f, 0.1f);
		var ad = Obj ("ad", board, -0.6f, -1.1f);
		ad.Box (0.6f, 0.4f, 0.1f);
		ad.Mesh ();
		Priced ("unlockall", board, 0.6f, -1.1f).Add<unlockall> ();

		var canvas = new GameObject ("Canvas", typeof (RectTransform), typeof (CanvasScaler));
		canvas.Add<screenscale> ();
		UI ("grouptext", canvas, typeof (RectTransform));
		UI ("allblack", canvas, typeof (RectTransform), typeof (Image), typeof (fadeio));
	}

	/// <summary>
	/// The shop builds no prefabs of its own.
	/// </summary>
	public static void Prefabs () { }

	/// <summary>A 3D button in a group whose child 3 is its price label.</summary>
	static GameObject Priced (string name, GameObject parent, float x, float y)
	{
		// The children are added in order: button (0), icon (1), label (2) and price (3), so the
		// price TextMesh is child 3 of the group.
		var group = Obj (name + "_group", parent, x, y);
		var button = Obj (name, group);
		button.Box (1, 0.4f, 0.1f);
		Obj ("icon", group);
		Obj ("label", group);
		Obj (name + "_price", group).Add<TextMesh> ();
		return button;
	}
}
