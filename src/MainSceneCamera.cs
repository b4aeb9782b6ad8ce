using UnityEngine;
using System.Collections;

/// <summary>
/// Moves the camera between preset shot transforms and loads the death scene for the current level.
/// </summary>
public class MainSceneCamera : MonoBehaviour
{
    public Camera thisCamera;
    
    public Transform[] shotAngles;
    
    private int currentCameraIndex = 0;
    private float translationTime = 0.0f;

    public bool drawBackground = true;

    /// <summary>
    /// The tween hashtables are built once and refilled, so the per-frame update calls avoid new
    /// allocations.
    /// </summary>
    private Hashtable moveHt, rotateHt; // Hashtable cache
    
    /// <summary>
    /// Hashtables to cache for post-death, dragon, and death animations
    /// </summary>    
    private Hashtable moveHtDeath, rotateHtDeath; // Hashtable cache for death
    
    private Hashtable moveHtDragon, rotateHtDragon; // Hashtable cache for dragon cam
    
    /// <summary>
    /// A getter/setter property that automatically denormalizes the fov on get
    /// and normalizes the fov on set.
    /// </summary>
    public float NormalizedFov
    {
        // Normalized value 1 equals a 40-degree field of view; 0.025 is 1/40, so 60 degrees reads
        // as 1.5.
        get { return this.thisCamera.fieldOfView * 0.025f; }  // de-normalize
        set { this.thisCamera.fieldOfView = value * 40.0f; } // normalize
    }
    
    private void Awake()
    {
        thisCamera = camera;
        
        moveHt = new Hashtable();
        moveHt.Add("position", shotAngles[currentCameraIndex].localPosition);
        moveHt.Add("islocal", true);
        moveHt.Add("time", 0);
        
        rotateHt = new Hashtable();
        rotateHt.Add("rotation", shotAngles[currentCameraIndex].localEulerAngles);
        rotateHt.Add("islocal", true);
        rotateHt.Add("time", 0);

        moveHtDeath = new Hashtable();
        // Index 8 is the death shot and index 6 the dragon shot; shotAngles needs at least nine
        // entries or Awake throws.
        moveHtDeath.Add("position", shotAngles[8].localPosition);
        moveHtDeath.Add("islocal", true);
        moveHtDeath.Add("time", 2);

        rotateHtDeath = new Hashtable();
        rotateHtDeath.Add("rotation", shotAngles[8].localEulerAngles);
        rotateHtDeath.Add("islocal", true);
        rotateHtDeath.Add("time", 2);

        moveHtDragon = new Hashtable();
        moveHtDragon.Add("position", shotAngles[6].localPosition);
        moveHtDragon.Add("islocal", true);
        moveHtDragon.Add("time", 2);

        rotateHtDragon = new Hashtable();
        rotateHtDragon.Add("rotation", shotAngles[6].localEulerAngles);
        rotateHtDragon.Add("islocal", true);
        rotateHtDragon.Add("time", 2);
    }
    
    private void Update()
    {
		// grab the culling distances
		float[] cameraCullingValues = new float[32];
		cameraCullingValues = camera.layerCullDistances;
        
        if (transform.localPosition == shotAngles[currentCameraIndex].localPosition) { return; }
        
    }
    
    
    /// <summary>
    /// Set the camera back to its main game holding position
    /// </summary>
    public void SetCameraTarget(float timeToAnimate, int cameraIndex)
    {
        // Only the hashtables change here; movement happens when MoveTowardsOrigin is called each
        // frame.
        currentCameraIndex = cameraIndex;
        translationTime = timeToAnimate;

        moveHt.Clear();
        moveHt.Add("position", shotAngles[currentCameraIndex].localPosition);
        moveHt.Add("islocal", true);
        moveHt.Add("time", translationTime);

        rotateHt.Clear();
        rotateHt.Add("rotation", shotAngles[currentCameraIndex].localEulerAngles);
        rotateHt.Add("islocal", true);
        rotateHt.Add("time", translationTime);
    }
    
    /// <summary>
    /// Linearly interpolate between two camera indices based on empirical data
    /// </summary>
    /// <param name="cameraIndexLeft">
    /// A <see cref="System.Int32"/>
    /// </param>
    /// <param name="cameraIndexRight">
    /// A <see cref="System.Int32"/>
    /// </param>
    /// <param name="val">
    /// A <see cref="System.Single"/>
    /// </param>
    public void CameraLerp(int cameraIndexLeft, int cameraIndexRight, float val)
    {
        // Indices are clamped into the array, so out-of-range input uses the first or last shot.
        if (cameraIndexLeft > shotAngles.Length - 1) { cameraIndexLeft = shotAngles.Length - 1; }
        if (cameraIndexRight > shotAngles.Length - 1) { cameraIndexRight = shotAngles.Length - 1; }
        
        if (cameraIndexLeft < 0) { cameraIndexLeft = 0; }
        if (cameraIndexRight < 0) { cameraIndexRight = 0; }

        transform.localPosition = Vector3.Lerp(shotAngles[cameraIndexLeft].localPosition, shotAngles[cameraIndexRight].localPosition, val);
        transform.rotation = Quaternion.Lerp(shotAngles[cameraIndexLeft].rotation, 
            shotAngles[cameraIndexRight].rotation, val);
    }
    
    /// <summary>
    /// Moves this camera towards the proper hold position seemlessly, to be called in update().
    /// We check for if its necessary to move the camera beforehand inside of here.
    /// </summary>
    public void MoveTowardsOrigin()
    {
        // skip if the transform is already at the desired position
        if (transform.localPosition == shotAngles[currentCameraIndex].localPosition) { return; }
        
        // move the actual camera object to its target position and rotation
        iTween.MoveUpdate(gameObject, moveHt);
        // Moving and rotating by update calls each frame eases toward the target without starting
        // a tween; the check compares position only.
        iTween.RotateUpdate(gameObject, rotateHt);
    }
    
    /// <summary>
    /// Move towards a post-death camera shot
    /// </summary>
    public void MoveTowardsDeathCam()
    {
        // skip if the transform is already at the desired position
        if (transform.localPosition == shotAngles[8].localPosition) { return; }
        
        // move the actual camera object to its target position and rotation
        iTween.MoveUpdate(gameObject, moveHtDeath);
        iTween.RotateUpdate(gameObject, rotateHtDeath);
    }

    /// <summary>
    /// Move towards the dragon boss shot
    /// </summary>
    public void MoveToDragonCam()
    {
        // skip if the transform is already at the desired position
        if (transform.localPosition == shotAngles[6].localPosition) { return; }

        // move the actual camera object to its target position and rotation
        iTween.MoveUpdate(gameObject, moveHtDragon);
        iTween.RotateUpdate(gameObject, rotateHtDragon);
    }
    
    /// <summary>
    /// Called by the UISlider component in the number puck on the 
    /// game over screen on the left hand side.
    /// </summary>
    public void LoadDeathscreen()
    {
        // The HUD camera is disabled before any branch, including the resurrection path.
        GameObject.Find("HUDCamera").camera.enabled = false;

        // if we got the statue from crows, skip the deathscreen and resurrect
        if (ScoreScreen.gotResurrectStatueFromCrow && ScoreScreen.resurrectStatueActive)
        {
            // invoke the resurrect statue thing
            StatisticsManager.waveManager.Invoke("ResurrectHero", 0.1f);
            // The resurrect path loads no scene, so the hero revives in the current level.
            return;
        }
		else if(QuestManager.currentLevel == QuestManager.Quest.QuestLevel.BurningSands)
		{
			ScoreScreen.levelToReturnTo = (QuestManager.nightMode) ? "BurningSand" : "BurningSand_night";
			Application.LoadLevelAdditive("BurningSand_DeathScene");
		}
		else if(QuestManager.currentLevel == QuestManager.Quest.QuestLevel.CrowsLanding)
		{
			ScoreScreen.levelToReturnTo = (QuestManager.nightMode) ? "CrowsLanding" : "CrowsLanding_night";
			Application.LoadLevelAdditive("Deathscreen");
		}
		else if(QuestManager.currentLevel == QuestManager.Quest.QuestLevel.FrostWindPass)
		{
			ScoreScreen.levelToReturnTo = (QuestManager.nightMode) ? "FrostWind" : "FrostWind_night";
			Application.LoadLevelAdditive("FrostWind_DeathScene");
		}
		else if(QuestManager.currentLevel == QuestManager.Quest.QuestLevel.TitanSpine)
		{
			ScoreScreen.levelToReturnTo = (QuestManager.nightMode) ? "TitanSpine" : "TitanSpine_night";
			Application.LoadLevelAdditive("TitanSpine_DeathScene");
		}
		else if(QuestManager.currentLevel == QuestManager.Quest.QuestLevel.HavenWoods)
        {
			ScoreScreen.levelToReturnTo = (QuestManager.nightMode) ? "HavensWood" : "HavensWood_night";
			Application.LoadLevelAdditive("HavenWoods_Deathscene");
		}
        else if(QuestManager.currentLevel == QuestManager.Quest.QuestLevel.KrakensReach)
        {
			ScoreScreen.levelToReturnTo = (QuestManager.nightMode) ? "KrakensReach" : "KrakensReach_night";
			Application.LoadLevelAdditive("KrakensReach_Deathscene");
        }
        else if(QuestManager.currentLevel == QuestManager.Quest.QuestLevel.HellsBog)
        {
			ScoreScreen.levelToReturnTo = (QuestManager.nightMode) ? "HellsBog" : "HellsBog_night";
			Application.LoadLevelAdditive("HellsBog_Deathscene");
        }
        else if(QuestManager.currentLevel == QuestManager.Quest.QuestLevel.DragonsHold)
        {
			ScoreScreen.levelToReturnTo = (QuestManager.nightMode) ? "DragonsHold" : "DragonsHold_night";
			Application.LoadLevelAdditive("DragonsHold_Deathscene");
        }
		else if(QuestManager.currentLevel == QuestManager.Quest.QuestLevel.KingTomb)
		{
			ScoreScreen.levelToReturnTo = (QuestManager.nightMode) ? "KingTomb" : "KingTomb_night";
			Application.LoadLevelAdditive("KingTomb_DeathScene");
		}
        else
        {
            // Levels without a dedicated death scene return to the currently loaded level and use
            // the shared death screen.
            ScoreScreen.levelToReturnTo = Application.loadedLevelName;
            Application.LoadLevelAdditive("Deathscreen");
        }
    }
}
