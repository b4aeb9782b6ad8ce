using UnityEngine;

/// <summary>
/// The first run's game tutorial popup: WaveManager.TutorialPop shows it and holds time (time
/// scale 0); closing it marks it seen and lets the run go on.
/// </summary>
public class GameTutorial : MonoBehaviour
{
	public void Close()
	{
		SaveState.SeenGameTutorial = true;
		Time.timeScale = 1f;
		gameObject.SetActive(false);
	}
}
