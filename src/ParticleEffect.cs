/*
 * Removes its own GameObject a set number of seconds after starting.
 */
using UnityEngine;

public class ParticleEffect : MonoBehaviour {
	
	public float removeAfterXSeconds = 5.0f;
	
	private void Start() {
		Destroy(gameObject, removeAfterXSeconds);
	}
}
