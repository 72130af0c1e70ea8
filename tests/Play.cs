// Starts a scene through host/'s scene list with a clean engine, cleared prefs and a fixed seed.
using System;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

static class Play
{
	public static void Start (string scene, Action prefs = null, int seed = 1)
	{
		Engine.Reset ();
		PlayerPrefs.DeleteAll ();
		if (prefs != null)
			prefs ();
		UnityEngine.Random.seed = seed;
		Scenes.Start (scene);
	}

	public static T Find<T> (string name) where T : Component { return GameObject.Find (name).GetComponent<T> (); }

	public static void Hold (string key, float seconds)
	{
		Engine.SetKey (key, true);
		Engine.Run (seconds);
		Engine.SetKey (key, false);
	}
}
