using System;
using UnityEngine;

/// <summary>
/// The combat music on this object's AudioSource: loops at the music volume, fades out when the
/// hero dies, pauses with the pause menu.
/// </summary>
public class BattleMusic : MonoBehaviour
{
	[NonSerialized]
	public bool isDead;

	// Volume change per second when fading.
	public float fadeSpeed = 0.5f;

	private bool paused;

	public void Reset()
	{
		isDead = false;
		paused = false;
		if (audio)
		{
			audio.loop = true;
			audio.volume = SaveState.MusicVolume;
			if (!audio.isPlaying)
			{
				audio.Play();
			}
		}
	}

	public void SetPause(bool pause)
	{
		paused = pause;
		if (!audio)
		{
			return;
		}
		if (pause)
		{
			audio.Pause();
		}
		else if (!isDead)
		{
			audio.Play();
		}
	}

	private void Update()
	{
		if (!audio || paused)
		{
			return;
		}
		float target = isDead ? 0f : SaveState.MusicVolume;
		audio.volume = Mathf.MoveTowards(audio.volume, target, fadeSpeed * Time.deltaTime);
		if (isDead && audio.volume == 0f && audio.isPlaying)
		{
			audio.Stop();
		}
	}
}
