/*
 * Handles the player car's crashes, road decals, shield and death in the scene "lvl0"; in other
 * scenes it removes itself and turns its object into a loose physics body. Hitting a live "_en" or
 * "_ar" vehicle costs one PlayerPrefs "hp" unless god is set, while other blocks, or hp below 1,
 * start die once, guarded by car.dead. Enemy and oil triggers leave decals on the bbl/bbr/bfl/bfr
 * and obl/obr/ofl/ofr anchors. die records the score, explodes the car, fades the "allblack"
 * overlay and leaves for scene 1.
 */
using UnityEngine;
using System.Collections;

public class CollisionHandler : MonoBehaviour {

	GameObject cam;
	public bool god;
	GameObject bbl;
	GameObject bbr;
	GameObject bfl;
	GameObject bfr;
	GameObject obl;
	GameObject obr;
	GameObject ofl;
	GameObject ofr;
	CarController car;
	GameObject objgroup;
	_game_value _game_value;

	// Use this for initialization
	void Awake () {
		god=false;
		// Destroy takes effect after this frame, so the rigidbody changes below still run, and no
		// trigger or collision handler of this component fires in these scenes.
		if(Application.loadedLevelName != "lvl0")
		{
			Destroy(this.GetComponent<CollisionHandler>());
			rigidbody.constraints = RigidbodyConstraints.None;
			
			rigidbody.useGravity = true;
			rigidbody.mass = 0.125f;
		}
		if(Application.loadedLevelName == "lvl0")
		{
			_game_value = GameObject.Find("_game_value").GetComponent<_game_value>();
			car = GameObject.Find("player").GetComponent<CarController>();
			bbl = GameObject.Find("bbl");
			bbr = GameObject.Find("bbr");
			bfl = GameObject.Find("bfl");
			bfr = GameObject.Find("bfr");

			obl = GameObject.Find("obl");
			obr = GameObject.Find("obr");
			ofl = GameObject.Find("ofl");
			ofr = GameObject.Find("ofr");

			objgroup = GameObject.Find("objgroup");
			cam = GameObject.Find("Main Camera");
		}
	}

	void OnTriggerEnter(Collider col)
	{
		if(col.gameObject.tag == "block")
		{
			// Names starting "_en" or "_ar" mark vehicles carrying front_detect, which cost hp;
			// any other block ends the run at once. Every block name needs at least three
			// characters for Substring(0,3).
			if(col.gameObject.name.Substring(0,3) == "_en" || col.gameObject.name.Substring(0,3) == "_ar")
			{
				// Only the first contact with a live vehicle costs hp; later contacts with the
				// same dead vehicle end the run only if hp is already below 1.
				if(col.gameObject.GetComponent<front_detect>().dead == false)
				{
					Physics.IgnoreCollision(col,collider);
					StartCoroutine(_game_value.cooldown());

					GameObject temp = (GameObject)Instantiate(_game_value.objarr[30],col.transform.position + new Vector3(0,0.5f,0),Quaternion.identity);
					temp.transform.eulerAngles += new Vector3(90,0,0);

					StartCoroutine(shake());

					temp.AddComponent<AudioSource>();
					string tempnum = Random.Range(1,4).ToString();
					temp.gameObject.audio.clip = (AudioClip)Resources.Load("sound/explo"+tempnum);
					temp.audio.Play();

					col.gameObject.GetComponent<front_detect>().dead = true;
					if(!god)
						PlayerPrefs.SetInt("hp",PlayerPrefs.GetInt("hp") - 1);

					StartCoroutine(car.boomlight(new Color(1,1,1)));

					foreach(MeshRenderer temp2 in col.gameObject.GetComponentsInChildren<MeshRenderer>())
					{
						temp2.enabled = false;
					}

					// Example: hp 1 drops to 0 and die starts; hp 3 drops to 2 and the blast
					// branch runs. With god set, hp stays unchanged.
					if(PlayerPrefs.GetInt("hp") < 1)
					{
						StartCoroutine(_game_value.cooldown());
						car.run = false;
						if(car.dead == false)
						{
							car.dead = true;
							StartCoroutine(die());

							GameObject temp3 = new GameObject("tempsound");
							temp3.AddComponent<AudioSource>();
							temp3.audio.clip = (AudioClip)Resources.Load("sound/dead");
							temp3.audio.Play();
							Destroy(temp3,5);
						}
					}
					else
					{
						// Pushes rigidbodies that have a renderer and a parent named
						// "__car_ice_cream_cone" within 30 units; force is 7500 divided by
						// distance, so 750 at 10 units and 3750 at 2, with an upward modifier of
						// 5.
						float range = 30;
						float power = 7.5f*1000f;
						Vector3 explosionPos = transform.position;
						Collider[] colliders = Physics.OverlapSphere(explosionPos,range);
						foreach(Collider col2 in colliders)
						{
							if(col2 && col2.rigidbody && col2.gameObject.renderer && col2.transform.parent && col2.transform.parent.name == "__car_ice_cream_cone")
							{
								col2.rigidbody.AddExplosionForce((power / Vector3.Distance(col2.gameObject.transform.position,transform.position)),explosionPos,range,5.0f*1.0f);
							}
						}
					}
				}
				else if(PlayerPrefs.GetInt("hp") < 1)
				{
					StartCoroutine(_game_value.cooldown());
					car.run = false;
					if(car.dead == false)
					{
						car.dead = true;
						StartCoroutine(die());
					}
				}
			}
			else
			{
				car.run = false;
				if(car.dead == false)
				{
					car.dead = true;
					StartCoroutine(die());
				}
			}
		}

		if(col.gameObject.tag == "enemy")
		{
			Destroy(col.gameObject,30);
			// An anchor takes a decal only while it has no child; detachblood moves the decal
			// under objgroup after 0.125 to 0.75 seconds, freeing the anchor, and Destroy removes
			// it 10 seconds after spawning. The other anchors repeat this.
			if(bbl.transform.childCount < 1)
			{
				GameObject temp = (GameObject)Instantiate(_game_value.objarr[31],bbl.transform.position + new Vector3(0,0.1f,0),Quaternion.identity);
				temp.transform.parent = bbl.transform;
				StartCoroutine(detachblood(temp,0));
				Destroy(temp,10);
			}
			if(bbr.transform.childCount < 1)
			{
				GameObject temp = (GameObject)Instantiate(_game_value.objarr[31],bbr.transform.position + new Vector3(0,0.1f,0),Quaternion.identity);
				temp.transform.parent = bbr.transform;
				StartCoroutine(detachblood(temp,0));
				Destroy(temp,10);
			}
			if(bfl.transform.childCount < 1)
			{
				GameObject temp = (GameObject)Instantiate(_game_value.objarr[31],bfl.transform.position + new Vector3(0,0.1f,0),Quaternion.identity);
				temp.transform.parent = bfl.transform;
				StartCoroutine(detachblood(temp,0));
				Destroy(temp,10);
			}
			if(bfr.transform.childCount < 1)
			{
				GameObject temp = (GameObject)Instantiate(_game_value.objarr[31],bfr.transform.position + new Vector3(0,0.1f,0),Quaternion.identity);
				temp.transform.parent = bfr.transform;
				StartCoroutine(detachblood(temp,0));
				Destroy(temp,10);
			}
		}

		// Matches the exact name Unity gives an instance of a prefab named "oil"; these decals use
		// type 1, so they stay on their anchors for 0.75 to 1.5 seconds.
		if(col.gameObject.name == "oil(Clone)")
		{
			if(obl.transform.childCount < 1)
			{
				GameObject temp = (GameObject)Instantiate(_game_value.objarr[32],obl.transform.position + new Vector3(0,0.1f,0),Quaternion.identity);
				temp.transform.parent = obl.transform;
				StartCoroutine(detachblood(temp,1));
				Destroy(temp,10);
			}
			if(obr.transform.childCount < 1)
			{
				GameObject temp = (GameObject)Instantiate(_game_value.objarr[32],obr.transform.position + new Vector3(0,0.1f,0),Quaternion.identity);
				temp.transform.parent = obr.transform;
				StartCoroutine(detachblood(temp,1));
				Destroy(temp,10);
			}
			if(ofl.transform.childCount < 1)
			{
				GameObject temp = (GameObject)Instantiate(_game_value.objarr[32],ofl.transform.position + new Vector3(0,0.1f,0),Quaternion.identity);
				temp.transform.parent = ofl.transform;
				StartCoroutine(detachblood(temp,1));
				Destroy(temp,10);
			}
			if(ofr.transform.childCount < 1)
			{
				GameObject temp = (GameObject)Instantiate(_game_value.objarr[32],ofr.transform.position + new Vector3(0,0.1f,0),Quaternion.identity);
				temp.transform.parent = ofr.transform;
				StartCoroutine(detachblood(temp,1));
				Destroy(temp,10);
			}
		}
	}

	void OnCollisionEnter(Collision col)
	{
		if(col.gameObject.tag == "cone")
		{
			// The push follows the unnormalized vector from the car's centre to the first contact,
			// so it grows with that distance; its scale is 15000 times (speed2 + 0.1), e.g. 16500
			// at speed2 1.
			ContactPoint temp = col.contacts[0];
			Vector3 dir = temp.point - transform.position;

			col.rigidbody.AddForce(dir * (3000*(car.speed2+0.1f)*5));
		}
	}

	public void playerdie()
	{
		StartCoroutine(die());
	}

	/// <summary>
	/// The argument picks the delay range and is then reused as the delay; setting the parent keeps
	/// the decal's world position.
	/// </summary>
	IEnumerator detachblood(GameObject obj, float type)
	{
		if(type==0)
			type = Random.Range(0.125f,0.75f);
		else
			type = Random.Range(0.75f,1.5f);
			
		yield return new WaitForSeconds(type);
		obj.transform.parent = objgroup.transform;
	}
	
	Coroutine coroutine;
	public void godmode()
	{
		// A cancelled run leaves its shield and god flag behind, so both are cleared before a
		// fresh shield starts its full duration.
		if(coroutine != null)
		{
			StopCoroutine(coroutine);
			if(GameObject.Find("oned_shield") != null)
				Destroy(GameObject.Find("oned_shield"));
			god=false;
		}
		coroutine = StartCoroutine(IE_godmode());
		StartCoroutine(IE_godmode());
	}

	IEnumerator IE_godmode()
	{
		if(!god)
		{
			god = true;
			GameObject _shield = (GameObject)Instantiate(_game_value.objarr[25],transform.position,Quaternion.identity);
			_shield.name = "oned_shield";
			_shield.transform.parent = transform;
			_shield.transform.localScale = new Vector3(0.75f,0.75f,0.75f);
			Vector3 v3 = Vector3.zero;
			v3 = _shield.transform.eulerAngles;
			for(int i=0;i<10;i++)
			{
				yield return new WaitForSeconds(0.0125f);
				_shield.transform.localScale += new Vector3(0.1f,0.1f,0.1f);
			}

			// Int arguments give 250 to 449 spin steps of 0.025 seconds, about 6 to 11 seconds,
			// each adding 3 degrees of yaw.
			float times = Random.Range(250,450);
			for(int i=0;i<times;i++)
			{
				// Forty steps last about one second, so digits 3, 2 and 1 appear roughly 3, 2 and
				// 1 seconds before the shield shrinks.
				if(i == times-40)
					thetimer(1);
				else if(i == times-80)
					thetimer(2);
				else if(i == times-120)
					thetimer(3);
				yield return new WaitForSeconds(0.025f);
				v3 += new Vector3(0,3,0);
				_shield.transform.eulerAngles = v3;
			}
			for(int i=0;i<10;i++)
			{
				yield return new WaitForSeconds(0.0125f);
				_shield.transform.localScale -= new Vector3(0.1f,0.1f,0.1f);
			}
			Destroy(_shield);
			god=false;
		}
	}

	void thetimer(int timer)
	{
		// Both text children grow by 1.25 and show the digit; only child 0 turns cyan. The object
		// is removed after 5 seconds.
		GameObject thetimer = (GameObject)Instantiate(_game_value.objarr[34],transform.position + new Vector3(0,0,0),Quaternion.identity);
		thetimer.transform.GetChild(0).gameObject.GetComponent<TextMesh>().characterSize *= 1.25f;
		thetimer.transform.GetChild(1).gameObject.GetComponent<TextMesh>().characterSize *= 1.25f;
		thetimer.transform.GetChild(0).gameObject.GetComponent<TextMesh>().color = new Color(0,1,1);
		thetimer.transform.GetChild(0).gameObject.GetComponent<TextMesh>().text = timer.ToString();
		thetimer.transform.GetChild(1).gameObject.GetComponent<TextMesh>().text = timer.ToString();
		Destroy(thetimer,5);
	}

	IEnumerator die()
	{
		log_avg();

		PlayerPrefs.SetInt("hello",PlayerPrefs.GetInt("hello")+(int)PlayerPrefs.GetFloat("error"));

		car.Explode();
		gameObject.AddComponent<AudioSource>();
		string tempnum = Random.Range(1,4).ToString();
		gameObject.audio.clip = (AudioClip)Resources.Load("sound/explo"+tempnum);
		gameObject.audio.Play();
		
		GameObject temp = (GameObject)Instantiate(_game_value.objarr[30],transform.position + new Vector3(0,0.5f,0),Quaternion.identity);
		temp.transform.eulerAngles += new Vector3(90,0,0);
		
		StartCoroutine(shake());
		yield return new WaitForSeconds(1.25f);

		car.close = true;
		yield return new WaitForSeconds(1.5f);
		// Raises the overlay alpha by 0.1 ten times over about 0.25 seconds; fadeio applies it
		// each physics step.
		for(int i=0;i<10;i++)
		{
			GameObject.Find("allblack").GetComponent<fadeio>().alpha += 0.1f;
			yield return new WaitForSeconds(0.025f);
		}

		// Otherwise fullscreenad, found by the name "fullscreenad(Clone)", decides on an ad and
		// loads scene 1 itself.
		if(PlayerPrefs.GetInt("noads") == 1)
			Application.LoadLevel(1);
		else
			GameObject.Find("fullscreenad(Clone)").GetComponent<fullscreenad>().showornot();
	}
	void log_avg()
	{
		// Keeps the last three scores for the slot stored under "player", e.g. slot 2 uses
		// "player_2_grade_1" to "player_2_grade_3"; unset keys read as 0.
		System.Collections.Generic.List<float> templist = new System.Collections.Generic.List<float> {PlayerPrefs.GetFloat("player_"+PlayerPrefs.GetInt("player").ToString()+"_grade_1"),
		PlayerPrefs.GetFloat("player_"+PlayerPrefs.GetInt("player").ToString()+"_grade_2"),PlayerPrefs.GetFloat("player_"+PlayerPrefs.GetInt("player").ToString()+"_grade_3")};

		// Shifts the window: [a, b, c] becomes [b, c, new], where new is "dis" plus ten per
		// "thiswow", e.g. 340 and 2 give 360.
		templist.RemoveAt(0);
		float tempfloat = PlayerPrefs.GetFloat("dis") + (PlayerPrefs.GetInt("thiswow")*10);
		templist.Add(tempfloat);

		PlayerPrefs.SetFloat("player_"+PlayerPrefs.GetInt("player").ToString()+"_grade_1",templist[0]);
		PlayerPrefs.SetFloat("player_"+PlayerPrefs.GetInt("player").ToString()+"_grade_2",templist[1]);
		PlayerPrefs.SetFloat("player_"+PlayerPrefs.GetInt("player").ToString()+"_grade_3",templist[2]);
	}

	IEnumerator shake()
	{
		// Sixteen offsets of up to 0.25 per axis are added to the camera's current position; each
		// wait ends no sooner than the next frame.
		for(int i=0;i<16;i++)
		{
			cam.transform.position += new Vector3(Random.Range(-0.25f,0.25f),Random.Range(-0.25f,0.25f),Random.Range(-0.25f,0.25f));
			yield return new WaitForSeconds(0.0075f);
		}
	}
}
