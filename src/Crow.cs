using UnityEngine;

/// <summary>
/// The flight of a crow loot (beside its LootObject): flies across the hero's path, falls when
/// shot, and comes back ahead of the hero spawnTime seconds after LootObject parked it.
/// </summary>
public class Crow : RespawningLoot
{
	public bool isFlying = true;

	// True flies towards the hero (-x).
	public bool flyingForward = true;

	// Height a shot crow falls to.
	public float groundHeight = 0f;

	protected override bool Move()
	{
		if (!loot.tapped)
		{
			return true;
		}
		Vector3 p = transform.position;
		p.y = Mathf.Max(groundHeight, p.y - loot.crowFallSpeed * Time.deltaTime);
		transform.position = p;
		return false;
	}

	protected override void Placed()
	{
		isFlying = true;
		flyingForward = UnityEngine.Random.value < 0.5f;
	}

	protected override void ResetLoot()
	{
		loot.ResetCrow();
	}
}
