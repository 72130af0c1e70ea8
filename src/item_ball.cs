/*
 * Makes a spinning pickup that reacts to the first touch by a player-tagged collider. It plays a
 * gift sound on the player and applies an effect chosen by the name of its first child: repair,
 * shield or speed. Each effect spawns a floating label from _game_value.objarr[34] and destroys
 * the pickup.
 */
using UnityEngine;

public class item_ball : MonoBehaviour {
	private CarController car;
	/// <summary>
	/// Set on the first player hit so repeat trigger calls before the deferred Destroy runs are
	/// ignored; nothing clears it again.
	/// </summary>
	private bool dead;

	void Awake(){
		dead = false;
		car = GameObject.Find("player").GetComponent<CarController>();
	}

	void Update () {
		// Turns 3 degrees per rendered frame, so the spin speed follows the frame rate.
		transform.eulerAngles += new Vector3(0, 3, 0);
	}
	
	
	void OnTriggerEnter(Collider col){
		if(col.gameObject.tag == "player" && dead == false){
			dead = true;
			col.gameObject.AddComponent<AudioSource>();
			col.gameObject.audio.clip = (AudioClip)Resources.Load("sound/gift");
			col.gameObject.audio.Play();

			// The branch is picked by the first child's exact name, including the (Clone) suffix
			// from instantiation. With any other name the sound still plays and dead is set, but
			// the ball stays in place.
			if(gameObject.transform.GetChild(0).name == "_spala(Clone)"){
				GameObject temp = (GameObject)Instantiate(_game_value.objarr[34], transform.position + new Vector3(0, 0, 0), Quaternion.identity);
				// Both label children shrink to 75%, but only child 0 is turned white; child 1
				// keeps its prefab color.
				temp.transform.GetChild(0).gameObject.GetComponent<TextMesh>().characterSize *= 0.75f;
				temp.transform.GetChild(1).gameObject.GetComponent<TextMesh>().characterSize *= 0.75f;
				temp.transform.GetChild(0).gameObject.GetComponent<TextMesh>().color = new Color(1, 1, 1);
				temp.transform.GetChild(0).gameObject.GetComponent<TextMesh>().text = "REPAIRED";
				temp.transform.GetChild(1).gameObject.GetComponent<TextMesh>().text = "REPAIRED";
				// Integer Random.Range excludes its max, so the tilt is -10 to 9 degrees.
				temp.transform.eulerAngles += new Vector3(0, Random.Range(-10, 10), 0);
				// Writes hp as 2 outright rather than adding to the stored value.
				PlayerPrefs.SetInt("hp", 2);
				Destroy(gameObject);
			}else if(gameObject.transform.GetChild(0).name == "_shield(Clone)"){
				GameObject temp = (GameObject)Instantiate(_game_value.objarr[34], transform.position + new Vector3(0, 0, 0), Quaternion.identity);
				temp.transform.GetChild(0).gameObject.GetComponent<TextMesh>().characterSize *= 0.75f;
				temp.transform.GetChild(1).gameObject.GetComponent<TextMesh>().characterSize *= 0.75f;
				temp.transform.GetChild(0).gameObject.GetComponent<TextMesh>().color = new Color(1, 1, 1);
				temp.transform.GetChild(0).gameObject.GetComponent<TextMesh>().text = "PROTECTED";
				temp.transform.GetChild(1).gameObject.GetComponent<TextMesh>().text = "PROTECTED";
				temp.transform.eulerAngles += new Vector3(0, Random.Range(-10, 10), 0);
				// godmode is called on the entering collider's object, while the speed branch uses
				// the car cached in Awake.
				col.GetComponent<CollisionHandler>().godmode();
				Destroy(gameObject);
			}else if(gameObject.transform.GetChild(0).name == "__speedup(Clone)"){
				GameObject temp = (GameObject)Instantiate(_game_value.objarr[34], transform.position + new Vector3(0, 0, 0), Quaternion.identity);
				temp.transform.GetChild(0).gameObject.GetComponent<TextMesh>().characterSize *= 0.75f;
				temp.transform.GetChild(1).gameObject.GetComponent<TextMesh>().characterSize *= 0.75f;
				temp.transform.GetChild(0).gameObject.GetComponent<TextMesh>().color = new Color(1, 1, 1);
				temp.transform.GetChild(0).gameObject.GetComponent<TextMesh>().text = "SPEEDED";
				temp.transform.GetChild(1).gameObject.GetComponent<TextMesh>().text = "SPEEDED";
				temp.transform.eulerAngles += new Vector3(0, Random.Range(-10, 10), 0);
				car.superspeed();
				Destroy(gameObject);
			}
		}
	}
}
