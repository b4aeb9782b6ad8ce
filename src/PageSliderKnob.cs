using UnityEngine;

public class PageSliderKnob : MonoBehaviour {
	
	public bool isMusicSlider;
	public EZUISlider ezguiSlider;
	
	// Use this for initialization
	void Awake() {
		if(isMusicSlider) ezguiSlider.Value = SaveState.MusicVolume;
		else ezguiSlider.Value = SaveState.SoundVolume;
	}
	
	// Update is called once per frame
	void LateUpdate() {
		if(ezguiSlider) {
			// Slider value 0..1 maps to x from -150 to 150, so 0.5 centres the knob at 0.
			transform.localPosition = new Vector3(Mathf.Lerp(-150f, 150f, ezguiSlider.Value), 0f, -2f);
		}
	}
}
