/*
 * Places a column of five pickups in one lane chosen from the lanes that the parent's layout
 * allows.
 */
using UnityEngine;

public class coin_generator : MonoBehaviour {
int[] i_arr;
float[] F_arr = new float[]{-6.66f, -3.33f, 0, 3.33f, 6.66f};

void Awake () {
// Reads the digit at index 13 of the parent's name to pick the layout; values outside 1 to 7 match
// no case and spawn nothing.
int n = int.Parse(transform.parent.gameObject.name.Substring(13, 1));

switch(n){
case 1:
i_arr = new int[]{1, 2, 4, 5};
gen(i_arr);
break;

case 2:
i_arr = new int[]{1, 2, 4, 5};
gen(i_arr);
break;

case 3:
i_arr = new int[]{1, 5};
gen(i_arr);
break;

case 4:
i_arr = new int[]{1, 2, 3, 4, 5};
gen(i_arr);
break;

case 5:
i_arr = new int[]{1, 2, 3, 4, 5};
gen(i_arr);
break;

case 6:
i_arr = new int[]{1, 2, 4, 5};
gen(i_arr);
break;

case 7:
i_arr = new int[]{2, 3, 4};
gen(i_arr);
break;
}
}

void gen(int[] i_arr){
string s;
float dis = PlayerPrefs.GetFloat("dis");

int ran;
if(dis >= 300){
ran = 4;
}
else if(dis >= 150f){
ran = 3;
}
else{
ran = 2;
}

// Lane numbers start at 1, so lane n uses child n-1 for its x.
int intran = i_arr[Random.Range(0, i_arr.Length)];
float floatX = transform.GetChild(intran - 1).transform.position.x;

for(int i = 0; i < 5; i++){
// Random.Range's integer upper bound is excluded: below 150 distance only "_cc1" spawns, from 150
// types 1 to 2, and from 300 types 1 to 3.
s = Random.Range(1, ran).ToString();
GameObject t = (GameObject)Instantiate(Resources.Load("Perfab/_cc" + s), new Vector3(floatX, 0, F_arr[i]), Quaternion.identity);
t.transform.parent = transform;
}
}
}
