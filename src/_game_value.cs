/*
 * Runs one play session's shared state. Awake caches scene objects, preloads prefabs into the
 * static objarr, randomizes the sky, floor and wall colors, resets per-run PlayerPrefs and
 * restores the camera, audio and tutorial UI, while Start may spawn a full-screen ad. Score, best
 * score, hit points and distance live in PlayerPrefs keys rather than fields, so other scripts
 * share them through those keys. FixedUpdate does the per-step work: background easing, smoke and
 * fire particles, distance, best-score checks, score text and near-miss detection from the lefton
 * and righton flags. The public pause, sound, camonoff, shop, exit and plus_coin methods are the
 * entry points called from outside.
 */
using UnityEngine;
using System.Collections;

public class _game_value : MonoBehaviour
{
		/// <summary>
		/// Passed to the spawned full-screen ad in Start and used in Awake to log the camera
		/// setting, so it must be assigned before either runs.
		/// </summary>
		public GoogleAnalyticsV4 googleAnalytics;
		/// <summary>
		/// Time of the last coin pickup; plus_coin uses it to decide whether to reset the pickup
		/// sound's pitch or raise it.
		/// </summary>
		private float last_coin_time = 0f;
		/// <summary>
		/// True while the pause menu is shown; pause flips it on every call and picks fade-in or
		/// fade-out from its current value.
		/// </summary>
		public bool onoff = false;
		private GameObject cam;
		private GameObject icon2;
		private GameObject icon3;
		private GameObject icon4;
		private CarController car;
		/// <summary>
		/// Set by other scripts during a physics step. FixedUpdate clears both at the end of every
		/// step, so both must be set within the same step to start a near-miss check.
		/// </summary>
		public bool lefton, righton;
		public bool paused;
		private GameObject player;
		public Material floor;
		public Material city_floor;
		public Material wall;
		private GameObject smoke;
		private GameObject hpfire;
		private GameObject HS1;
		private GameObject HS2;
		private UnityEngine.UI.Text Text1, Text2;
		/// <summary>
		/// Limits the "NEW BEST!" text and size pop to once per run, even though HS keeps rising on
		/// every step the score stays above it.
		/// </summary>
		bool HSupdated = false;
		/// <summary>
		/// True for 1.5 s after cooldown starts; Wow_Detect awards nothing while it is set.
		/// </summary>
		bool cd = false;
		private GameObject tutor;
		/// <summary>
		/// Target background color. Awake applies it directly to the camera, floor and city floor,
		/// and FixedUpdate eases the camera toward it.
		/// </summary>
		Color cololo;
		/// <summary>
		/// Static so every script can reach the preloaded prefabs. Code refers to entries by index
		/// (33 for the near-miss popup and 34 for the coin popup here), so the order in preload
		/// must be kept.
		/// </summary>
		public static GameObject[] objarr;

		private void Start ()
		{
				//full screen ad
				if (PlayerPrefs.GetInt ("noads") != 1 && 
						!GameObject.Find ("admob(Clone)") &&
						!GameObject.Find ("fullscreenad(Clone)")) {
						GameObject temp = (GameObject)Instantiate (Resources.Load ("Perfab/fullscreenad"));
						temp.GetComponent<fullscreenad> ().googleAnalytics = googleAnalytics;
				}
				// Resets the per-run near-miss count that Wow_Detect increments.
				PlayerPrefs.SetInt ("thiswow", 0);
		}

		void preload ()
		{
				// Rebuilt on every Awake; Resources.Load returns null for a path it cannot find,
				// which leaves that slot empty.
				objarr = new GameObject[42];
				objarr [0] = (GameObject)Resources.Load ("Perfab/_enemy01");
				objarr [1] = (GameObject)Resources.Load ("Perfab/_enemy02");
				objarr [2] = (GameObject)Resources.Load ("Perfab/_enemy03");
				objarr [3] = (GameObject)Resources.Load ("Perfab/_enemy04");
				objarr [4] = (GameObject)Resources.Load ("Perfab/_enemy05");
				objarr [5] = (GameObject)Resources.Load ("Perfab/_enemy06");
				objarr [6] = (GameObject)Resources.Load ("Perfab/__car_street");
				objarr [7] = (GameObject)Resources.Load ("Perfab/__car_street_1a");
				objarr [8] = (GameObject)Resources.Load ("Perfab/__car_street_2a");
				objarr [9] = (GameObject)Resources.Load ("Perfab/__car_street_2b");
				objarr [10] = (GameObject)Resources.Load ("Perfab/__car_street_3a");
				objarr [11] = (GameObject)Resources.Load ("Perfab/__car_street_3b");
				objarr [12] = (GameObject)Resources.Load ("Perfab/__car_street_3c");
				objarr [13] = (GameObject)Resources.Load ("Perfab/__car_street_4a");
				objarr [14] = (GameObject)Resources.Load ("Perfab/__car_street_5a");
				objarr [15] = (GameObject)Resources.Load ("Perfab/__car_street_6a");
				objarr [16] = (GameObject)Resources.Load ("Perfab/__car_street_6b");
				objarr [17] = (GameObject)Resources.Load ("Perfab/__car_street_7a");
				objarr [18] = (GameObject)Resources.Load ("Perfab/__car_street_7b");
				objarr [19] = (GameObject)Resources.Load ("Perfab/__car_street_7c");
				objarr [20] = (GameObject)Resources.Load ("Perfab/__car_newbar2");
				objarr [21] = (GameObject)Resources.Load ("Perfab/__car_arrow_car");
				objarr [22] = (GameObject)Resources.Load ("Perfab/__car_waterbar");
				objarr [23] = (GameObject)Resources.Load ("Perfab/oil");
				objarr [24] = (GameObject)Resources.Load ("Perfab/item_ball");
				objarr [25] = (GameObject)Resources.Load ("Perfab/_shield");
				objarr [26] = (GameObject)Resources.Load ("Perfab/_spala");
				objarr [27] = (GameObject)Resources.Load ("Perfab/__speedup");
				objarr [28] = (GameObject)Resources.Load ("Perfab/block");
				objarr [29] = (GameObject)Resources.Load ("Perfab/carsmoke");
				objarr [30] = (GameObject)Resources.Load ("Perfab/boom");
				objarr [31] = (GameObject)Resources.Load ("Perfab/bloodtrail");
				objarr [32] = (GameObject)Resources.Load ("Perfab/oiltrail");
				objarr [33] = (GameObject)Resources.Load ("Perfab/wow");
				objarr [34] = (GameObject)Resources.Load ("Perfab/pluscoin");
				objarr [35] = (GameObject)Resources.Load ("Perfab/trail");
				objarr [36] = (GameObject)Resources.Load ("Perfab/boomsmoke");
				objarr [37] = (GameObject)Resources.Load ("Perfab/car_tree1");
				objarr [38] = (GameObject)Resources.Load ("Perfab/car_tree2");
				objarr [39] = (GameObject)Resources.Load ("Perfab/car___car_hk01");
				objarr [40] = (GameObject)Resources.Load ("Perfab/car___car_hk02");
				objarr [41] = (GameObject)Resources.Load ("Perfab/car___car_hk03");
		}

		void turn_off_tutor ()
		{
				tutor.SetActive (false);
		}

		void Awake ()
		{
				// Fills objarr first so it is ready before FixedUpdate, Wow_Detect or plus_coin
				// instantiate from it.
				preload ();
				HSupdated = false;
				paused = false;
				cam = GameObject.Find ("Main Camera");
				bg_color_change ();
				cam.camera.backgroundColor = cololo;
				floor.color = cololo;
				city_floor.color = cololo;
				// The wall gets its own independent random color instead of cololo.
				wall.color = new Color (Random.Range (0f, 1f), Random.Range (0f, 1f), Random.Range (0f, 1f));
				player = GameObject.Find ("player");
				smoke = GameObject.Find ("smoke");
				hpfire = GameObject.Find ("hpfire");
				
				// Each run starts with 2 hit points; FixedUpdate shows smoke and fire once the
				// value drops to 1.
				PlayerPrefs.SetInt ("hp", 2);
				// Clears the run score kept under "error", which the score text, the best-score
				// check and the coin and near-miss awards all use.
				PlayerPrefs.SetInt ("error", 0);
				// The sections' Awake and streetgen read "dis" before FixedUpdate writes it.
				PlayerPrefs.SetFloat ("dis", 0);
				car = (GameObject.Find ("player")).GetComponent<CarController> ();
				icon2 = GameObject.Find ("icon2");
				icon3 = GameObject.Find ("icon3");
				icon4 = GameObject.Find ("icon4");
				HS1 = GameObject.Find ("HS1");
				HS2 = GameObject.Find ("HS2");
				tutor = GameObject.Find ("tutor");
				Text1 = (GameObject.Find ("Text1")).GetComponent<UnityEngine.UI.Text> ();
				Text2 = (GameObject.Find ("Text2")).GetComponent<UnityEngine.UI.Text> ();

				//settings init
				if (PlayerPrefs.GetInt ("cam_setting") == 1) {
						icon2.GetComponent<UnityEngine.UI.Image> ().sprite = Resources.Load<Sprite> ("img/icon2");
				} else if (PlayerPrefs.GetInt ("cam_setting") == 2) {
						icon2.GetComponent<UnityEngine.UI.Image> ().sprite = Resources.Load<Sprite> ("img/icon2b");
				} else if (PlayerPrefs.GetInt ("cam_setting") == 3) {
						icon2.GetComponent<UnityEngine.UI.Image> ().sprite = Resources.Load<Sprite> ("img/icon2c");
				} else {
						PlayerPrefs.SetInt ("cam_setting", 2);
						icon2.GetComponent<UnityEngine.UI.Image> ().sprite = Resources.Load<Sprite> ("img/icon2b");
				}

				// Only 1 is kept; any other stored value is rewritten as 0, so the pref always
				// ends as 0 or 1.
				if (PlayerPrefs.GetInt ("audio_setting") == 1) {
						PlayerPrefs.SetInt ("audio_setting", 1);
						icon3.GetComponent<UnityEngine.UI.Image> ().sprite = Resources.Load<Sprite> ("img/icon3a");
				} else {
						PlayerPrefs.SetInt ("audio_setting", 0);
						icon3.GetComponent<UnityEngine.UI.Image> ().sprite = Resources.Load<Sprite> ("img/icon3");
				}
		
				
				googleAnalytics.LogEvent (new EventHitBuilder ().SetEventCategory ("cam_setting").SetEventAction (PlayerPrefs.GetInt ("cam_setting").ToString ()));

				// The check keeps a second bgm from being created while one already exists in the
				// scene.
				if (!GameObject.Find ("bgm(Clone)"))
						Instantiate (Resources.Load ("Perfab/bgm"));
		
				
				HS1.GetComponent<UnityEngine.UI.Text> ().text = "BEST: " + PlayerPrefs.GetInt ("HS").ToString ();
				HS2.GetComponent<UnityEngine.UI.Text> ().text = "BEST: " + PlayerPrefs.GetInt ("HS").ToString ();
		
				// Shows the tutorial on the first four runs (counter values 0 to 3, with 0 for an
				// unset key) and hides it 5 s later. Invoke runs on scaled time, so a pause delays
				// the hide.
				if (PlayerPrefs.GetInt ("tutor") <= 3) {
						tutor.SetActive (true);
						PlayerPrefs.SetInt ("tutor", PlayerPrefs.GetInt ("tutor") + 1);
						Invoke ("turn_off_tutor", 5f);
				} else {
						tutor.SetActive (false);
				}
		
		}

		void bg_color_change ()
		{
				cololo = new Color (Random.Range (0f, 1f), Random.Range (0f, 1f), Random.Range (0f, 1f));
		}
	
		public void pause ()
		{
				// When the menu is showing, this resumes: it disables the three icon buttons and
				// fades them out, and time goes back to 1. Otherwise it pauses: it enables the
				// buttons and fades them in before time stops.
				if (onoff) {
						paused = false;
						onoff = !onoff;
			
						//to blank out
						icon2.GetComponent<UnityEngine.UI.Button> ().enabled = false;
						icon3.GetComponent<UnityEngine.UI.Button> ().enabled = false;
						icon4.GetComponent<UnityEngine.UI.Button> ().enabled = false;
						StartCoroutine (trans (icon2, icon3, icon4, -0.5f, 1f));
				} else {
						paused = true;
						onoff = !onoff;
			
						//to visible
						icon2.GetComponent<UnityEngine.UI.Button> ().enabled = true;
						icon3.GetComponent<UnityEngine.UI.Button> ().enabled = true;
						icon4.GetComponent<UnityEngine.UI.Button> ().enabled = true;
						StartCoroutine (trans (icon2, icon3, icon4, 0.5f, 0f));
				}
		}
		//change .a
		IEnumerator trans (GameObject obj, GameObject obj2, GameObject obj3, float f, float t)
		{
				// Changes the alpha of all three images by f twice, 0.00125 s apart, so an f of
				// 0.5 moves alpha by 1 in total, and then sets Time.timeScale to t. WaitForSeconds
				// runs on scaled time, so on resume the scale is set to 1 before the loop or the
				// waits would never end. On pause, the scale drops to 0 only after the fade.
				if (t == 1)
						Time.timeScale = t;
				int temp = 0;
				while (temp < 2) {
						yield return new WaitForSeconds (0.00125f);
						UnityEngine.UI.Image temp2 = obj.GetComponent<UnityEngine.UI.Image> ();
						UnityEngine.UI.Image temp3 = obj2.GetComponent<UnityEngine.UI.Image> ();
						UnityEngine.UI.Image temp4 = obj3.GetComponent<UnityEngine.UI.Image> ();
						Color temp5 = temp2.color;
						Color temp6 = temp3.color;
						Color temp7 = temp4.color;
						temp5.a += f;
						temp6.a += f;
						temp7.a += f;
						temp2.color = temp5;
						temp3.color = temp6;
						temp4.color = temp7;
						temp++;
				}
				Time.timeScale = t;
		}
		//set the sound setting
		public void sound ()
		{
				// Flips the global AudioListener.pause and records 1 for muted and 0 for playing,
				// matching the icon that Awake restores.
				if (!AudioListener.pause) {
						AudioListener.pause = !AudioListener.pause;
						PlayerPrefs.SetInt ("audio_setting", 1);

						icon3.GetComponent<UnityEngine.UI.Image> ().sprite = Resources.Load<Sprite> ("img/icon3a");
				} else {
						AudioListener.pause = !AudioListener.pause;
						PlayerPrefs.SetInt ("audio_setting", 0);
						icon3.GetComponent<UnityEngine.UI.Image> ().sprite = Resources.Load<Sprite> ("img/icon3");
				}
		}
		//cam move
		public void camonoff ()
		{
				// Cycles the setting 1 to 2 to 3 and back to 1; an unknown value goes to 1.
				if (PlayerPrefs.GetInt ("cam_setting") == 1) {
						PlayerPrefs.SetInt ("cam_setting", 2);
						icon2.GetComponent<UnityEngine.UI.Image> ().sprite = Resources.Load<Sprite> ("img/icon2b");
				} else if (PlayerPrefs.GetInt ("cam_setting") == 2) {
						PlayerPrefs.SetInt ("cam_setting", 3);
						icon2.GetComponent<UnityEngine.UI.Image> ().sprite = Resources.Load<Sprite> ("img/icon2c");
				} else if (PlayerPrefs.GetInt ("cam_setting") == 3) {
						PlayerPrefs.SetInt ("cam_setting", 1);
						icon2.GetComponent<UnityEngine.UI.Image> ().sprite = Resources.Load<Sprite> ("img/icon2");
				} else {
						PlayerPrefs.SetInt ("cam_setting", 1);
						icon2.GetComponent<UnityEngine.UI.Image> ().sprite = Resources.Load<Sprite> ("img/icon2");
				}
		}

		public void shop ()
		{
				// Time.timeScale is global and survives a scene load, so it is reset to 1 in case
				// the game was paused before scene 0 loads.
				Time.timeScale = 1f;
				Application.LoadLevel (0);
		}
	
		public void exit ()
		{
				Time.timeScale = 1f;
				Application.LoadLevel (0);
		}
	
		void FixedUpdate ()
		{
				// Moves 0.5% of the remaining gap on each physics step. Awake has already set the
				// camera to cololo, so this shows a change only after cololo is replaced.
				cam.camera.backgroundColor = Color.Lerp  (cam.camera.backgroundColor, cololo, 0.005f);//change bgcolor for smooth
		
				// Smoke and fire emit only while the "hp" pref is exactly 1 and the car is alive;
				// any other value, including 0, switches them off.
				if (PlayerPrefs.GetInt ("hp") == 1 && !car.dead) {
						//emit the fire
						smoke.particleSystem.emissionRate = 25;
						hpfire.particleSystem.emissionRate = 15;
				} else {
						//off the fire
						smoke.particleSystem.emissionRate = 0;
						hpfire.particleSystem.emissionRate = 0;
				}
				//set the dist
				PlayerPrefs.SetFloat ("dis", (float)Mathf.CeilToInt 
						((Vector3.Distance (transform.position, new Vector3 (0f, 0f, player.transform.position.z) / 4))));

				// The "dis" value written above is the ceiling of the distance from this object to
				// (0, 0, player z / 4); only the vector is divided, so with this object at the
				// origin and the player at z = 10 it stores ceil(2.5) = 3. The score is a float
				// while HS is an int, so a new best is stored truncated.
				if (PlayerPrefs.GetFloat ("error") > PlayerPrefs.GetInt ("HS")) {
						PlayerPrefs.SetInt ("HS", (int)PlayerPrefs.GetFloat ("error"));
						if (!HSupdated) {
								HSupdated = true;
								GameObject.Find ("Text2").GetComponent<UnityEngine.UI.Text> ().color = new Color (1, 0, 0);
								HS1.GetComponent<UnityEngine.UI.Text> ().text = "NEW BEST!";
								HS2.GetComponent<UnityEngine.UI.Text> ().text = "NEW BEST!";
								StartCoroutine (fontsize ());
						}
				}
		
				// Both score texts are refreshed every step from the same pref.
				Text1.text = PlayerPrefs.GetFloat ("error").ToString ();
				Text2.text = PlayerPrefs.GetFloat ("error").ToString ();
		
		
				// Each step with both flags set starts a separate delayed check; the wow(Clone)
				// search in Wow_Detect keeps them from stacking.
				if (lefton && righton) {
						StartCoroutine (Wow_Detect ());
				}
		
		
				// Cleared every step so the flags only describe the step just processed.
				lefton = false;
				righton = false;
		}
		//buttons cooldown
		public IEnumerator cooldown ()
		{
				// Public so other code can start it; while cd is true, Wow_Detect awards nothing.
				cd = true;
				yield return new WaitForSeconds (1.5f);
				cd = false;
		}
		//near miss
		IEnumerator Wow_Detect ()
		{
				// Waits 0.125 s of scaled time, then awards only if there is no cooldown, no popup
				// still exists and the car is alive. A popup lives 2 s, so near misses closer
				// together than that give one award. Each award adds 5 to the score and increments
				// both "thiswow" and a count keyed by the current "player" value, for example
				// "wow_3".
				yield return new WaitForSeconds (0.125f);
				if (!cd && !GameObject.Find ("wow(Clone)") && !car.dead) {//cool down
						PlayerPrefs.SetFloat ("error", (PlayerPrefs.GetFloat ("error") + (5)));//gain 5
						PlayerPrefs.SetInt ("thiswow", PlayerPrefs.GetInt ("thiswow") + 1);
			
						// Two popups share prefab 33. This one gets a random word; the second, 2
						// units higher, shows "+5" in yellow on child 0 and plays the sound.
						GameObject wow = (GameObject)Instantiate (objarr [33], player.transform.position + new Vector3 (0, 0, 0), Quaternion.identity);
						wow.transform.eulerAngles += new Vector3 (0, Random.Range (-10, 10), 0);
						wow.transform.GetChild (0).GetComponent<TextMesh> ().characterSize *= 0.75f;
						wow.transform.GetChild (1).GetComponent<TextMesh> ().characterSize *= 0.75f;
						PlayerPrefs.SetInt ("wow_" + PlayerPrefs.GetInt ("player").ToString (), PlayerPrefs.GetInt ("wow_" + 
								PlayerPrefs.GetInt ("player").ToString ()) + 1);
			
						GameObject wow2 = (GameObject)Instantiate (objarr [33], player.transform.position + new Vector3 (0, 2, 0), Quaternion.identity);
						wow2.transform.eulerAngles += new Vector3 (0, Random.Range (-10, 10), 0);
						wow2.transform.GetChild (0).GetComponent<TextMesh> ().text = "+5";
						wow2.transform.GetChild (0).GetComponent<TextMesh> ().color = new Color (1, 1, 0);
						wow2.transform.GetChild (1).GetComponent<TextMesh> ().text = "+5";
			
						// Integer Random.Range excludes its upper bound, so the result is 1 to 4
						// and one of the four cases always runs.
						switch (Random.Range(1,5))
						{
						case 1:
							wow.transform.GetChild(0).GetComponent<TextMesh>().text = "GREAT!";
							wow.transform.GetChild(1).GetComponent<TextMesh>().text = "GREAT!";
							break;
						case 2:
							wow.transform.GetChild(0).GetComponent<TextMesh>().text = "WOW!";
							wow.transform.GetChild(1).GetComponent<TextMesh>().text = "WOW!";
							break;
						case 3:
							wow.transform.GetChild(0).GetComponent<TextMesh>().text = "PERFECT!";
							wow.transform.GetChild(1).GetComponent<TextMesh>().text = "PERFECT!";
							break;
						case 4:
							wow.transform.GetChild(0).GetComponent<TextMesh>().text = "BRAVO!";
							wow.transform.GetChild(1).GetComponent<TextMesh>().text = "BRAVO!";
							break;
						}

						// The AudioSource is added at runtime and is destroyed along with wow2
						// after 2 s.
						wow2.AddComponent<AudioSource> ();
						wow2.audio.clip = (AudioClip)Resources.Load ("sound/wow");
						wow2.audio.Play ();
						Destroy (wow, 2f);
						Destroy (wow2, 2f);
				}
		}
		//pop up font size animation
		IEnumerator fontsize ()
		{
				// Pops both score texts to 128 and steps them down to 96 over about 0.1 s; it runs
				// on every coin and on the first new best.
				Text1.fontSize = 128;
				Text2.fontSize = 128;
				yield return new WaitForSeconds (0.05f);
				Text1.fontSize = 117;
				Text2.fontSize = 117;
				yield return new WaitForSeconds (0.025f);
				Text1.fontSize = 107;
				Text2.fontSize = 107;
				yield return new WaitForSeconds (0.025f);
				Text1.fontSize = 96;
				Text2.fontSize = 96;
		}

		public void plus_coin (int howmuch)
		{
				// Each pickup within 3 s of the last one raises the pitch by 0.05, and a longer
				// gap resets it. Coins 1 s apart play at 1, 1.05, then 1.1.
				if (Time.time > last_coin_time + 3.0f)
						audio.pitch = 1;
				else
						audio.pitch += 0.05f;
				last_coin_time = Time.time;
				audio.Play ();
				StartCoroutine (fontsize ());
				// The amount goes both into the saved "money" total and into the run score.
				PlayerPrefs.SetInt ("money", PlayerPrefs.GetInt ("money") + howmuch);
				PlayerPrefs.SetFloat ("error", PlayerPrefs.GetFloat ("error") + howmuch);
				// The popup appears 1 unit above the player, shrunk to 65%, yellow on child 0, and
				// is removed after 5 s.
				GameObject temp = (GameObject)Instantiate (objarr [34], player.transform.position + new Vector3 (0, 1, 0), Quaternion.identity);
				temp.transform.GetChild (0).GetComponent<TextMesh> ().characterSize *= 0.65f;
				temp.transform.GetChild (1).GetComponent<TextMesh> ().characterSize *= 0.65f;
				temp.transform.eulerAngles += new Vector3 (0, Random.Range (-10, 10), 0);
				temp.transform.GetChild (0).GetComponent<TextMesh> ().color = new Color (1, 1, 0);
				temp.transform.GetChild (0).GetComponent<TextMesh> ().text = "+ " + howmuch.ToString ();
				temp.transform.GetChild (1).GetComponent<TextMesh> ().text = "+ " + howmuch.ToString ();
				Destroy (temp, 5f);
		}
}
