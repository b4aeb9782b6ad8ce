/*
 * After Init the text waits at its spawn point for idleTime, slides to the score text over
 * translateTime, then clears itself and sets inPlay false. It moves only when a caller runs Tick,
 * and it needs the static statisticsManager set.
 */
using UnityEngine;

public class ScorePopup : MonoBehaviour {
	
	public static StatisticsManager statisticsManager;
	public float idleTime = 2f;
	public float translateTime = 1f;
	private Vector3 spawnPoint;
	private SpriteText spriteText;
	private float spawnTime;
	public bool inPlay;
	
	void Awake() {
		spriteText = GetComponent<SpriteText>();
	}
	
	public void Init(string text, Vector3 spawn) {
		spawnPoint = spawn;
		spriteText.Text = text;
		spawnTime = Time.realtimeSinceStartup;
		inPlay = true;
		transform.position = spawnPoint;
	}
	public void Tick() {
		if(Time.realtimeSinceStartup - spawnTime > idleTime) {
			// With idleTime 2 and translateTime 1, at 2.5 real seconds the factor is 0.5, half
			// way.
			transform.position = Vector3.Lerp(spawnPoint, statisticsManager.scoreText.transform.position, (Time.realtimeSinceStartup - spawnTime - idleTime) / translateTime);
			if(Time.realtimeSinceStartup - spawnTime > idleTime + translateTime) {
				inPlay = false;
				spriteText.Text = string.Empty;
			}
		}
	}
} // class ScorePopup
