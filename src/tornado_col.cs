/*
 * Acts as the trigger of a moving hazard. It flings other rigidbodies that enter and kills the
 * player on contact, and each physics step it sets its audio volume and shakes the main camera
 * based on the player's distance.
 */
using UnityEngine;
using System.Collections;

public class tornado_col:MonoBehaviour{
	GameObject cam;
	GameObject player;
	
	bool shaking;
	float tempshakeF;
	
	CarController car;
	void Awake(){
		car = GameObject.Find("player").GetComponent<CarController>();
		
		tempshakeF = 0;
		
		player = GameObject.Find("player");
		cam = GameObject.Find("Main Camera");
	}
	
	void OnTriggerEnter(Collider col){
		if(col.gameObject.rigidbody && col.gameObject.name != "col" && col.gameObject.tag != "player"){
			// Objects whose names start with "_en" are detached from their parent and destroyed
			// after 10 seconds.
			if(col.gameObject.name.Substring(0, 3) == "_en"){
				col.gameObject.transform.parent = null;
				Destroy(col.gameObject , 10);
			}
			col.gameObject.rigidbody.constraints = RigidbodyConstraints.None;
			col.gameObject.rigidbody.mass = 12.5f;
			col.gameObject.rigidbody.useGravity = true;
			col.gameObject.rigidbody.AddTorque(Random.Range(-3000, 3000), Random.Range(-3000, 3000), Random.Range(-3000, 3000));
			col.gameObject.rigidbody.AddForce(Vector3.up * Random.Range(2500,5000));
			col.gameObject.rigidbody.AddForce(new Vector3(Random.Range(-1f,1f), 0, Random.Range(0.25f,1f)) * Random.Range(1000,3000));
		}
		// car.dead keeps the death sequence from running twice. The ko sound plays from a
		// temporary object destroyed after 5 seconds.
		if(col.gameObject.tag == "player" && !car.dead){
			car.dead = true;
			car.run = false;

			col.gameObject.GetComponent<CollisionHandler>().playerdie();
			
			GameObject temp = new GameObject("tempsound");
			temp.AddComponent<AudioSource>();
			temp.audio.clip = (AudioClip)Resources.Load("sound/ko");
			temp.audio.Play();
			Destroy(temp, 5f);
		}
	}
	void FixedUpdate () {
		
		float dis = Vector3.Distance(player.transform.position, transform.position);
		
		// Volume is 7.5 divided by distance, so 15 units gives 0.5 and 7.5 units gives 1.
		audio.volume = (7.5f)/dis;
		
		if(dis < 22.5f){
			// Within 22.5 units the shake amplitude is 2/dis, so 10 units gives 0.2. A coroutine
			// starts every step, but shake does nothing while another one is running.
			tempshakeF = 2 / dis;
			StartCoroutine(shake());
		}
	}
	IEnumerator shake(){
		// Nudges the camera three times, 0.0075 seconds apart, by up to tempshakeF on each axis.
		if(!shaking){
			shaking = true;
			for(int i = 0; i < 3; i++){
				cam.transform.position += new Vector3(Random.Range(-tempshakeF, tempshakeF), Random.Range(-tempshakeF, tempshakeF), Random.Range(-tempshakeF, tempshakeF));
				yield return new WaitForSeconds(0.0075f);
			}
			shaking = false;
		}
	}
}
