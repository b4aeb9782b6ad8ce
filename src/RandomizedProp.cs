/*
 * Stores rotation, height and radius ranges; its Start method does nothing.
 */
using UnityEngine;

public class RandomizedProp : MonoBehaviour {
	public Vector3 minRotation;
	public Vector3 maxRotation;
	public float minHeight;
	public float maxHeight;
	
	public float radius;
	
	private void Start() {
	}
}
