/*
 * A coin waits a random 0.5 to 1.5 seconds, then glides to the object named collector and adds one
 * to the money preference when it touches it.
 */
using UnityEngine;
using System.Collections;

public class money : MonoBehaviour {
	private GameObject collector;
	private bool go;
	private float speed;
	
	
	IEnumerator Start () {
		yield return new WaitForSeconds(Random.Range(0.5f, 1.5f));
		go = true;
	}
	
	
	void Awake(){
		speed = Random.Range(0.2f, 0.225f);
		collector = GameObject.Find("collector");
	}
	
	void FixedUpdate ()
	{
		if(go == true){
			rigidbody.useGravity = false;
			go = true;
			// Covers 20 to 22.5% of the remaining gap each physics step, so it slows as it nears.
			transform.position = Vector3.Lerp(transform.position, collector.transform.position, speed);
		}
		
	}
	
	
	void OnTriggerEnter(Collider col){
		if(col.gameObject.tag == "collector" && go == true){
			PlayerPrefs.SetInt("money", PlayerPrefs.GetInt("money") + 1);

			Destroy(gameObject);
		}
	}
}
