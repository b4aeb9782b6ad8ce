/*
 * Drives the campaign map's reveal of newly unlocked areas. Start reads the SaveState unlock and
 * unveil flags and picks one of two looks: a single flat material for a settled stage, or a pair
 * in which the previous stage's transparent art sits over the next stage's flat art. BeginReveal
 * starts fading that top layer. Update finishes the fade, drops the layer, shows the purchase
 * popup and records the area as unveiled. The popup buttons then either enter the area through its
 * MapLocation or close the popup, and the area name in unveiledMap ties every step together.
 */
using UnityEngine;

public class MapReveal : MonoBehaviour {

	/// <summary>
	/// Flat and Trans pairs are numbered by stage: stage n shows revealNFlat alone, and the reveal
	/// into stage n+1 draws revealNTrans over the next stage's Flat material.
	/// </summary>
	public Material reveal1Flat;
	public Material reveal1Trans;
	
	public Material reveal2Flat;
	public Material reveal2Trans;
	
	public Material reveal3Flat;
	public Material reveal3Trans;
	
	public Material reveal4Flat;
	public Material reveal4Trans;
	
	public Material reveal5Flat;
	public Material reveal5Trans;
	
	public Material reveal6Flat;
	public Material reveal6Trans;
	
	public Material reveal7Flat;
	public Material reveal7Trans;
	
	public Material reveal8Flat;
	public Material reveal8Trans;
	
	public Material reveal9Flat;
	public Material reveal9Trans;
		
	/// <summary>
	/// Seconds the top layer takes to fade out; Start replaces zero with 0.1 so the division in
	/// Update never divides by zero.
	/// </summary>
	public float transitionTime;
	/// <summary>
	/// Time.time when BeginReveal started the fade; zero means no fade has begun, and Update checks
	/// for that.
	/// </summary>
	private float fadeStartTime;
	
	/// <summary>
	/// When true, Start always takes the Burning Sands reveal branch and marks that area unlocked,
	/// whatever the saved progress.
	/// </summary>
	public bool testMode = true;
	
	public SpriteText revealPopupText;
	public UIButton3D revealPopupYesButton;
	
	public Renderer notEnoughGold;
	public Renderer bloodSmear;
	
	public string revealPopupString;
	
	/// <summary>
	/// Static, so other scripts can see that a reveal is pending; set in Start's reveal branches
	/// and cleared when the fade ends.
	/// </summary>
	public static bool revealing;
	/// <summary>
	/// Display name of the area being revealed; Update and PopupYesButton compare it with the same
	/// literals Start assigns, so the strings must match exactly.
	/// </summary>
	private string unveiledMap;

	public MapLocation burningSands;
	public MapLocation frostWind;
	public MapLocation titanSpine;
	
	public MapLocation hellsBog;
	public MapLocation krakenReach;
	public MapLocation kingTomb;

	public MapLocation havenWoods;
	public MapLocation dragonHold;

	// Use this for initialization
	void Start () {
		fadeStartTime = 0;
		if (transitionTime==0){
			transitionTime = 0.1f;
		}
		
		// START
		if (!SaveState.UnlockedBurningSands && !testMode){
			renderer.material = reveal1Flat;
		}
		
		else if ((SaveState.UnlockedBurningSands && !SaveState.UnveiledBurningSands)||testMode){
			Debug.Log("FDJKFDJ");
			// The next stage's flat art goes below and the current stage's transparent art on top;
			// Update fades the top one to expose the new area.
			renderer.materials = new Material[]{reveal2Flat, reveal1Trans};
			SaveState.UnlockedBurningSands = true;
			unveiledMap = "Burning Sands";
			revealing = true;
			// Points the first UI camera at the camera two parents above the popup text, so UI
			// input goes to the popup; PopupNoButton switches it back to the table camera.
			UIManager.instance.uiCameras[0].camera = revealPopupText.transform.parent.parent.camera;
		}
		else if (SaveState.UnlockedBurningSands && SaveState.UnveiledBurningSands && !SaveState.UnlockedFrostWind){
			// Settled stage: this area is unveiled and the next is not unlocked, so only its flat
			// art shows.
			renderer.material = reveal2Flat;
		}
		
		
		// MID WAY
		else if (SaveState.UnlockedFrostWind && !SaveState.UnveiledFrostWind){
			renderer.materials = new Material[]{reveal3Flat, reveal2Trans};
			unveiledMap = "Frost Wind Pass";
			revealing = true;
			UIManager.instance.uiCameras[0].camera = revealPopupText.transform.parent.parent.camera;
		}
		else if (SaveState.UnlockedFrostWind && SaveState.UnveiledFrostWind && !SaveState.UnlockedTitanSpine){
			renderer.material = reveal3Flat;
		}
		
		else if (SaveState.UnlockedTitanSpine && !SaveState.UnveiledTitanSpine){
			renderer.materials = new Material[]{reveal4Flat, reveal3Trans};
			unveiledMap = "Titan Spine";
			revealing = true;
			UIManager.instance.uiCameras[0].camera = revealPopupText.transform.parent.parent.camera;
		}
		else if (SaveState.UnlockedTitanSpine && SaveState.UnveiledTitanSpine && !SaveState.UnlockedDragonHold){
			renderer.material = reveal4Flat;
		}
		
		else if (SaveState.UnlockedDragonHold && !SaveState.UnveiledDragonHold){
			renderer.materials = new Material[]{reveal5Flat, reveal4Trans};
			unveiledMap = "Dragon's Hold";
			revealing = true;
			UIManager.instance.uiCameras[0].camera = revealPopupText.transform.parent.parent.camera;
		}
		else if (SaveState.UnlockedDragonHold && SaveState.UnveiledDragonHold && !SaveState.UnlockedHavenWood){
			renderer.material = reveal5Flat;
		}
		
		else if (SaveState.UnlockedHavenWood && !SaveState.UnveiledHavenWood){
			renderer.materials = new Material[]{reveal6Flat, reveal5Trans};
			unveiledMap = "Haven Wood";
			revealing = true;
			UIManager.instance.uiCameras[0].camera = revealPopupText.transform.parent.parent.camera;
		}
		else if (SaveState.UnlockedHavenWood && SaveState.UnveiledHavenWood && !SaveState.UnlockedHellBog){
			renderer.material = reveal6Flat;
		}
		
		else if (SaveState.UnlockedHellBog && !SaveState.UnveiledHellBog){
			renderer.materials = new Material[]{reveal7Flat, reveal6Trans};
			unveiledMap = "Hell Bog";
			revealing = true;
			UIManager.instance.uiCameras[0].camera = revealPopupText.transform.parent.parent.camera;
		}
		else if (SaveState.UnlockedHellBog && SaveState.UnveiledHellBog && !SaveState.UnlockedKrakenReach){
			renderer.material = reveal7Flat;
		}
		
		else if (SaveState.UnlockedKrakenReach && !SaveState.UnveiledKrakenReach){
			renderer.materials = new Material[]{reveal8Flat, reveal7Trans};
			unveiledMap = "Kraken Reach";
			revealing = true;
			UIManager.instance.uiCameras[0].camera = revealPopupText.transform.parent.parent.camera;
		}
		else if (SaveState.UnlockedKrakenReach && SaveState.UnveiledKrakenReach && !SaveState.UnlockedKingTomb){
			renderer.material = reveal8Flat;
		}
				
		else if (SaveState.UnlockedKingTomb && !SaveState.UnveiledKingTomb){
			renderer.materials = new Material[]{reveal9Flat, reveal8Trans};
			unveiledMap = "King Tomb";
			revealing = true;
			UIManager.instance.uiCameras[0].camera = revealPopupText.transform.parent.parent.camera;
		}
		else if (SaveState.UnlockedKingTomb && SaveState.UnveiledKingTomb){
			renderer.material = reveal9Flat;
		}
				
	}
	
	// Update is called once per frame
	void Update () {
		// Runs only after BeginReveal has set a start time and while the overlay is still present;
		// cutting down to one material below stops this block from repeating.
		if (fadeStartTime!=0 && renderer.materials.Length==2){
			// Color.Lerp clamps its fraction to 1, so alpha falls linearly to 0 and stays there:
			// with transitionTime 2 and 1 second elapsed, the fraction and the alpha are both 0.5.
			renderer.materials[1].color = Color.Lerp(Color.white, new Color(1,1,1,0), (Time.time-fadeStartTime)/transitionTime);
			if (renderer.materials[1].color.a<=0){
				revealing = false;
				renderer.materials = new Material[]{renderer.materials[0]};
				
				// Shows the popup with the area name and current gold; under 100 gold the smear
				// and not-enough-gold renderers also switch on, matching the check in
				// PopupYesButton.
				revealPopupText.transform.parent.gameObject.SetActive(true);
				revealPopupText.Text = SaveState.txt["aNewBattlefield"].Replace("(MAP)", unveiledMap) + "\n\nCurrent gold: " + SaveState.Gold;
				if (SaveState.Gold<100){
					bloodSmear.enabled = true;
					notEnoughGold.enabled = true;
				}
				
				// Saving the unveiled flag makes the next Start pick the settled branch, so the
				// reveal does not play again.
				if (unveiledMap == "Burning Sands"){
					SaveState.UnveiledBurningSands = true;
				}
				if (unveiledMap == "Frost Wind Pass"){
					SaveState.UnveiledFrostWind = true;
				}
				if (unveiledMap == "Titan Spine"){
					SaveState.UnveiledTitanSpine = true;
				}
				if (unveiledMap == "Dragon's Hold"){
					SaveState.UnveiledDragonHold = true;
				}
				if (unveiledMap == "Haven Wood"){
					SaveState.UnveiledHavenWood = true;
				}
				if (unveiledMap == "Hell Bog"){
					SaveState.UnveiledHellBog = true;
				}
				if (unveiledMap == "Kraken Reach"){
					SaveState.UnveiledKrakenReach = true;
				}
				if (unveiledMap == "King Tomb"){
					SaveState.UnveiledKingTomb = true;
				}
				
			}
		}
	}
	
	/// <summary>
	/// Starts the fade only when Start has set up a reveal; otherwise the call does nothing.
	/// </summary>
	public void BeginReveal(){
		if (revealing){
			fadeStartTime = Time.time;
			TableSounds.s.audio.PlayOneShot(TableSounds.s.mapReveal);
		}
	}
	
	/// <summary>
	/// Entering needs at least 100 gold; below that the method only plays the refusal sound and
	/// leaves the popup open.
	/// </summary>
	public void PopupYesButton(){
		
		if (SaveState.Gold<100){
			TableSounds.s.audio.PlayOneShot(TableSounds.s.equipmentNotEnoughGold);
			
			return;
		}
		
		// Sets instantEntry on the matching MapLocation before calling AreaButtonPressed, then
		// hides the popup; a name that matches none of these strings does nothing.
		if (unveiledMap == "Burning Sands"){
			burningSands.instantEntry = true;
			burningSands.AreaButtonPressed();
			revealPopupText.transform.parent.gameObject.SetActive(false);
			
		}
		else if (unveiledMap == "Frost Wind Pass"){
			frostWind.instantEntry = true;
			frostWind.AreaButtonPressed();
			revealPopupText.transform.parent.gameObject.SetActive(false);
			
		}
		else if (unveiledMap == "Titan Spine"){
			titanSpine.instantEntry = true;
			titanSpine.AreaButtonPressed();
			revealPopupText.transform.parent.gameObject.SetActive(false);
			
		}
		else if (unveiledMap == "Dragon's Hold"){
			dragonHold.instantEntry = true;
			dragonHold.AreaButtonPressed();
			revealPopupText.transform.parent.gameObject.SetActive(false);
			
		}
		else if (unveiledMap == "Haven Wood"){
			havenWoods.instantEntry = true;
			havenWoods.AreaButtonPressed();
			revealPopupText.transform.parent.gameObject.SetActive(false);
			
		}
		else if (unveiledMap == "Hell Bog"){
			hellsBog.instantEntry = true;
			hellsBog.AreaButtonPressed();
			revealPopupText.transform.parent.gameObject.SetActive(false);
			
		}
		else if (unveiledMap == "Kraken Reach"){
			krakenReach.instantEntry = true;
			krakenReach.AreaButtonPressed();
			revealPopupText.transform.parent.gameObject.SetActive(false);
			
		}
		else if (unveiledMap == "King Tomb"){
			kingTomb.instantEntry = true;
			kingTomb.AreaButtonPressed();
			revealPopupText.transform.parent.gameObject.SetActive(false);
		}
	}
	
	/// <summary>
	/// Gives UI input back to the table camera and closes the popup without entering the area.
	/// </summary>
	public void PopupNoButton(){
		UIManager.instance.uiCameras[0].camera = MapLocation.tableCamera.camera;
		revealPopupText.transform.parent.gameObject.SetActive(false);
		
		TableSounds.s.audio.PlayOneShot(TableSounds.s.equipmentBackButton);
	}
	
	
	/// <summary>
	/// Shows only the first stage's flat art and changes no SaveState flags; with a single
	/// material, the fade in Update no longer runs.
	/// </summary>
	public void ResetCampaign(){
		renderer.materials = new Material[]{reveal1Flat};
	}
	
	
}
