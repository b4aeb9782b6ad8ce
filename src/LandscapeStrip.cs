using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One ground strip of ScrollingManager's pool: when it is moved ahead it rolls loot onto its loot
/// points through ScrollingManager.SpawnLoot, and clears that loot when it is taken out of play.
/// </summary>
public class LandscapeStrip : MonoBehaviour
{
	public bool inPlay;

	// Where loot may lie; the strip's own position when none are set.
	public Transform[] lootPoints = new Transform[0];

	private List<GameObject> spawned = new List<GameObject>();

	public void Regenerate(ScrollingManager sm)
	{
		Unload(sm);
		Transform[] points = lootPoints.Length > 0 ? lootPoints : new Transform[] { transform };
		foreach (Transform point in points)
		{
			float roll = Random.value;
			if (roll < sm.lootLargeChance && sm.lootLargePrefabs.Length > 0)
			{
				spawned.Add(sm.SpawnLoot(true, point));
			}
			else if (roll < sm.lootLargeChance + sm.lootSmallChance && sm.lootSmallPrefabs.Length > 0)
			{
				spawned.Add(sm.SpawnLoot(false, point));
			}
		}
	}

	public void Unload(ScrollingManager sm)
	{
		foreach (GameObject go in spawned)
		{
			if (!go)
			{
				continue;
			}
			// LootObject detaches its message text, so it goes separately.
			LootObject loot = go.GetComponent<LootObject>();
			if (loot && loot.message)
			{
				sm.DestroyGo(loot.message.gameObject);
			}
			sm.DestroyGo(go);
		}
		spawned.Clear();
	}
}
