using UnityEngine;

public class StatsPage : MonoBehaviour {
	
	void Start() {
		string text = string.Empty;
		text += WaveManager.SecondsToTime(SaveState.TotalTimePlayed) + '\n';
		text += SaveState.TotalInvadersKilled + "\n";
		int longest = Mathf.Max(P31Prefs.GetInt("LongestTimeCrowsLanding", 0), P31Prefs.GetInt("LongestTimeBurningSands", 0), P31Prefs.GetInt("LongestTimeFrostWindPass", 0));
		text += WaveManager.SecondsToTime(longest) + '\n';
		text += SaveState.TotalHailsSurivived + "\n";
		text += SaveState.TotalCoinsLooted;
		GetComponent<SpriteText>().Text = text;
	}
} // class StatsPage
