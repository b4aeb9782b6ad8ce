using System;
using UnityEngine;

/// <summary>
/// What a crow and a creature share beside their LootObject: LootObject parks them (isDead,
/// deathTime, spawnTime) and they come back ahead of the hero spawnTime seconds later; an untouched
/// one left far behind the hero comes round again.
/// </summary>
public abstract class RespawningLoot : MonoBehaviour
{
	[NonSerialized]
	public bool isDead;

	[NonSerialized]
	public float deathTime;

	[NonSerialized]
	public float spawnTime;

	public float spawnTimeLow = 10f;

	public float spawnTimeHigh = 20f;

	// Metres ahead of the hero where it comes back.
	public float respawnAhead = 30f;

	// Metres behind the hero after which an untouched one comes round again.
	public float recycleBehind = 20f;

	protected LootObject loot;

	private Vector3 home;

	protected virtual void Start()
	{
		loot = GetComponent<LootObject>();
		home = transform.position;
	}

	private void Update()
	{
		if (!loot)
		{
			return;
		}
		if (isDead)
		{
			if (Time.time - deathTime > spawnTime)
			{
				Respawn();
			}
			return;
		}
		if (Move() && Hero.hero && transform.position.x < Hero.hero.transform.position.x - recycleBehind)
		{
			Place();
		}
	}

	// This frame's own motion; false while it is out of play (tapped).
	protected abstract bool Move();

	// Ready to go again once placed.
	protected abstract void Placed();

	// Tells LootObject it is back.
	protected abstract void ResetLoot();

	private void Respawn()
	{
		isDead = false;
		Place();
		foreach (Renderer r in loot.extraRenderers)
		{
			if (r && r != loot.crowArrow)
			{
				r.enabled = true;
				r.material.color = new Color(0.5f, 0.5f, 0.5f, 1f);
			}
		}
		ResetLoot();
	}

	private void Place()
	{
		float x = Hero.hero ? Hero.hero.transform.position.x + respawnAhead : home.x;
		transform.position = new Vector3(x, home.y, home.z);
		Placed();
	}
}
