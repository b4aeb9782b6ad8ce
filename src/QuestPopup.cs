/*
 * Shows queued quest messages one at a time in a scroll graphic, each for displayLength seconds,
 * fading out over the last second. Timing uses Time.realtimeSinceStartup, so popups keep running
 * while Time.timeScale is zero. Other code reaches it through the static questPopup set in Awake
 * and adds strings to popups.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class QuestPopup : MonoBehaviour {
	
	
	public static QuestPopup questPopup;
	
	public Renderer popupScrollGraphic;
	public SpriteText questText;
	public Queue<string> popups = new Queue<string>();
	
	private bool displayingPopup;
	private float displayStartTime;
	
	public float displayLength = 3f;
	
	
	void Awake() {
		questPopup = this;
	}
	
	// Update is called once per frame
	void Update() {
		
		Color trans = new Color(0.5f, 0.5f, 0.5f, 0f);
		
		if(displayingPopup) {
			if(Time.realtimeSinceStartup - displayStartTime > displayLength - 1f) {
				// t runs from 1 down to 0 across the final second; with displayLength 3, at 2.5
				// seconds elapsed t is 0.5, half way to transparent.
				float t = displayLength - (Time.realtimeSinceStartup - displayStartTime);
				questText.renderer.material.SetColor("_Color", Color.Lerp(trans, Color.grey, t));
				popupScrollGraphic.material.SetColor("_Color", Color.Lerp(trans, Color.grey, t));
			}
			if(Time.realtimeSinceStartup - displayStartTime > displayLength) {
				questText.renderer.enabled = false;
				popupScrollGraphic.enabled = false;
				displayingPopup = false;
			}
		}
		else if(Time.realtimeSinceStartup - displayStartTime > displayLength) {
			if(popups.Count > 0) {
				questText.Text = popups.Dequeue();
				
				if(questText.Text.Contains("COMPLETED QUEST")) { SoundsAndEffects.s.audio.PlayOneShot(SoundsAndEffects.s.questComplete); }
				
				displayStartTime = Time.realtimeSinceStartup;
				questText.renderer.enabled = true;
				popupScrollGraphic.enabled = true;
				questText.renderer.material.SetColor("_Color", Color.grey);
				popupScrollGraphic.material.SetColor("_Color", Color.grey);
				displayingPopup = true;
			}
		}
	}
	
} // class QuestPopup
