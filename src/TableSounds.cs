using UnityEngine;

/// <summary>
/// Sound clips of the table scene. Callers play them through this object's AudioSource.
/// </summary>
public class TableSounds : MonoBehaviour
{
	public static TableSounds s;

	public AudioClip equipmentBackButton;
	public AudioClip openBook;
	public AudioClip closeBook;
	public AudioClip tapPurse;
	public AudioClip rewardSFX;
	public AudioClip equipmentNotEnoughGold;
	public AudioClip cantGoThere;
	public AudioClip mapReveal;
	public AudioClip resetCampaignSFX;

	void Awake()
	{
		s = this;
	}
}
