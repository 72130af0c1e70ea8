/*
 * Survives scene loads, copying the Main Camera's position every frame it exists.
 */
using UnityEngine;

public class CameraFollower : MonoBehaviour
{
	GameObject temp;
	void Awake(){
		DontDestroyOnLoad(gameObject);
	}
	void Update(){
		if(GameObject.Find("Main Camera")){
			transform.position = GameObject.Find("Main Camera").transform.position;
		}
	}
}
