using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Spawns the enemies WaveManager asks for, runs them at the hero until they stand at their
/// fighting spot, and lets them die or strike as HeroController resolves their glyphs.
/// </summary>
public class EnemyManager : MonoBehaviour
{
	private enum FoeState
	{
		Approaching,
		Engaged,
		Dying,
		Striking
	}

	private class Foe
	{
		public GameObject go;
		public EnemyMove move;
		public FoeState state;
		public float stopDistance;
		public bool snapToHeroRoot;
		public bool combo;
		public float until;
	}

	public EnemyMove[] moveList = new EnemyMove[0];

	public EnemyMove.MultiMoveSet[] multiMoveList = new EnemyMove.MultiMoveSet[0];

	// Metres per second.
	public float baseRunSpeed = 6f;

	// Seconds a killed enemy lies before it is removed.
	public float deathTime = 1f;

	// Seconds an enemy takes to strike and leave.
	public float strikeTime = 1f;

	[System.NonSerialized]
	public bool comboAttackStarted;

	public WaveManager waveManager;

	private List<Foe> foes = new List<Foe>();

	private void Awake()
	{
		if (!waveManager)
		{
			waveManager = FindObjectOfType(typeof(WaveManager)) as WaveManager;
		}
	}

	public void SpawnEnemy(int moveId, float spawnDistance)
	{
		Spawn(moveId, moveList[moveId].distanceFromHeroAtStart, false, spawnDistance, false);
	}

	public void SpawnComboEnemy(int moveId, float distanceFromHeroAtStart, bool snapToHeroRoot, float spawnDistance)
	{
		Spawn(moveId, distanceFromHeroAtStart, snapToHeroRoot, spawnDistance, true);
	}

	private void Spawn(int moveId, float stopDistance, bool snapToHeroRoot, float spawnDistance, bool combo)
	{
		EnemyMove move = moveList[moveId];
		Vector3 heroPos = Hero.hero.transform.position;
		Vector3 pos = new Vector3(heroPos.x + stopDistance + spawnDistance, heroPos.y, heroPos.z);
		GameObject go;
		if (move.enemyPrefab)
		{
			go = Instantiate(move.enemyPrefab, pos, move.enemyPrefab.transform.rotation) as GameObject;
		}
		else
		{
			go = new GameObject("Enemy");
			go.transform.position = pos;
		}
		Foe foe = new Foe();
		foe.go = go;
		foe.move = move;
		foe.stopDistance = stopDistance;
		foe.snapToHeroRoot = snapToHeroRoot;
		foe.combo = combo;
		foes.Add(foe);
		Play(foe, move.runAnimation);
	}

	public void Tick()
	{
		float heroX = Hero.hero.transform.position.x;
		float rootX = Hero.hero.heroRoot.position.x;
		for (int i = foes.Count - 1; i >= 0; i--)
		{
			Foe foe = foes[i];
			if (!foe.go)
			{
				foes.RemoveAt(i);
				continue;
			}
			Vector3 p = foe.go.transform.position;
			float spot = (foe.snapToHeroRoot ? rootX : heroX) + foe.stopDistance;
			if (foe.state == FoeState.Approaching)
			{
				p.x -= baseRunSpeed * Time.deltaTime;
				if (p.x <= spot)
				{
					p.x = spot;
					foe.state = FoeState.Engaged;
					Play(foe, foe.move.idleAnimation);
				}
			}
			else if (foe.state == FoeState.Engaged)
			{
				// Keeps its spot while the hero walks on.
				p.x = spot;
			}
			else if (Time.time >= foe.until)
			{
				Destroy(foe.go);
				foes.RemoveAt(i);
				continue;
			}
			foe.go.transform.position = p;
		}
	}

	public bool AllEnemiesDead()
	{
		return NextFoe() == null;
	}

	/// <summary>
	/// True while an enemy stands at its spot waiting for its glyph.
	/// </summary>
	public bool EnemyEngaged()
	{
		Foe foe = NextFoe();
		return foe != null && foe.state == FoeState.Engaged;
	}

	/// <summary>
	/// The hero's move lands: the first enemy still fighting dies.
	/// </summary>
	public void KillNextEnemy()
	{
		Foe foe = EndNextFoe(FoeState.Dying, deathTime);
		if (foe == null)
		{
			return;
		}
		waveManager.DudeKilled();
		if (foe.combo)
		{
			waveManager.ComboEnemyKilled();
		}
	}

	/// <summary>
	/// The glyph was missed: the first enemy still fighting strikes (WaveManager has already dealt
	/// the damage) and leaves.
	/// </summary>
	public void StrikeNextEnemy()
	{
		EndNextFoe(FoeState.Striking, strikeTime);
	}

	// The first enemy still fighting dies or strikes, and is removed after that many seconds.
	private Foe EndNextFoe(FoeState state, float seconds)
	{
		Foe foe = NextFoe();
		if (foe != null)
		{
			foe.state = state;
			foe.until = Time.time + seconds;
			Play(foe, state == FoeState.Dying ? foe.move.deathAnimation : foe.move.attackAnimation);
		}
		return foe;
	}

	/// <summary>
	/// Removes the enemies that are only dying or leaving.
	/// </summary>
	public void ClearAllBackgroundEnemies()
	{
		for (int i = foes.Count - 1; i >= 0; i--)
		{
			if (foes[i].state == FoeState.Dying || foes[i].state == FoeState.Striking)
			{
				Destroy(foes[i].go);
				foes.RemoveAt(i);
			}
		}
	}

	public void ClearAllEnemies()
	{
		foreach (Foe foe in foes)
		{
			Destroy(foe.go);
		}
		foes.Clear();
	}

	public void WarpToNearHero(float distance)
	{
		float limit = Hero.hero.transform.position.x + distance;
		foreach (Foe foe in foes)
		{
			if (foe.go && foe.state == FoeState.Approaching && foe.go.transform.position.x > limit)
			{
				Vector3 p = foe.go.transform.position;
				p.x = limit;
				foe.go.transform.position = p;
			}
		}
	}

	private Foe NextFoe()
	{
		foreach (Foe foe in foes)
		{
			if (foe.go && (foe.state == FoeState.Approaching || foe.state == FoeState.Engaged))
			{
				return foe;
			}
		}
		return null;
	}

	private static void Play(Foe foe, string clip)
	{
		if (foe.go.animation && !string.IsNullOrEmpty(clip))
		{
			foe.go.animation.CrossFade(clip);
		}
	}
}
