/*
 * Runs a coin-drop and ball-launch sequence. Each click on this object spawns a coin high above
 * the scene, and FixedUpdate watches every coin. When a coin falls through zero height, it is
 * destroyed, the monster's first child loses its collider, and the go coroutine starts. go pulses
 * the monster's scale and launches a spinning ball carrying a half-scale prize. The camera follows
 * the ball and zooms in once the ball drops low.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class _roll_sys : MonoBehaviour {
 
	private GameObject achpoint;
	private GameObject cam;
	private GameObject ball;
	private GameObject _monster;
	private GameObject floor;
	private List<GameObject> rollcoin = new List<GameObject>();

	private bool zoom;


	void Awake(){

		Screen.autorotateToLandscapeLeft  = false;
		Screen.autorotateToLandscapeRight = false;
		
		zoom =false;

		achpoint = GameObject.Find ("achpoint");
		cam      = GameObject.Find ("Main Camera");
		_monster = GameObject.Find ("_monster");
		floor    = GameObject.Find ("floor");

		floor.renderer.material.color= new Color( Random.Range(0.0f,1.0f),  Random.Range(0.0f,1.0f),  Random.Range(0.0f,1.0f));
		cam.camera.backgroundColor=   new Color( Random.Range(0.0f,1.0f),  Random.Range(0.0f,1.0f),  Random.Range(0.0f,1.0f));

	}

	void OnMouseDown(){

		// Every click adds another coin, and the list holds all coins that have not yet fallen.
		rollcoin.Add ((GameObject)Instantiate (Resources.Load ("perfab/rollcoin")));
		rollcoin[rollcoin.Count - 1].transform.position = new Vector3 (0,20,-1);
	}

	IEnumerator go(){

		yield return new WaitForSeconds(1f);

		for(int i=0;i<2;i++)
		 {
			yield return new WaitForSeconds(0.025f);
			_monster.transform.localScale*=0.99f;
		 }

		 GameObject prize      = (GameObject)Instantiate (Resources.Load ("perfab/_player02"));
		 ball                       = (GameObject)Instantiate (Resources.Load ("perfab/ball"));



		 prize.transform.localScale*=0.5f;
		 // The prize is placed at the ball's spawn point before parenting, so moving the ball next
		 // carries the prize with it.
		 prize.transform.position =ball.transform.position;
		 prize.transform.parent  =ball.transform;

		 ball.transform.position=achpoint.transform.position;
		 ball.transform.eulerAngles = new Vector3(Random.Range(0,360),Random.Range(0,360),Random.Range(0,360));

		 yield return new WaitForSeconds(0.25f);

		 ball.rigidbody.AddRelativeTorque(Vector3.up    *  Random.Range(500,750));
		 ball.rigidbody.AddRelativeTorque(Vector3.left  *  Random.Range(300,500));
		 ball.rigidbody.AddRelativeTorque(Vector3.right *  Random.Range(300,500));
		 ball.rigidbody.AddForce         (Vector3.up    *  Random.Range(1000,1250));

		 ball.rigidbody.AddForce        (new Vector3(0,0,-1) *  Random.Range(100,200));

		for(int i=0;i<2;i++)
		 {
			yield return new WaitForSeconds(0.025f);
			_monster.transform.localScale*=1.01f;
		 }


	}


	void FixedUpdate(){

		// The ball stays null until go first runs.
		if (ball) {
			
			cam.transform.LookAt (ball.transform.position);

			if(ball.transform.position.y<1f){
				
				// Once set, zoom is never cleared, so the zoom continues even after the ball
				// bounces back up.
				zoom=true;

			}

		}

		if(zoom){
						
			// Each step covers 2.5% of the remaining gap to 10, for example 60 becomes 58.75.
			cam.camera.fieldOfView=Mathf.Lerp(cam.camera.fieldOfView,10f,0.025f);

			if(cam.camera.fieldOfView<11f){

			}
		}

		// Iterating over a copy allows the Remove call inside the loop.
		foreach (GameObject coin in rollcoin.ToArray ()) {
			
			if (coin.transform.GetChild(0).transform.position.y < 0f) {

				Destroy (_monster.transform.GetChild (0).collider);
				Destroy (coin);
				rollcoin.Remove (coin);
				// Each fallen coin starts its own go, and ball then refers to the latest ball
				// spawned.
				StartCoroutine (go ());
			}
		}



	 }
}
