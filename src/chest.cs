/*
 * Turns a spinning pickup into a counter: the first touch from a "player"-tagged collider plays a
 * sound and adds one to the PlayerPrefs value named after this object.
 */
using UnityEngine;

public class chest : MonoBehaviour {
private bool dead;
GameObject player;

void Awake () {
player = GameObject.Find("player");
dead = false;
}

void OnTriggerEnter(Collider col){
	if(col.gameObject.tag == "player"){
		// The dead flag stops a second trigger from counting twice during the 1-second delay
		// before Destroy.
		if(!dead){
		dead = true;
		gameObject.AddComponent<AudioSource>();
		gameObject.audio.clip = (AudioClip)Resources.Load("sound/c01");
		gameObject.audio.Play();
		PlayerPrefs.SetInt(gameObject.name, PlayerPrefs.GetInt(gameObject.name) + 1);
		Destroy(gameObject, 1);
		}
	}
}

void Update () {
	transform.eulerAngles += new Vector3(0, 2f, 0);
	if(dead){
	// After pickup the object moves 25% of the way to the player and shrinks by 25% each frame
	// until it is destroyed.
	transform.position = Vector3.Lerp(transform.position, player.transform.position, 0.25f);
	transform.localScale = Vector3.Lerp(transform.localScale, new Vector3(0, 0, 0), 0.25f);
	}
}
}
