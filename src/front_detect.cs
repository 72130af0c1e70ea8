/*
 * Drives a road vehicle along Z. Each physics step it eases toward its cruising velocity, brakes
 * when any of three short rays ahead hits something, and falls with gravity and smoke once tilted.
 * Vehicles whose names start with "_ar" never become runable, so this script never moves them;
 * others start one second after Start. dead is set from CollisionHandler after a crash with the
 * player.
 */
using UnityEngine;
using System.Collections;

public class front_detect : MonoBehaviour {

	string tempstring;
	string temp;
	Vector3 tempV3;
	Vector3 tempV32;
	public bool right;
	float speed;
	bool runable=false;
	_game_value _game_value;
	public bool dead;
	bool smokegenable;
	float mTime;
	bool soundplayed;
	// Use this for initialization
	void Start () {
		mTime = Time.time;
		smokegenable = true;
		dead = false;
		_game_value = GameObject.Find("_game_value").GetComponent<_game_value>();
		if(name.Substring(0,3) != "_ar")
			StartCoroutine(gogo());
		runable = false;;
		// Target velocity is per physics step: speed 8 gives 0.125 toward +Z for right-hand
		// vehicles and -0.15625 otherwise; the current velocity starts at zero.
		speed = Random.Range(7.0f,10.0f);
		if(right)
			tempV3 = new Vector3(0,0,1)/speed;
		else
			tempV3 = new Vector3(0,0,-1.25f)/speed;
		tempV32 = tempV3;
		tempV3 = new Vector3(0,0,0);
	}
	IEnumerator gogo()
	{
		yield return new WaitForSeconds(1);
		runable = true;
	}
	void FixedUpdate () {
		if(runable && !_game_value.paused)
		{
			// These are quaternion components, so the check passes only while the vehicle is
			// rotated about Y alone.
			if(transform.rotation.x==0 && transform.rotation.z==0)
			{
				RaycastHit hit;
				// Rays start 0.6125 to each side and at the centre and reach 5 units along the
				// travel direction; hit holds the first one that connects.
				if(Physics.Raycast(rigidbody.position + new Vector3(0.6125f,0,0),tempV32,out hit,5) ||
				   Physics.Raycast(rigidbody.position + new Vector3(-0.6125f,0,0),tempV32,out hit,5) ||
				   Physics.Raycast(rigidbody.position,tempV32,out hit,5))
				{
					if(Time.time < mTime + 2)
						Destroy(gameObject);
					else if(hit.collider.gameObject.tag == "player" && !soundplayed)
					{
						soundplayed = true;
						if(Random.value > 0.75f)
							StartCoroutine(honkhonk());
					}
					// Braking closes 7.5% of the gap to zero per step and cruising closes 5% of
					// the gap to the target, so speed changes smoothly.
					tempV3 = new Vector3(tempV32.x,tempV32.y,Mathf.Lerp(tempV3.z,0,0.075f));
				}
				else
				{
					tempV3 = new Vector3(tempV32.x,tempV32.y,Mathf.Lerp(tempV3.z,tempV32.z,0.05f));
				}
				transform.position += tempV3;
			}
			else
			{
				gameObject.audio.Stop();
				if(Time.time < mTime + 2)
					Destroy(gameObject);
				// die runs every step while tilted; gensmoke's flag lets the smoke spawn only
				// once.
				die();
			}
		}
	}
	IEnumerator honkhonk()
	{
		int tempint = Random.Range(1,1);
		switch(tempint)
		{
		case 1:
			tempstring = "!!";
			break;
		}
		// The "!!" marker gets a yaw of -10 to 9 degrees and lasts one second; the honk plays
		// 0.125 seconds later at pitch 0.75 to 1.25 and is cut after 0.25 to 1 second for the clip
		// "honk3".
		GameObject plus = (GameObject)Instantiate(Resources.Load("Perfab/plus1"),transform.position + new Vector3(0,0,0),Quaternion.identity);
		plus.transform.eulerAngles += new Vector3(0,Random.Range(-10,10),0);
		plus.transform.parent = gameObject.transform;
		plus.transform.GetChild(0).GetComponent<TextMesh>().text = tempstring;
		plus.transform.GetChild(1).GetComponent<TextMesh>().text = tempstring;
		Destroy(plus,1);
		yield return new WaitForSeconds(0.125f);
		audio.pitch = Random.Range(0.75f,1.25f);
		gameObject.audio.Play();
		if(audio.clip.name == "honk3")
		{
			yield return new WaitForSeconds(Random.Range(0.25f,1));
			gameObject.audio.Stop();
		}
	}

	public void die()
	{
		gensmoke();
		rigidbody.useGravity = true;
	}
	public void gensmoke()
	{
		if(smokegenable == true)
		{
			smokegenable = false;
			GameObject temp = (GameObject)Instantiate(_game_value.objarr[29],gameObject.transform.position,Quaternion.identity);
			temp.transform.parent = gameObject.transform;
		}
	}
	IEnumerator fontsize()
	{
		GameObject.Find("Text1").GetComponent<UnityEngine.UI.Text>().fontSize = 99;
		GameObject.Find("Text2").GetComponent<UnityEngine.UI.Text>().fontSize = 99;
		yield return new WaitForSeconds(0.05f);
		GameObject.Find("Text1").GetComponent<UnityEngine.UI.Text>().fontSize = 90;
		GameObject.Find("Text2").GetComponent<UnityEngine.UI.Text>().fontSize = 90;
		yield return new WaitForSeconds(0.025f);
		GameObject.Find("Text1").GetComponent<UnityEngine.UI.Text>().fontSize = 81;
		GameObject.Find("Text2").GetComponent<UnityEngine.UI.Text>().fontSize = 81;
		yield return new WaitForSeconds(0.025f);
		GameObject.Find("Text1").GetComponent<UnityEngine.UI.Text>().fontSize = 72;
		GameObject.Find("Text2").GetComponent<UnityEngine.UI.Text>().fontSize = 72;
	}
}
