/*
 * On destruction, immediately destroys the material that MeshRenderer.material returns.
 */
using UnityEngine;

public class mat_leak_fix : MonoBehaviour {
	void OnDestroy(){
		if(GetComponent<MeshRenderer>().material != null){
			DestroyImmediate(GetComponent<MeshRenderer>().material);
		}
	}
}
