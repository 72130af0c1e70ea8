/*
 * Spawns up to six zombie prefabs at random points inside this object's scaled x–z footprint, at y
 * zero, when the zombie_genable preference is 1. Each zombie gets a random heading and one random
 * color shared by all its parts except those named head.
 */
using UnityEngine;

public class gen_zombie_area : MonoBehaviour {
    void Start(){
		if(PlayerPrefs.GetInt("zombie_genable") == 1){
			// The bound is drawn again on every check, so looping stops at the first draw not
			// above i.
			for(int i = 0; i < Random.Range(0, 7); i++){
				
				GameObject temp = (GameObject)Instantiate(Resources.Load("Perfab/zombie"), new Vector3(Random.Range(transform.position.x - transform.localScale.x / 2, transform.position.x + transform.localScale.x / 2), 0, Random.Range(transform.position.z - transform.localScale.z / 2, transform.position.z + transform.localScale.z / 2)), Quaternion.identity);
				temp.transform.eulerAngles = new Vector3(temp.transform.eulerAngles.x, Random.Range(0, 360), temp.transform.eulerAngles.z);
				
				float rg = Random.Range(0f, 1f);
				float gg = Random.Range(0f, 1f);
				float bg = Random.Range(0f, 1f);
				
				foreach(MeshRenderer mr in temp.GetComponentsInChildren<MeshRenderer>()){
					if(mr.gameObject.name != "head"){
						Material mat = mr.material;
						mat.color = new Color(rg, gg, bg);
						mr.renderer.material = mat;
					}
				}
				
				temp.transform.parent = transform.parent;
			}
			
		}
	}
}
