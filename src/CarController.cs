/*
 * Drives a player car that moves itself forward, steers from touch halves or arrow keys, and blows
 * up on Explode. Awake finds scene objects by name, turns the selected car's 1 to 5 ratings into
 * top speed, acceleration and turn-rate caps, and records play counts and analytics. Each
 * FixedUpdate moves the camera, then, while grounded, changes the speed values, the body tilt and
 * the pivot point `obj`. The car then rotates toward `look`, which is aimed at `obj`, and a
 * downward raycast sets `grounded` for the next step. Explode keeps distance stats in PlayerPrefs
 * and pushes nearby rigidbodies away.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
public class CarController : MonoBehaviour {
public GoogleAnalyticsV4 googleAnalytics;
private _car_data _car_data;
GameObject cam;
public GameObject obj;
public GameObject look;
public GameObject _light;
GameObject bl;
GameObject br;
GameObject fl;
GameObject fr;
GameObject objgroup;
GameObject raycaster;
GameObject carbody;
GameObject smoke2;
GameObject smoke3;
/// <summary>
/// Smoothed step applied to `speed` each steering frame; it eases toward 3 while turning and toward
/// 1 while driving straight.
/// </summary>
float speedF;
/// <summary>
/// Turn rate in degrees per second for RotateAround, held between 60 and car_turn_spd.
/// </summary>
public float speed;
/// <summary>
/// Forward distance per physics step, held between 0.2 and car_max_spd.
/// </summary>
public float speed2;
/// <summary>
/// Rate used to turn the car toward `look`; it falls toward 0.5 while steering and rises toward
/// 0.625 when straight.
/// </summary>
public float speed3;
public Material CarPaintMaterial1;
public Material CarPaintMaterial2;
public bool grounded;
public bool run;
public bool dead;
/// <summary>
/// Current local tilt of carbody, eased toward a target every step.
/// </summary>
public Vector3 v3lerp;
float car_max_spd;
float car_acc;
float car_turn_spd;
public bool super_spd_bool;

void Awake () {
Application.targetFrameRate = 60;
// Adds one to the play count stored under the selected player's index, e.g. player 3 updates
// "player_3_played".
PlayerPrefs.SetInt("player_" + PlayerPrefs.GetInt("player").ToString() + "_played", PlayerPrefs.GetInt("player_" + PlayerPrefs.GetInt("player").ToString() + "_played") + 1);

super_spd_bool = false;
grounded = true;
dead = false;
v3lerp = new Vector3(0, 0, 0);
carbody = GameObject.Find("carbody");
raycaster = GameObject.Find("raycaster");
objgroup = GameObject.Find("objgroup");
smoke2 = GameObject.Find("smoke2");
smoke3 = GameObject.Find("smoke3");
bl = GameObject.Find("bl");
br = GameObject.Find("br");
fl = GameObject.Find("fl");
fr = GameObject.Find("fr");

float c1;
float c2;
float c3;
c1 = Random.Range(0, 1f);
c2 = Random.Range(0, 1f);
c3 = Random.Range(0, 1f);
CarPaintMaterial1.color = new Color(c1, c2, c3);
c1 = Random.Range(0, 1f);
c2 = Random.Range(0, 1f);
c3 = Random.Range(0, 1f);
CarPaintMaterial2.color = new Color(c1, c2, c3);

run = true;
_car_data = GameObject.Find("_car_data").GetComponent<_car_data>();
// Loads the ratings of the selected car into _car_data before the tables below read them.
_car_data.carnum(PlayerPrefs.GetInt("player"));

googleAnalytics.LogEvent(new EventHitBuilder()
	.SetEventCategory("played_car_name")
	.SetEventAction(_car_data.car_name));

speed = 85;
speedF = 0;
speed2 = .255f;
speed3 = .5f;

// Higher top-speed rating gives a higher cap, from 0.255 at 1 to 0.275 at 5; a rating outside 1 to
// 5 leaves the field at 0.
if(_car_data.car_max_spd == 5){
car_max_spd = .275f;
}
else if(_car_data.car_max_spd == 4){
car_max_spd = .27f;
}
else if(_car_data.car_max_spd == 3){
car_max_spd = .265f;
}
else if(_car_data.car_max_spd == 2){
car_max_spd = .26f;
}
else if(_car_data.car_max_spd == 1){
car_max_spd = .255f;
}

// Acceleration per straight step; at rating 3 (0.0016) speed2 climbs from 0.2 to a 0.265 cap in
// about 41 steps.
if(_car_data.CarAcceleration == 5){
car_acc = .002f;
}
else if(_car_data.CarAcceleration == 4){
car_acc = .0018f;
}
else if(_car_data.CarAcceleration == 3){
car_acc = .0016f;
}
else if(_car_data.CarAcceleration == 2){
car_acc = .0014f;
}
else if(_car_data.CarAcceleration == 1){
car_acc = .0012f;
}

// Turn rating runs backwards: 5 gives a 60 cap, so with the lower clamp also at 60 the turn rate
// stays fixed at 60; rating 1 allows up to 100.
if(_car_data.car_turn_spd == 5){
car_turn_spd = 60;
}
else if(_car_data.car_turn_spd == 4){
car_turn_spd = 70;
}
else if(_car_data.car_turn_spd == 3){
car_turn_spd = 80;
}
else if(_car_data.car_turn_spd == 2){
car_turn_spd = 90;
}
else if(_car_data.car_turn_spd == 1){
car_turn_spd = 100;
}

cam = GameObject.Find("Main Camera");
look = GameObject.Find("look");
_light = GameObject.Find("Directional light");
}

void Start () {
float c1;
float c2;
float c3;
c1 = Random.Range(0.75f, 1f);
c2 = Random.Range(0.75f, 1f);
c3 = Random.Range(0.9f, 1f);
// Tints the light with red and green in 0.75 to 1 and blue in 0.9 to 1.
_light.light.color = new Color(c1, c2, c3);  
// Starts the car at a random x between -8.375 and 8.375.
transform.position = new Vector3(Random.Range(-8.375f, 8.375f), 0, 0);
}

void FixedUpdate () {
// Camera follows the car in x and z but keeps its own height.
cam.transform.position = new Vector3(transform.position.x, cam.transform.position.y, transform.position.z);
// For the first second nothing moves; between 1 and 3 seconds the camera's two children move apart
// by 0.5 per step while it swings to the intro angle.
if(run && Time.timeSinceLevelLoad > 1f){
	if(Time.timeSinceLevelLoad < 3f){
	(cam.transform.GetChild(0).gameObject.transform.position) += new Vector3(0, .5f, 0);
	(cam.transform.GetChild(1).gameObject.transform.position) -= new Vector3(0, .5f, 0);	
	cam.transform.eulerAngles = Vector3.Lerp(cam.transform.eulerAngles, new Vector3(45, 45, 0), .0125f);
	}

	else if(PlayerPrefs.GetInt("cam_setting") == 1){
	cam.transform.eulerAngles = Vector3.Lerp(cam.transform.eulerAngles, new Vector3(45, cam.transform.eulerAngles.y, 0), .025f);
	cam.transform.eulerAngles = new Vector3(cam.transform.eulerAngles.x, Mathf.LerpAngle(cam.transform.eulerAngles.y, transform.eulerAngles.y, .125f), 0);
	}
	
	else if(PlayerPrefs.GetInt("cam_setting") == 2){
	cam.transform.eulerAngles = Vector3.Lerp(cam.transform.eulerAngles, new Vector3(45, 22.5f, 0), .025f);
	}
	
	else if(PlayerPrefs.GetInt("cam_setting") == 3){
	cam.transform.eulerAngles = Vector3.Lerp(cam.transform.eulerAngles, new Vector3(45, 45, 0), .025f);
	}

	if(grounded){
	if(!super_spd_bool){
	transform.Translate(Vector3.forward * speed2);
	}
	else{
	// Super speed adds 25% to the forward step while superspeed's timer runs.
	transform.Translate(Vector3.forward * speed2 * 1.25f);
	}

	if



	//right
	(Input.touchCount > 0 && (Input.mousePosition.x > Screen.width / 2) || Input.GetKey( "right" ) && Time.timeSinceLevelLoad > 3f){
	// Starts the turning sound only once and fades it in; the straight branch stops it.
	if(!audio.isPlaying){
	audio.Play();
	StartCoroutine(audio_fade(.1f));
	}

	speed3 -= .0025f;
	speed3 = Mathf.Clamp(speed3, .5f, .625f);
	// Drops any leftover leftward tilt to 0 first, so the body leans right at once instead of
	// easing back through level.
	v3lerp = new Vector3(v3lerp.x, v3lerp.y, Mathf.Max(v3lerp.z, 0));
	v3lerp = Vector3.Lerp(v3lerp, new Vector3(0, 45, 11.25f), .0125f);
	carbody.transform.localEulerAngles = v3lerp;
	
	// Each wheel gets one new instance of objarr[35] when it has no child; droptrail detaches it
	// when steering stops, so the next turn spawns a fresh one.
	if(bl.transform.childCount < 1){
GameObject temp = (GameObject)Instantiate(_game_value.objarr[35], bl.transform.position + new Vector3(0, .1f, 0), Quaternion.identity);
temp.transform.parent = bl.transform;	
	}

	if(br.transform.childCount < 1){
GameObject temp = (GameObject)Instantiate(_game_value.objarr[35], br.transform.position + new Vector3(0, .1f, 0), Quaternion.identity);
temp.transform.parent = br.transform;	
	}

	if(fl.transform.childCount < 1){
GameObject temp = (GameObject)Instantiate(_game_value.objarr[35], fl.transform.position + new Vector3(0, .1f, 0), Quaternion.identity);
temp.transform.parent = fl.transform;
	}

	if(fr.transform.childCount < 1){
GameObject temp = (GameObject)Instantiate(_game_value.objarr[35], fr.transform.position + new Vector3(0, .1f, 0), Quaternion.identity);
temp.transform.parent = fr.transform;
	}

	// Moves the pivot a little to the right and rotates the car around it at `speed` degrees per
	// second.
	obj.transform.localPosition = new Vector3(.1f, 0, 0);
	transform.RotateAround(obj.transform.position, Vector3.up, Time.deltaTime * speed);

	// While turning, speedF eases toward 3 and is taken from `speed`, so the turn rate falls to
	// its lower clamp; e.g. from 0, speedF goes 0.375, 0.703 and so on.
	speedF = Mathf.Lerp(speedF, 3f, .125f);
	speed -= speedF;
	speed = Mathf.Clamp(speed, 60, car_turn_spd);

	// Turning also slows the forward step by 0.001 per physics step, down to 0.2.
	speed2 -= .001f;
	speed2 = Mathf.Clamp(speed2, .2f, car_max_spd);
	smoke2.particleSystem.enableEmission = true;
	smoke3.particleSystem.enableEmission = true;
	}

	//left
	else if((Input.touchCount > 0 && (Input.mousePosition.x < Screen.width / 2)) || Input.GetKey( "left" ) && Time.timeSinceLevelLoad > 3f){
	if(!audio.isPlaying){
	audio.Play();
	StartCoroutine(audio_fade(.1f));	
	}

	speed3 -= .0025f;
	speed3 = Mathf.Clamp(speed3, .5f, .625f);
	v3lerp = new Vector3(v3lerp.x, v3lerp.y, Mathf.Min(v3lerp.z, 0));
	v3lerp = Vector3.Lerp(v3lerp, new Vector3(0, -45, -11.25f), .0125f);
	carbody.transform.localEulerAngles = v3lerp;

	if(bl.transform.childCount < 1){
GameObject temp = (GameObject)Instantiate(_game_value.objarr[35], bl.transform.position + new Vector3(0, .1f, 0), Quaternion.identity);
temp.transform.parent = bl.transform;	
	}

	if(br.transform.childCount < 1){
GameObject temp = (GameObject)Instantiate(_game_value.objarr[35], br.transform.position + new Vector3(0, .1f, 0), Quaternion.identity);
temp.transform.parent = br.transform;	
	}

	if(fl.transform.childCount < 1){
GameObject temp = (GameObject)Instantiate(_game_value.objarr[35], fl.transform.position + new Vector3(0, .1f, 0), Quaternion.identity);
temp.transform.parent = fl.transform;
	}

	if(fr.transform.childCount < 1){
GameObject temp = (GameObject)Instantiate(_game_value.objarr[35], fr.transform.position + new Vector3(0, .1f, 0), Quaternion.identity);
temp.transform.parent = fr.transform;
	}

	obj.transform.localPosition = new Vector3(-.1f, 0, 0);
	transform.RotateAround(obj.transform.position, -Vector3.up, Time.deltaTime * speed);

	speedF = Mathf.Lerp(speedF, 3f, .125f);
	speed -= speedF;
	speed = Mathf.Clamp(speed, 60, car_turn_spd);

	speed2 -= .001f;
	speed2 = Mathf.Clamp(speed2, .2f, car_max_spd);
	smoke2.particleSystem.enableEmission = true;
	smoke3.particleSystem.enableEmission = true;
	}

	else{
	if(audio.isPlaying){
	audio.Stop();
	}

	speed3 += .005f;
	speed3 = Mathf.Clamp(speed3, .5f, .625f);
	// With no input the tilt eases back to level, 25% of the remaining angle each step.
	v3lerp = Vector3.Lerp(v3lerp, new Vector3(0, 0, 0), .25f);	
	carbody.transform.localEulerAngles = v3lerp;

	droptrail(bl);
	droptrail(br);
	droptrail(fl);
	droptrail(fr);

	// Puts the pivot 1 unit ahead, so `look` points straight forward and the car's rotation
	// settles.
	obj.transform.localPosition = new Vector3(0, 0, 1);

	//加速
	speedF = Mathf.Lerp(speedF, 1, .125f);
	// Going straight, the turn rate climbs back toward car_turn_spd and the forward step gains
	// car_acc.
	speed += speedF;
	speed = Mathf.Clamp(speed, 60, car_turn_spd);

	speed2 += car_acc;
	speed2 = Mathf.Clamp(speed2, .2f, car_max_spd);
	smoke2.particleSystem.enableEmission = false;
	smoke3.particleSystem.enableEmission = false;
	}
	}
	else{
	// In the air there is no movement or input handling; any wheel children are only left behind.
	droptrail(bl);
	droptrail(br);
	droptrail(fl);
	droptrail(fr);
	}
	
	look.transform.position = transform.position;
	// `look` sits on the car and faces the pivot, giving the target rotation for the lerp below.
	look.transform.LookAt(obj.transform);

	transform.rotation = Quaternion.Lerp(transform.rotation, look.transform.rotation, Time.deltaTime * speed3);
	
	// Counts as grounded when something is within 0.25 units below the raycaster.
	if(Physics.Raycast(raycaster.transform.position, -Vector3.up, .25f)){
	grounded = true;	
	}

	else{
	grounded = false;
	}
	}
}

public void Explode(){
dead = true;
// Adds this run's "dis" to the selected player's running total distance.
PlayerPrefs.SetFloat("totaldis_" + PlayerPrefs.GetInt("player").ToString(), PlayerPrefs.GetFloat("totaldis_" + PlayerPrefs.GetInt("player").ToString()) + PlayerPrefs.GetFloat("dis"));
string s;
// Buckets the run distance for analytics; e.g. dis 120 fails the <50 and <100 tests and reports
// "<200".
if(PlayerPrefs.GetFloat("dis") < 50f){
s = "<50";
}
else if(PlayerPrefs.GetFloat("dis") < 100f){
s = "<100";
}
else if(PlayerPrefs.GetFloat("dis") < 200f){
s = "<200";
}
else if(PlayerPrefs.GetFloat("dis") < 500f){
s = "<500";
}
else{
s = ">=500";
}
googleAnalytics.LogEvent(new EventHitBuilder()
	 .SetEventCategory("avg_dis")
	 .SetEventAction(s));

string s2;
// Buckets the stored best score the same way, with 0 falling in "<20".
if(PlayerPrefs.GetInt("HS") < 20 || PlayerPrefs.GetInt("HS") == 0){
s2 = "<20";
}
else if(PlayerPrefs.GetInt("HS") < 50){
s2 = "<50";
}
else if(PlayerPrefs.GetInt("HS") < 100){
s2 = "<100";
}
else if(PlayerPrefs.GetInt("HS") < 200){
s2 = "<200";
}
else{
s2 = ">=200";
}
googleAnalytics.LogEvent(new EventHitBuilder()
	 .SetEventCategory("avg_best")
	 .SetEventAction(s2));
if(audio.isPlaying){
audio.Stop();
}
Destroy(GameObject.Find("Spotlight1"));
Destroy(GameObject.Find("Spotlight2"));
Instantiate(_game_value.objarr[36], transform.position, Quaternion.identity);
StartCoroutine(boomlight(new Color(1, 0, 0)));

float explosionRadius = 30f; //爆発の半径
float explosionPower = 7500f; //爆発の力
// Hides the car's meshes and makes its colliders triggers so the explosion effects replace it.
foreach(MeshRenderer rend in gameObject.GetComponentsInChildren<MeshRenderer>()){
rend.enabled = false;
}
foreach(Collider col in gameObject.GetComponentsInChildren<Collider>()){
col.isTrigger = true;
}

Vector3 explosionPos = transform.position; //爆発のポジション
// Collects every collider within 30 units of the car.
Collider[] cols = Physics.OverlapSphere(explosionPos, explosionRadius); //爆発が当たったオブジェクトをCollider配列colsに追加

foreach(Collider col in cols){
	// Objects whose name starts with "_en" and are tagged "block" get smoke when closer than 7.5
	// units, and all of them are pushed.
	if(col && col.rigidbody && col.gameObject.name.Substring(0, 3) == "_en" && col.tag == "block"){
	if(Vector3.Distance(transform.position, col.gameObject.transform.position) < 7.5f){
	col.gameObject.GetComponent<front_detect>().gensmoke();
	}
	// Force is 7500 divided by the distance, so a body 15 units away gets 500 and closer ones much
	// more; the last argument adds upward lift.
	col.rigidbody.AddExplosionForce(explosionPower / Vector3.Distance(col.gameObject.transform.position, transform.position), explosionPos, explosionRadius, 5f);
	}
	if(col && col.rigidbody && col.gameObject.renderer){
	
	if(col.transform.parent.name == "__car_arrow_car(Clone)"){
GameObject temp = (GameObject)Instantiate(_game_value.objarr[29], col.gameObject.transform.position, Quaternion.identity);
temp.transform.parent = col.gameObject.transform;	
	col.rigidbody.AddExplosionForce(explosionPower / Vector3.Distance(col.gameObject.transform.position, transform.position), explosionPos, explosionRadius, 5f);
	}
	else if(col.transform.parent.name == "__car_ice_cream_cone"){
	col.rigidbody.AddExplosionForce(explosionPower / Vector3.Distance(col.gameObject.transform.position, transform.position), explosionPos, explosionRadius, 5f);
	}
	
	else if(col.collider.gameObject.tag == "enemy" && col.gameObject.renderer.isVisible){
	if(Vector3.Distance(col.gameObject.transform.position, transform.position) <= 7.5f){
		// The dead flag makes sure each enemy within 7.5 units adds to "killed" and gets a splash
		// only once, even when several of its colliders are hit.
		if(!col.transform.parent.gameObject.GetComponent<zombie>().dead){
		col.transform.parent.gameObject.GetComponent<zombie>().dead = true;
		PlayerPrefs.SetInt("killed", PlayerPrefs.GetInt("killed") + 1);
		GameObject splash = (GameObject)Instantiate(Resources.Load("Perfab/blood3"), col.gameObject.transform.position, Quaternion.identity);
		splash.transform.parent = col.gameObject.transform;
		splash.transform.LookAt(transform);
		// The splash faces the car and is then turned 180 degrees, so it points away from it.
		splash.transform.eulerAngles += new Vector3(0, 180, 0);
		}
		
		if(col.gameObject.name == "head"){
		GameObject blood = (GameObject)Instantiate(Resources.Load("Perfab/blood"), col.gameObject.transform.position, Quaternion.identity);
		blood.transform.parent = col.gameObject.transform;	
		// Head blood is removed after 5 seconds.
		Destroy(blood, 5);
		}
	}
	col.rigidbody.AddExplosionForce(explosionPower / Vector3.Distance(col.gameObject.transform.position, transform.position), explosionPos, explosionRadius, 5f);
	}
	
	}
	
} 
}

/// <summary>
/// Shrinks the two Text elements in steps, 81, 72, 63 and 56, over about 0.1 seconds.
/// </summary>
IEnumerator fontsize(){
GameObject.Find("Text1").GetComponent<Text>().fontSize = 81;
GameObject.Find("Text2").GetComponent<Text>().fontSize = 81;
yield return new WaitForSeconds(0.05f);
GameObject.Find("Text1").GetComponent<Text>().fontSize = 72;
GameObject.Find("Text2").GetComponent<Text>().fontSize = 72;
yield return new WaitForSeconds(0.025f);
GameObject.Find("Text1").GetComponent<Text>().fontSize = 63;
GameObject.Find("Text2").GetComponent<Text>().fontSize = 63;
yield return new WaitForSeconds(0.025f);
GameObject.Find("Text1").GetComponent<Text>().fontSize = 56;
GameObject.Find("Text2").GetComponent<Text>().fontSize = 56;
}

void droptrail(GameObject obj){
if(obj.transform.childCount > 0){
// Reparents the wheel's first child to objgroup so it stays in the world as the car drives on.
obj.transform.GetChild(0).gameObject.transform.parent = objgroup.transform;
}
}

/// <summary>
/// s of 0 lowers speed and any other value raises it, by 10 every 0.05 seconds, ten times, held
/// between 50 and 150.
/// </summary>
IEnumerator speedlerp(int s){
if(s == 0){
for(int i = 0; i < 10; i++){
yield return new WaitForSeconds(0.05f);
speed -= 10;
speed = Mathf.Clamp(speed, 50, 150);
}
}
else{
for(int i = 0; i < 10; i++){
yield return new WaitForSeconds(0.05f);
speed += 10;
speed = Mathf.Clamp(speed, 50, 150);
}
}
}

/// <summary>
/// Sets the volume to 0 and raises it by f every 0.025 seconds; with f 0.1 it reaches 1 after ten
/// steps, in about 0.25 seconds.
/// </summary>
IEnumerator audio_fade(float f){
audio.volume = 0;
for(int i = 0; i < 10; i++){
if(audio.volume >= 0){
audio.volume += f;
}
yield return new WaitForSeconds(0.025f);
}
}

/// <summary>
/// Shows the full-screen "allwhite" image in the given colour twice, quickly, for a flash.
/// </summary>
public IEnumerator boomlight(Color thecolor){
GameObject.Find("allwhite").GetComponent<Image>().color = thecolor;
GameObject.Find("allwhite").GetComponent<Image>().enabled = true;
yield return new WaitForSeconds(.06125f);
GameObject.Find("allwhite").GetComponent<Image>().enabled = false;
yield return new WaitForSeconds(.05f);
GameObject.Find("allwhite").GetComponent<Image>().enabled = true;
yield return new WaitForSeconds(.05f);
GameObject.Find("allwhite").GetComponent<Image>().enabled = false;
}

Coroutine coroutine;
public bool close;
IEnumerator CoSuperspeed() {
super_spd_bool = true;
yield return new WaitForSeconds(Random.Range(3f, 7f));
super_spd_bool = false;
}

/// <summary>
/// Stops any running timer before starting a new one, so the boost lasts 3 to 7 seconds counted
/// from the latest call.
/// </summary>
public void superspeed(){
if (coroutine != null) { StopCoroutine(coroutine); }
coroutine = StartCoroutine(CoSuperspeed());
}
}
