/*
 * Tints every sky material by blending: tint 1 gives startColor, 0 gives endColor, and 0.5 gives
 * their midpoint.
 */
using UnityEngine;

public class SkyTint : MonoBehaviour {
	public Renderer[] skyRenderers;
	public Color startColor = new Color(0.5f, 0.5f, 0.5f, 1f);
	public Color endColor = new Color(0.5f, 0f, 0f, 1f);
	
	public void Tint(float tint)
	{
		foreach(Renderer skyRenderer in skyRenderers) {
			skyRenderer.material.SetColor("_Color", Color.Lerp(endColor, startColor, tint));
		}
	}
}
