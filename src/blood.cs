/*
 * Handles a zombie body part's collisions, its blood effects and the dead flag on the parent's
 * zombie component. A hit from the player counts a kill in PlayerPrefs, sprays blood and knocks
 * the part away with a force scaled by the car's speed2. After a two-second grace period set by
 * Start, any collision except with enemy or money objects also kills the zombie. A broken joint
 * kills it as well.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class blood : MonoBehaviour {
	bool go;
	CarController car;
	string temp;
	GameObject player;
	GameObject objgroup;
	float spawnedtime;
	void Awake(){
		spawnedtime = Time.time;
		this.car = GameObject.Find("player").GetComponent<CarController>();
		player = GameObject.Find("player");
		objgroup = GameObject.Find("objgroup");
	}
	IEnumerator Start () {
		go = false;
		yield return new WaitForSeconds(2);
		go = true;
	}
	
	void OnCollisionEnter(Collision col) {
		// Measured from this part's own spawn time, not from level load.
		if(col.gameObject.tag == "enemy" && Time.time - spawnedtime<=1 || col.gameObject.tag == "money" && Time.time - spawnedtime<=1){
			if(col.transform.parent.gameObject.tag == "enemy" || col.transform.parent.gameObject.tag == "money"){
				Destroy(col.transform.parent.gameObject);
			}
		}
		if(col.gameObject.tag == "player"){
			if(!transform.parent.gameObject.GetComponent<zombie>().dead){
				// Read before dead is set below, so only the first player hit on a living zombie
				// increments killed.
				PlayerPrefs.SetInt("killed", PlayerPrefs.GetInt("killed") + 1);
			}
			transform.parent.gameObject.GetComponent<zombie>().dead = true;
			ContactPoint contact = col.contacts[0];
			GameObject blood = (GameObject)Instantiate(Resources.Load("Perfab/blood3"), contact.point, Quaternion.identity);
			blood.transform.LookAt(player.transform);
			blood.transform.eulerAngles += new Vector3(0, 180, 0);
			blood.transform.parent = objgroup.transform;
			Destroy(blood, 3f);
			Vector3 dir = transform.position-contact.point;
			// dir points from the contact to the part; speed2 + 0.1 keeps a push even at zero
			// speed.
			rigidbody.AddForce(dir*(3000 * (car.speed2+0.1f)*5));
		}

		// Once go is true, any collision except with coins, chests and zombie parts marks the
		// zombie dead.
		if(go && col.gameObject.tag != "money" && col.gameObject.tag != "enemy"){
			transform.parent.gameObject.GetComponent<zombie>().dead = true;
			ContactPoint contact = col.contacts[0];
			GameObject blood = (GameObject)Instantiate(Resources.Load("Perfab/blood2"), contact.point, Quaternion.identity);
			blood.transform.parent = transform;
			Destroy(blood, 3f);
		}
	}

	IEnumerator fontsize(){
		GameObject.Find("Text1").GetComponent<UnityEngine.UI.Text>().fontSize = 81;
		GameObject.Find("Text2").GetComponent<UnityEngine.UI.Text>().fontSize = 81;
		yield return new WaitForSeconds(0.05f);
		GameObject.Find("Text1").GetComponent<UnityEngine.UI.Text>().fontSize = 72;
		GameObject.Find("Text2").GetComponent<UnityEngine.UI.Text>().fontSize = 72;
		yield return new WaitForSeconds(0.025f);
		GameObject.Find("Text1").GetComponent<UnityEngine.UI.Text>().fontSize = 63;
		GameObject.Find("Text2").GetComponent<UnityEngine.UI.Text>().fontSize = 63;
		yield return new WaitForSeconds(0.025f);
		GameObject.Find("Text1").GetComponent<UnityEngine.UI.Text>().fontSize = 56;
		GameObject.Find("Text2").GetComponent<UnityEngine.UI.Text>().fontSize = 56;
	}
	void OnJointBreak() {
		transform.parent.gameObject.GetComponent<zombie>().dead = true;
		// The first second of the level gets no blood, but the dead flag is set regardless.
		if(Time.timeSinceLevelLoad > 1){
			GameObject blood = (GameObject)Instantiate(Resources.Load("Perfab/blood"), transform.position, Quaternion.identity);
			blood.transform.parent = transform;
			Destroy(blood, 10f);								
		}
	}
}
