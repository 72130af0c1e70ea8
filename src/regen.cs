/*
 * When a player-tagged collider leaves this trigger, it boosts the car and shows a plus-label at
 * the player. It also adds 5 to the error preference, pulses the Text1 and Text2 font sizes, and
 * then shrinks and removes its parent. The work flag limits this to a single exit and switches
 * Update into the shrinking phase.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class regen : MonoBehaviour {
	private bool work;
	private GameObject player;
	/// <summary>
	/// Optional number for the label; the local GameObject named temp in OnTriggerExit shadows it,
	/// hence this.temp.
	/// </summary>
	public string temp;

	void Awake(){
		work = true;

		player = GameObject.Find("player");
	}

	void Update(){
		if(work == false){
			// Moves 12.5% of the remaining scale toward zero each frame, so the scale only nears
			// zero; the 3-second Destroy removes the parent.
			gameObject.transform.parent.gameObject.transform.localScale = Vector3.Lerp(gameObject.transform.parent.gameObject.transform.localScale, new Vector3(0, 0, 0), 0.125f);
		}
	}
	
	
	void OnTriggerExit(Collider col){
		if (col.gameObject.tag == "player" && work == true){
			work = false;

			GameObject temp;
			temp = (GameObject)Instantiate(Resources.Load("Perfab/plus5"), player.transform.position + new Vector3(0, 0, 0), Quaternion.identity);
			player.GetComponent<CarController>().superspeed();
			
			// A set temp string must parse as an int, or int.Parse throws; for example "10"
			// shows "+15". The run's score ("error") still only gains 5.
			if(!string.IsNullOrEmpty(this.temp)){
				temp.gameObject.name = (int.Parse(this.temp) + 5).ToString();
				temp.transform.GetChild(0).GetComponent<TextMesh>().text = "+" + (int.Parse(this.temp) + 5).ToString();
				temp.transform.GetChild(1).GetComponent<TextMesh>().text = "+" + (int.Parse(this.temp) + 5).ToString();
			}

			
			temp.transform.eulerAngles += new Vector3(0, Random.Range(-10, 10), 0);
			Destroy(temp, 2.5f);
			
			Destroy(gameObject.transform.parent.gameObject, 3);

			// Removes every collider under the parent, this trigger's own included, so the pickup
			// raises no further trigger events while it shrinks.
			Collider[] col_ = gameObject.transform.parent.GetComponentsInChildren<Collider>();
			foreach(Collider col__ in col_){
				Destroy(col__);
			}
			
			PlayerPrefs.SetFloat("error", PlayerPrefs.GetFloat("error") + 5);
			StartCoroutine(fontsize());
		}
	}
	
	IEnumerator fontsize(){
		// Steps both labels through 81, 72, 63 and 56 over about 0.1 seconds.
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
}
