/*
 * Places one sign prefab, picked at random from two variants, at the x of a random side-lane child
 * and parents it here. A sign in lane 4 or 5 is turned 180 degrees.
 */
using UnityEngine;

public class singlesign_generator : MonoBehaviour {
	int[] i_arr;
	
	void Awake(){
		// Lane 3 is left out, so signs only go in side lanes.
		i_arr = new int[]{1, 2, 4, 5};
		gen(i_arr);
	}
	
	void gen(int[] i_arr){
		int selp = i_arr[Random.Range(0, i_arr.Length)];
        float x = transform.GetChild(selp - 1).transform.position.x;

		// Integer Random.Range excludes 3, so sel is 1 or 2, each half the time.
		int sel = Random.Range(1, 3);

		switch(sel){
			case 1 :
				// Spawned at world y and z zero; only x comes from the lane child.
				GameObject temp = (GameObject)Instantiate(Resources.Load("Perfab/__car_singlesign"), new Vector3(x, 0, 0), Quaternion.identity);
				temp.transform.parent = transform;
				if(selp == 4 || selp == 5){
					temp.transform.eulerAngles += new Vector3(0, 180, 0);
				}
				break;
			case 2 :
				GameObject temp1 = (GameObject)Instantiate(Resources.Load("Perfab/__car_singlesign1"), new Vector3(x, 0, 0), Quaternion.identity);
				temp1.transform.parent = transform;
				if(selp == 4 || selp == 5){
					temp1.transform.eulerAngles += new Vector3(0, 180, 0);
				}
				break;
		}
	}
}
