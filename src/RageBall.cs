/*
 * Flies a particle effect from the screen position of a given transform toward target over half a
 * second. Init places the effect at the start point and turns emission on. Update lerps the
 * position while emission is on, then turns emission off once 0.5 s have passed.
 */
using UnityEngine;

public class RageBall : MonoBehaviour {
	private ParticleSystem rageParticles;
	public Transform target;
	private Vector3 targetVector;
	
	private Vector3 spawnPoint;
	
	public Camera mainCamera;
	private float startTime;
	
	private Transform tempTarget;
	
	private void Start()
	{
		mainCamera = ((MainSceneCamera) FindObjectOfType(typeof(MainSceneCamera))).camera;
		rageParticles = GetComponent<ParticleSystem>();
		targetVector = new Vector3(target.position.x, target.position.y, -995);
	}
	
	private void Update()
	{
		if(rageParticles.enableEmission) {		
			// The factor 2 makes the lerp reach targetVector at 0.5 s, which is the same moment
			// emission stops.
			transform.position = Vector3.Lerp(spawnPoint, targetVector, (Time.realtimeSinceStartup - startTime) * 2f);
			if(Time.realtimeSinceStartup - startTime > 0.5f) {
				rageParticles.enableEmission = false;
			}
		}
	}
	
	public void Init(Transform s)
	{
		tempTarget = s;
		AttachToTempTarget();
		startTime = Time.realtimeSinceStartup;
		rageParticles.enableEmission = true;
	}
	
	private void AttachToTempTarget()
	{
		spawnPoint = mainCamera.WorldToScreenPoint(tempTarget.position);
		spawnPoint.x -= Screen.width * 0.5f;
		// With a full-height camera rect of 1, this subtracts 384; a rect height of 0.5 subtracts
		// 768.
		spawnPoint.y -= 384f / mainCamera.rect.height;
		spawnPoint.z = -995f;
		transform.position = spawnPoint;
	}
}
