using UnityEngine;

/// <summary>
/// The wandering of a creature loot (beside its LootObject): walks and stops by turns, and comes
/// back ahead of the hero spawnTime seconds after LootObject parked it.
/// </summary>
public class Creature : RespawningLoot
{
	public bool isMoving = true;

	// True walks towards the hero (-x).
	public bool movingForward = true;

	// Seconds of one walk or one stop, picked between these.
	public float minStateTime = 1f;

	public float maxStateTime = 3f;

	private float nextChange;

	protected override void Start()
	{
		base.Start();
		nextChange = Time.time + UnityEngine.Random.Range(minStateTime, maxStateTime);
	}

	protected override bool Move()
	{
		if (loot.tapped)
		{
			return false;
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
		return true;
	}

	protected override void Placed()
	{
		isMoving = true;
	}

	protected override void ResetLoot()
	{
		loot.ResetCreature();
	}
}
