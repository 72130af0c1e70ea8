/*
 * Keeps floating text turned like the main camera and renames plus1 and plus5 clones to "1" and
 * "5". It then runs a pop in which child text grows twice by 12.5% and afterwards shrinks.
 */
using UnityEngine;
using System.Collections;

public class textani : MonoBehaviour {
	
	// Use this for initialization
	void Awake () {
		transform.eulerAngles = GameObject.Find("Main Camera").transform.eulerAngles;
		if(name == "plus1(Clone)"){
			name = "1";
		}else if(name == "plus5(Clone)"){
			name = "5";
		}
	}
	void Start(){
		StartCoroutine(fontsize());
	}
	
	// Update is called once per frame
	void Update () {
		transform.eulerAngles = GameObject.Find("Main Camera").transform.eulerAngles;
	}
	IEnumerator fontsize(){
		yield return new WaitForSeconds(0.05f);
		foreach(TextMesh temp in transform.GetComponentsInChildren<TextMesh>()){
			temp.characterSize *= 1.125f;
		}
		yield return new WaitForSeconds(0.025f);
		foreach(TextMesh temp in transform.GetComponentsInChildren<TextMesh>()){
			temp.characterSize *= 1.125f;
		}
		yield return new WaitForSeconds(0.5f);
		// One hundred shrinks by 0.8, 0.025 seconds apart, leave about 0.8^100, roughly 2e-10 of
		// the peak size.
		for(int i = 0; i < 100; i++){
			foreach(TextMesh temp in transform.GetComponentsInChildren<TextMesh>()){
				temp.characterSize *= 0.8f;
			}
			yield return new WaitForSeconds(0.025f);
		}
	}
}
