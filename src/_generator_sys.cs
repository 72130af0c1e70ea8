/*
 * Scatters 25 "block2" prefabs under objgroup when the scene starts, each with a random position,
 * size, rotation and color. gen is public, so other scripts can add more.
 */
using UnityEngine;

public class _generator_sys : MonoBehaviour
{
		private float rcolor1 = 0, rcolor2 = 0, rcolor3 = 0;
		GameObject objgroup;

		void Awake ()
		{
				objgroup = GameObject.Find ("objgroup");
		}

		void Start ()
		{
				for (int a = 0; a < 25; a++) {
						//genorate 25 objs
						gen ();
				}
		}

		public void gen ()
		{
				// Integer Random.Range gives x and z from -45 to 44.
				Vector3 ran_pos = new Vector3 ((float)Random.Range (-45, 45), 0f, (float)Random.Range (-45, 45));
				int kind = Random.Range (0, 100);//choose a kind
				if (kind >= 0 && kind <= 100) {
						GameObject temp = (GameObject)Instantiate (Resources.Load ("Perfab/block2"), ran_pos, Quaternion.identity);
						temp.transform.parent = objgroup.transform;//normal block

						float temp_float = Random.Range ((float)1.0f, (float)1.75f);
						temp.transform.localScale = new Vector3 (temp_float, temp_float, temp_float);
						// Integer division snaps the yaw to multiples of 30; for example, 137 / 30
						// * 30 = 120.
						temp.transform.eulerAngles = new Vector3 (temp.transform.eulerAngles.x, Random.Range (0, 360) / 30 * 30, temp.transform.eulerAngles.z); 
						//color set
						rcolor1 = Random.Range (0f, 1f);
						rcolor2 = Random.Range (0f, 1f);
						rcolor3 = Random.Range (0f, 1f);
						// A new Diffuse material per block gives it its own color; children named
						// "plus" keep their own material.
						Material temp_mat = new Material (Shader.Find ("Diffuse"));
						temp_mat.color = new Color (rcolor1, rcolor2, rcolor3);
						foreach (MeshRenderer spr in temp.GetComponentsInChildren<MeshRenderer>()) {
								if (spr.gameObject.name != "plus")
										spr.renderer.material = temp_mat;
						}
				}
		}
}
