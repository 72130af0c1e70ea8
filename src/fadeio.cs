/*
 * Fades a full-screen black image from opaque to clear after 1.25 seconds in scene index 1 and
 * 0.25 elsewhere, reapplying the public alpha each physics step so other code can fade it back in.
 */
using UnityEngine;
using System.Collections;

public class fadeio : MonoBehaviour {

	public float alpha;

	// Use this for initialization
	void Awake () {
		alpha = 1;
		GetComponent<UnityEngine.UI.Image>().color = Color.black;
	}
	
	IEnumerator Start () {
		if(Application.loadedLevel == 1)
			yield return new WaitForSeconds(1.25f);
		else
			yield return new WaitForSeconds(0.25f);
		for(int i=0;i<10;i++)
		{
			alpha -= 0.1f;
			yield return new WaitForSeconds(0.025f);
		}
	}
	
	void FixedUpdate () {
		Color temp = Color.black;
		temp.a = alpha;
		GetComponent<UnityEngine.UI.Image>().color = temp;
	}
}
