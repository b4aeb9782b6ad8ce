using UnityEngine;

/// <summary>
/// An arrow of a hail that flies into a point of the hero's shield and sticks there until the hero
/// breaks the arrows (or is raised again after a lost hail). ArrowInBody is the same arrow in the body.
/// </summary>
public class ArrowInShield : MonoBehaviour
{
	// Seconds of flight for a factor of 1; Init's factor stretches it per arrow.
	public float flightTime = 0.25f;

	// Where the arrow comes from, relative to its target.
	public Vector3 launchOffset = new Vector3(-4f, 8f, 0f);

	// Seconds after the break begins before the arrow is gone.
	public float breakDelay = 1f;

	private Transform target;

	private Vector3 from;

	private float startTime;

	private float duration;

	private bool stuck;

	private float breakTime = -1f;

	private WaveManager waveManager;

	public void Init(Transform target, float timeFactor)
	{
		this.target = target;
		duration = flightTime * timeFactor;
		startTime = Time.time;
		from = target.position + launchOffset;
		transform.position = from;
		waveManager = FindObjectOfType(typeof(WaveManager)) as WaveManager;
	}

	private void Update()
	{
		if (!target)
		{
			return;
		}
		if (!stuck)
		{
			float t = Mathf.Clamp01((Time.time - startTime) / duration);
			transform.position = Vector3.Lerp(from, target.position, t);
			if (t >= 1f)
			{
				stuck = true;
				transform.parent = target;
			}
			return;
		}
		if (!waveManager)
		{
			return;
		}
		if (waveManager.waveState == WaveManager.WaveState.HeroResurrection)
		{
			Destroy(gameObject);
		}
		else if (breakTime < 0f && waveManager.heroController.arrowBlockState == HeroController.ArrowBlockState.BreakArrows)
		{
			breakTime = Time.time + breakDelay;
		}
		else if (breakTime >= 0f && Time.time >= breakTime)
		{
			Destroy(gameObject);
		}
	}
}
