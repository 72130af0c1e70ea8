/*
 * Gives each block a random dust material on wake; a block named roar also acts as a dropping
 * bomb. pos() blinks a renderer with shrinking intervals and then lowers the target height, and
 * Update lerps the parent toward it. The first time the parent reaches y <= 0, the block plays
 * particles, shakes the camera if the player is within 15 units, and pushes nearby rigidbodies.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class block : MonoBehaviour {
	bool done;
	GameObject player;
	float temp;
	void OnCollisionEnter(Collision col) {
		// Each tag test is paired with the time check, so only the first second of the level
		// counts. The parent is destroyed only if it is also tagged enemy or money.
		if(col.gameObject.tag == "enemy" && Time.timeSinceLevelLoad < 1 || col.gameObject.tag == "money" && Time.timeSinceLevelLoad < 1){
			if(col.transform.parent.gameObject.tag == "enemy" || col.transform.parent.gameObject.tag == "money"){
				Destroy(col.transform.parent.gameObject);
			}
		}
	}
	void Awake () {
		// With int arguments the max is excluded, so r is 1 to 5 and one branch always matches.
		float r = Random.Range(1, 6);
		if(r==1){
			renderer.material = (Material)Resources.Load("Materials/dust1");
		}else if(r==2){
			renderer.material = (Material)Resources.Load("Materials/dust2");
		}else if(r==3){
			renderer.material = (Material)Resources.Load("Materials/dust3");
		}else if(r==4){
			renderer.material = (Material)Resources.Load("Materials/dust4");
		}else if(r==5){
			renderer.material = (Material)Resources.Load("Materials/dust5");
		}
		tempshakeF = 0;
		player = GameObject.Find("player");
		cam = GameObject.Find("Main Camera");
		done = false;
		if(name == "roar"){
			// The parent stays high at 100.5 until pos() lowers the target.
			temp = 100.5f;
			StartCoroutine(pos());
		}
	}

	void Update () {
		if(name == "roar"){
			// Each frame covers 37.5% of the remaining gap. From 100.5 toward -0.5, the first
			// frame moves about 37.9 units.
			transform.parent.localPosition = Vector3.Lerp(transform.parent.localPosition, new Vector3(0, temp, 0), 0.375f);
			// done makes the blast fire once, even though the parent keeps settling near -0.5.
			if(transform.parent.transform.position.y <= 0 && !done){

				done = true;

				float distance = Vector3.Distance(player.transform.position, transform.position);

				if(distance<15){
					// Shake strength falls with distance: 0.4 at 5 units, about 0.14 at 14.
					tempshakeF = 2/distance;
					StartCoroutine(shake());
				}
				transform.GetChild(0).gameObject.particleSystem.Play();
				float radius = 15;
				// This equals 3000 times the parent's x scale, so 750 at scale 0.25; each push
				// divides it by the hit's distance.
				float power = 750 / (0.25F / transform.parent.localScale.x);
				Vector3 explosionPos = transform.position;
				Collider[] colliders = Physics.OverlapSphere(explosionPos, radius);
				foreach (Collider hit in colliders) {
					// Objects named _en..., tagged block and within 7.5 units get smoke and a
					// push; the branches below may push them again.
					if (hit && hit.rigidbody && hit.gameObject.name.Substring(0, 3) == "_en" && hit.tag == "block" && Vector3.Distance(transform.position, hit.gameObject.transform.position)<7.5f){
						hit.gameObject.GetComponent<front_detect>().gensmoke();

						hit.rigidbody.AddExplosionForce(power / Vector3.Distance(hit.gameObject.transform.position, transform.position), explosionPos, radius, 5F);
					}
					if (hit && hit.rigidbody && hit.gameObject.renderer){
						if(hit.transform.parent.name == "__car_arrow_car(Clone)"){
							GameObject boom = (GameObject)Instantiate(_game_value.objarr[29], hit.gameObject.transform.position, Quaternion.identity); 
							boom.transform.parent = hit.gameObject.transform;
							hit.rigidbody.AddExplosionForce(power / Vector3.Distance(hit.gameObject.transform.position, transform.position), explosionPos, radius, 5F);
						}else if(hit.transform.parent.name == "__car_ice_cream_cone"){
							hit.rigidbody.AddExplosionForce(power / Vector3.Distance(hit.gameObject.transform.position, transform.position), explosionPos, radius, 5F);
						}else if(hit.collider.gameObject.tag == "enemy" && hit.gameObject.renderer.isVisible){
							if(Vector3.Distance(hit.gameObject.transform.position, transform.position) <= 7.5f){
								if(!hit.transform.parent.gameObject.GetComponent<zombie>().dead){
									hit.transform.parent.gameObject.GetComponent<zombie>().dead = true;
									GameObject blood = (GameObject)Instantiate(Resources.Load("Perfab/blood3"), hit.gameObject.transform.position, Quaternion.identity);
									blood.transform.parent = hit.gameObject.transform;
									blood.transform.LookAt(transform);
									blood.transform.eulerAngles += new Vector3(0, 180, 0);
								}
								if(hit.gameObject.name == "head"){
									GameObject blood2 = (GameObject)Instantiate(Resources.Load("Perfab/blood"), hit.gameObject.transform.position, Quaternion.identity);
									blood2.transform.parent = hit.gameObject.transform;
									Destroy(blood2, 5);
								}
							}
							hit.rigidbody.AddExplosionForce(power / Vector3.Distance(hit.gameObject.transform.position, transform.position), explosionPos, radius, 5F);
						}
					}
				}
			}
		}
	}
	/// <summary>
	/// Blink intervals halve from 0.5 s to 0.125 s, then the -0.5 target releases the drop.
	/// </summary>
	IEnumerator pos(){
		yield return new WaitForSeconds(0.5f);
		transform.parent.transform.parent.GetChild(1).renderer.enabled = false;
		yield return new WaitForSeconds(0.5f);
		transform.parent.transform.parent.GetChild(1).renderer.enabled = true;
		yield return new WaitForSeconds(0.25f);
		transform.parent.transform.parent.GetChild(1).renderer.enabled = false;
		yield return new WaitForSeconds(0.25f);
		transform.parent.transform.parent.GetChild(1).renderer.enabled = true;
		yield return new WaitForSeconds(0.125f);
		transform.parent.transform.parent.GetChild(1).renderer.enabled = false;
		yield return new WaitForSeconds(0.125f);
		transform.parent.transform.parent.GetChild(1).renderer.enabled = true;
		yield return new WaitForSeconds(0.125f);
		transform.parent.transform.parent.GetChild(1).renderer.enabled = false;
		yield return new WaitForSeconds(0.125f);
		transform.parent.transform.parent.GetChild(1).renderer.enabled = true;
		yield return new WaitForSeconds(0.125f);
		transform.parent.transform.parent.GetChild(1).renderer.enabled = false;
		yield return new WaitForSeconds(0.125f);
		transform.parent.transform.parent.GetChild(1).renderer.enabled = true;
		yield return new WaitForSeconds(0.125f);
		transform.parent.transform.parent.GetChild(1).renderer.enabled = false;
		temp = -0.5f;
	}
	
	float tempshakeF = 0;
	GameObject cam;
	bool shaking = false;
	
	IEnumerator shake(){
		// Guards against overlapping shakes. Each shake adds an AudioSource, plays the explosion
		// sound and emits debris in the block's material.
		if(!shaking){
			transform.GetChild(2).particleSystem.renderer.material = gameObject.renderer.material;
			transform.GetChild(2).particleSystem.Emit(10000);
			gameObject.AddComponent<AudioSource>();
			gameObject.audio.clip=(AudioClip)Resources.Load("sound/explosion");
			gameObject.audio.Play (); 
			shaking=true;
			for(int i = 0; i <5; i++){
				// Five jolts of up to tempshakeF per axis.
				cam.transform.position += new Vector3(Random.Range(-tempshakeF, tempshakeF), Random.Range(-tempshakeF, tempshakeF), Random.Range(-tempshakeF, tempshakeF));
				yield return new WaitForSeconds(0.0075f);
			}
			shaking=false;
		}
	}
}
