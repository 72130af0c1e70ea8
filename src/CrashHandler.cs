/*
 * Coin pickup: when the "player"-tagged object enters its trigger, it awards coins, then for half
 * a second shrinks and flies toward the player before it is destroyed. During its first second it
 * also destroys overlapping items and certain obstacles. Either kind of hit sets dead, which stops
 * any further trigger handling and starts the fly-to-player animation in Update.
 */
using UnityEngine;

public class CrashHandler : MonoBehaviour {
_game_value _game_value;
float   starttime;
bool	dead = false;
GameObject player;

void Awake()
{
	this._game_value = GameObject.Find("_game_value").GetComponent<_game_value>();
    starttime = Time.time;
	player = GameObject.Find("player");
	dead = false;
}
void OnTriggerEnter (Collider col)
{
if(!dead)
{
	if(col.gameObject.tag == "player")
	{
	dead = true;
		// The coin amount is the single character at index 3 of the parent's name. A parent named
		// "abc5" gives 5 coins. int.Parse throws if that character is not a digit or the name is
		// shorter than four characters.
		this._game_value.plus_coin(int.Parse(transform.parent.name.Substring(3,1)));
	Destroy(gameObject,0.5f);
	
	}
	// This check only applies within one second of Awake, so it clears spawn overlaps without
	// affecting later collisions.
	if(Time.time <= starttime + 1)
	{
	if(col.gameObject.tag == "item")
	{
	dead = true;
	Destroy(col.transform.parent.gameObject);
	}
	if(col.gameObject.tag == "item_ball")
	{
	dead = true;
	Destroy(col.gameObject);
	}
	if(col.gameObject.tag == "__car_arrow_car(Clone)")
	{
	dead = true;
	Destroy(col.gameObject.transform.parent.gameObject);
	}
	if(col.gameObject.name == "col")
	{
	dead = true;
	if(col.gameObject.transform.parent.name == "__car_newbar2(Clone)")
	{
	Destroy(col.gameObject.transform.parent.gameObject);
	}
	if(col.gameObject.transform.parent.name == "__car_waterbar(Clone)")
	{
	Destroy(col.gameObject.transform.parent.gameObject);
	}
	}
	}
}
}
void Update()
{
	if(transform.parent)
	{
	// Spins the parent 5 degrees per frame around Y.
	transform.parent.transform.eulerAngles += new Vector3(0,5,0);
	}
	if(dead)
	{
	// Each frame moves a quarter of the remaining distance toward the player and shrinks the scale
	// by a quarter, which eases the coin in.
	transform.position = Vector3.Lerp(transform.position, player.transform.position, 0.25f);
	transform.localScale = Vector3.Lerp(transform.localScale, new Vector3(0,0,0), 0.25f);
	}
}
}
