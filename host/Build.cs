// Helpers that build scene objects and prefabs the way Unity's editor would have laid them out.
using System;
using UnityEngine;
using UnityEngine.UI;

static class Build
{
	/// <summary>
	/// With a parent, the object is attached first and only then positioned, so x, y and z are
	/// offsets from the parent; with no parent it stays at the root and x, y, z are world
	/// coordinates.
	/// </summary>
	public static GameObject Obj (string name, GameObject parent = null, float x = 0, float y = 0, float z = 0)
	{
		var g = new GameObject (name);
		if (parent != null)
			g.transform.parent = parent.transform;
		g.transform.localPosition = new Vector3 (x, y, z);
		return g;
	}

	/// <summary>
	/// Returns the new component rather than the object, so a chain such as
	/// Obj(...).Add&lt;Light&gt;().range = 5 sets fields on that component.
	/// </summary>
	public static T Add<T> (this GameObject g) where T : Component { return g.AddComponent<T> (); }

	/// <summary>
	/// Returns the same object so tagging can sit inside a chain of Obj calls.
	/// </summary>
	public static GameObject Tagged (this GameObject g, string tag)
	{
		g.tag = tag;
		return g;
	}

	/// <summary>
	/// Each call adds another BoxCollider, so calling it twice gives an object two colliders;
	/// CarModel relies on this for its trigger plus solid box.
	/// </summary>
	public static BoxCollider Box (this GameObject g, float sx, float sy, float sz, bool trigger = false)
	{
		var b = g.AddComponent<BoxCollider> ();
		b.size = new Vector3 (sx, sy, sz);
		b.isTrigger = trigger;
		return b;
	}

	/// <summary>
	/// Every call makes a separate Material, so objects given different Mat calls never share one.
	/// </summary>
	public static Material Mat (Color c) { return new Material (Shader.Find ("Diffuse")) { color = c }; }

	public static MeshRenderer Mesh (this GameObject g, Material m = null)
	{
		var r = g.AddComponent<MeshRenderer> ();
		// Without a material argument, each renderer gets its own new white material.
		r.material = m ?? Mat (Color.white);
		return r;
	}

	public static Rigidbody Body (this GameObject g, bool gravity = false, bool kinematic = false)
	{
		var rb = g.AddComponent<Rigidbody> ();
		rb.useGravity = gravity;
		rb.isKinematic = kinematic;
		return rb;
	}

	public static ParticleSystem Particles (this GameObject g)
	{
		// A plain Renderer is added beside the particle system, so the object carries a renderer
		// as well.
		g.AddComponent<Renderer> ();
		return g.AddComponent<ParticleSystem> ();
	}

	/// <summary>A world-space popup: two TextMesh children (text and shadow) that face the camera.</summary>
	public static GameObject Popup (string name, string text = "")
	{
		// The textani script sits on the root; child 0 is "text" and child 1 is "shadow", and both
		// start with the same string.
		var g = Obj (name);
		g.Add<textani> ();
		Obj ("text", g).Add<TextMesh> ().text = text;
		Obj ("shadow", g).Add<TextMesh> ().text = text;
		return g;
	}

	public static GameObject UI (string name, GameObject parent, params Type[] components)
	{
		// The components are created together with the object; parent must not be null, since its
		// transform is read.
		var g = new GameObject (name, components);
		g.transform.parent = parent.transform;
		return g;
	}

	public static Text Label (string name, GameObject parent, string text = "")
	{
		var t = UI (name, parent, typeof (RectTransform), typeof (Text)).GetComponent<Text> ();
		t.text = text;
		return t;
	}

	/// <summary>Blank placeholders for the art the scripts load by path.</summary>
	public static void Art<T> (params string[] paths) where T : UnityEngine.Object, new()
	{
		// One factory is registered per path, and each one makes a new blank T through the new()
		// constraint.
		foreach (string p in paths)
			Engine.Register (p, () => new T ());
	}

	/// <summary>
	/// Only the builder is stored here, under "Perfab/" plus the name; it is not run at this point.
	/// </summary>
	public static void Prefab (string name, Func<GameObject> build) { Engine.RegisterPrefab ("Perfab/" + name, build); }
}
