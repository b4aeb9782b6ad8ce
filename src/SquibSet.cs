using UnityEngine;

/// <summary>
/// A group of particle effects (its own and its children's unless set) started and stopped together.
/// </summary>
public class SquibSet : MonoBehaviour
{
	public ParticleEmitter[] emitters;

	public ParticleSystem[] systems;

	private void Gather()
	{
		if (emitters == null || emitters.Length == 0)
		{
			emitters = GetComponentsInChildren<ParticleEmitter>();
		}
		if (systems == null || systems.Length == 0)
		{
			systems = GetComponentsInChildren<ParticleSystem>();
		}
	}

	/// <summary>
	/// Starts (true) or stops (false) every effect, low-end devices included.
	/// </summary>
	public void EmitAllAnyDevice(bool on)
	{
		if (on)
		{
			Begin(false);
		}
		else
		{
			StopAll();
		}
	}

	/// <summary>
	/// One burst (true) or continuous emission (false); skipped on low-end devices.
	/// </summary>
	public void EmitAll(bool oneShot)
	{
		if (!SaveState.isLowEndDevice)
		{
			Begin(oneShot);
		}
	}

	public void StopAll()
	{
		Gather();
		foreach (ParticleEmitter e in emitters)
		{
			e.emit = false;
		}
		foreach (ParticleSystem s in systems)
		{
			s.Stop();
		}
	}

	private void Begin(bool oneShot)
	{
		Gather();
		foreach (ParticleEmitter e in emitters)
		{
			if (oneShot)
			{
				e.Emit();
			}
			else
			{
				e.emit = true;
			}
		}
		foreach (ParticleSystem s in systems)
		{
			if (oneShot || !s.isPlaying)
			{
				s.Play();
			}
		}
	}
}
