/*
 * Gives this object's material a random colour once, when it wakes.
 */
using UnityEngine;

public class truckrcolor : MonoBehaviour {

	// Use this for initialization
	void Awake () {
	
		renderer.material.color = new Color(Random.Range(0f, 1f), Random.Range(0f, 1f), Random.Range(0f, 1f));
	}
}
