/*
 * Half the time picks left, otherwise right. Each side then has a 75% chance to spawn objarr[22] 3
 * units along z from the parent.
 */
using UnityEngine;

public class __car_waterbar : MonoBehaviour {
float   starttime;

	void  Awake (){
	
	starttime = Time.time;
	if(Random.value > 0.5f)//左
	{
	if(Random.value >= 0.25f)
	{
      var obj = (GameObject)Instantiate(
            _game_value.objarr[22], transform.parent.position +  new Vector3(0,0,3),Quaternion.identity);
        obj.transform.parent = transform;
	}
	}
	else//右
	{
	if(Random.value >= 0.25f)
	{
      var obj2 = (GameObject)Instantiate(
            _game_value.objarr[22], transform.parent.position - new Vector3(0,0,3),Quaternion.identity);
        obj2.transform.parent = transform;
	}
	}
	}
		
	
	void OnTriggerEnter(Collider col){
		// Within a second of spawning, touching a "block" destroys the whole parent to avoid
		// overlap.
		if(Time.time <= starttime + 1)
		if(col.collider.gameObject.tag == "block")
		Destroy (gameObject.transform.parent.gameObject);
	}
}
