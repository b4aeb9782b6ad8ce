using UnityEngine;

/// <summary>
/// The equipment screen that TableCamera tweens to. It shows its tutorial popup once and gives
/// the camera and UI input back to the table on the way back.
/// </summary>
public class NewEquipmentScreen : MonoBehaviour
{
	public Camera heroRenderCamera;
	public GameObject tutorialPopup;

	void Awake()
	{
		tutorialPopup.SetActive(false);
	}

	/// <summary>
	/// Called by TableCamera when its camera arrives at the equipment screen.
	/// </summary>
	public void InitializeTutorial()
	{
		if (!SaveState.SeenEquipmentTutorial)
		{
			tutorialPopup.SetActive(true);
			SaveState.SeenEquipmentTutorial = true;
		}
	}

	public void CloseTutorial()
	{
		tutorialPopup.SetActive(false);
		TableSounds.s.audio.PlayOneShot(TableSounds.s.equipmentBackButton);
	}

	/// <summary>
	/// Undoes what TableCamera.FinishedItween did on arrival, then lets InventoryButton tween the
	/// table camera back to free view (it refuses while its camera is disabled).
	/// </summary>
	public void BackButton()
	{
		TableCamera table = MapLocation.tableCamera;
		tutorialPopup.SetActive(false);
		heroRenderCamera.enabled = false;
		table.equipmentScreenCamera.enabled = false;
		table.camera.enabled = true;
		table.GetComponent<UIManager>().uiCameras[0].camera = table.camera;
		table.GetComponent<UIManager>().rayCamera = table.camera;
		TableSounds.s.audio.PlayOneShot(TableSounds.s.equipmentBackButton);
		table.InventoryButton();
	}
}
