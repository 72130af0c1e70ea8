using UnityEngine;

public class zombie : MonoBehaviour {
	/// <summary>
	/// Set false in Awake so every spawned zombie starts alive.
	/// </summary>
	public bool dead;
	// Use this for initialization
	void Awake () {
		dead = false;
	}

}
