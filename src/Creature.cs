using System;
using UnityEngine;

/// <summary>
/// The wandering of a creature loot (beside its LootObject): walks and stops by turns, and comes
/// back ahead of the hero spawnTime seconds after LootObject parked it.
/// </summary>
public class Creature : MonoBehaviour
{
	[NonSerialized]
	public bool isDead;

	[NonSerialized]
	public float deathTime;

	[NonSerialized]
	public float spawnTime;

	public float spawnTimeLow = 10f;

	public float spawnTimeHigh = 20f;

	public bool isMoving = true;

	// True walks towards the hero (-x).
	public bool movingForward = true;

	// Seconds of one walk or one stop, picked between these.
	public float minStateTime = 1f;

	public float maxStateTime = 3f;

	// Metres ahead of the hero where the creature comes back.
	public float respawnAhead = 30f;

	// Metres behind the hero after which an untouched creature comes round again.
	public float recycleBehind = 20f;

	private LootObject loot;

	private Vector3 home;

	private float nextChange;

	private void Start()
	{
		loot = GetComponent<LootObject>();
		home = transform.position;
		nextChange = Time.time + UnityEngine.Random.Range(minStateTime, maxStateTime);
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
			return;
		}
		if (Time.time >= nextChange)
		{
			isMoving = !isMoving;
			if (isMoving)
			{
				movingForward = UnityEngine.Random.value < 0.5f;
			}
			nextChange = Time.time + UnityEngine.Random.Range(minStateTime, maxStateTime);
		}
		if (Hero.hero && transform.position.x < Hero.hero.transform.position.x - recycleBehind)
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
			if (r)
			{
				r.enabled = true;
				r.material.color = new Color(0.5f, 0.5f, 0.5f, 1f);
			}
		}
		loot.ResetCreature();
	}

	private void Place()
	{
		float x = Hero.hero ? Hero.hero.transform.position.x + respawnAhead : home.x;
		transform.position = new Vector3(x, home.y, home.z);
		isMoving = true;
	}
}
