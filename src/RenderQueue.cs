/*
 * Applies the inspector's render-queue value to the particle system's material at Start.
 */
using UnityEngine;

[RequireComponent (typeof(ParticleSystem))]
public class RenderQueue : MonoBehaviour {
	
	public int renderQueue = 3000;
	
	void Start () {
        particleSystem.renderer.material.renderQueue = renderQueue;
	}
}
