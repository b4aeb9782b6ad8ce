using System;
using UnityEngine;

/// <summary>
/// The flight of a crow loot (beside its LootObject): flies across the hero's path, falls when
/// shot, and comes back ahead of the hero spawnTime seconds after LootObject parked it.
/// </summary>
public class Crow : MonoBehaviour
{
	[NonSerialized]
	public bool isDead;

	[NonSerialized]
	public float deathTime;

	[NonSerialized]
	public float spawnTime;

	public float spawnTimeLow = 10f;

	public float spawnTimeHigh = 20f;

	public bool isFlying = true;

	// True flies towards the hero (-x).
	public bool flyingForward = true;

	// Metres ahead of the hero where the crow comes back.
	public float respawnAhead = 30f;

	// Metres behind the hero after which an untouched crow comes round again.
	public float recycleBehind = 20f;

	// Height a shot crow falls to.
	public float groundHeight = 0f;

	private LootObject loot;

	private Vector3 home;

	private void Start()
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
		if (loot.tapped)
		{
			Vector3 p = transform.position;
			p.y = Mathf.Max(groundHeight, p.y - loot.crowFallSpeed * Time.deltaTime);
			transform.position = p;
		}
		else if (Hero.hero && transform.position.x < Hero.hero.transform.position.x - recycleBehind)
		{
			Place();
		}
	}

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
		loot.ResetCrow();
	}

	private void Place()
	{
		float x = Hero.hero ? Hero.hero.transform.position.x + respawnAhead : home.x;
		transform.position = new Vector3(x, home.y, home.z);
		isFlying = true;
		flyingForward = UnityEngine.Random.value < 0.5f;
	}
}
