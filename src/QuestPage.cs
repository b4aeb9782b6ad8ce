/*
 * Shows the current level title and the three active quests on a page, and lights one cross
 * renderer for each cross the level requires: collected ones are white and the rest dark grey.
 * Reset does all of this and can run again, because it rebuilds the cross order from a copy taken
 * on its first run.
 */
using UnityEngine;

public class QuestPage : MonoBehaviour {
	
	public SpriteText currentLevel;
	public SpriteText currentLevel2;
	public SpriteText questsText;
	public Renderer[] crosses;
	private Renderer[] originalCrosses;
	
	public int testCrossCount = 11;
	public int testCrossCompleted = 7;
	
	void Start() {
		Reset();
	}
	
	public void Reset() {
		currentLevel.Text = SaveState.txt["questCurrentTitle"] + ":\n" + QuestManager.playerLevels[QuestManager.CurrentPlayerLevel - 1].title + QuestManager.NewGamePluses;
		currentLevel2.Text = currentLevel.text;
		foreach(Renderer r in crosses) {
			r.enabled = false;
		}
		testCrossCompleted = QuestManager.CrossesForCurrentLevel;
		testCrossCount = QuestManager.playerLevels[QuestManager.CurrentPlayerLevel - 1].crossRequirement;
		// The original order is captured only once, and each call starts from a fresh clone, so
		// the rotation below is never applied twice.
		if(originalCrosses == null) { originalCrosses = crosses.Clone() as Renderer[]; }
		crosses = originalCrosses.Clone() as Renderer[];
		// For an even requirement the 30 renderers are rotated so that index 0 is the eighth one;
		// with 12 crosses, original entries 7 to 18 are lit. The array must hold at least 30
		// entries.
		if(testCrossCount % 2 == 0) {
			System.Collections.Generic.List<Renderer> temp = new System.Collections.Generic.List<Renderer>(30);
			for(int i = 7; i < 30; i++) { temp.Add(crosses[i]); }
			for(int i = 0; i < 7; i++) { temp.Add(crosses[i]); }
			crosses = new Renderer[30];
			for(int i = 0; i < 30; i++) {
				crosses[i] = temp[i];
			}
		}
		
		for(int i = 0; i < testCrossCount; i++) {
			crosses[i].material.color = new Color(0.3f, 0.3f, 0.3f, 1f);
			crosses[i].enabled = true;
		}
		
		for(int i = 0; i < testCrossCompleted; i++) {
			crosses[i].material.color = Color.white;
		}
		
		string text = string.Empty;
		// An empty slot still gets its blank line pair, so each quest keeps its position on the
		// page.
		text += LoadScreen.WordWrap(QuestManager.activeQuests[0] == null ? string.Empty : QuestManager.activeQuests[0].questName + QuestManager.QuestCompletionAmount(QuestManager.activeQuests[0].questId), 25);
		text += "\n\n";
		text += LoadScreen.WordWrap(QuestManager.activeQuests[1] == null ? string.Empty : QuestManager.activeQuests[1].questName + QuestManager.QuestCompletionAmount(QuestManager.activeQuests[1].questId), 25);
		text += "\n\n";
		text += LoadScreen.WordWrap(QuestManager.activeQuests[2] == null ? string.Empty : QuestManager.activeQuests[2].questName + QuestManager.QuestCompletionAmount(QuestManager.activeQuests[2].questId), 25);
		questsText.Text = text;
	}
} // class QuestPage
