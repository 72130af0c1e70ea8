/*
 * Reads the saved distance "dis" and spawns at most one randomly chosen obstacle generator prefab
 * as a child of this street piece. A greater distance unlocks more kinds.
 */
using UnityEngine;

public class __car_street : MonoBehaviour {

	void  Awake (){
	int   ran;
	    float   dis;
		dis = PlayerPrefs.GetFloat("dis");
		// Random.Range with ints excludes the max. From 500 it picks 1 to 3, from 100 it picks 1
		// or 2, and from 50 it always picks 1. Below 50 nothing is spawned.
		if(dis >= 500)
		{
		ran = 4;
		int   temp = Random.Range(1,ran);
		gen(temp);
		}
		else if(dis >= 100)
		{
		ran = 3;
		int   temp2 = Random.Range(1,ran);
		gen(temp2);
		}
		else if(dis >= 50)
		{
		ran = 2;
		int   temp3 = Random.Range(1,ran);
		gen(temp3);
		
		}
	}
	void gen(int tempr)
	{
	// Any value other than 1 to 3 spawns nothing.
	switch(tempr)
	{
	case 1:
      var obj = (GameObject)Instantiate(
            Resources.Load("Perfab/newbar_generator"), transform.position,Quaternion.identity);
            obj.transform.parent = transform;
	break;
	case 2:
      var obj2 = (GameObject)Instantiate(
            Resources.Load("Perfab/waterbar_generator"), transform.position,Quaternion.identity);
            obj2.transform.parent = transform;
	break;
	case 3:
      var obj3 = (GameObject)Instantiate(
            Resources.Load("Perfab/singlesign_generator"), transform.position,Quaternion.identity);
            obj3.transform.parent = transform;
	break;
	}
	}
}
