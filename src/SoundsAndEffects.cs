/*
 * Gives global access to sound and effect playback through the static s, which is set in Awake.
 * SpawnEffect instantiates a spark or blank audio prefab at the spawn point and plays a clip
 * chosen by sound type on it. On low-end devices it creates no object and plays the clip on this
 * object instead. Four of the sound types never play the same clip twice in a row.
 */
using UnityEngine;

public class SoundsAndEffects : MonoBehaviour {
	public GameObject metalSparkPrefab;
	public GameObject blankAudioPrefab;
	
	public AudioClip[] metalClash;
	public AudioClip[] swordOnShield;
	public AudioClip[] fleshSlash;
	public AudioClip[] SwordWhip;
	
	public AudioClip[] grunt;
	public AudioClip[] pain;
	
	public AudioClip swipeGood;
	public AudioClip swipeMultiplier;
	public AudioClip swipePerfect;
	
	public AudioClip[] randomSwipes;
	
	public AudioClip[] randomPerfectSwipes;
	
	public AudioClip questComplete;
	
	/// <summary>
	/// Starting at -1 lets the first pick of each type take any clip.
	/// </summary>
	private int lastSwordOnShield = -1;
	private int lastFleshSlash = -1;
	private int lastSwordWhip = -1;
	private int lastGrunt = -1;
	
	public static SoundsAndEffects s;
	
	public enum EffectType {
		None,
		MetalSpark,
		Dust,
	};
	
	public enum SoundType {
		None,
		MetalClash,
		SwordOnShield,
		FleshSlash,
		SwordWhip,
		Grunt,
		Pain
	};
	
	private void Awake()
	{
		s = this;
	}
	
	public void SpawnEffect(EffectType eType, SoundType sType, Transform spawnPoint)
	{
		// Stays as this object on low-end devices, so the clip plays from here instead of at the
		// spawn point.
		GameObject effect = gameObject;
		AudioClip clip = null;
		if(!SaveState.isLowEndDevice) {
			if(eType == EffectType.MetalSpark) {
				effect = (GameObject) Instantiate(metalSparkPrefab, spawnPoint.position, spawnPoint.rotation);
			} else {
				effect = (GameObject) Instantiate(blankAudioPrefab, spawnPoint.position, spawnPoint.rotation);
			}
		}
		
		
		// prevent string of the same sound
		if(sType == SoundType.FleshSlash) {
			int sound = Random.Range(0, fleshSlash.Length);
			// Re-rolls until the pick differs from the previous one; with a single clip the loop
			// is skipped and that clip repeats.
			while((sound == lastFleshSlash) && fleshSlash.Length > 1) {
				sound = Random.Range(0, fleshSlash.Length);
			}
			lastFleshSlash = sound;
			clip = fleshSlash[lastFleshSlash];
		} else if(sType == SoundType.SwordWhip) {
			int sound = Random.Range(0, SwordWhip.Length);
			while((sound == lastSwordWhip) && SwordWhip.Length > 1) {
				sound = Random.Range(0, SwordWhip.Length);
			}
			lastSwordWhip = sound;
			clip = SwordWhip[lastSwordWhip];
		} else if(sType == SoundType.Grunt) {
			int sound = Random.Range(0, grunt.Length);
			while((sound == lastGrunt) && grunt.Length > 1) {
				sound = Random.Range(0, grunt.Length);
			}
			lastGrunt = sound;
			clip = grunt[lastGrunt];
		} else if(sType == SoundType.MetalClash) {
			// Metal clash and pain clips have no repeat guard.
			clip = metalClash[Random.Range(0, metalClash.Length)];
		} else if(sType == SoundType.Pain) {
			clip = pain[Random.Range(0, pain.Length)];
		} else if(sType == SoundType.SwordOnShield) {
			int sound = Random.Range(0, swordOnShield.Length);
			while((sound == lastSwordOnShield) && swordOnShield.Length > 1) {
				sound = Random.Range(0, swordOnShield.Length);
			}
			lastSwordOnShield = sound;
			clip = swordOnShield[lastSwordOnShield];
		}
		
		effect.audio.PlayOneShot(clip);
	}
	
	public void PlayRandomSwipe()
	{
		// Plays a random swipe clip on this object's AudioSource with no repeat guard.
		audio.PlayOneShot(randomSwipes[Random.Range(0, randomSwipes.Length)]);
	}
}
