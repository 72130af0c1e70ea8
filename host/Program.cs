// The start: plays Unity's part for the game's scripts. Usage: Host [shop|lvl0|roll] [SCRIPT]
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

static class Program
{
	static int Main (string[] args)
	{
		// Invariant culture makes float.Parse and the "F1"/"F2" output use '.' whatever the
		// machine's locale.
		CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		// Engine.Scenes is only filled by Setup, so Setup must run before the scene name is
		// checked.
		Scenes.Setup ();
		string scene = args.Length > 0 ? args[0] : "shop";
		if (!Engine.Scenes.Any (s => s.name == scene)) {
			Console.Error.WriteLine ("unknown scene: " + scene + " (shop, lvl0 or roll)");
			// Exit code 2 for an unknown scene name; prefs are neither loaded nor saved in that
			// case.
			return 2;
		}
		// Commands come from the script file when one is named, otherwise from standard input.
		TextReader input = args.Length > 1 ? File.OpenText (args[1]) : Console.In;
		Engine.LoadPrefs ("playerprefs.txt");
		// Seeds given before any other command also seed the scene's own start.
		bool started = false;
		string line;
		while ((line = input.ReadLine ()) != null) {
			if (line.Trim () == "" || line.StartsWith ("#"))
				continue;
			string[] w = line.Split (new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
			// Because the scene starts at the first non-seed command, leading seed lines print no
			// status line.
			if (!started && w[0] != "seed") {
				Scenes.Start (scene);
				started = true;
			}
			Command (w);
			if (started)
				Console.WriteLine (Status ());
		}
		// An empty script, or one with only seeds, still starts the scene so that its Build runs
		// before prefs are saved.
		if (!started)
			Scenes.Start (scene);
		Engine.SavePrefs ("playerprefs.txt");
		return 0;
	}

	static void Command (string[] w)
	{
		switch (w[0]) {
		case "wait":
			Engine.Run (float.Parse (w[1]));
			break;
		// The key is down for exactly the given number of seconds, then released.
		case "hold":
			Engine.SetKey (w[1], true);
			Engine.Run (float.Parse (w[2]));
			Engine.SetKey (w[1], false);
			break;
		case "touch":
			// Any side other than "left" touches at three quarters of the screen width.
			Engine.SetTouch (Screen.width * (w[1] == "left" ? 0.25f : 0.75f));
			Engine.Run (float.Parse (w[2]));
			Engine.SetTouch (null);
			break;
		case "tap":
			GameObject target = GameObject.Find (w[1]);
			if (target)
				Engine.Tap (target);
			else
				Console.WriteLine ("no object " + w[1]);
			break;
		case "click":
			Click (w[1], w[2]);
			break;
		case "seed":
			UnityEngine.Random.seed = int.Parse (w[1]);
			break;
		case "prefs":
			foreach (string p in Engine.Prefs ())
				Console.WriteLine (p);
			break;
		default:
			Console.WriteLine ("unknown command: " + w[0]);
			break;
		}
	}

	/// <summary>A UI button's OnClick: the named method on the object's scripts, then one frame.</summary>
	static void Click (string name, string method)
	{
		GameObject g = GameObject.Find (name);
		if (!g) {
			Console.WriteLine ("no object " + name);
			return;
		}
		foreach (MonoBehaviour mb in g.GetComponents<MonoBehaviour> ()) {
			// Only a public, parameterless instance method matches, and every script on the object
			// that has one is called in component order; an exception is printed and the remaining
			// scripts still run.
			MethodInfo m = mb.GetType ().GetMethod (method, BindingFlags.Public | BindingFlags.Instance, Type.EmptyTypes);
			try {
				if (m != null)
					m.Invoke (mb, null);
			} catch (TargetInvocationException e) {
				Console.WriteLine ("exception: " + e.InnerException.GetType ().Name + ": " + e.InnerException.Message);
			}
		}
		// One frame follows the calls, so their effects show up in the status line.
		Engine.Frame ();
	}

	static string Status ()
	{
		string s = Application.loadedLevelName + " t=" + Time.timeSinceLevelLoad.ToString ("F2");
		GameObject player = GameObject.Find ("player");
		if (player)
			s += " player=" + player.transform.position + " yaw=" + player.transform.eulerAngles.y.ToString ("F1") + Street.Ahead (player.transform.position.z) + Hits.Status ();
		// Every active object with an enabled UI Text, or with any TextMesh, adds name="text" to
		// the status line.
		foreach (GameObject g in Engine.Objects.Where (g => g.activeInHierarchy)) {
			var text = g.GetComponent<UnityEngine.UI.Text> ();
			if (text && text.enabled)
				s += " " + g.name + "=\"" + text.text + "\"";
			var mesh = g.GetComponent<TextMesh> ();
			if (mesh)
				s += " " + g.name + "=\"" + mesh.text + "\"";
		}
		return s;
	}
}
