// Stand-in for Unity 4's static services: Time, Input, Screen, Application, PlayerPrefs, Resources,
// Debug, Handheld and Social. The host sets input and steps time through Engine.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
	public static class Time
	{
		internal static float now, fixedNow, levelStart, frameDelta;
		internal static bool inFixed;
		public static float timeScale = 1;
		public static float time { get { return inFixed ? fixedNow : now; } }
		public static float deltaTime { get { return inFixed ? Physics.Step : frameDelta; } }
		public static float timeSinceLevelLoad { get { return time - levelStart; } }
	}

	public static class Input
	{
		internal static readonly HashSet<string> keys = new HashSet<string> ();
		internal static bool fireDown, fireUp;
		public static int touchCount;
		public static Vector3 mousePosition;
		public static bool GetKey (string name) { return keys.Contains (name); }
		/// <summary>
		/// Any button other than Fire1 reads false in this stub; Unity throws for a name not set up
		/// in the input manager.
		/// </summary>
		public static bool GetButtonDown (string buttonName) { return buttonName == "Fire1" && fireDown; }
		public static bool GetButtonUp (string buttonName) { return buttonName == "Fire1" && fireUp; }
	}

	public enum ScreenOrientation { Portrait = 1, LandscapeLeft = 3 }

	public static class Screen
	{
		public static int width = 640, height = 1136;
		public static ScreenOrientation orientation = ScreenOrientation.Portrait;
		public static bool autorotateToPortrait = true, autorotateToPortraitUpsideDown = true, autorotateToLandscapeLeft = true, autorotateToLandscapeRight = true;
	}

	public static class Application
	{
		internal static int level = -1, pendingLevel = -1;
		public static int targetFrameRate;
		public static int loadedLevel { get { return level; } }
		public static string loadedLevelName { get { return Engine.Scenes[level].name; } }
		public static void LoadLevel (int index) { pendingLevel = index; }
		/// <summary>
		/// The URL is only printed; Unity opens it.
		/// </summary>
		public static void OpenURL (string url) { Console.WriteLine ("open url: " + url); }
	}

	/// <summary>One store: a key holds one value, the last Set wins, a missing key reads 0.</summary>
	public static class PlayerPrefs
	{
		internal static readonly Dictionary<string, double> store = new Dictionary<string, double> ();
		/// <summary>
		/// Ints and floats share one store here, so GetInt on a float key truncates it; Unity keeps
		/// the types apart and gives the default for a key of the other type.
		/// </summary>
		public static int GetInt (string key) { double v; return store.TryGetValue (key, out v) ? (int)v : 0; }
		public static float GetFloat (string key) { double v; return store.TryGetValue (key, out v) ? (float)v : 0; }
		public static void SetInt (string key, int value) { store[key] = value; }
		public static void SetFloat (string key, float value) { store[key] = value; }
		public static void DeleteAll () { store.Clear (); }

		internal static string Format (double v) { return v.ToString ("R", CultureInfo.InvariantCulture); }
	}

	public static class Resources
	{
		public static Object Load (string path) { return Engine.LoadResource (path); }
		public static T Load<T> (string path) where T : Object { return Engine.LoadResource (path) as T; }
	}

	public static class Debug
	{
		public static void Log (object message) { Console.WriteLine (message); }
	}

	public enum AndroidActivityIndicatorStyle { Large = 0 }

	public static class Handheld
	{
		public static void SetActivityIndicatorStyle (AndroidActivityIndicatorStyle style) { }
		public static void StartActivityIndicator () { Console.WriteLine ("activity indicator: on"); }
		public static void StopActivityIndicator () { Console.WriteLine ("activity indicator: off"); }
	}

	/// <summary>Social with a local player only: sign-in always succeeds, scores are kept.</summary>
	public static class Social
	{
		public class LocalUser
		{
			public bool authenticated;
			public void Authenticate (Action<bool> callback)
			{
				authenticated = true;
				Console.WriteLine ("social: signed in");
				callback (true);
			}
		}

		public static LocalUser localUser = new LocalUser ();
		public static readonly Dictionary<string, long> scores = new Dictionary<string, long> ();

		public static void ReportScore (long score, string board, Action<bool> callback)
		{
			scores[board] = score;
			Console.WriteLine ("social: score " + score + " to " + board);
			callback (true);
		}

		public static void ShowLeaderboardUI () { Console.WriteLine ("social: leaderboard shown"); }
	}
}
