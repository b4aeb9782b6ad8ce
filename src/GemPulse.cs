/*
 * Pulses a gem's colour between gray and white. After Zoom it fades the gem towards transparent
 * white while scaling it from 1 to 5 over one second, then hides it.
 */
using UnityEngine;

public class GemPulse : MonoBehaviour {

	private void Update ()
	{
		//Non-zooming interpolation.
		if(renderer.enabled && !zooming)
		{
			// Uses realtimeSinceStartup, so the two-second pulse ignores timeScale and keeps
			// running while the game is paused.
			renderer.material.SetColor("_Color", Color.Lerp(Color.gray, Color.white, Mathf.PingPong(Time.realtimeSinceStartup, 1)));
		}
		else if(renderer.enabled && zooming)	//Zoom interpolation.
		{
			// Uses Time.time, so the zoom follows timeScale. At 0.5 s the scale is 3 and the
			// colour is halfway to transparent.
			renderer.material.SetColor("_Color", Color.Lerp(Color.gray, new Color(1f, 1f, 1f, 0f), Time.time - zoomStartTime)); 
			transform.localScale = Vector3.one * Mathf.Lerp(1, 5, Time.time - zoomStartTime);
		}
		
		// After one second the renderer is disabled. ResetZoom restores the scale but does not
		// turn the renderer back on.
		if(zooming && ((Time.time - zoomStartTime) > 1f))
		{
			renderer.enabled = false;
			zooming = false;
		}
	}
	
	private bool zooming = false;
	private float zoomStartTime;
	public void Zoom()
	{
		zooming = true;
		zoomStartTime = Time.time;
	}

	public void ResetZoom()
	{
		zooming = false;
		transform.localScale = Vector3.one;
	}
}
