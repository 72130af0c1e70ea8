/*
 * Pushes its parent forward along z each physics step and destroys floor pieces 7.5 seconds after
 * they touch this trigger.
 */
using UnityEngine;

public class TriggerPusher : MonoBehaviour {
	GameObject player;
	
	float speed;
	// Use this for initialization
	void Awake () {
		speed = 0.245f;
		player = GameObject.Find ("player");
	}
	
	void OnTriggerEnter(Collider col){
		if(col.tag == "floor"){
			Destroy(col.gameObject, 7.5f);
		}
	}
	// Update is called once per frame
	void FixedUpdate () {
		if(Vector3.Distance(player.transform.position, transform.parent.transform.position) > 55){
			// Pulls the parent back to 55 units behind the player on z, keeping its x and y.
			transform.parent.transform.position = new Vector3(transform.parent.transform.position.x, transform.parent.transform.position.y, player.transform.position.z -55);
		}
		transform.parent.transform.position += new Vector3(0, 0, speed);
	}
}
