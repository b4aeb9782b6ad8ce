/*
 * Drives the end-of-run screen: it shows run statistics and the player name, and spawns lightning
 * bolts at random gaps. Each button method acts only on the first press, because pressed3dButton
 * is shared. Each sends a named event to the PlayMakerFSM and starts a one-second music fade. The
 * gargoyle choice spends a resurrection statue, and static flags carry that state across scene
 * loads.
 */
using UnityEngine;

public class ScoreScreen : MonoBehaviour {
	/// <summary>
	/// Both flags are cleared by ShieldButton and SwordButton; GargoyleButton sets
	/// usedBoughtResurrectionStatue.
	/// </summary>
	public static bool gotResurrectStatueFromCrow = false;
	public static bool usedBoughtResurrectionStatue = false;
	
	public GameObject[] lightningBolts;
	public GameObject gargoyleStatue;
	public Transform lightningSpawnPoint;
	private float lastLightningStrikeTime;
	public float lightningGapLow = 0.3f;
	public float lightningGapHigh = 2.5f;
	private float lightningStrikeGap;
	
	public SpriteText playerName;
	public SpriteText secondsAlive;
	public SpriteText score;
	public SpriteText enemiesDefeated;
	public SpriteText goldLooted;
	
	/// <summary>
	/// A value of zero means no fade has started; the button methods set it to the press time.
	/// </summary>
	private float audioFadeTime = 0f;
	
	public static bool newHighScore = false;
	public Renderer highScoreText;
	
	private float musicVolume;
	
	/// <summary>
	/// Scene name that RestartLevel hands to the load screen.
	/// </summary>
	public static string levelToReturnTo = null;
	
	
	private bool pressed3dButton = false;
	
	public static bool resurrectStatueActive;
	
	private void Awake()
	{
		musicVolume = SaveState.MusicVolume;
		// Scales the inspector volume by the saved music volume, which is kept for the fade in
		// Update.
		audio.volume *= musicVolume;
		if(UIManager.instance) {
			UIManager.instance.uiCameras[1].camera = camera;
		}
		
		// The statue is removed when none are owned or one has already been used.
		if(SaveState.Statues == 0 || usedBoughtResurrectionStatue) {
			Destroy(gargoyleStatue);
		}
		
		highScoreText.enabled = newHighScore;
		
		P31Prefs.SetInt("FirstPlay", 0);
		
		lastLightningStrikeTime = Time.time;
		// The first strike comes after a random gap between lightningGapLow and lightningGapHigh.
		lightningStrikeGap = Random.Range(lightningGapLow, lightningGapHigh);
	}
	
	private void Start()
	{
		playerName.Text = InfGameCenter.gameCenterName;
		// An authenticated alias replaces the name set just above.
		if(GameCenterBinding.isPlayerAuthenticated()) {
			playerName.Text = GameCenterBinding.playerAlias();
		}
		
		secondsAlive.Text = WaveManager.SecondsToTime((int) StatisticsManager.aliveForSeconds);
		score.Text = StatisticsManager.score.ToString();
		enemiesDefeated.Text = StatisticsManager.enemiesDefeated.ToString();
		goldLooted.Text = StatisticsManager.goldLooted.ToString();
		
		
	}
	
	private void Update()
	{
		if(Time.time - lastLightningStrikeTime > lightningStrikeGap) {
			// Each strike picks a random bolt prefab, parents it to the spawn point within 3 units
			// either side, and draws a new gap.
			GameObject lightning = (GameObject) Instantiate(lightningBolts[Random.Range(0, lightningBolts.Length)], Vector3.zero, Quaternion.identity);
			lightning.transform.parent = lightningSpawnPoint;
			lightning.transform.localPosition = new Vector3(Random.Range(-3f, 3f), 0f, 0f);
			lightning.transform.localRotation = Quaternion.identity;
			lightning.transform.localScale = Vector3.one * 0.3f;
			lastLightningStrikeTime = Time.time;
			lightningStrikeGap = Random.Range(lightningGapLow, lightningGapHigh);
		}
	
		if(audio && audioFadeTime != 0) {
			// Volume is (1 - seconds since press) * musicVolume: with musicVolume 0.8, it is 0.48
			// after 0.4 s.
			audio.volume = (1f - (Time.realtimeSinceStartup - audioFadeTime)) * musicVolume;
		}
	}
	
	public void ShieldButton()
	{
		if(pressed3dButton) {
			return;
		}
		
		pressed3dButton = true;
		
		GetComponent<PlayMakerFSM>().SendEvent("Shield");
		audioFadeTime = Time.realtimeSinceStartup;
		
		gotResurrectStatueFromCrow = false;
		usedBoughtResurrectionStatue = false;
		
	}
	
	public void SwordButton()
	{
		if(pressed3dButton) {
			return;
		}
	
		pressed3dButton = true;
		
		GetComponent<PlayMakerFSM>().SendEvent("Sword");
		audioFadeTime = Time.realtimeSinceStartup;
		
		gotResurrectStatueFromCrow = false;
		usedBoughtResurrectionStatue = false;
		
		Destroy(Hero.hero.gameObject);
		
		InfGameCenter.i.ABackForMore();
	}
	
	public void GargoyleButton()
	{
		if(pressed3dButton) {
			return;
		}
	
		pressed3dButton = true;
		
		if (UIManager.instance) {
			// Hands UI camera slot 1 back to the main scene camera before the gargoyle event runs.
			UIManager.instance.uiCameras[1].camera = ((MainSceneCamera) FindObjectOfType(typeof(MainSceneCamera))).camera;
		}
		GetComponent<PlayMakerFSM>().SendEvent("Gargoyle");
		audioFadeTime = Time.realtimeSinceStartup;
		// Spends one owned statue; the flag set next stops Awake from showing the statue again.
		SaveState.Statues--;
		usedBoughtResurrectionStatue = true;
	}
	
	public void RestartLevel()
	{
		// Night mode flips on every restart.
		QuestManager.nightMode = !QuestManager.nightMode;
		LoadScreen.sceneToLoad = levelToReturnTo;
		Application.LoadLevel("LoadScreen_Static");
	}
	
	public void ReturnToTable()
	{
		LoadScreen.sceneToLoad = "BrokenTable"; 
		Application.LoadLevel("LoadScreen_Static");
	}
}
