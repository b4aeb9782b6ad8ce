// Stand-ins for EZ GUI's slider (EZUISlider, Value 0..1) and sprite (EZSprite, SetSize).
using UnityEngine;

public class EZUISlider : MonoBehaviour
{
	public float sliderValue;

	public float Value
	{
		get { return sliderValue; }
		set { sliderValue = value < 0f ? 0f : (value > 1f ? 1f : value); }
	}
}

public class EZSprite : MonoBehaviour
{
	public float width;
	public float height;

	public void SetSize(float w, float h)
	{
		width = w;
		height = h;
	}
}
