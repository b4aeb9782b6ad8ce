using System;
using UnityEngine;

/// <summary>
/// The waves of a level, read by WaveManager through the static waveData; the last wave repeats.
/// </summary>
public class WaveData : MonoBehaviour
{
	[Serializable]
	public class Wave
	{
		// Seconds of the wave timer.
		public float length = 30f;

		// Seconds a glyph takes to cross the screen.
		public float glyphCrossScreenTime = 2f;

		public int goldBonusPerEnemy = 5;

		public int goldBonusPerArrowHail = 20;

		// Least seconds between one spawn and the next, before the random gap is added.
		public float TotalTime = 2f;

		// Seconds between arrow hails.
		public float arrowHailTime = 60f;

		// Chance (0..1) that a spawn is a combo.
		public float comboChance = 0.2f;

		public float minGapBetweenEnemies = 0.5f;

		public float maxGapBetweenEnemies = 1.5f;

		// The glyphs are drawn only when the player's glyph option is on; hidden ones still count.
		public bool displayGlyph
		{
			get
			{
				return SaveState.GlyphEnabled;
			}
		}
	}

	public static WaveData waveData;

	public Wave[] waves = new Wave[] { new Wave() };

	private void Awake()
	{
		waveData = this;
	}
}
