/*
 * Holds one equipment item: its type, display and attach transforms, cost, health bonus and gem
 * slots. Durability runs from 100 down to 0, with a derived Good, Damaged or Broken state that
 * sets the repair cost. Its rage and aura particle glows can be toggled and faded, using colour
 * keys cached in Awake.
 */
using UnityEngine;

public class EquipmentPiece : MonoBehaviour
{
	public enum EquipmentType
	{
		Sword=0,
		Axe=1,
		Armor=2,
		Helm=3,
		Shoulder=4,
		Familiar=5,
		Shield=6
	}
	
	public EquipmentType type;
	public float scaleInSelectScreen;
	public Vector3 rotationInSelectScreen;
	public Vector3 localPositionOnModel;
	public Vector3 localEulerAnglesOnModel;
	public Vector3 localScaleOnModel = Vector3.one;
	public ParticleEmitter rageGlow;
	public ParticleEmitter AuraGlow;
	/// <summary>
	/// Original colour keys cached in Awake; SetGlowOpacity fades from these, so they must be read
	/// before any change.
	/// </summary>
	private Color[] rageGlowDefaultColors;
	private Color[] auraGlowDefaultColors;
	
	//Item-specific details.
	public string friendlyName;
	public string flavorText;
	public int goldCost;
	public int healthBonus;
	public int gemSlots;

	//Item durability.
	public int currentDurability;
	public enum DurabilityState
	{
		Good=0,
		Damaged=1,
		Broken=2
	}
	/// <summary>
	/// Starts as Good (enum value 0). EquipmentState and DamageEquipment only move it to Damaged or
	/// Broken; only RepairEquipment sets it back to Good.
	/// </summary>
	private DurabilityState durabilityState;
	public int damagePerBattle;
	
	private void Awake()
	{
		// When the named children exist, their emitters replace any inspector values in rageGlow
		// and AuraGlow.
		Transform rageGlowChild = transform.FindChild("RageGlow");
		Transform auraGlowChild = transform.FindChild("AuraGlow");
		if(rageGlowChild)
		{
			rageGlow = rageGlowChild.particleEmitter;
			rageGlowDefaultColors = rageGlow.GetComponent<ParticleAnimator>().colorAnimation;
		}
		if(auraGlowChild)
		{
			AuraGlow = auraGlowChild.particleEmitter;
			auraGlowDefaultColors = AuraGlow.GetComponent<ParticleAnimator>().colorAnimation;
		}
	}
	
	public DurabilityState EquipmentState()
	{
		// Durability over 100 falls in (0, 0.5] → Damaged, and ≤ 0 → Broken. Above 50 the stored
		// state is kept, not reset. For example, 50 gives Damaged, 0 gives Broken, and 80 returns
		// whatever was there before.
		float modifiedDurability = (float)currentDurability / 100f;
		if((modifiedDurability <= 0.5f) && (modifiedDurability > 0))
		{
			durabilityState = DurabilityState.Damaged;
		}
		else if(modifiedDurability <= 0)
		{
			durabilityState = DurabilityState.Broken;
		}
		return durabilityState;
	}
	
	public void RepairEquipment()
	{
		currentDurability = 100;
		durabilityState = DurabilityState.Good;
	}
	
	/// <summary>
	/// Reads the stored state, so EquipmentState or DamageEquipment must run first. Adding 0.5 then
	/// truncating rounds to nearest. With goldCost 37, Damaged costs 7.4 + 0.5 → 7 and Broken costs
	/// 25.9 + 0.5 → 26; Good costs 0.
	/// </summary>
	public int GetRepairCost()
	{
		int repairCost = 0;
		if(durabilityState == DurabilityState.Damaged)
		{
			repairCost = (int)((float)goldCost * 0.2f + 0.5f);
		}
		else if(durabilityState == DurabilityState.Broken)
		{
			repairCost = (int)((float)goldCost * 0.7f + 0.5f);
		}
		return repairCost;
	}
	
	public void DamageEquipment()
	{
		// Only acts when durability is in (0, 100], so a broken item is left as it is. Example: 30
		// minus a damagePerBattle of 25 gives 5 (Damaged); the next battle gives −20, clamped to 0
		// (Broken). Each change is saved under the object's name.
		if(currentDurability > 0 && currentDurability <= 100)
		{
			currentDurability -= damagePerBattle;
			if(currentDurability <= 0)
			{
				currentDurability = 0;
			}
			float modifiedDurability = (float)currentDurability / 100f;
			if((modifiedDurability <= 0.5f) && (modifiedDurability > 0))
			{
				durabilityState = DurabilityState.Damaged;
			}
			else if(modifiedDurability <= 0)
			{
				durabilityState = DurabilityState.Broken;
			}
			SaveState.UpdateInventoryDurability(name, currentDurability, false);
		}
	}
	
	/// <summary>
	/// Switches the rage and aura emitters together; a missing one is skipped.
	/// </summary>
	public void RageGlow(bool glow)
	{
		if(rageGlow)
		{
			rageGlow.emit = glow;
		}
		if(AuraGlow)
		{
			AuraGlow.emit = glow;
		}
	}
	
	public void SetGlowOpacity(float opacity)
	{
		// Does nothing except on every thirtieth frame, so opacity changes between those frames
		// are dropped.
		if((Time.frameCount % 30) != 0)
		{
			return;
		}
		if(rageGlow)
		{
			// Builds five keys that keep the default RGB and lerp alpha from 0 to the default
			// alpha. For example, a default alpha of 0.8 at opacity 0.5 gives 0.4. Color.Lerp
			// clamps opacity to [0, 1].
			Color[] rageGlowColors = new Color[5];
			rageGlowColors[0] = Color.Lerp(new Color(rageGlowDefaultColors[0].r, rageGlowDefaultColors[0].g, rageGlowDefaultColors[0].b, 0f),
			                               new Color(rageGlowDefaultColors[0].r, rageGlowDefaultColors[0].g, rageGlowDefaultColors[0].b, rageGlowDefaultColors[0].a), opacity);
			rageGlowColors[1] = Color.Lerp(new Color(rageGlowDefaultColors[1].r, rageGlowDefaultColors[1].g, rageGlowDefaultColors[1].b, 0f),
			                               new Color(rageGlowDefaultColors[1].r, rageGlowDefaultColors[1].g, rageGlowDefaultColors[1].b, rageGlowDefaultColors[1].a), opacity);
			rageGlowColors[2] = Color.Lerp(new Color(rageGlowDefaultColors[2].r, rageGlowDefaultColors[2].g, rageGlowDefaultColors[2].b, 0f),
			                               new Color(rageGlowDefaultColors[2].r, rageGlowDefaultColors[2].g, rageGlowDefaultColors[2].b, rageGlowDefaultColors[2].a), opacity);
			rageGlowColors[3] = Color.Lerp(new Color(rageGlowDefaultColors[3].r, rageGlowDefaultColors[3].g, rageGlowDefaultColors[3].b, 0f),
			                               new Color(rageGlowDefaultColors[3].r, rageGlowDefaultColors[3].g, rageGlowDefaultColors[3].b, rageGlowDefaultColors[3].a), opacity);
			rageGlowColors[4] = Color.Lerp(new Color(rageGlowDefaultColors[4].r, rageGlowDefaultColors[4].g, rageGlowDefaultColors[4].b, 0f),
			                               new Color(rageGlowDefaultColors[4].r, rageGlowDefaultColors[4].g, rageGlowDefaultColors[4].b, rageGlowDefaultColors[4].a), opacity);
			rageGlow.GetComponent<ParticleAnimator>().colorAnimation = rageGlowColors;
		}
		if(AuraGlow)
		{
			// Applies the same fade to the aura's cached keys.
			Color[] auraGlowColors = new Color[5];
			auraGlowColors[0] = Color.Lerp(new Color(auraGlowDefaultColors[0].r, auraGlowDefaultColors[0].g, auraGlowDefaultColors[0].b, 0f),
			                               new Color(auraGlowDefaultColors[0].r, auraGlowDefaultColors[0].g, auraGlowDefaultColors[0].b, auraGlowDefaultColors[0].a), opacity);
			auraGlowColors[1] = Color.Lerp(new Color(auraGlowDefaultColors[1].r, auraGlowDefaultColors[1].g, auraGlowDefaultColors[1].b, 0f),
			                               new Color(auraGlowDefaultColors[1].r, auraGlowDefaultColors[1].g, auraGlowDefaultColors[1].b, auraGlowDefaultColors[1].a), opacity);
			auraGlowColors[2] = Color.Lerp(new Color(auraGlowDefaultColors[2].r, auraGlowDefaultColors[2].g, auraGlowDefaultColors[2].b, 0f),
			                               new Color(auraGlowDefaultColors[2].r, auraGlowDefaultColors[2].g, auraGlowDefaultColors[2].b, auraGlowDefaultColors[2].a), opacity);
			auraGlowColors[3] = Color.Lerp(new Color(auraGlowDefaultColors[3].r, auraGlowDefaultColors[3].g, auraGlowDefaultColors[3].b, 0f),
			                               new Color(auraGlowDefaultColors[3].r, auraGlowDefaultColors[3].g, auraGlowDefaultColors[3].b, auraGlowDefaultColors[3].a), opacity);
			auraGlowColors[4] = Color.Lerp(new Color(auraGlowDefaultColors[4].r, auraGlowDefaultColors[4].g, auraGlowDefaultColors[4].b, 0f),
			                               new Color(auraGlowDefaultColors[4].r, auraGlowDefaultColors[4].g, auraGlowDefaultColors[4].b, auraGlowDefaultColors[4].a), opacity);
			AuraGlow.GetComponent<ParticleAnimator>().colorAnimation = auraGlowColors;
		}
	}
}
