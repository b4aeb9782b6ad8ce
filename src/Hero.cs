using UnityEngine;

/// <summary>
/// The hero model of a run ("HeroPrefab3(Clone)"): its animations, sounds and attachment points.
/// HeroController moves it.
/// </summary>
public class Hero : MonoBehaviour
{
	public static Hero hero;

	// Root bone that effects attach to.
	public Transform heroRoot;

	public EquipmentPiece equippedWeapon;

	// Second Animation driven with the same clip names.
	public Animation altAnimation;

	public AudioSource footsteps;

	// At least three points on the shield for blocked arrows.
	public Transform[] shieldArrowTargets;

	// At least five points on the body for the arrows of a lost hail.
	public Transform[] bodyArrowTargets;

	// Where the rage ball of a perfect swipe starts.
	public Transform weaponTip;

	private void Awake()
	{
		hero = this;
		if (!heroRoot)
		{
			heroRoot = transform;
		}
	}

	/// <summary>
	/// Spends the head-start dragon once its flight is over; the first familiar is equipped again.
	/// </summary>
	public void DiscardUsedDragon()
	{
		int equipped = SaveState.EquippedFamiliar;
		if (equipped < 0 || equipped >= SaveState.familiars.Count)
		{
			return;
		}
		SaveState.EquipmentIndexItem familiar = SaveState.familiars[equipped];
		if (familiar.familiarType == SaveState.EquipmentIndexItem.FamiliarType.dragon)
		{
			SaveState.ConsumeItem(familiar.uniqueName);
			SaveState.EquippedFamiliar = 0;
		}
	}
}
