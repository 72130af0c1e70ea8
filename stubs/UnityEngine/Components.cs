// Stand-in for Unity 4's built-in components and assets: renderers and materials, camera, light,
// particles, audio, text meshes and placeholder art. Nothing is drawn or heard; the values are kept.
using System;

namespace UnityEngine
{
	public class Material : Object
	{
		public Color color = Color.white;
		public Material (Shader shader) { name = shader ? shader.name : "Default"; }
		internal Material (Material source) { name = source.name + " (Instance)"; color = source.color; }
	}

	public class Shader : Object
	{
		/// <summary>
		/// This stub always gives a new shader with the requested name; in Unity, a name that is
		/// not found gives null.
		/// </summary>
		public static Shader Find (string name) { return new Shader { name = name }; }
	}

	public class Sprite : Object { }

	public class AudioClip : Object { }

	public class PhysicMaterial : Object { }

	public class Renderer : Component
	{
		public bool enabled = true;
		Material shared, own;
		internal bool rendered;

		/// <summary>The first read gives this renderer its own copy, as in Unity.</summary>
		public Material material {
			get {
				if (own == null && shared != null)
					own = new Material (shared);
				return own;
			}
			set { shared = value; own = value; }
		}

		public bool isVisible { get { return rendered && enabled; } }

		internal override Component CloneFor (GameObject owner)
		{
			var r = (Renderer)base.CloneFor (owner);
			r.own = null;
			r.rendered = false;
			return r;
		}
	}

	public class MeshRenderer : Renderer { }

	public class Camera : Behaviour
	{
		public Color backgroundColor;
		public float fieldOfView = 60, orthographicSize = 5;
		public bool orthographic;

		public static Camera main {
			get {
				GameObject g = Engine.FindTagged ("MainCamera");
				return g ? g.camera : null;
			}
		}

		float Aspect { get { return (float)Screen.width / Screen.height; } }
		float TanHalf { get { return (float)Math.Tan (fieldOfView * Mathf.Deg2Rad / 2); } }

		public Ray ScreenPointToRay (Vector3 p)
		{
			float nx = p.x / Screen.width * 2 - 1, ny = p.y / Screen.height * 2 - 1;
			Quaternion rot = transform.rotation;
			if (orthographic)
				return new Ray (transform.position + rot * new Vector3 (nx * orthographicSize * Aspect, ny * orthographicSize, 0), rot * Vector3.forward);
			return new Ray (transform.position, rot * new Vector3 (nx * TanHalf * Aspect, ny * TanHalf, 1));
		}

		public Vector3 WorldToScreenPoint (Vector3 p)
		{
			Vector3 l = Quaternion.Inverse (transform.rotation) * (p - transform.position);
			float sx = orthographic ? orthographicSize * Aspect : l.z * TanHalf * Aspect, sy = orthographic ? orthographicSize : l.z * TanHalf;
			return new Vector3 ((l.x / sx + 1) / 2 * Screen.width, (l.y / sy + 1) / 2 * Screen.height, l.z);
		}
	}

	public class Light : Behaviour
	{
		public Color color = Color.white;
		public float intensity = 1, range = 10;
	}

	public class ParticleSystem : Component
	{
		public float emissionRate;
		public bool enableEmission = true, isPlaying;
		public int particleCount;
		public void Play () { isPlaying = true; }
		/// <summary>
		/// Emit only adds to particleCount, and nothing here ever lowers it; Unity's particles
		/// spawn and then die.
		/// </summary>
		public void Emit (int count) { particleCount += count; }
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float pitch = 1;
		float vol = 1;
		public bool isPlaying;
		public float volume { get { return vol; } set { vol = Mathf.Clamp01 (value); } }
		public void Play () { isPlaying = true; }
		public void Stop () { isPlaying = false; }
	}

	public static class AudioListener
	{
		public static bool pause;
	}

	public class TextMesh : Component
	{
		public string text = "";
		public float characterSize = 1;
		public Color color = Color.white;
	}
}
