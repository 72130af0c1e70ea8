/*
 * Makes an oil slick that, each time a player-tagged collider enters it, puffs smoke and jolts the
 * player's heading. This happens 20 times over about one to three seconds.
 */
using UnityEngine;
using System.Collections;

public class oil : MonoBehaviour {
	private GameObject player;
	private GameObject osmoke;
	private GameObject osmoke2;

	void Awake(){
		transform.eulerAngles -= new Vector3(90, 0, 0);
		player = GameObject.Find("player");
		osmoke = GameObject.Find("osmoke");
		osmoke2 = GameObject.Find("osmoke2");

		float size = Random.Range(0.75f, 1f);
		transform.localScale = new Vector3(size, size, size);
	}


	
	
	void OnTriggerEnter(Collider other){
		if (other.tag == "player"){
			StartCoroutine(oiling());
		}
	}
	
	
	IEnumerator oiling(){
		// Each entry starts its own run, so repeated entries overlap and their jolts add up.
		for(int i = 0; i < 20; i++){
			osmoke.particleSystem.Emit(1);
			osmoke2.particleSystem.Emit(1);
			yield return new WaitForSeconds(Random.Range(0.05f, 0.15f));
			player.transform.eulerAngles += new Vector3(0, Random.Range(-3.75f, 3.75f), 0);
		}
	}
}
