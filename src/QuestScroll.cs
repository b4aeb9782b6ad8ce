/*
 * Plays the end-of-battle quest tally. Awake marks which of the three active quests are completed,
 * shows each quest's reward crosses, lays out the bottom row of level crosses, saves quest state
 * and starts QuestScrollRoutine. The routine strikes through each completed quest and flies its
 * reward crosses one by one into the next empty bottom slot, incrementing
 * SaveState.CrossesCollected each time. Whenever the level changes it runs LevelUp, which waits
 * for PopupConfirm. Afterwards it swaps in new quests, marks the new ones, fades them in, saves
 * again, and slides the scroll off before destroying it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class QuestScroll : MonoBehaviour {
	
	public SpriteText[] questTexts;
	public SpriteText levelUpText;
	public Renderer[] questNews;
	public GameObject smearPrefab;
	public Renderer[] crosses;
	private Renderer[] originalCrosses;
	public Renderer[] quest0Crosses, quest1Crosses, quest2Crosses;
	public Transform[] quest0CrossPositions, quest1CrossPositions, quest2CrossPositions;
	public SpriteText levelUpMessage;
	
	private Queue<int> completedQuests = new Queue<int>();
	private bool anyQuestsCompleted = false;
	private bool finished = false;
	private bool translating = false;
	private bool fadeInNewQuests = false;
	private float startTime;
	private float lastQuestSlashedTime;
	private List<GameObject> smears = new List<GameObject>();
	
	public AudioClip questSlash;
	public AudioClip daggerDrop;
	public AudioClip levelUp;
	
	bool confirmed = false;
	
	void Awake() {
		
		// SaveState is initialized before any quest or level state below is read or saved.
		SaveState.Initialize();
		
		foreach(SpriteText s in questTexts) {
			s.SetColor(Color.red);
		}
		
		// Completed quests are queued in slot order 0, 1, 2, and that is the order the routine
		// processes them.
		if(QuestManager.activeQuests[0] != null && QuestManager.activeQuests[0].completed) { completedQuests.Enqueue(0); }
		if(QuestManager.activeQuests[1] != null && QuestManager.activeQuests[1].completed) { completedQuests.Enqueue(1); }
		if(QuestManager.activeQuests[2] != null && QuestManager.activeQuests[2].completed) { completedQuests.Enqueue(2); }
		
		if(completedQuests.Count > 0) { anyQuestsCompleted = true; }
		
		// All reward crosses are hidden, then the first crossReward of each filled slot are shown;
		// crossReward must not exceed that slot's array length.
		foreach(Renderer r in quest0Crosses) {
			r.enabled = false;
		}
		foreach(Renderer r in quest1Crosses) {
			r.enabled = false;
		}
		foreach(Renderer r in quest2Crosses) {
			r.enabled = false;
		}
		
		if(QuestManager.activeQuests[0] != null) { for(int i = 0; i < QuestManager.activeQuests[0].crossReward; i++) { quest0Crosses[i].enabled = true; } }
		if(QuestManager.activeQuests[1] != null) { for(int i = 0; i < QuestManager.activeQuests[1].crossReward; i++) { quest1Crosses[i].enabled = true; } }
		if(QuestManager.activeQuests[2] != null) { for(int i = 0; i < QuestManager.activeQuests[2].crossReward; i++) { quest2Crosses[i].enabled = true; } }
		
		originalCrosses = crosses.Clone() as Renderer[];
		InitializeBottomCrosses();
		
		levelUpMessage.transform.parent.gameObject.SetActiveRecursively(false);
		
		SaveState.SaveQuestSaveStrings();
		
		StartCoroutine(QuestScrollRoutine());
	}
	
	void Start() {
		questTexts[0].Text = LoadScreen.WordWrap(QuestManager.activeQuests[0] == null ? string.Empty : QuestManager.activeQuests[0].questName + QuestManager.QuestCompletionAmount(QuestManager.activeQuests[0].questId), 35);
		questTexts[0].SetLineSpacing(0.8f);
		questTexts[1].Text = LoadScreen.WordWrap(QuestManager.activeQuests[1] == null ? string.Empty : QuestManager.activeQuests[1].questName + QuestManager.QuestCompletionAmount(QuestManager.activeQuests[1].questId), 35);
		questTexts[1].SetLineSpacing(0.8f);
		questTexts[2].Text = LoadScreen.WordWrap(QuestManager.activeQuests[2] == null ? string.Empty : QuestManager.activeQuests[2].questName + QuestManager.QuestCompletionAmount(QuestManager.activeQuests[2].questId), 35);
		questTexts[2].SetLineSpacing(0.8f);
			
		LevelUpText();
	}
	
	
	IEnumerator QuestScrollRoutine() {
		yield return new WaitForSeconds(1f);
		while(completedQuests.Count > 0) {
			int quest = completedQuests.Dequeue();
			GameObject temp = Instantiate(smearPrefab, Vector3.zero, Quaternion.identity) as GameObject;
			temp.transform.parent = questTexts[quest].transform;
			temp.transform.localPosition = new Vector3(-0.0004806553f, -0.005122408f, -0.06f);
			temp.transform.localEulerAngles = new Vector3(0f, 0f, 75f);
			temp.transform.localScale = new Vector3(0.0003f, 0.0007f, 0.0007f);
			smears.Add(temp);
			audio.PlayOneShot(questSlash);
			questTexts[quest].SetColor(Color.black);
			yield return new WaitForSeconds(0.2f);
			// crossReward is used up on the quest itself, and the decremented value is the index,
			// so crosses leave from last to first: a reward of 3 uses indices 2, 1, 0.
			while(QuestManager.activeQuests[quest].crossReward > 0) {
				QuestManager.activeQuests[quest].crossReward--;
				
				int index = QuestManager.activeQuests[quest].crossReward;
				if(quest == 0) {
					// The target is the bottom slot at CrossesForCurrentLevel, the first one not
					// yet collected, because the count is incremented only afterwards.
					yield return StartCoroutine(CrossFly(quest0Crosses[index].transform, crosses[QuestManager.CrossesForCurrentLevel].transform));
					// After its flight the cross goes back to its own slot's stored position and
					// is hidden, ready for a later reward.
					quest0Crosses[index].transform.position = quest0CrossPositions[index].position;
					quest0Crosses[index].transform.rotation = quest0CrossPositions[index].rotation;
					quest0Crosses[index].enabled = false;
				}
				else if(quest == 1) {
					yield return StartCoroutine(CrossFly(quest1Crosses[index].transform, crosses[QuestManager.CrossesForCurrentLevel].transform));
					quest1Crosses[index].transform.position = quest1CrossPositions[index].position;
					quest1Crosses[index].transform.rotation = quest1CrossPositions[index].rotation;
					quest1Crosses[index].enabled = false;
				}
				else if(quest == 2) {
					yield return StartCoroutine(CrossFly(quest2Crosses[index].transform, crosses[QuestManager.CrossesForCurrentLevel].transform));
					quest2Crosses[index].transform.position = quest2CrossPositions[index].position;
					quest2Crosses[index].transform.rotation = quest2CrossPositions[index].rotation;
					quest2Crosses[index].enabled = false;
				}
				
				crosses[QuestManager.CrossesForCurrentLevel].material.color = Color.white;
				
				// The level is read before and after incrementing CrossesCollected; if the
				// increment changes CurrentPlayerLevel, the coroutine waits on the level-up popup
				// before the next cross flies.
				int lastLevel = QuestManager.CurrentPlayerLevel;
				
				SaveState.CrossesCollected++;
				
				if(lastLevel != QuestManager.CurrentPlayerLevel) {
					yield return StartCoroutine(LevelUp());
				}
			}
		}
		yield return new WaitForSeconds(1f);
		foreach(GameObject g in smears) { Destroy(g); }
		
		// Previous ids, with -1 for empty slots, are kept so new quests can be told apart once
		// UpdateActiveQuests replaces them.
		int[] previousQuestIds = new int[3];
		for(int i = 0; i < 3; i++) {
			previousQuestIds[i] = QuestManager.activeQuests[i] == null ? -1 : QuestManager.activeQuests[i].questId;
		}
		QuestManager.UpdateActiveQuests();
		fadeInNewQuests = true;
		lastQuestSlashedTime = Time.time;
		for(int i = 0; i < 3; i++) {
			QuestManager.Quest q = QuestManager.activeQuests[i];
			questTexts[i].Text = LoadScreen.WordWrap(q == null ? string.Empty : q.questName + QuestManager.QuestCompletionAmount(q.questId), 35);
			questTexts[i].SetLineSpacing(0.8f);
			questTexts[i].SetColor(new Color(1f, 0f, 0f, 0f));
			if(q == null) { questNews[i].enabled = false; continue; }
			int qId = q.questId;
			// The new marker shows only when the quest's id matches none of the three previous
			// ids.
			questNews[i].enabled = (qId != previousQuestIds[0] && qId != previousQuestIds[1] && qId != previousQuestIds[2]);
			Renderer[] questCrosses = i == 0 ? quest0Crosses : (i == 1 ? quest1Crosses : quest2Crosses);
			for(int j = 0; j < q.crossReward; j++) { questCrosses[j].enabled = true; }
		}
		lastQuestSlashedTime = Time.time;
		// Color.Lerp clamps its factor, so alpha reaches exactly 1 one second after the fade
		// starts and the loop ends; at 0.5 seconds all three texts are at alpha 0.5.
		while(questTexts[0].color.a != 1f) {
			foreach(SpriteText t in questTexts) {
				t.SetColor(Color.Lerp(new Color(1f, 0f, 0f, 0f), Color.red, Time.time - lastQuestSlashedTime));
			}
			yield return 0;
		}
		
		SaveState.SaveQuestSaveStrings();
		yield return new WaitForSeconds(1.5f);
		
		// Slides along local x at 3 units per second until it is more than 5 units from the
		// parent, then the scroll destroys itself.
		while(Vector3.Distance(this.transform.position, this.transform.parent.position) <= 5f) {
			transform.Translate(3f * Time.deltaTime, 0f, 0f, Space.Self);
			yield return 0;
		}
		
		Destroy(this.gameObject);
		
		yield return 0;
	}
	
	/// <summary>
	/// Each frame moves the cross a growing fraction of its remaining distance toward the target,
	/// which gives an easing motion. The loop stops once the fraction reaches 0.5, about a third of
	/// a second at speed 1.5.
	/// </summary>
	IEnumerator CrossFly(Transform cross, Transform target) {
		audio.PlayOneShot(daggerDrop);
		float lerp = 0f;
		float speed = 1.5f;
		while(lerp < 0.5f) {
			lerp += Time.deltaTime * speed;
			cross.transform.position = Vector3.Lerp(cross.position, target.position, lerp);
			cross.transform.rotation = Quaternion.Lerp(cross.rotation, target.rotation, lerp);
			
			yield return 0;
		}
		yield return 0;
	}
	
	IEnumerator LevelUp() {
		
		audio.PlayOneShot(levelUp);
		
		// confirmed is cleared before the popup appears, so a confirm left over from an earlier
		// level-up cannot skip this one.
		confirmed = false;
		levelUpMessage.transform.parent.gameObject.SetActiveRecursively(true);
		
		
		int playerLevel = QuestManager.CurrentPlayerLevel;
		int reward = 0;
		int gemReward = 0;
		// The reward comes from the level just completed: CurrentPlayerLevel 3 reads index 1, the
		// second level's entry, while level 1 means the levels wrapped around and reads the last
		// entry.
		int levelIndex = (QuestManager.CurrentPlayerLevel == 1 ? QuestManager.playerLevels.Count - 1 : QuestManager.CurrentPlayerLevel - 2);
		// Rewards double with each loop: with LevelLoop 3 the factor is 2 to the 2nd, so a reward
		// of 100 pays 400.
		reward = QuestManager.playerLevels[levelIndex].reward * Mathf.FloorToInt(Mathf.Pow(2, SaveState.LevelLoop - 1));
		gemReward = QuestManager.playerLevels[levelIndex].gemReward * Mathf.FloorToInt(Mathf.Pow(2, SaveState.LevelLoop - 1));
		string temp = SaveState.txt["levelUp"].Replace("#", playerLevel.ToString()) + QuestManager.NewGamePluses + ": " + QuestManager.playerLevels[QuestManager.CurrentPlayerLevel - 1].title;
		temp += "!\n\n" + SaveState.txt["recieveGold"].Replace("#", reward.ToString()).Replace("{gemReward}", gemReward.ToString());
		levelUpMessage.Text = temp;
		levelUpMessage.SetLineSpacing(0.8f);
		SaveState.Gold += reward;
		SaveState.Gems += gemReward;
		
		// The bottom row is rebuilt for the new level's requirement and count before the next
		// cross flies in.
		InitializeBottomCrosses();
		
		LevelUpText();
		
		while(!confirmed) {
			yield return 0;
		}
		levelUpMessage.transform.parent.gameObject.SetActiveRecursively(false);
		
		yield return 0;
	}
	
	public void PopupConfirm() {
		confirmed = true;
	}
	
	public void PressButton() {
		translating = true;
	}
	
	public void LevelUpText() {
		// A CurrentPlayerLevel past the last entry in playerLevels shows the end-of-game text
		// instead of a title.
		if(QuestManager.playerLevels.Count >= QuestManager.CurrentPlayerLevel) {
			string text = SaveState.txt["level"].ToUpper() + " " + QuestManager.CurrentPlayerLevel.ToString() + QuestManager.NewGamePlusesCombat + ": " + QuestManager.playerLevels[QuestManager.CurrentPlayerLevel - 1].title + "\n";
			levelUpText.Text = text;
		}
		else {
			levelUpText.Text = "YOU BEAT THE GAME WOW!!!";
		}
		levelUpText.SetLineSpacing(1.2f);
	}
	
	/// <summary>
	/// Uses the same layout as the quest page: hide all renderers, restore the saved order, and
	/// rotate by 7 for an even requirement so index 0 is the eighth renderer. It then lights the
	/// required count in dark grey and the collected count in white. Needs at least 30 renderers.
	/// </summary>
	public void InitializeBottomCrosses() {
		foreach(Renderer r in crosses) {
			r.enabled = false;
		}
		crosses = originalCrosses.Clone() as Renderer[];
		if(QuestManager.playerLevels[QuestManager.CurrentPlayerLevel - 1].crossRequirement % 2 == 0) {
			List<Renderer> temp = new List<Renderer>(30);
			for(int i = 7; i < 30; i++) { temp.Add(crosses[i]); }
			for(int i = 0; i < 7; i++) { temp.Add(crosses[i]); }
			crosses = new Renderer[30];
			for(int i = 0; i < 30; i++) {
				crosses[i] = temp[i];
			}
		}
		
		for(int i = 0; i < QuestManager.playerLevels[QuestManager.CurrentPlayerLevel - 1].crossRequirement; i++) {
			crosses[i].material.color = new Color(0.3f, 0.3f, 0.3f, 1f);
			crosses[i].enabled = true;
		}
		
		for(int i = 0; i < QuestManager.CrossesForCurrentLevel; i++) {
			crosses[i].material.color = Color.white;
		}
	}
	
} // class QuestScroll
