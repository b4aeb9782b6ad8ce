/*
 * Shows a short message on the table next to a world point. It keeps the message positioned over
 * that point and fades it out after an idle time. StartPopup sets the text, the anchor and the
 * start time, and restores full color. Update then does the tracking and fading until alpha
 * reaches 0. The single instance is published in a static field in Awake.
 */
using UnityEngine;

public class LockedMapPopup : MonoBehaviour
{
	public static LockedMapPopup lockedMapPopup;
	public float idleTime;
	public float fadeTime;
	private float startTime;
	private Vector3 textPosition;
	private Color defaultColor;
	private Color fadeColor;
	
	private void Awake()
	{
		LockedMapPopup.lockedMapPopup = this;
		defaultColor = this.renderer.material.color;
		fadeColor = new Color(defaultColor.r, defaultColor.g, defaultColor.b, 0);
	}

	private void Update()
	{
		// startTime 0 means no popup has started yet. Once alpha reaches 0, tracking stops as
		// well.
		if(startTime != 0)
		{
			if(renderer.material.color.a != 0)
			{
				Vector3 screenPos = MapLocation.tableCamera.camera.WorldToScreenPoint(textPosition);
				// Shifts screen coordinates so x is measured from the screen center and y from
				// 384, then clamps. For example, x 900 on a 1024-wide screen gives 388, which
				// clamps to 96.
				screenPos.x -= Screen.width * 0.5f;
				screenPos.y -= 384;
				screenPos.z = 5;
				screenPos.x = Mathf.Clamp(screenPos.x, -96, 96);
				screenPos.y = Mathf.Clamp(screenPos.y, -312, 365);
				transform.localPosition = screenPos;
				
				if(Time.time - startTime > idleTime)
				{
					// With idleTime 2 and fadeTime 1, alpha is halfway at 2.5 s and 0 from 3 s on.
					renderer.material.color = Color.Lerp(defaultColor, fadeColor, (Time.time - startTime - idleTime) / fadeTime);
				}
			}
		}

	}
	
	public void StartPopup(string text, Vector3 worldPosition)
	{
		textPosition = worldPosition;
		textPosition.z += 0.07f;
		Vector3 screenPos = MapLocation.tableCamera.camera.WorldToScreenPoint(textPosition);
		screenPos.x -= Screen.width * 0.5f;
		screenPos.y -= 384;
		screenPos.z = 5;
		screenPos.x = Mathf.Clamp(screenPos.x, -96, 96);
		screenPos.y = Mathf.Clamp(screenPos.y, -312, 365);
		this.transform.localPosition = screenPos;
		this.GetComponent<SpriteText>().Text = text;
		startTime = Time.time;
		renderer.material.color = defaultColor;
	}
}
