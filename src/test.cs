/*
 * Each frame, eases this object toward a raised, enlarged pose turned to 60 degrees when
 * _shop_sys.SelectedPlayer equals the integer in its name. Otherwise it eases toward a lower,
 * smaller pose at 90 degrees.
 */
using UnityEngine;

public class test : MonoBehaviour {

	// Use this for initialization
	void Awake () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// int.Parse throws if the name is not an integer.
		if(_shop_sys.SelectedPlayer == int.Parse(name)){
			transform.eulerAngles = Vector3.Lerp(transform.eulerAngles, new Vector3(0, 60, 0), 0.06125f);
			transform.position = Vector3.Lerp(transform.position, new Vector3(transform.position.x, 0.375f, -0.25f), 0.06125f);
			transform.localScale = Vector3.Lerp(transform.localScale, new Vector3(1.5f, 1.5f, 1.5f), 0.125f);
		}else{
			transform.eulerAngles = Vector3.Lerp(transform.eulerAngles, new Vector3(0, 90, 0), 0.06125f);
			transform.position = Vector3.Lerp(transform.position, new Vector3(transform.position.x, 0.125f, 0), 0.06125f);
			transform.localScale = Vector3.Lerp(transform.localScale, new Vector3(1.25f, 1.25f, 1.25f), 0.125f);
		}
	}
}
