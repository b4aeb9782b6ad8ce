using UnityEngine;

/// <summary>
/// Map popup that forwards its yes and no buttons to the map location that opened it.
/// </summary>
public class MapHudInfo : MonoBehaviour
{
	public SpriteText infoText;
	public SpriteText undertext;
	public UIButton3D yesButton;
	public Renderer smear;
	
	

	// Private reference to the current map location
	[System.NonSerialized]
	public MapLocation currentMapLocation;
	
	/// <summary>
	/// The sprite text that represents the resurrection count on the popup.
	/// </summary>
	public SpriteText resurrectionCount;
	
	// Yes button press, notify the map location
	public void YesButton()
	{
		// currentMapLocation must be set before the buttons are pressed.
		currentMapLocation.YesButton();
	}
	
	// No button press, notify the map location
	public void NoButton()
	{
		currentMapLocation.NoButton();
	}
}
