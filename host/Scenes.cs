// The scene list (level 0 shop, level 1 lvl0, level 2 roll) and the art that scripts load by path.
using System.Linq;
using UnityEngine;

public static class Scenes
{
	static bool ready;

	public static void Setup ()
	{
		if (ready)
			return;
		ready = true;
		Engine.Scenes.Add (("shop", Shop.Build));
		Engine.Scenes.Add (("lvl0", Lvl0.Build));
		Engine.Scenes.Add (("roll", Roll.Build));
		Build.Art<AudioClip> ("sound/explo1", "sound/explo2", "sound/explo3", "sound/dead", "sound/c01", "sound/gift", "sound/honk1", "sound/honk2",
			"sound/honk3", "sound/ko", "sound/explosion", "sound/wow", "sound/coin5", "sound/error2", "sound/purchase", "sound/buy");
		Build.Art<Sprite> ("img/icon2", "img/icon2b", "img/icon2c", "img/icon3", "img/icon3a");
		Build.Art<PhysicMaterial> ("Physic Materials/Rubber");
		for (int i = 1; i <= 5; i++)
			Engine.Register ("Materials/dust" + i, () => Build.Mat (Color.white));
		Lvl0.Prefabs ();
		Shop.Prefabs ();
		Roll.Prefabs ();
	}

	/// <summary>Starts a level by its name, as the host and tests do.</summary>
	public static void Start (string name)
	{
		Setup ();
		Engine.LoadLevel (Engine.Scenes.FindIndex (s => s.name == name));
	}
}
