/*
 * While a "block"-tagged collider stays inside, sets lefton or righton on _game_value, depending
 * on whether this object is named _left or _right.
 */
using UnityEngine;

public class BlockTrigger : MonoBehaviour {
	
	void OnTriggerStay(Collider col){
		if(col.gameObject.tag == "block"){
			if(name == "_left"){
				GameObject.Find ("_game_value").GetComponent<_game_value>().lefton = true;
			}else if(name == "_right"){
				GameObject.Find ("_game_value").GetComponent<_game_value>().righton = true;
			}
		}
	}
}
