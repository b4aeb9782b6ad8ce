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
	/// <summary>
	/// Defaults to one, since a zero scale would make the piece invisible on the model.
	/// </summary>
	public Vector3 localScaleOnModel = Vector3.one;
	public ParticleEmitter rageGlow;
	public ParticleEmitter AuraGlow;
	/// <summary>
	/// Gradients captured in Awake; SetGlowOpacity scales the alpha from these. They stay null when
	/// the child glow object is missing.
	/// </summary>
	private Color[] emitterDefaultColors;
	private Color[] emitterDefaultColors1;
	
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
	private DurabilityState durabilityState;
	public int damagePerBattle;
	
	private void Awake()
	{
		Transform glowAura = transform.FindChild("RageGlow");
		Transform glowAura1 = transform.FindChild("AuraGlow");
		if(glowAura)
		{
			rageGlow = glowAura.particleEmitter;
			emitterDefaultColors = rageGlow.GetComponent<ParticleAnimator>().colorAnimation;
		}
		if(glowAura1)
		{
			AuraGlow = glowAura1.particleEmitter;
			emitterDefaultColors1 = AuraGlow.GetComponent<ParticleAnimator>().colorAnimation;
		}
	}
	
	/// <summary>
	/// Recomputes state from durability but never moves it back to Good: above 50 it returns the
	/// last stored state. 50 gives Damaged, 0 or less gives Broken.
	/// </summary>
	public DurabilityState EquipmentState()
	{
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
	
	public int GetRepairCost()
	{
		int repairCost = 0;
		if(durabilityState == DurabilityState.Damaged)
		{
			// Adding 0.5 before truncating rounds to nearest. For example goldCost 33 gives a
			// Damaged repair cost of 7 (6.6 + 0.5 = 7.1) and a Broken cost of 23 (23.1 + 0.5 =
			// 23.6).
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
		// Durability already at 0 or above 100 is left alone and not saved.
		if(currentDurability > 0 && currentDurability <= 100)
		{
			currentDurability -= damagePerBattle;
			// Durability is clamped at zero, so it can only be Broken, never negative.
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
		// Updates only every 30th frame to limit gradient allocations; calls on other frames are
		// dropped.
		if((Time.frameCount % 30) != 0)
		{
			return;
		}
		if(rageGlow)
		{
			// The colour animation must have at least five entries. Each keeps its RGB while alpha
			// lerps from 0 to the default alpha by opacity.
			Color[] emitterColors = new Color[5];
			emitterColors[0] = Color.Lerp(new Color(emitterDefaultColors[0].r, emitterDefaultColors[0].g, emitterDefaultColors[0].b, 0f),
			                              new Color(emitterDefaultColors[0].r, emitterDefaultColors[0].g, emitterDefaultColors[0].b, emitterDefaultColors[0].a), opacity);
			emitterColors[1] = Color.Lerp(new Color(emitterDefaultColors[1].r, emitterDefaultColors[1].g, emitterDefaultColors[1].b, 0f),
			                              new Color(emitterDefaultColors[1].r, emitterDefaultColors[1].g, emitterDefaultColors[1].b, emitterDefaultColors[1].a), opacity);
			emitterColors[2] = Color.Lerp(new Color(emitterDefaultColors[2].r, emitterDefaultColors[2].g, emitterDefaultColors[2].b, 0f),
			                              new Color(emitterDefaultColors[2].r, emitterDefaultColors[2].g, emitterDefaultColors[2].b, emitterDefaultColors[2].a), opacity);
			emitterColors[3] = Color.Lerp(new Color(emitterDefaultColors[3].r, emitterDefaultColors[3].g, emitterDefaultColors[3].b, 0f),
			                              new Color(emitterDefaultColors[3].r, emitterDefaultColors[3].g, emitterDefaultColors[3].b, emitterDefaultColors[3].a), opacity);
			emitterColors[4] = Color.Lerp(new Color(emitterDefaultColors[4].r, emitterDefaultColors[4].g, emitterDefaultColors[4].b, 0f),
			                              new Color(emitterDefaultColors[4].r, emitterDefaultColors[4].g, emitterDefaultColors[4].b, emitterDefaultColors[4].a), opacity);
			rageGlow.GetComponent<ParticleAnimator>().colorAnimation = emitterColors;
		}
		if(AuraGlow)
		{
			Color[] emitterColors1 = new Color[5];
			emitterColors1[0] = Color.Lerp(new Color(emitterDefaultColors1[0].r, emitterDefaultColors1[0].g, emitterDefaultColors1[0].b, 0f),
			                               new Color(emitterDefaultColors1[0].r, emitterDefaultColors1[0].g, emitterDefaultColors1[0].b, emitterDefaultColors1[0].a), opacity);
			emitterColors1[1] = Color.Lerp(new Color(emitterDefaultColors1[1].r, emitterDefaultColors1[1].g, emitterDefaultColors1[1].b, 0f),
			                               new Color(emitterDefaultColors1[1].r, emitterDefaultColors1[1].g, emitterDefaultColors1[1].b, emitterDefaultColors1[1].a), opacity);
			emitterColors1[2] = Color.Lerp(new Color(emitterDefaultColors1[2].r, emitterDefaultColors1[2].g, emitterDefaultColors1[2].b, 0f),
			                               new Color(emitterDefaultColors1[2].r, emitterDefaultColors1[2].g, emitterDefaultColors1[2].b, emitterDefaultColors1[2].a), opacity);
			emitterColors1[3] = Color.Lerp(new Color(emitterDefaultColors1[3].r, emitterDefaultColors1[3].g, emitterDefaultColors1[3].b, 0f),
			                               new Color(emitterDefaultColors1[3].r, emitterDefaultColors1[3].g, emitterDefaultColors1[3].b, emitterDefaultColors1[3].a), opacity);
			emitterColors1[4] = Color.Lerp(new Color(emitterDefaultColors1[4].r, emitterDefaultColors1[4].g, emitterDefaultColors1[4].b, 0f),
			                               new Color(emitterDefaultColors1[4].r, emitterDefaultColors1[4].g, emitterDefaultColors1[4].b, emitterDefaultColors1[4].a), opacity);
			AuraGlow.GetComponent<ParticleAnimator>().colorAnimation = emitterColors1;
		}
	}
}
