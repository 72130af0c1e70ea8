// Stand-in for the Unity player itself: the scene list, the frame loop (Start, FixedUpdate and
// physics, Update, Invoke, coroutines, destroys, level loads), resources and the prefs file.
// The public members here are for host/ and tests only; the game's scripts never call them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		/// <summary>Levels by index: a name and a builder that makes the scene's objects.</summary>
		public static readonly List<(string name, Action build)> Scenes = new List<(string, Action)> ();
		internal static bool MakingPrefab;

		static readonly List<GameObject> objects = new List<GameObject> ();
		static readonly Dictionary<string, List<GameObject>> byName = new Dictionary<string, List<GameObject>> ();
		static readonly HashSet<GameObject> kept = new HashSet<GameObject> ();
		static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour> ();
		static readonly List<Collider> colliders = new List<Collider> ();
		static readonly List<Rigidbody> bodies = new List<Rigidbody> ();
		static readonly List<Renderer> renderers = new List<Renderer> ();
		static readonly List<Coroutine> coroutines = new List<Coroutine> ();
		static readonly List<(MonoBehaviour owner, string method, float at, float repeat)> invokes = new List<(MonoBehaviour, string, float, float)> ();
		static readonly List<(Object obj, float at)> doomed = new List<(Object, float)> ();
		static readonly Dictionary<string, Func<Object>> resources = new Dictionary<string, Func<Object>> ();
		static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object> ();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo> ();
		static bool building;
		static int frame;

		// ---- host-facing ----

		public static IEnumerable<GameObject> Objects { get { return objects.Where (g => !g.destroyed); } }

		public static void Register (string path, Func<Object> make) { resources[path.ToLowerInvariant ()] = make; }

		public static void RegisterPrefab (string path, Func<GameObject> build)
		{
			Register (path, () => {
				MakingPrefab = true;
				try {
					return build ();
				} finally {
					MakingPrefab = false;
				}
			});
		}

		/// <summary>Clears the whole engine state (for tests); PlayerPrefs stay.</summary>
		public static void Reset ()
		{
			foreach (GameObject g in objects.ToArray ())
				if (!g.destroyed && g.transform.parent == null)
					DestroyNow (g);
			objects.Clear ();
			byName.Clear ();
			kept.Clear ();
			behaviours.Clear ();
			colliders.Clear ();
			bodies.Clear ();
			renderers.Clear ();
			coroutines.Clear ();
			invokes.Clear ();
			doomed.Clear ();
			Physics.Reset ();
			Time.now = Time.fixedNow = Time.levelStart = 0;
			Time.timeScale = 1;
			Input.keys.Clear ();
			Input.touchCount = 0;
			Input.fireDown = Input.fireUp = false;
			Application.level = Application.pendingLevel = -1;
			AudioListener.pause = false;
			Screen.orientation = ScreenOrientation.Portrait;
			Screen.autorotateToPortrait = Screen.autorotateToPortraitUpsideDown = Screen.autorotateToLandscapeLeft = Screen.autorotateToLandscapeRight = true;
			Social.localUser = new Social.LocalUser ();
		}

		public static void LoadLevel (int index)
		{
			Application.pendingLevel = -1;
			foreach (GameObject g in objects.ToArray ())
				if (!g.destroyed && g.transform.parent == null && !kept.Contains (g))
					DestroyNow (g);
			Application.level = index;
			Time.levelStart = Time.now;
			building = true;
			int first = behaviours.Count;
			try {
				Scenes[index].build ();
			} finally {
				building = false;
			}
			foreach (MonoBehaviour mb in behaviours.Skip (first).ToArray ())
				if (!mb.awoken && !mb.destroyed && mb.gameObject.activeInHierarchy)
					Awake (mb);
		}

		/// <summary>One frame of 1/60 s of scaled time.</summary>
		public static void Frame ()
		{
			frame++;
			Time.frameDelta = Time.timeScale / 60f;
			Time.now += Time.frameDelta;
			RunStarts ();
			// Each frame runs as many fixed steps as the scaled frame time needs, with no cap;
			// Unity limits the catch-up through Time.maximumDeltaTime.
			while (Time.timeScale > 0 && Time.fixedNow + Physics.Step <= Time.now + 1e-5f) {
				Time.fixedNow += Physics.Step;
				Time.inFixed = true;
				try {
					RunStarts ();
					Broadcast ("FixedUpdate");
					Physics.Simulate ();
				} finally {
					Time.inFixed = false;
				}
			}
			// Only OnMouseDown is sent here; Unity also sends OnMouseUp, OnMouseDrag,
			// OnMouseEnter, OnMouseExit and the other mouse messages.
			if (Input.fireDown && Camera.main) {
				Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);
				RaycastHit hit;
				if (Physics.Raycast (ray.origin, ray.direction, out hit))
					SendMessage (hit.collider.gameObject, "OnMouseDown", null);
			}
			// This loop broadcasts only FixedUpdate and Update, so no behaviour ever gets
			// LateUpdate, which Unity calls on every live behaviour after Update and the
			// coroutines.
			Broadcast ("Update");
			RunInvokes ();
			RunCoroutines ();
			foreach (Renderer r in renderers)
				r.rendered |= !r.destroyed && r.gameObject.activeInHierarchy;
			foreach (var d in doomed.ToArray ())
				if (Time.time >= d.at) {
					doomed.Remove (d);
					if (d.obj)
						DestroyNow (d.obj);
				}
			Purge ();
			Input.fireDown = Input.fireUp = false;
			if (Application.pendingLevel >= 0)
				LoadLevel (Application.pendingLevel);
		}

		public static void Run (float seconds)
		{
			for (int i = 0; i < Math.Round (seconds * 60); i++)
				Frame ();
		}

		public static void SetKey (string key, bool down)
		{
			if (down)
				Input.keys.Add (key);
			else
				Input.keys.Remove (key);
		}

		/// <summary>A finger on the screen at x (or lifted when x is null).</summary>
		public static void SetTouch (float? x)
		{
			Input.touchCount = x.HasValue ? 1 : 0;
			if (x.HasValue)
				Input.mousePosition = new Vector3 (x.Value, Screen.height / 2f, 0);
		}

		/// <summary>Presses the mouse over the object's collider (or position) for one frame, then releases it.</summary>
		public static void Tap (GameObject target)
		{
			Vector3 min, max;
			if (target.collider) {
				target.collider.Bounds (out min, out max);
			} else {
				min = max = target.transform.position;
			}
			Input.mousePosition = Camera.main.WorldToScreenPoint (Vector3.Lerp (min, max, 0.5f));
			Input.fireDown = true;
			Frame ();
			Input.fireUp = true;
			Frame ();
		}

		public static void LoadPrefs (string path)
		{
			if (!File.Exists (path))
				return;
			foreach (string line in File.ReadAllLines (path)) {
				int eq = line.LastIndexOf ('=');
				if (eq > 0)
					PlayerPrefs.store[line.Substring (0, eq)] = double.Parse (line.Substring (eq + 1), System.Globalization.CultureInfo.InvariantCulture);
			}
		}

		public static void SavePrefs (string path)
		{
			File.WriteAllLines (path, Prefs ());
		}

		/// <summary>Every PlayerPrefs key as "key=value", sorted.</summary>
		public static string[] Prefs ()
		{
			return PlayerPrefs.store.OrderBy (p => p.Key, StringComparer.Ordinal).Select (p => p.Key + "=" + PlayerPrefs.Format (p.Value)).ToArray ();
		}

		// ---- used by the other stand-ins ----

		internal static void AddObject (GameObject g) { objects.Add (g); }

		internal static void Rename (GameObject g, string from, string to)
		{
			if (!g.inScene || g.destroyed)
				return;
			List<GameObject> list;
			if (from != null && byName.TryGetValue (from, out list))
				list.Remove (g);
			if (!byName.TryGetValue (to, out list))
				byName[to] = list = new List<GameObject> ();
			list.Add (g);
		}

		internal static GameObject FindObject (string name)
		{
			List<GameObject> list;
			return byName.TryGetValue (name, out list) ? list.FirstOrDefault (g => !g.destroyed && g.activeInHierarchy) : null;
		}

		/// <summary>
		/// A tag that is not defined simply finds nothing here, while Unity throws for a tag that
		/// is not set up in the project.
		/// </summary>
		internal static GameObject FindTagged (string tag) { return objects.FirstOrDefault (g => !g.destroyed && g.tag == tag && g.activeInHierarchy); }
		internal static IEnumerable<Collider> Colliders () { return colliders.Where (c => !c.destroyed); }
		internal static IEnumerable<Rigidbody> Bodies () { return bodies.Where (b => !b.destroyed && b.gameObject.activeInHierarchy).ToArray (); }

		internal static void Register (Component c, bool awakeNow)
		{
			if (c is Collider || c is Rigidbody)
				Physics.Changed ();
			if (c is Collider col)
				colliders.Add (col);
			else if (c is Rigidbody rb)
				bodies.Add (rb);
			else if (c is Renderer r)
				renderers.Add (r);
			else if (c is MonoBehaviour mb) {
				behaviours.Add (mb);
				if (awakeNow && !building)
					Awake (mb);
			}
		}

		internal static void AwakeAll (GameObject g)
		{
			foreach (MonoBehaviour mb in g.components.OfType<MonoBehaviour> ().ToArray ())
				if (!mb.awoken && !mb.destroyed && !building)
					Awake (mb);
			foreach (Transform child in g.transform.children.ToArray ())
				if (child.gameObject.activeSelf)
					AwakeAll (child.gameObject);
		}

		/// <summary>
		/// Awake is not followed by OnEnable here, unlike Unity, which calls OnEnable right after
		/// Awake on an enabled behaviour.
		/// </summary>
		static void Awake (MonoBehaviour mb)
		{
			mb.awoken = true;
			Call (mb, "Awake", null);
		}

		internal static GameObject Clone (GameObject original, Vector3? position, Quaternion? rotation)
		{
			var map = new Dictionary<Object, Object> ();
			bool prefab = MakingPrefab;
			MakingPrefab = false;
			GameObject g;
			try {
				g = CloneTree (original, map);
			} finally {
				MakingPrefab = prefab;
			}
			g.name = original.name + "(Clone)";
			if (position.HasValue) {
				g.transform.localPosition = position.Value;
				g.transform.localRotation = rotation.Value;
			}
			foreach (MonoBehaviour mb in map.Values.OfType<MonoBehaviour> ())
				foreach (FieldInfo f in mb.GetType ().GetFields (BindingFlags.Public | BindingFlags.Instance))
					if (f.GetValue (mb) is Object o && map.ContainsKey (o))
						f.SetValue (mb, map[o]);
			foreach (Component c in map.Values.OfType<Component> ())
				Register (c, false);
			if (g.activeInHierarchy)
				AwakeAll (g);
			return g;
		}

		static GameObject CloneTree (GameObject src, Dictionary<Object, Object> map)
		{
			var g = new GameObject (src.name) { tag = src.tag, layer = src.layer };
			g.activeSelf = src.activeSelf;
			map[src] = g;
			g.SetTransform ((Transform)src.transform.CloneFor (g));
			map[src.transform] = g.transform;
			foreach (Component c in src.components.Skip (1).Where (c => !c.destroyed)) {
				Component copy = c.CloneFor (g);
				g.components.Add (copy);
				map[c] = copy;
			}
			foreach (Transform child in src.transform.children)
				CloneTree (child.gameObject, map).transform.SetParentRaw (g.transform);
			return g;
		}

		internal static void ScheduleDestroy (Object obj, float t) { doomed.Add ((obj, Time.time + t)); }

		internal static void DestroyNow (Object obj)
		{
			Physics.Changed ();
			if (obj is GameObject g) {
				var tree = new List<GameObject> ();
				Subtree (g, tree);
				foreach (GameObject x in tree)
					foreach (MonoBehaviour mb in x.components.OfType<MonoBehaviour> ().ToArray ())
						if (mb.awoken && !mb.destroyed)
							Call (mb, "OnDestroy", null);
				foreach (GameObject x in tree) {
					x.destroyed = true;
					foreach (Component c in x.components)
						c.destroyed = true;
					if (x.inScene)
						byName[x.name].Remove (x);
				}
				kept.Remove (g);
				g.transform.SetParentRaw (null);
			} else if (obj is Component c) {
				if (c is MonoBehaviour mb && mb.awoken)
					Call (mb, "OnDestroy", null);
				c.destroyed = true;
				c.gameObject.components.Remove (c);
			} else {
				obj.destroyed = true;
			}
		}

		static void Subtree (GameObject g, List<GameObject> into)
		{
			into.Add (g);
			foreach (Transform child in g.transform.children)
				Subtree (child.gameObject, into);
		}

		static void Purge ()
		{
			objects.RemoveAll (g => g.destroyed);
			behaviours.RemoveAll (b => b.destroyed);
			colliders.RemoveAll (c => c.destroyed);
			bodies.RemoveAll (b => b.destroyed);
			renderers.RemoveAll (r => r.destroyed);
		}

		internal static void KeepOnLoad (Object obj)
		{
			GameObject g = obj is Component c ? c.gameObject : obj as GameObject;
			if (g != null)
				kept.Add (g);
		}

		internal static Object LoadResource (string path)
		{
			string key = path.ToLowerInvariant ();
			Object o;
			if (!loaded.TryGetValue (key, out o)) {
				Func<Object> make;
				if (!resources.TryGetValue (key, out make))
					return null;
				o = make ();
				if (o.name == "")
					o.name = key.Substring (key.LastIndexOf ('/') + 1);
				loaded[key] = o;
			}
			return o;
		}

		// ---- messages, coroutines and invokes ----

		static MethodInfo Method (Type t, string name)
		{
			MethodInfo m;
			if (!methods.TryGetValue ((t, name), out m)) {
				for (Type x = t; m == null && x != typeof (MonoBehaviour); x = x.BaseType)
					m = x.GetMethod (name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly);
				methods[(t, name)] = m;
			}
			return m;
		}

		static void Call (MonoBehaviour mb, string name, object arg)
		{
			MethodInfo m = Method (mb.GetType (), name);
			// A method that does not exist is skipped silently, also for Invoke and
			// InvokeRepeating, where Unity logs an error that the method could not be called.
			if (m == null)
				return;
			try {
				object result = m.Invoke (mb, m.GetParameters ().Length == 0 ? null : new[] { arg });
				if (result is IEnumerator e)
					StartCoroutine (mb, e);
			} catch (TargetInvocationException ex) {
				Report (ex.InnerException);
			}
		}

		static void Report (Exception e)
		{
			string at = (e.StackTrace ?? "").Split ('\n').FirstOrDefault ()?.Trim ();
			Console.WriteLine ("exception: " + e.GetType ().Name + ": " + e.Message + " " + at);
		}

		internal static void SendMessage (GameObject g, string name, object arg)
		{
			foreach (MonoBehaviour mb in g.components.OfType<MonoBehaviour> ().ToArray ())
				if (!mb.destroyed && mb.awoken)
					Call (mb, name, arg);
		}

		static bool Live (MonoBehaviour mb) { return !mb.destroyed && mb.awoken && mb.enabled && mb.gameObject.activeInHierarchy; }

		static void RunStarts ()
		{
			foreach (MonoBehaviour mb in behaviours.ToArray ())
				if (!mb.started && Live (mb)) {
					mb.started = true;
					Call (mb, "Start", null);
				}
		}

		static void Broadcast (string name)
		{
			foreach (MonoBehaviour mb in behaviours.ToArray ())
				if (mb.started && Live (mb) && Method (mb.GetType (), name) != null)
					Call (mb, name, null);
		}

		internal static Coroutine StartCoroutine (MonoBehaviour owner, IEnumerator routine)
		{
			var co = new Coroutine { owner = owner };
			co.stack.Push (routine);
			coroutines.Add (co);
			Advance (co);
			return co;
		}

		internal static void StopCoroutine (MonoBehaviour owner, Coroutine co)
		{
			if (co != null && co.owner == owner)
				co.done = true;
		}

		internal static void StopCoroutine (MonoBehaviour owner, IEnumerator routine)
		{
			foreach (Coroutine co in coroutines)
				if (co.owner == owner && co.stack.Last () == routine)
					co.done = true;
		}

		static void Advance (Coroutine co)
		{
			co.waitFor = null;
			while (true) {
				IEnumerator top = co.stack.Peek ();
				bool more;
				try {
					more = top.MoveNext ();
				} catch (Exception e) {
					Report (e);
					co.done = true;
					return;
				}
				if (!more) {
					co.stack.Pop ();
					if (co.stack.Count == 0) {
						co.done = true;
						return;
					}
					continue;
				}
				object y = top.Current;
				if (y is IEnumerator nested) {
					co.stack.Push (nested);
					continue;
				}
				co.resumeFrame = frame + 1;
				co.resumeAt = y is WaitForSeconds w ? Time.time + w.seconds : 0;
				co.waitFor = y as Coroutine;
				return;
			}
		}

		static void RunCoroutines ()
		{
			foreach (Coroutine co in coroutines.ToArray ()) {
				if (co.done)
					continue;
				if (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy)
					co.done = true;
				else if (frame >= co.resumeFrame && Time.time >= co.resumeAt - 1e-5f && (co.waitFor == null || co.waitFor.done))
					Advance (co);
			}
			coroutines.RemoveAll (c => c.done);
		}

		internal static void AddInvoke (MonoBehaviour owner, string method, float time, float repeat)
		{
			invokes.Add ((owner, method, Time.time + time, repeat));
		}

		static void RunInvokes ()
		{
			foreach (var inv in invokes.ToArray ()) {
				if (inv.owner.destroyed) {
					invokes.Remove (inv);
				} else if (Time.time >= inv.at - 1e-5f) {
					invokes.Remove (inv);
					if (inv.repeat >= 0)
						invokes.Add ((inv.owner, inv.method, inv.at + inv.repeat, inv.repeat));
					Call (inv.owner, inv.method, null);
				}
			}
		}
	}
}
