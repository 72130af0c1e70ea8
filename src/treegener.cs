/*
 * Fills this area, sized by its localScale, with randomly placed objects from _game_value.objarr
 * at y -0.5 and parents each one to it.
 */
using UnityEngine;

public class treegener : MonoBehaviour {
	
	bool hk_building_gened;
	
	void Start () {
		// In 97.5% of cases, items from indices 37 or 38 are placed, each given a random colour
		// (red 0 to 0.75, green 0.25 to 0.75, blue 0 to 0.25) and scaled 1 to 1.5 times. The loop
		// bound is re-rolled on each pass, giving at least 5 and at most 8 items.
		if(Random.value > 0.025f){
			for(int i = 0; i < Random.Range(5, 9); i++){
				int num = Random.Range(37, 39);
				GameObject temp = (GameObject)Instantiate(_game_value.objarr [num], new Vector3(Random.Range(transform.position.x - transform.localScale.x/2, transform.position.x + transform.localScale.x/2),
					-0.5f, Random.Range(transform.position.z - transform.localScale.z/2 , transform.position.z + transform.localScale.z/2 )), Quaternion.identity);
				temp.transform.GetChild(0).renderer.material.color = new Color(Random.Range(0f, 0.75f), Random.Range(0.25f, 0.75f), Random.Range(0f, 0.25f));
				temp.transform.localScale *= Random.Range(1f, 1.5f);
				temp.transform.parent = transform;
			}
		}else{
			// This rare branch places 3 or 4 items drawn from indices 37 to 41, and only indices
			// below 39 get the colour and scale.
			for(int i = 0; i < Random.Range(3, 5); i++){
				int num;
				// Once index 40 or 41 has been placed, only trees follow.
				if(hk_building_gened){
					num = Random.Range(37, 39);
				}else{
					num = Random.Range(37, 42);
				}
				if(num > 39){
					hk_building_gened = true;
				}
				GameObject temp = (GameObject)Instantiate(_game_value.objarr [num], new Vector3(Random.Range(transform.position.x - transform.localScale.x/2, transform.position.x + transform.localScale.x/2),
					-0.5f, Random.Range(transform.position.z - transform.localScale.z/2 , transform.position.z + transform.localScale.z/2 )), Quaternion.identity);
				if(num < 39){
					temp.transform.GetChild(0).renderer.material.color = new Color(Random.Range(0f, 0.75f), Random.Range(0.25f, 0.75f), Random.Range(0f, 0.25f));
					temp.transform.localScale *= Random.Range(1f, 1.5f);
				}
				temp.transform.parent = transform;
			}
		}
	}
	
	
}
