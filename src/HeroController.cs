using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Walks the hero, hands the player's swipes to the glyphs, and acts out each glyph that
/// NewGlyphAnimator resolves: the hero's move and the enemy's death, or the enemy's strike; also the
/// arrow block, death, resurrection and the walk after the dragon head start. WaveManager calls
/// Tick every frame of play.
/// </summary>
public class HeroController : MonoBehaviour
{
	public enum ArrowBlockState
	{
		None,
		WaitingForSwipe,
		BreakArrows
	}

	private enum GlyphSetKind
	{
		Single,
		Combo,
		Hail
	}

	public WaveManager waveManager;

	public ScrollingManager scrollingManager;

	// The hero's Animation; Hero.hero's (taken in Start) when not set.
	public Animation hero;

	// Metres per second.
	public float defaultWalkSpeed = 4f;

	// Clip names of the hero's moves, by WaveManagerMove.heroMoveId.
	public string[] heroMoves = new string[] { "attack" };

	public string walkAnimation = "walk";

	public string blockAnimation = "block";

	public string deathAnimation = "death";

	public string resurrectAnimation = "resurrect";

	// Seconds from the resurrection to the fight going on.
	public float resurrectionTime = 2f;

	// Metres the hero walks after the dragon sets him down.
	public float afterDragonWalk = 3f;

	// Least seconds between two glyphs of a combo.
	public float comboGlyphGap = 0.5f;

	// Time scale while an enemy waits for its glyph (1: no slow motion).
	public float slomoTimeScale = 1f;

	[NonSerialized]
	public bool isDoingMove;

	[NonSerialized]
	public ArrowBlockState arrowBlockState;

	[NonSerialized]
	public float comboEnemiesInitializedTime;

	[NonSerialized]
	public int lastMultiGlyphActionHandled = -1;

	private float startX = float.NaN;

	private float lastDistance;

	private float moveEndTime;

	private float resurrectStartTime = -100f;

	private bool walkingAfterDragon;

	private float afterDragonTargetX;

	private ArrowBlockState lastArrowBlockState;

	private NewGlyphAnimator.GlyphGroup firstGlyphOfSet;

	private GlyphSetKind setKind;

	private int comboGlyphsReleased;

	private float lastComboGlyphTime;

	private bool slomoDampened;

	public float DistanceTravelled
	{
		get
		{
			if (Hero.hero)
			{
				if (float.IsNaN(startX))
				{
					startX = Hero.hero.transform.position.x;
				}
				lastDistance = Hero.hero.transform.position.x - startX;
			}
			return lastDistance;
		}
	}

	private void Awake()
	{
		if (!waveManager)
		{
			waveManager = FindObjectOfType(typeof(WaveManager)) as WaveManager;
		}
		if (!scrollingManager)
		{
			scrollingManager = FindObjectOfType(typeof(ScrollingManager)) as ScrollingManager;
		}
		if (Hero.hero)
		{
			startX = Hero.hero.transform.position.x;
		}
		// An owned dragon familiar carries the hero its statBonus metres (read by WaveManager.Start).
		int equipped = SaveState.EquippedFamiliar;
		if (equipped >= 0 && equipped < SaveState.familiars.Count)
		{
			SaveState.EquipmentIndexItem familiar = SaveState.familiars[equipped];
			if (familiar.familiarType == SaveState.EquipmentIndexItem.FamiliarType.dragon && familiar.ItemOwned > 0)
			{
				waveManager.headStart = Mathf.RoundToInt(familiar.statBonus);
			}
		}
	}

	private void Start()
	{
		if (!hero && Hero.hero)
		{
			hero = Hero.hero.animation;
		}
	}

	public void Tick()
	{
		InputManager.SwipeType swipe = InputManager.GetSwipe();
		if (swipe != InputManager.SwipeType.None)
		{
			waveManager.currentSwipeType = (int)swipe;
		}
		WaveManager.WaveState state = waveManager.waveState;
		if (state == WaveManager.WaveState.HeroResurrection)
		{
			TickResurrection();
			return;
		}
		if (state == WaveManager.WaveState.HeadStart)
		{
			TickAfterDragon();
			return;
		}
		if (isDoingMove && Time.time >= moveEndTime)
		{
			isDoingMove = false;
			CrossFade(walkAnimation);
		}
		TickArrowBlock();
		if ((state == WaveManager.WaveState.Combat || state == WaveManager.WaveState.BetweenWaves) && arrowBlockState == ArrowBlockState.None)
		{
			Walk();
		}
		TickGlyphs();
		TickSlomo(state);
	}

	private void Walk()
	{
		Hero.hero.transform.Translate(defaultWalkSpeed * Time.deltaTime, 0f, 0f, Space.World);
		if (Hero.hero.footsteps && !Hero.hero.footsteps.isPlaying)
		{
			Hero.hero.footsteps.Play();
		}
	}

	private void TickArrowBlock()
	{
		if (arrowBlockState == ArrowBlockState.WaitingForSwipe && lastArrowBlockState != ArrowBlockState.WaitingForSwipe)
		{
			CrossFade("fightingStance");
		}
		else if (arrowBlockState == ArrowBlockState.None && lastArrowBlockState != ArrowBlockState.None)
		{
			// The hail is over: its block must not count for the next one.
			waveManager.swipeState = WaveManager.SwipeState.Idle;
		}
		lastArrowBlockState = arrowBlockState;
	}

	private void TickGlyphs()
	{
		NewGlyphAnimator glyphs = NewGlyphAnimator.glyphAnimator;
		if (!glyphs || glyphs.glyphGroups == null || glyphs.glyphGroups.Count == 0)
		{
			firstGlyphOfSet = null;
			return;
		}
		List<NewGlyphAnimator.GlyphGroup> groups = glyphs.glyphGroups;
		if (groups[0] != firstGlyphOfSet)
		{
			firstGlyphOfSet = groups[0];
			lastMultiGlyphActionHandled = -1;
			comboGlyphsReleased = 0;
			slomoDampened = false;
			if (arrowBlockState == ArrowBlockState.WaitingForSwipe)
			{
				setKind = GlyphSetKind.Hail;
			}
			else
			{
				setKind = waveManager.comboMode ? GlyphSetKind.Combo : GlyphSetKind.Single;
			}
		}
		if (setKind == GlyphSetKind.Combo)
		{
			ReleaseComboGlyphs(glyphs, groups.Count);
		}
		for (int i = lastMultiGlyphActionHandled + 1; i < groups.Count; i++)
		{
			if (groups[i].success)
			{
				Resolve(true, i == groups.Count - 1);
			}
			else if (groups[i].outOfBounds)
			{
				Resolve(false, i == groups.Count - 1);
			}
			else
			{
				break;
			}
			lastMultiGlyphActionHandled = i;
			if (groups.Count == 0)
			{
				// The hero died of it and the glyphs were cancelled.
				break;
			}
		}
	}

	// Each combo glyph is released when its enemy has had the time to reach the hero.
	private void ReleaseComboGlyphs(NewGlyphAnimator glyphs, int count)
	{
		if (waveManager.comboMoveQueue.Count == 0)
		{
			return;
		}
		EnemyMove.MultiMoveSet set = waveManager.NextEnemyMultiMove;
		while (comboGlyphsReleased < count)
		{
			int entry = Mathf.Min(comboGlyphsReleased, set.moves.Length - 1);
			if (entry >= 0 && Time.time - comboEnemiesInitializedTime < set.moves[entry].timeToReachHero)
			{
				break;
			}
			if (comboGlyphsReleased > 0 && Time.time - lastComboGlyphTime < comboGlyphGap)
			{
				break;
			}
			glyphs.ActivateGlyph();
			lastComboGlyphTime = Time.time;
			comboGlyphsReleased++;
			waveManager.enemyManager.comboAttackStarted = true;
		}
	}

	private void Resolve(bool success, bool lastOfSet)
	{
		EnemyManager enemies = waveManager.enemyManager;
		if (setKind == GlyphSetKind.Hail)
		{
			if (success)
			{
				CrossFade(blockAnimation);
			}
			return;
		}
		if (setKind == GlyphSetKind.Single)
		{
			if (waveManager.moveQueue.Count > 0)
			{
				if (success)
				{
					PlayMove(waveManager.NextMove);
				}
				waveManager.Dequeue();
			}
		}
		else
		{
			if (success && waveManager.comboMoveQueue.Count > 0)
			{
				PlayMove(waveManager.NextComboMove);
			}
			if (lastOfSet && waveManager.comboMoveQueue.Count > 0)
			{
				waveManager.comboMoveQueue.Dequeue();
			}
		}
		if (success)
		{
			enemies.KillNextEnemy();
		}
		else
		{
			enemies.StrikeNextEnemy();
		}
	}

	private void PlayMove(int heroMoveId)
	{
		if (heroMoves.Length == 0)
		{
			return;
		}
		string clip = heroMoves[Mathf.Clamp(heroMoveId, 0, heroMoves.Length - 1)];
		CrossFade(clip);
		isDoingMove = true;
		moveEndTime = Time.time + (hero ? hero[clip].length : 0.5f);
	}

	private void TickSlomo(WaveManager.WaveState state)
	{
		if (slomoTimeScale >= 1f || state != WaveManager.WaveState.Combat)
		{
			return;
		}
		float target = (!slomoDampened && waveManager.enemyManager.EnemyEngaged()) ? slomoTimeScale : 1f;
		Time.timeScale = Mathf.MoveTowards(Time.timeScale, target, 2f * Time.unscaledDeltaTime);
	}

	/// <summary>
	/// A good swipe speeds the slow motion back up by this factor; it stays off until the next glyph.
	/// </summary>
	public void DampenSlomoCurve(float factor)
	{
		slomoDampened = true;
		if (waveManager.waveState == WaveManager.WaveState.Combat && Time.timeScale < 1f)
		{
			Time.timeScale = Mathf.Min(1f, Time.timeScale * factor);
		}
	}

	public void PlayDeathAnimation()
	{
		isDoingMove = false;
		walkingAfterDragon = false;
		CrossFade(deathAnimation);
	}

	public void PlayResurrectAnimation()
	{
		CrossFade(resurrectAnimation);
		resurrectStartTime = Time.time;
	}

	private void TickResurrection()
	{
		waveManager.mainSceneCamera.MoveTowardsOrigin();
		if (Time.time - resurrectStartTime < resurrectionTime)
		{
			return;
		}
		arrowBlockState = ArrowBlockState.None;
		waveManager.waveState = WaveManager.WaveState.Combat;
		waveManager.lastBroSpawnTime = Time.time;
		waveManager.ArrowHailTime = Time.time;
		waveManager.isShowingMultiGlyph = false;
		CrossFade(walkAnimation);
	}

	public void HeadStartPosition()
	{
		if (float.IsNaN(startX) && Hero.hero)
		{
			startX = Hero.hero.transform.position.x;
		}
		walkingAfterDragon = false;
	}

	public void MoveHeroAfterDragon(Transform exitPoint)
	{
		Vector3 p = Hero.hero.transform.position;
		Hero.hero.transform.position = new Vector3(exitPoint.position.x, p.y, p.z);
		afterDragonTargetX = exitPoint.position.x + afterDragonWalk;
		walkingAfterDragon = true;
		CrossFade(walkAnimation);
	}

	private void TickAfterDragon()
	{
		if (!walkingAfterDragon)
		{
			return;
		}
		Walk();
		if (Hero.hero.transform.position.x >= afterDragonTargetX)
		{
			walkingAfterDragon = false;
			waveManager.HeroUpToCameraAfterDragon();
		}
	}

	private void CrossFade(string clip)
	{
		if (hero)
		{
			hero.CrossFade(clip);
		}
		if (Hero.hero && Hero.hero.altAnimation)
		{
			Hero.hero.altAnimation.CrossFade(clip);
		}
	}
}
