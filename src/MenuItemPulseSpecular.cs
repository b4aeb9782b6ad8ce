using UnityEngine;

public class MenuItemPulseSpecular : MonoBehaviour {

	public float lowBound;
	public float highBound;

	
	// Update is called once per frame
	void Update () {
		// PingPong over 1 second swings shininess from lowBound to highBound and back every 2
		// seconds.
		renderer.material.SetFloat("_Shininess", Mathf.Lerp(lowBound, highBound, Mathf.PingPong(Time.time, 1)));
	}
}
