/*
 * Pause overlay for battle: PauseButton freezes Time.timeScale, shows the overlay with its quest
 * list and pauses BattleMusic, while a second press or Unpause restores the saved scale. The
 * static paused flag is toggled by both paths. Quitting takes two steps: QuitToTable swaps to the
 * confirm screen, QuitYes sets the next scene and sends a Fade event to the PlayMakerFSM, and
 * DisableCameras turns off both cameras, clears paused and loads the loading scene.
 */
using UnityEngine;

public class PauseMenu : MonoBehaviour {
	
	public GameObject firstScreen;
	public SpriteText questsText;
	public GameObject quitConfirmScreen;
	
	public static bool paused = false;
	static float savedTimeScale;
	
	private BattleMusic battleMusic;
	
	void Awake() {
        firstScreen.SetActiveRecursively(false);
        quitConfirmScreen.SetActiveRecursively(false);
		
		transform.localPosition = new Vector3(0f, -50f, 25f);
		
        battleMusic = FindObjectOfType(typeof(BattleMusic)) as BattleMusic;
	}
	
	public void PauseButton() {
		// Pausing is ignored while the wave state is HeroDeath.
		if(StatisticsManager.waveManager.waveState == WaveManager.WaveState.HeroDeath) return;
		
		if(!paused) {
            // The previous scale is kept in a static so Unpause can restore it instead of forcing
            // 1.
            savedTimeScale = Time.timeScale;
            Time.timeScale = 0f;
            renderer.enabled = true;
            InitializeFirstScreen();
            paused = !paused;
            battleMusic.SetPause(true);
        }
        else {
            Unpause();
        }
    } // method PauseButton
	
    public void Unpause() {
		Time.timeScale = savedTimeScale;
		renderer.enabled = false;
		// Deactivating the whole hierarchy hides both screens, then only the root is reactivated,
		// so this script stays live for the next PauseButton.
		gameObject.SetActiveRecursively(false);
		gameObject.active = true;
		paused = !paused;
        battleMusic.SetPause(false);
    }
	
	public void InitializeFirstScreen() {
		firstScreen.SetActiveRecursively(true);
		
		string text = string.Empty;
		if(QuestManager.activeQuests[0] != null) {
			text += LoadScreen.WordWrap(QuestManager.activeQuests[0].questName + QuestManager.QuestCompletionAmount(QuestManager.activeQuests[0].questId), 30);
		}
		if(QuestManager.activeQuests[1] != null) {
			text += '\n' + LoadScreen.WordWrap(QuestManager.activeQuests[1].questName + QuestManager.QuestCompletionAmount(QuestManager.activeQuests[1].questId), 30);
		}
		if(QuestManager.activeQuests[2] != null) {
			text += '\n' + LoadScreen.WordWrap(QuestManager.activeQuests[2].questName + QuestManager.QuestCompletionAmount(QuestManager.activeQuests[2].questId), 30);
		}
		
		if(text == string.Empty) { text = SaveState.txt["noQuestsAvailable"]; }
		
		// If slot 0 is empty the text starts with a newline, and Trim removes it.
		text = text.Trim();
		
		questsText.Text = text;
	}
	
	public void QuitToTable() {
		firstScreen.SetActiveRecursively(false);
		quitConfirmScreen.SetActiveRecursively(true);
	}
	
	public void QuitNo() {
		firstScreen.SetActiveRecursively(true);
		quitConfirmScreen.SetActiveRecursively(false);
	}
	
    public void QuitYes() {
        LoadScreen.sceneToLoad = "BrokenTable";
        UIManager.instance.enabled = false;
        GetComponent<PlayMakerFSM>().SendEvent("Fade");
    }
	
	public void DisableCameras() {
        ((FindObjectOfType(typeof(MainSceneCamera)) as MainSceneCamera).camera).enabled = false;
		transform.parent.camera.enabled = false;
		paused = false;
		Application.LoadLevel("LoadScreen_Static");
	}
} // class PauseMenu
