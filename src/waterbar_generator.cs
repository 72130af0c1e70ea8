using UnityEngine;

public class waterbar_generator : MonoBehaviour {
	int[] i_arr;
	float[] F_arr = {
		-6.66f, -3.33f, 0, 3.33f, 6.66f
	};
	
	void Awake () {
		i_arr = new int[]{2, 3, 4, 5};
		gen(i_arr);
	}
	void gen(int[] i_arr){
		// num is 2 to 5 and picks child 1 to 4.
		int num = i_arr[Random.Range(0, i_arr.Length)];
		float f_arr = transform.GetChild(num - 1).transform.position.x;
		// x comes from the chosen child, z from any entry of F_arr.
		GameObject w_temp = (GameObject)Instantiate(_game_value.objarr [22], new Vector3(f_arr, 0, F_arr[Random.Range(0,F_arr.Length)]), Quaternion.identity);
		w_temp.transform.parent = transform;
	}
}
