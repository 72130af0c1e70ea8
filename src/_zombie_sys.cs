/*
 * Scatters spawns over the level when the scene wakes. Each of 250 attempts picks a random point
 * at height 3 and casts a ray down. On a floor hit it places a zombie about 90% of the time and
 * the _cc prefab otherwise, each with a random yaw, parented under objgroup. Spots over non-floor
 * surfaces or visible to a camera are retried recursively.
 */
using UnityEngine;

public class _zombie_sys : MonoBehaviour
{
	GameObject objgroup;
	// Use this for initialization
	void Awake () {
		objgroup = GameObject.Find("objgroup"); 
		for(int i = 0; i < 250; i++){
			gen();
		}
	}

	public void gen(){
		RaycastHit hit;
		Vector3 pos = new Vector3(Random.Range(-45, 45), 3, Random.Range(-45, 45));
		// A miss ends this call with nothing spawned; only non-floor hits and visible spots retry.
		if(Physics.Raycast(pos, -Vector3.up, out hit)){
			if(hit.collider.gameObject.tag == "floor"){
				GameObject visibletest = (GameObject)Instantiate(Resources.Load("Perfab/visible"), pos - new Vector3(0, 3, 0), Quaternion.identity);
				// A throwaway marker tests whether the spot is visible, so spawns stay off-screen.
				if(visibletest.renderer.isVisible){
					Destroy(visibletest);
					gen();
                }else{
					Destroy(visibletest);
					if(Random.value>=0.1f){
						// The object lands on the probed spot.
						GameObject ball = (GameObject)Instantiate(Resources.Load("Perfab/zombie"), pos - new Vector3(0, 3, 0), Quaternion.identity);
						ball.transform.eulerAngles = new Vector3(ball.transform.eulerAngles.x, Random.Range(0, 360), ball.transform.eulerAngles.z);  
	
						float r = Random.Range(0.0f, 1.0f);
						float g = Random.Range(0.0f, 1.0f);
						float b = Random.Range(0.0f, 1.0f);

						// One random colour per zombie, applied to every mesh except those named
						// head.
						foreach (MeshRenderer m in ball.GetComponentsInChildren<MeshRenderer>()){
							if(m.gameObject.name!="head"){
								Material mat = m.material;
								mat.color = new Color(r, g, b);  
								m.renderer.material = mat;
							}
						}
						ball.transform.parent = objgroup.transform;
					}else{
						GameObject ball = (GameObject)Instantiate(Resources.Load("Perfab/_cc"), pos - new Vector3(0, 3, 0), Quaternion.identity);
						ball.transform.eulerAngles = new Vector3(ball.transform.eulerAngles.x, Random.Range(0, 360), ball.transform.eulerAngles.z);  
						ball.transform.parent = objgroup.transform;
					}
				}
			}else{
				gen();
			}
		}
	}
}
