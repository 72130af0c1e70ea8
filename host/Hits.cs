// What the numbered layouts carry for the car to run into: the tornado of the 3x stretch (coins
// only in the outer lanes, the tornado drifts within 3 units of the middle), the traffic cones
// ("ice-cream cones") closing the outer lanes of the 7x stretch, and the speed gate of layout 5a.
using System.Linq;
using UnityEngine;
using static Build;

public static class Hits
{
	public static void Place (GameObject layout, char digit)
	{
		if (digit == '3')
			Tornado (layout);
		else if (digit == '7')
			Cones (layout);
		else if (layout.name == "__car_street_5a")
			Gate (layout);
	}

	/// <summary>tornado drifts and spins the root; its child carries the trigger, the sound and tornado_col.</summary>
	static void Tornado (GameObject layout)
	{
		var g = Obj ("tornado", layout, 0, -0.45f, 0);
		g.Add<tornado> ();
		var col = Obj ("tornado_col", g, 0, 2, 0);
		col.Box (3, 4, 3, true);
		col.Add<AudioSource> ().volume = 0;
		col.Add<tornado_col> ();
	}

	/// <summary>Cone pieces (tag "cone", bodies without gravity) under a parent the push code looks for by name.</summary>
	static void Cones (GameObject layout)
	{
		var g = Obj ("__car_ice_cream_cone", layout, 0, -0.45f, 0);
		foreach (float x in new[] { -6.66f, 6.66f })
			foreach (float z in new[] { -7.5f, -2.5f, 2.5f, 7.5f }) {
				var cone = Obj ("cone", g, x, 0.5f, z).Tagged ("cone");
				cone.Box (0.6f, 1, 0.6f);
				cone.Body ();
				cone.Mesh ();
			}
	}

	/// <summary>Two posts and a trigger across the road with regen, which removes all three colliders.</summary>
	static void Gate (GameObject layout)
	{
		var g = Obj ("gate", layout, 0, -0.45f, 0);
		foreach (float x in new[] { -9f, 9f })
			Obj ("post", g, x, 1.5f, 0).Box (0.5f, 3, 0.5f).gameObject.Mesh ();
		var trigger = Obj ("regen", g, 0, 1, 0);
		trigger.Box (18, 2, 1, true);
		// Like an inspector field left blank, the public string is empty, not null.
		trigger.Add<regen> ().temp = "";
	}

	/// <summary>For the host's status line: cone pieces set moving and the loudest tornado's volume.</summary>
	public static string Status ()
	{
		int pushed = Engine.Objects.Count (g => g.tag == "cone" && g.rigidbody.velocity.magnitude > 0);
		float volume = Engine.Objects.Select (g => g.GetComponent<tornado_col> ()).Where (t => t).Select (t => t.audio.volume).DefaultIfEmpty ().Max ();
		return " pushed cones=" + pushed + " tornado volume=" + volume.ToString ("F2");
	}
}
