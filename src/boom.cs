/*
 * Gives each instance's particles a new Diffuse material in a random colour, destroying that
 * material when the object is destroyed.
 */
using UnityEngine;
using System;

public class boom : MonoBehaviour {
	void Awake () {
		Material particleMat1 = new Material(Shader.Find("Diffuse"));
		particleMat1.color = new Color(UnityEngine.Random.Range(0.0f, 1.0f), UnityEngine.Random.Range(0.0f, 1.0f), UnityEngine.Random.Range(0.0f, 1.0f));
		particleSystem.renderer.material = particleMat1;
	}

	void OnDestroy () {
		Destroy(particleSystem.renderer.material);
	}
}
