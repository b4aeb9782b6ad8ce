/*
 * Forwards a trigger call to the assigned WaveManager's ActivateWraith.
 */
using UnityEngine;

public class WraithTrigger : MonoBehaviour {

	public WaveManager waveManager;

	public void triggerWraith() {

		waveManager.ActivateWraith();
	
	}

}
