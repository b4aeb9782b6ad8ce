/*
 * Destroys its GameObject once more than lifeSpan seconds of scaled game time have passed since
 * Start.
 */
using UnityEngine;

public class SelfDelete : MonoBehaviour {
	public float lifeSpan = 2f;
	private float spawnTime;
	
	private void Start() {
		spawnTime = Time.time;
	}
	
	private void Update() {
		if(Time.time - spawnTime > lifeSpan) {
			Destroy(gameObject);
		}
	}
}
