/*
 * Spawns "block" prefabs without end. Awake starts a loop that waits 0.5 to 3 s, moves this object
 * to a random spot, spawns a block there under objgroup and schedules the next wait. Each block's
 * child 1 is removed after 1.5 s, and child 0 shrinks away after 5 s before the whole block is
 * destroyed.
 */
using UnityEngine;
using System.Collections;

public class _roar_sys : MonoBehaviour
{
		GameObject objgroup;

		void Awake ()
		{
				objgroup = GameObject.Find ("objgroup");
				StartCoroutine (gendelay ());
		}

		IEnumerator gendelay ()
		{
				yield return new WaitForSeconds (Random.Range (0.5f, 3.0f));
				gen ();
		}

		void gen ()
		{
				transform.position = new Vector3 ((float)Random.Range (-45, 45), 0f, (float)Random.Range (-45, 45));
				GameObject temp = (GameObject)Instantiate (Resources.Load ("Perfab/block"), transform.position, Quaternion.identity);
				temp.transform.eulerAngles = new Vector3 (temp.transform.eulerAngles.x, Random.Range (0, 360), temp.transform.eulerAngles.z);
				//control the new block
				temp.transform.parent = objgroup.transform;
				float temp_float = Random.Range (1.5f, 4.0f);
				temp.transform.GetChild (0).localScale = new Vector3 (temp_float, temp_float, temp_float);
				temp.transform.GetChild (1).localScale = new Vector3 (temp_float, temp_float, temp_float);
				//color set for real block
				float rcolor1 = Random.Range (0.0f, 1.0f);
				float rcolor2 = Random.Range (0.0f, 1.0f);
				float rcolor3 = Random.Range (0.0f, 1.0f);
				// Reading renderer.material gives that renderer its own copy, so each block's
				// color stays separate. blockdie destroys the copy because it is not freed with
				// the object.
				Material temp_mat = temp.transform.GetChild (0).transform.GetChild (0).renderer.material;
				temp_mat.color = new Color (rcolor1, rcolor2, rcolor3);
				temp.transform.GetChild (0).transform.GetChild (0).renderer.material = temp_mat;
		
				StartCoroutine (blockdie (temp.transform.GetChild (0).gameObject));
				StartCoroutine (gendelay ());

				Destroy (temp.transform.GetChild (1).gameObject, 1.5f);//delete the white block
				
		}

		IEnumerator blockdie (GameObject obj)
		{
				yield return new WaitForSeconds (5f);
				// 100 steps of 0.025 s, each scaling by 0.975, leave about 8% of the size after
				// roughly 2.5 s.
				for (int temp = 0; temp < 100; temp++) {
						yield return new WaitForSeconds (0.025f);
						obj.transform.localScale *= 0.975f;
				}
				Destroy (obj.transform.GetChild (0).renderer.material);
				Destroy (obj.transform.parent.gameObject);
		}
}
