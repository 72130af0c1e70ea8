/*
 * Extends the road one street piece at a time. When the player comes within 45 units, this piece
 * spawns the next street prefab ahead of it, attaches a layout from _game_value.objarr chosen by
 * this piece's fifth child, and hands the layout to SpawnEnemy, which fills its spawn points with
 * enemies, rare extra objects and item groups. Separately, gendelay and genblock scatter block
 * obstacles over this piece. Update refreshes difficulty and carchance from the stored "dis"
 * preference every frame, so pieces spawned later get more of both.
 */
using UnityEngine;
using System.Collections;

public class streetgen : MonoBehaviour {
	
	/// <summary>
	/// Exclusive upper bound for genblock's random count. It stays 0 until dis reaches 100, and
	/// Random.Range(0, 0) returns 0, so no blocks are placed before then.
	/// </summary>
	int difficulty;
	GameObject player;
	/// <summary>
	/// Set when the next street is spawned, so each piece spawns only one successor.
	/// </summary>
	bool gened;
	
	/// <summary>
	/// Cleared once this piece places its first enemy or the index-21 object, and index 21 can
	/// appear only while this is still true.
	/// </summary>
	bool __car_arrow_car_Genable;
	/// <summary>
	/// An enemy is placed only when Random.value exceeds this, so 0.925 gives about 7.5% per spawn
	/// point and 0.85 gives about 15%.
	/// </summary>
	float carchance=0.925f;
	
	string temp;
	// Use this for initialization
	void Start () {
		__car_arrow_car_Genable = true;
		gened = false;
		player = GameObject.Find("player");
		StartCoroutine(gendelay());
	}
	/// <summary>
	/// Waits a random 0.25 to 1 second, then starts genblock unless the fifth child is one of the
	/// six listed variants.
	/// </summary>
	IEnumerator gendelay(){
		yield return new WaitForSeconds(Random.Range(0.25f, 1f));
		if(transform.GetChild(4).name != "__car_street_3a(Clone)" &&
			transform.GetChild(4).name != "__car_street_3b(Clone)" && 
			transform.GetChild(4).name != "__car_street_3c(Clone)" &&
			transform.GetChild(4).name != "__car_street_7a(Clone)" &&
			transform.GetChild(4).name != "__car_street_7b(Clone)" &&
			transform.GetChild(4).name != "__car_street_7c(Clone)"){
			StartCoroutine (genblock());
		}
	}
	IEnumerator genblock(){
		
		int i = 0;
		// The bound is re-rolled on each pass, so the loop ends at the first roll not above i and
		// places at most difficulty - 1 blocks; with difficulty 5 that is 0 to 4.
		while(i < Random.Range(0, difficulty)){
			yield return new WaitForSeconds(Random.Range(0.25f, 1.5f));
			// Positions are truncated to whole numbers within 9 units of this piece on x and z, at
			// height 0, and each block is parented to this piece.
			GameObject block = (GameObject)Instantiate(_game_value.objarr[28], new Vector3 ((int)Random.Range(transform.position.x - 9, transform.position.x + 9), 0, (int)Random.Range (transform.position.z - 9, transform.position.z + 9)) , Quaternion.identity);
			block.transform.eulerAngles = new Vector3(block.transform.eulerAngles.x, Random.Range(0, 360), block.transform.eulerAngles.z) ;
			block.transform.parent = transform;
			float temp = Random.Range (1.5f, 2.5f);
			block.transform.GetChild(0).localScale = new Vector3(temp, temp, temp);
			block.transform.GetChild(1).localScale = new Vector3(temp, temp, temp);
			i++;
		}
	}
	
	// Update is called once per frame
	void Update () {
		// Thresholds are tested from the top down, so dis 350 gives difficulty 4 and carchance
		// 0.875; below 100 both keep their current values.
		float dis = PlayerPrefs.GetFloat("dis");
		if(dis >= 500){
			difficulty=5;
			carchance = 0.85f;
		}else if(dis >= 300){
			difficulty=4;
			carchance = 0.875f;
		}else if(dis >= 200){
			difficulty=3;
			carchance = 0.9f;
		}else if(dis >= 100){
			difficulty=2;
			carchance = 0.925f;
		}
		if(Vector3.Distance(transform.position, player.transform.position) < 45 && !gened){
			gened = true;
			
			// The next street copies this piece's rotation and sits 20 units ahead on z, measured
			// from this piece's z truncated to an integer.
			GameObject temp = (GameObject)Instantiate(Resources.Load("Perfab/street"), new Vector3(transform.position.x, transform.position.y, (int)transform.position.z + 20), Quaternion.identity);
			temp.transform.eulerAngles = transform.eulerAngles;
			
			// Layout choice: index 6 within two seconds of level load; 12 after 3b; 12 or 10
			// evenly after 3c; 18 after 7c; 18 or 17 evenly after 7b; 6 after any other variant
			// except the plain __car_street. Each layout sits 0.45 above the new street's origin.
			if(Time.timeSinceLevelLoad < 2){
				GameObject _temp = (GameObject)Instantiate (_game_value.objarr [6]);
				_temp.transform.parent = temp.transform;
				_temp.transform.localPosition = new Vector3(0,0.45f, 0);
				SpawnEnemy(_temp);
			}else if(transform.GetChild(4).name == "__car_street_3b(Clone)"){
				GameObject _temp = (GameObject)Instantiate (_game_value.objarr [12]);
				_temp.transform.parent = temp.transform;
				_temp.transform.localPosition = new Vector3(0,0.45f, 0);
				SpawnEnemy(_temp);
			}else if(transform.GetChild(4).name == "__car_street_3c(Clone)"){
				if(Random.value > 0.5f){
					GameObject _temp = (GameObject)Instantiate (_game_value.objarr [12]);
					_temp.transform.parent = temp.transform;
					_temp.transform.localPosition = new Vector3(0,0.45f, 0);
					SpawnEnemy(_temp);
				}else{
					GameObject _temp = (GameObject)Instantiate (_game_value.objarr [10]);
					_temp.transform.parent = temp.transform;
					_temp.transform.localPosition = new Vector3(0,0.45f, 0);
					SpawnEnemy(_temp);
				}
			}else if(transform.GetChild(4).name == "__car_street_7c(Clone)"){
				GameObject _temp = (GameObject)Instantiate (_game_value.objarr [18]);
				_temp.transform.parent = temp.transform;
				_temp.transform.localPosition = new Vector3(0,0.45f, 0);
				SpawnEnemy(_temp);
			}else if(transform.GetChild(4).name == "__car_street_7b(Clone)"){
				if(Random.value > 0.5f){
					GameObject _temp = (GameObject)Instantiate (_game_value.objarr [18]);
					_temp.transform.parent = temp.transform;
					_temp.transform.localPosition = new Vector3(0,0.45f, 0);
					SpawnEnemy(_temp);
				}else{
					GameObject _temp = (GameObject)Instantiate (_game_value.objarr [17]);
					_temp.transform.parent = temp.transform;
					_temp.transform.localPosition = new Vector3(0,0.45f, 0);
					SpawnEnemy(_temp);
				}
			}else if(transform.GetChild(4).name != "__car_street(Clone)"){
				GameObject _temp = (GameObject)Instantiate (_game_value.objarr [6]);
				_temp.transform.parent = temp.transform;
				_temp.transform.localPosition = new Vector3(0,0.45f, 0);
				SpawnEnemy(_temp);
			}else if(Random.value > 0.25f){
				int[] arr = new int[] {7, 8, 9, 11, 13, 14, 15, 16, 19};
				int i = Random.Range(0, arr.Length);
				
				
				GameObject _temp = (GameObject)Instantiate (_game_value.objarr [arr[i]]);
				_temp.transform.parent = temp.transform;
				_temp.transform.localPosition = new Vector3(0,0.45f, 0);
				SpawnEnemy(_temp);
				}else{
					GameObject _temp = (GameObject)Instantiate (_game_value.objarr [6]);
					_temp.transform.parent = temp.transform;
					_temp.transform.localPosition = new Vector3(0,0.45f, 0);
					SpawnEnemy(_temp);
				}
			}
		}
	
	/// <summary>
	/// Rolls once per child of the layout's enemy_spawn_point; a layout without that child gets
	/// nothing.
	/// </summary>
	void SpawnEnemy(GameObject obj){
		if(obj.transform.Find("enemy_spawn_point")){
			Transform trans = obj.transform.Find("enemy_spawn_point").transform;
			int childcount = trans.childCount;
			int carcount = 0;
			for(int i = 0; i < childcount; i++){
				// A 0.5% roll places index 21 at most once per piece. Adding 10 to carcount then
				// makes the next check skip every later point on this layout.
				if(Random.value > 0.995f && __car_arrow_car_Genable){
					__car_arrow_car_Genable = false;
					carcount += 10;
					GameObject temp = (GameObject)Instantiate(_game_value.objarr [21], trans.GetChild(i).transform.position + new Vector3(0, 0.125f, 0), Quaternion.identity);
					temp.transform.parent = obj.transform;
					// Objects on the negative-x side are turned 180 degrees from this piece's
					// heading.
					if(temp.transform.position.x < 0){
						temp.transform.eulerAngles = transform.eulerAngles + new Vector3(0, 180, 0);
					}
					continue;
				}
				if(carcount >= 10){
					continue;
				}
				// Each enemy is reworked into a block. Its CollisionHandler and Rigidbody are
				// replaced by a gravity-free Rigidbody, front_detect, a rubber physics material
				// and one of three honk clips.
				if(Random.value > carchance){
					__car_arrow_car_Genable = false;
					carcount++;
					int enemyNum = Random.Range(0, 6);
					GameObject temp = (GameObject)Instantiate(_game_value.objarr [enemyNum], trans.GetChild(i).transform.position + new Vector3(0, 0.125f, 0), Quaternion.identity);
					temp.tag = "block";
					temp.transform.GetChild(0).tag = "block";
					Component comp = temp.GetComponent<CollisionHandler>();
					Destroy(comp);
					Rigidbody temp2 = temp.GetComponent<Rigidbody>();
					// DestroyImmediate is needed here because Destroy waits until the end of the
					// frame, and a second Rigidbody cannot be added while the first still exists.
					DestroyImmediate(temp2);
					temp.AddComponent("Rigidbody");
					temp.rigidbody.useGravity = false;
					temp.rigidbody.mass  = 10.0f;
					temp.rigidbody.drag = 0.05f;
					temp.transform.parent = obj.transform;
					temp.layer = 0;
					temp.AddComponent("front_detect");
					temp.collider.material = (PhysicMaterial)Resources.Load("Physic Materials/Rubber");
					temp.AddComponent<AudioSource>();
					temp.audio.clip = (AudioClip)Resources.Load("sound/honk" + Random.Range (1, 4).ToString());
					temp.audio.volume = 0.5f;
					if(temp.transform.position.x < 0)
					{
						temp.transform.eulerAngles = transform.eulerAngles + new Vector3(0, 180, 0);
						temp.GetComponent<front_detect>().right = true;
					}
				}else if(Random.value > 0.995f){
					GameObject temp = (GameObject)Instantiate(_game_value.objarr [23], trans.GetChild(i).transform.position + new Vector3(0, -0.4f, 0), Quaternion.identity);
					temp.transform.parent = obj.transform;
				}else if(Random.value > 0.975f){
					int addnum = Random.Range(1, 101);
					if(addnum <= 25){
						GameObject GroupTemp = (GameObject)Instantiate(_game_value.objarr [24], trans.GetChild(i).transform.position + new Vector3(0, 0.5f, 0), Quaternion.identity);
						GroupTemp.transform.parent = transform;
						int item = Random.Range(1,4);
						switch(item){
						case 1:
							GameObject watertemp = (GameObject)Instantiate(_game_value.objarr [25], trans.GetChild(i).transform.position + new Vector3(0, 0.5f, 0), Quaternion.identity);
							watertemp.transform.parent = GroupTemp.transform;
							break;
						case 2:
							GameObject csgodtemp = (GameObject)Instantiate(_game_value.objarr [26], trans.GetChild(i).transform.position + new Vector3(0, 0.5f, 0), Quaternion.identity);
							csgodtemp.transform.parent = GroupTemp.transform;
							break;
						case 3:
							GameObject watercsgodtemp = (GameObject)Instantiate(_game_value.objarr [27], trans.GetChild(i).transform.position + new Vector3(0, 0.5f, 0), Quaternion.identity);
							watercsgodtemp.transform.parent = GroupTemp.transform;
							break;
						}
					}
				}
			}
		}
	}
}
