/*
 * Spawns the selected player's model from Resources and attaches it, turned 180 degrees, under
 * carbody.
 */
using UnityEngine;

public class char_select : MonoBehaviour {
	void Awake () {
	int c = PlayerPrefs.GetInt("player");
	if(c < 10){
	// Indexes below 10 get a leading zero, e.g. 7 loads "Perfab/_player07", while 12 loads
	// "Perfab/_player12".
	GameObject t = (GameObject)Instantiate(Resources.Load("Perfab/_player0" + c.ToString()), new Vector3(0, 0.125f, 0), Quaternion.identity);
	t.transform.eulerAngles += new Vector3(0, 180, 0);
	t.transform.parent = GameObject.Find("carbody").transform;
	}
	else{
	GameObject t = (GameObject)Instantiate(Resources.Load("Perfab/_player" + c.ToString()), new Vector3(0, 0.125f, 0), Quaternion.identity);
	t.transform.eulerAngles += new Vector3(0, 180, 0);
	t.transform.parent = GameObject.Find("carbody").transform;
	}
	}
}
