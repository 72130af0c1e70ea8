/*
 * Spins this object about y by a fixed per-frame step of random sign and eases its x toward a
 * target re-rolled in -3 to 3 every second. Both stop while _game_value.paused is set.
 */
using UnityEngine;

public class tornado : MonoBehaviour {
	_game_value _game_value;
	
	float rx;
	
	float tempF;
	
	// Use this for initialization
	void Awake () {
		InvokeRepeating("Randomx", 0f, 1);
		_game_value = GameObject.Find("_game_value").GetComponent<_game_value>();
		if(Random.value > 0.5f){
			tempF = Random.Range(-5f, -3.75f) * 1.375f;
		}else{
			tempF = Random.Range(3.75f, 5f) * 1.375f;
		}
	}
	void Randomx(){
		rx = Random.Range(-3f, 3f);
	}
	// Update is called once per frame
	void Update () {
		if(!_game_value.paused){
			transform.position = Vector3.Lerp(transform.position, new Vector3(rx, transform.position.y, transform.position.z), 0.0125f);
			transform.eulerAngles += new Vector3(0,tempF,0);
		}
	}
}
