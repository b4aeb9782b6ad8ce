using System;
using UnityEngine;

/// <summary>
/// One kind of enemy in EnemyManager.moveList: its prefab, where it stops to fight and its clips.
/// </summary>
[Serializable]
public class EnemyMove
{
	/// <summary>
	/// The enemies of one combo, in the order their glyphs come.
	/// </summary>
	[Serializable]
	public class MultiMoveSet
	{
		[Serializable]
		public class Entry
		{
			// Index into EnemyManager.moveList.
			public int moveId;

			// Stop at the hero's root bone rather than at the hero's position.
			public bool snapToHeroRoot;

			// Seconds to reach the fighting spot; the glyph is released then.
			public float timeToReachHero = 1f;
		}

		public string referenceName;

		public Entry[] moves = new Entry[0];
	}

	public string referenceName;

	public GameObject enemyPrefab;

	// Metres ahead of the hero where the enemy stands to fight.
	public float distanceFromHeroAtStart = 2f;

	public string runAnimation = "run";

	public string idleAnimation = "fightingStance";

	public string attackAnimation = "attack";

	public string deathAnimation = "death";
}
