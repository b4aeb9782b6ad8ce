/*
 * Fills a SpriteText with five lines: time played, invaders killed, the longest time stored under
 * any QuestLevel name (0 if none), hails survived and coins looted.
 */
using UnityEngine;

public class StatsPage : MonoBehaviour {
	
	void Start() {
		string text = string.Empty;
		text += WaveManager.SecondsToTime(SaveState.TotalTimePlayed) + '\n';
		text += SaveState.TotalInvadersKilled + "\n";
		int longest = 0;
		foreach(string level in System.Enum.GetNames(typeof(QuestManager.Quest.QuestLevel))) { longest = Mathf.Max(longest, P31Prefs.GetInt("LongestTime" + level, 0)); }
		text += WaveManager.SecondsToTime(longest) + '\n';
		text += SaveState.TotalHailsSurivived + "\n";
		text += SaveState.TotalCoinsLooted;
		GetComponent<SpriteText>().Text = text;
	}
} // class StatsPage
