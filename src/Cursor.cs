/*
 * Moves cursorObject to follow the pointer in a 1024×768 space centred on the screen. While the
 * pointer is held down and moves less than 12 pixels per frame for over two seconds, the particle
 * emitter runs.
 */
using UnityEngine;

public class Cursor : MonoBehaviour
{
	public Transform cursorObject;
	private Vector2 cursorPosition;
	private Vector2 lastCursorPosition;
	private float timeStayedStill;
	private TrailRenderer trailRenderer;
	private float trailTime;

	// Use this for initialization
	private void Start ()
	{
		lastCursorPosition = Input.mousePosition;
		trailRenderer = GetComponent<TrailRenderer>();
		trailTime = trailRenderer.time;
	}
	
	// Update is called once per frame
	private void Update ()
	{
		// Scales the trail length by timeScale, so a timeScale of 0 gives a zero-length trail.
		trailRenderer.time = trailTime * Time.timeScale;	//Prevent match halting artifact.
		cursorPosition = Input.mousePosition;
		// A held press or touch that moves under 12 pixels in a frame adds to the still time; any
		// bigger move or a release resets it to zero.
		if((Vector2.Distance(cursorPosition, lastCursorPosition) < 12f) && ((Input.touchCount > 0) || Input.GetMouseButton(0)))
		{
			timeStayedStill += Time.deltaTime;
		}
		else
		{
			timeStayedStill = 0f;
		}
		if(timeStayedStill > 2f)
		{
			particleEmitter.emit = true;
		}
		else
		{
			particleEmitter.emit = false;
		}
		if(Input.GetMouseButtonDown(0))
		{
			// On a press the cursor jumps straight to the pointer. Example: on a 2048×1536 screen,
			// mouse (1536, 384) becomes ((1536−1024)×0.5, (384−768)×0.5) = (256, −192).
			cursorObject.localPosition = new Vector3( (Input.mousePosition.x - (Screen.width * 0.5f)) * (1024f / Screen.width), (Input.mousePosition.y - (Screen.height * 0.5f)) * (768f / Screen.height), cursorObject.localPosition.z );
		}
		// Otherwise it moves by the scaled delta, but only while the pointer is on screen.
		// lastCursorPosition updates every frame regardless.
		if(cursorPosition.x >= 0 && cursorPosition.x < Screen.width && cursorPosition.y >= 0 && cursorPosition.y < Screen.height)
		{
			cursorObject.Translate((cursorPosition.x - lastCursorPosition.x) * (1024f / Screen.width), (cursorPosition.y - lastCursorPosition.y) * (768f / Screen.height), 0);
		}
		lastCursorPosition = cursorPosition;
	}
}
