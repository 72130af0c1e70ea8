/*
 * Each frame, orbits this object around _monster at 500 degrees per second while it drifts upward.
 */
using UnityEngine;

public class textobj : MonoBehaviour {
	
	// Update is called once per frame
	void Update () {
		transform.RotateAround (GameObject.Find("_monster").transform.position, Vector3.up, Time.deltaTime * 500);
		transform.position = Vector3.Lerp(transform.position, transform.position + new Vector3(0, 0.1f,0), 0.125f);
	}
}
