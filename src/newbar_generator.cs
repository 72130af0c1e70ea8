/*
 * Half the time, places one objarr[20] object at the x of a random child among the first five and
 * parents it here.
 */
using UnityEngine;

public class newbar_generator : MonoBehaviour {
	int[] i_arr;
	
	void Awake(){
		if(Random.value >= 0.5f){
			i_arr = new int[]{1, 2, 3, 4, 5};
			gen(i_arr);
		}
	}
	
	void gen(int[] i_arr){

		int selp = i_arr[Random.Range(0, i_arr.Length)];

		float x = transform.GetChild(selp - 1).transform.position.x;
		// Spawned at world y and z zero; only x comes from the child.
		GameObject temp = (GameObject)Instantiate(_game_value.objarr[20], new Vector3(x, 0, 0), Quaternion.identity);
		temp.transform.parent = transform;
	}
}
