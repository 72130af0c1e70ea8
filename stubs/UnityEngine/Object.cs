// Stand-in for Unity 4's object model: Object, GameObject, Component, Behaviour, MonoBehaviour and
// Transform, with Unity's null semantics for destroyed objects and its Instantiate/Destroy rules.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		string objName = "";
		internal bool destroyed;

		public virtual string name { get { return objName; } set { objName = value; } }

		static bool IsNull (Object o) { return ReferenceEquals (o, null) || o.destroyed; }
		public static implicit operator bool (Object o) { return !IsNull (o); }
		public static bool operator == (Object a, Object b) { return IsNull (a) || IsNull (b) ? IsNull (a) && IsNull (b) : ReferenceEquals (a, b); }
		public static bool operator != (Object a, Object b) { return !(a == b); }
		public override bool Equals (object o) { return o is Object other && this == other; }
		public override int GetHashCode () { return base.GetHashCode (); }
		public override string ToString () { return name; }

		public static Object Instantiate (Object original) { return Engine.Clone (Original (original), null, null); }
		public static Object Instantiate (Object original, Vector3 position, Quaternion rotation) { return Engine.Clone (Original (original), position, rotation); }

		/// <summary>
		/// Only a live GameObject is accepted here; a Component throws the same "null" message,
		/// whereas Unity clones the Component's whole GameObject and returns the copied component.
		/// </summary>
		static GameObject Original (Object original)
		{
			if (!(original is GameObject go) || !go)
				throw new ArgumentException ("The Object you want to instantiate is null.");
			return go;
		}

		public static void Destroy (Object obj) { Destroy (obj, 0); }
		public static void Destroy (Object obj, float t) { if (obj) Engine.ScheduleDestroy (obj, t); }
		public static void DestroyImmediate (Object obj) { if (obj) Engine.DestroyNow (obj); }
		public static void DontDestroyOnLoad (Object obj) { Engine.KeepOnLoad (obj); }
	}

	public sealed class GameObject : Object
	{
		Transform trans;
		internal readonly List<Component> components = new List<Component> ();
		internal bool activeSelf = true;
		internal readonly bool inScene;
		public string tag = "Untagged";
		public int layer;

		public GameObject () : this ("New Game Object") { }

		public GameObject (string name, params Type[] types)
		{
			inScene = !Engine.MakingPrefab;
			trans = types.Contains (typeof (RectTransform)) ? new RectTransform () : new Transform ();
			trans.gameObject = this;
			components.Add (trans);
			this.name = name;
			if (inScene)
				Engine.AddObject (this);
			foreach (Type t in types)
				if (t != typeof (RectTransform))
					AddComponent (t);
		}

		public override string name { get { return base.name; } set { Engine.Rename (this, base.name, value); base.name = value; } }
		public Transform transform { get { return trans; } }
		public GameObject gameObject { get { return this; } }
		public bool activeInHierarchy { get { return activeSelf && (trans.parent == null || trans.parent.gameObject.activeInHierarchy); } }

		/// <summary>
		/// Activating here wakes the tree but sends no OnEnable, and deactivating sends no
		/// OnDisable, unlike Unity, which calls both on each behaviour whose active state changes.
		/// </summary>
		public void SetActive (bool value)
		{
			activeSelf = value;
			Physics.Changed ();
			if (value && inScene && activeInHierarchy)
				Engine.AwakeAll (this);
		}

		public T GetComponent<T> () where T : Component { return (T)GetComponent (typeof (T)); }
		public Component GetComponent (Type t) { return components.FirstOrDefault (c => !c.destroyed && t.IsInstanceOfType (c)); }

		public T[] GetComponents<T> () where T : Component { return components.Where (c => !c.destroyed).OfType<T> ().ToArray (); }

		public T[] GetComponentsInChildren<T> () where T : Component
		{
			var found = new List<T> ();
			if (activeInHierarchy)
				Collect (this, found);
			return found.ToArray ();
		}

		static void Collect<T> (GameObject g, List<T> found) where T : Component
		{
			found.AddRange (g.components.Where (c => !c.destroyed).OfType<T> ());
			foreach (Transform child in g.trans.children)
				if (child.gameObject.activeSelf)
					Collect (child.gameObject, found);
		}

		public T AddComponent<T> () where T : Component { return (T)AddComponent (typeof (T)); }

		public Component AddComponent (string className)
		{
			Type t = AppDomain.CurrentDomain.GetAssemblies ().Select (a => a.GetType (className) ?? a.GetType ("UnityEngine." + className))
				.FirstOrDefault (x => x != null);
			return AddComponent (t);
		}

		internal Component AddComponent (Type t)
		{
			var c = (Component)Activator.CreateInstance (t);
			c.gameObject = this;
			components.Add (c);
			if (inScene)
				Engine.Register (c, activeInHierarchy);
			return c;
		}

		internal void SetTransform (Transform t) { trans = t; components[0] = t; t.gameObject = this; }

		public static GameObject Find (string name) { return Engine.FindObject (name); }

		public Camera camera { get { return GetComponent<Camera> (); } }
		public Light light { get { return GetComponent<Light> (); } }
		public AudioSource audio { get { return GetComponent<AudioSource> (); } }
		public Renderer renderer { get { return GetComponent<Renderer> (); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody> (); } }
		public Collider collider { get { return GetComponent<Collider> (); } }
		public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem> (); } }
	}

	public class Component : Object
	{
		internal GameObject go;
		public GameObject gameObject { get { return go; } internal set { go = value; } }
		public Transform transform { get { return go.transform; } }
		public override string name { get { return go.name; } set { go.name = value; } }
		public string tag { get { return go.tag; } set { go.tag = value; } }
		public T GetComponent<T> () where T : Component { return go.GetComponent<T> (); }
		public T[] GetComponentsInChildren<T> () where T : Component { return go.GetComponentsInChildren<T> (); }
		public Camera camera { get { return go.camera; } }
		public Light light { get { return go.light; } }
		public AudioSource audio { get { return go.audio; } }
		public Renderer renderer { get { return go.renderer; } }
		public Rigidbody rigidbody { get { return go.rigidbody; } }
		public Collider collider { get { return go.collider; } }
		public ParticleSystem particleSystem { get { return go.particleSystem; } }

		/// <summary>A copy for a cloned object; engine components copy their values.</summary>
		internal virtual Component CloneFor (GameObject owner)
		{
			var c = (Component)MemberwiseClone ();
			c.go = owner;
			return c;
		}
	}

	public class Behaviour : Component
	{
		/// <summary>
		/// This is a plain field here, so changing it calls neither OnEnable nor OnDisable, as
		/// Unity's enabled property does.
		/// </summary>
		public bool enabled = true;
	}

	public class Coroutine
	{
		internal MonoBehaviour owner;
		internal Stack<IEnumerator> stack = new Stack<IEnumerator> ();
		internal float resumeAt;
		internal int resumeFrame;
		internal Coroutine waitFor;
		internal bool done;
	}

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds (float seconds) { this.seconds = seconds; }
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;

		public Coroutine StartCoroutine (IEnumerator routine) { return Engine.StartCoroutine (this, routine); }
		public void StopCoroutine (Coroutine routine) { Engine.StopCoroutine (this, routine); }
		public void StopCoroutine (IEnumerator routine) { Engine.StopCoroutine (this, routine); }
		public void Invoke (string methodName, float time) { Engine.AddInvoke (this, methodName, time, -1); }
		public void InvokeRepeating (string methodName, float time, float repeatRate) { Engine.AddInvoke (this, methodName, time, repeatRate); }

		internal override Component CloneFor (GameObject owner)
		{
			// Like Unity, a clone gets fresh private state and copies of the public fields.
			var c = (MonoBehaviour)Activator.CreateInstance (GetType ());
			c.go = owner;
			c.enabled = enabled;
			// Each public field value is assigned as it is, so a list or array ends up shared
			// between the original and the clone. Unity serializes such fields into fresh copies,
			// also copies private fields marked SerializeField, and skips fields of types it
			// cannot serialize.
			foreach (FieldInfo f in GetType ().GetFields (BindingFlags.Public | BindingFlags.Instance))
				if (f.DeclaringType != typeof (Behaviour))
					f.SetValue (c, f.GetValue (this));
			return c;
		}
	}

	public class Transform : Component
	{
		internal Transform parentT;
		internal readonly List<Transform> children = new List<Transform> ();
		Vector3 lp, ls = Vector3.one;
		Quaternion lr = Quaternion.identity;
		// The world pose, computed on demand and marked stale down the tree on every change.
		bool stale = true;
		Vector3 wp, ws;
		Quaternion wr;
		internal int stamp;
		static int stamps;

		public Vector3 localPosition { get { return lp; } set { lp = value; Changed (); } }
		public Quaternion localRotation { get { return lr; } set { lr = value; Changed (); } }
		public Vector3 localScale { get { return ls; } set { ls = value; Changed (); } }

		void Changed ()
		{
			if (stale)
				return;
			stale = true;
			foreach (Transform c in children)
				c.Changed ();
		}

		/// <summary>Brings the cached world pose up to date; the stamp changes whenever it does.</summary>
		internal void Pose ()
		{
			if (!stale)
				return;
			if (parentT == null) {
				wp = lp;
				wr = lr;
				ws = ls;
			} else {
				parentT.Pose ();
				wp = parentT.wp + parentT.wr * Vector3.Scale (parentT.ws, lp);
				wr = parentT.wr * lr;
				ws = Vector3.Scale (parentT.ws, ls);
			}
			stale = false;
			stamp = ++stamps;
		}

		public Transform parent {
			get { return parentT; }
			set {
				// The world pose is kept, as in Unity.
				Vector3 pos = position, scale = lossyScale;
				Quaternion rot = rotation;
				SetParentRaw (value);
				position = pos;
				rotation = rot;
				Vector3 ps = value == null ? Vector3.one : value.lossyScale;
				localScale = new Vector3 (Div (scale.x, ps.x), Div (scale.y, ps.y), Div (scale.z, ps.z));
			}
		}

		static float Div (float a, float b) { return b == 0 ? 0 : a / b; }

		internal void SetParentRaw (Transform p)
		{
			if (parentT != null)
				parentT.children.Remove (this);
			parentT = p;
			if (p != null)
				p.children.Add (this);
			Changed ();
			Physics.Changed ();
		}

		public Vector3 lossyScale { get { Pose (); return ws; } }
		public Vector3 TransformPoint (Vector3 p) { return position + rotation * Vector3.Scale (lossyScale, p); }

		public Vector3 position {
			get { Pose (); return wp; }
			set {
				if (parentT == null) {
					localPosition = value;
					return;
				}
				Vector3 s = parentT.lossyScale, d = Quaternion.Inverse (parentT.rotation) * (value - parentT.position);
				localPosition = new Vector3 (Div (d.x, s.x), Div (d.y, s.y), Div (d.z, s.z));
			}
		}

		public Quaternion rotation {
			get { Pose (); return wr; }
			set { localRotation = parentT == null ? value : Quaternion.Inverse (parentT.rotation) * value; }
		}

		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler (value); } }
		public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler (value); } }
		public int childCount { get { return children.Count; } }
		public Transform GetChild (int index) { return children[index]; }
		/// <summary>
		/// This matches direct children by exact name only; Unity's Transform.Find also takes a
		/// slash-separated path down several levels.
		/// </summary>
		public Transform Find (string name) { return children.FirstOrDefault (c => c.name == name); }
		public void Translate (Vector3 translation) { position += rotation * translation; }

		public void RotateAround (Vector3 point, Vector3 axis, float angle)
		{
			Quaternion q = Quaternion.AngleAxis (angle, axis);
			position = point + q * (position - point);
			rotation = q * rotation;
		}

		public void LookAt (Transform target) { LookAt (target.position); }
		public void LookAt (Vector3 worldPosition) { rotation = Quaternion.LookRotation (worldPosition - position, Vector3.up); }

		internal override Component CloneFor (GameObject owner)
		{
			var t = (Transform)Activator.CreateInstance (GetType ());
			t.go = owner;
			t.lp = lp;
			t.lr = lr;
			t.ls = ls;
			return t;
		}
	}

	public sealed class RectTransform : Transform { }
}
