/*
 * Runs a sequence of directional swipe prompts. NewGlyphSet builds one GlyphGroup per glyph from
 * the direction prefabs and lines them up off the right of the screen, and ActivateGlyph then
 * releases them one at a time. Each Update moves the released groups by real elapsed time and
 * flags the 80 to 320 distance band as the perfect zone. It fails any group that passes
 * distanceToTravel unresolved and judges the WaveManager's pending swipe against the next
 * unresolved group. Groups resolve strictly in list order through lastGlyphSwiped, and they share
 * the four frame renderers through the static glyphAnimator.
 */
using UnityEngine;
using System.Collections.Generic;

public class NewGlyphAnimator : MonoBehaviour {
	public static NewGlyphAnimator glyphAnimator;
	public WaveManager waveManager;
	public Renderer downFail;
	public Renderer downNormal;
	public Renderer upFail;
	public Renderer upNormal;
	public Renderer leftFail;
	public Renderer leftNormal;
	public Renderer rightFail;
	public Renderer rightNormal;
	public Renderer glyphTop;
	public Renderer glypthBottom;
	public Renderer glyphRight;
	public Renderer glyphLeft;
	public GameObject downHint;
	public GameObject upHint;
	public GameObject leftHint;
	public GameObject rightHint;
	/// <summary>
	/// NewGlyphSet takes one direction from here per glyph it builds; once the queue is empty,
	/// directions are random in 0 to 3.
	/// </summary>
	public Queue<int> directionQueue = new Queue<int>();
	/// <summary>
	/// Distance past which an unresolved group counts as missed; it is also the numerator of
	/// screenCrossSpeed, so a group covers it in secondsToCrossScreen seconds.
	/// </summary>
	public float distanceToTravel = 320f;
	/// <summary>
	/// Awake replaces this with 1 minus itself, so the default 0.4 becomes 0.6 at run time.
	/// </summary>
	public float perfectWindowPercentage = 0.4f;
	/// <summary>
	/// Set to -1 by Cancel and to -2 by NewGlyphSet once a set is built.
	/// </summary>
	public int multiGlyphState = -1;
	
	public PlayMakerFSM playmakerEffect;
	public Renderer shieldGlow;
	
	/// <summary>
	/// Index of the last group resolved by a swipe or a miss, with -1 meaning none; it rises by
	/// exactly one per resolution, so groups are judged in list order.
	/// </summary>
	private int lastGlyphSwiped = -1;
	public int glyphsMissed = 0;
	
	/// <summary>
	/// World units per real second, set by NewGlyphSet.
	/// </summary>
	private float screenCrossSpeed = 0.0f;
	
	/// <summary>
	/// Only the first activeGlyphs groups move, tick or can be missed; the rest wait in their
	/// staging positions.
	/// </summary>
	private int activeGlyphs = 0;
	
	public Vector2 glyphCoordinateSize = new Vector2(64f, 64f);
	
	private float lastRealTime;
	/// <summary>
	/// Screen width scaled to a 768-unit height: 1024x768 gives 1024, and 1136x640 gives
	/// round(1.775 * 768) = 1363.
	/// </summary>
	private int pseudoHorizontalRes;
	
	public List<GlyphGroup> glyphGroups;
	
	public GlyphGroup CurrentGlyph {
		get {
			// Null once every group is resolved, and also for an empty list with lastGlyphSwiped
			// at -1, because Count - 1 is then -1.
			if(lastGlyphSwiped == glyphGroups.Count - 1) {
				return null;
			}
			// The next group is not judged until ActivateGlyph has released it.
			if(!glyphGroups[lastGlyphSwiped + 1].inPlay) {
				return null;
			}
			
			return glyphGroups[lastGlyphSwiped + 1];
		}
	}
	
	private void Awake()
	{
		waveManager = FindObjectOfType(typeof(WaveManager)) as WaveManager;
		// The singleton must be set before DeActivateHint below, which reaches the frame renderers
		// through it.
		glyphAnimator = this;
		lastRealTime = Time.realtimeSinceStartup;
		pseudoHorizontalRes = Mathf.RoundToInt(((float) Screen.width / (float) Screen.height) * 768f);
		glyphGroups = new List<GlyphGroup>();
		perfectWindowPercentage = 1f - perfectWindowPercentage;
		
		DeActivateHint();
		
		glyphAnimator.glyphTop.material.color = new Color(0.5f, 0.5f, 0.5f, 1f);
        glyphAnimator.glypthBottom.material.color = new Color(0.5f, 0.5f, 0.5f, 1f);
        glyphAnimator.glyphRight.material.color = new Color(0.5f, 0.5f, 0.5f, 1f);
        glyphAnimator.glyphLeft.material.color = new Color(0.5f, 0.5f, 0.5f, 1f);
	}
	
	private void Update()
	{
		// Real time ignores Time.timeScale. Because lastRealTime updates even while paused,
		// resuming causes no catch-up jump.
		float deltaRealTime = Time.realtimeSinceStartup - lastRealTime;
		lastRealTime = Time.realtimeSinceStartup;
	
		// Refreshed before the pause check; resolved groups never count as being in the perfect
		// zone.
		for(int g = 0;g < activeGlyphs;++g) {
			if(glyphGroups[g].distanceTravelled > 80f && glyphGroups[g].distanceTravelled < 320f && !glyphGroups[g].success) {
				glyphGroups[g].perfectZone = true;
			} else {
				glyphGroups[g].perfectZone = false;
			}
		}
		
		if(PauseMenu.paused) {
			return;
		}
		
		for(int g = 0;g < activeGlyphs;++g) {
			glyphGroups[g].Translate(deltaRealTime * screenCrossSpeed);
			glyphGroups[g].Tick();
		}
		
		
		// With no set, or with the next group not yet released, a pending swipe is thrown away.
		if(glyphGroups.Count == 0 || CurrentGlyph == null) {
			waveManager.currentSwipeType = (int)InputManager.SwipeType.None;
			return;
		}
		
		// check for out of bounds arrows
		for(int g = 0;g < activeGlyphs;++g) {
			// A group that has overrun counts as a miss only once, because outOfBounds blocks
			// repeats. Advancing lastGlyphSwiped here assumes groups overrun in the order they
			// were released.
			if(glyphGroups[g].distanceTravelled > distanceToTravel && (!glyphGroups[g].success) && (!glyphGroups[g].outOfBounds)) {
				StatisticsManager.statisticsManager.ScoreFailed();
				waveManager.SpawnLightningBolt();
				glyphGroups[g].SetDisplayMode(false);
				glyphGroups[g].outOfBounds = true;
				lastGlyphSwiped++;
				waveManager.DidntSwipeMultiGlyph();
				
				// Stops scoring further misses this frame once the hero's health reaches zero.
				if(waveManager.heroHealth == 0) {
					break;
				}
			}
		}
		
		// A swipe arriving with no glyph left to resolve, or none in play yet, stays in
		// currentSwipeType until a glyph is available.
		if(waveManager.currentSwipeType == (int)InputManager.SwipeType.None || lastGlyphSwiped == glyphGroups.Count - 1 || CurrentGlyph == null) {
			return;
		}
		
		// check if you swipe the right direction
		if(waveManager.currentSwipeType == CurrentGlyph.glyphDirection) {
			waveManager.currentSwipeType = (int)InputManager.SwipeType.None;
			
			// Captured first, because CurrentGlyph points at the following group once
			// lastGlyphSwiped is incremented.
			GlyphGroup lastGlyph = CurrentGlyph;
			
			// Same band as perfectZone: at 200 units this is a perfect swipe, while at 50 or 330
			// units it is a good swipe.
			if(CurrentGlyph.distanceTravelled > 80f && CurrentGlyph.distanceTravelled < 320f) {
				waveManager.PerfectSwipe();
			} else {
				waveManager.GoodSwipe();
			}
			lastGlyphSwiped++;
			lastGlyph.SetDisplayMode(true);
			playmakerEffect.SendEvent("SwipeFlash");
			SoundsAndEffects.s.audio.PlayOneShot(SoundsAndEffects.s.randomPerfectSwipes[Random.Range(0, SoundsAndEffects.s.randomPerfectSwipes.Length)]);
		} else {
			waveManager.currentSwipeType = (int)InputManager.SwipeType.None;
			CurrentGlyph.SetDisplayMode(false);
			StatisticsManager.statisticsManager.ScoreFailed();
			waveManager.SpawnLightningBolt();
			CurrentGlyph.outOfBounds = true;
			lastGlyphSwiped++;
			waveManager.MissedMultiGlpyh();
		}
	}
	
	public void Cancel()
	{
		// Clears the set and resets all counters, so a later NewGlyphSet or ActivateGlyph starts
		// from index 0.
		foreach(GlyphGroup group in glyphGroups) {
			group.DestroyMeshes();
		}
		glyphGroups.Clear();
		multiGlyphState = -1;
		activeGlyphs = 0;
		lastGlyphSwiped = -1;
	}
	
	/// <summary>
	/// Called once for each glyph to release, in order; extra calls do nothing.
	/// </summary>
	public void ActivateGlyph()
	{
		// Increments before clamping, so surplus calls leave activeGlyphs equal to Count and
		// change nothing.
		activeGlyphs++;
		if(activeGlyphs > glyphGroups.Count) {
			activeGlyphs = glyphGroups.Count;
			return;
		}
		
		glyphGroups[activeGlyphs - 1].inPlay = true;
		
		if(glyphGroups[activeGlyphs - 1].displayGlyph) {
			// Release snaps both renderers from their staging offset to the animator's origin, so
			// movement starts from there.
			glyphGroups[activeGlyphs - 1].fail.transform.localPosition = Vector3.zero;
			glyphGroups[activeGlyphs - 1].normal.transform.localPosition = Vector3.zero;
			
			glyphAnimator.glyphTop.material.color = new Color(0.5f, 0.5f, 0.5f, 1f);
        	glyphAnimator.glypthBottom.material.color = new Color(0.5f, 0.5f, 0.5f, 1f);
        	glyphAnimator.glyphRight.material.color = new Color(0.5f, 0.5f, 0.5f, 1f);
        	glyphAnimator.glyphLeft.material.color = new Color(0.5f, 0.5f, 0.5f, 1f);
		} else {
			// Hidden glyphs are pushed far out on local z but still move, tick and can be missed.
			glyphGroups[activeGlyphs - 1].fail.transform.localPosition = new Vector3(0, 0, 5555f);
			glyphGroups[activeGlyphs - 1].normal.transform.localPosition = new Vector3(0, 0, 5555f);
		}
	}
	
	public void DeActivateHint()
	{
		downHint.SetActive(false);
		upHint.SetActive(false);
		leftHint.SetActive(false);
		rightHint.SetActive(false);
		
		glyphAnimator.glyphTop.material.color = new Color(0.5f, 0.5f, 0.5f, 1f);
        glyphAnimator.glypthBottom.material.color = new Color(0.5f, 0.5f, 0.5f, 1f);
        glyphAnimator.glyphRight.material.color = new Color(0.5f, 0.5f, 0.5f, 1f);
        glyphAnimator.glyphLeft.material.color = new Color(0.5f, 0.5f, 0.5f, 1f);
	}

	/// <summary>
	/// Both staging and speed are derived here: with secondsToCrossScreen 2, the speed is 320 / 2 =
	/// 160 units per second.
	/// </summary>
	public void NewGlyphSet(int numGlyphs, float secondsToCrossScreen)
	{
		foreach(GlyphGroup group in glyphGroups) {
			group.DestroyMeshes();
		}
		
		activeGlyphs = 0;
		glyphsMissed = 0;
		
		glyphGroups.Clear();
		
		// Speed is fixed for the whole set.
		screenCrossSpeed = distanceToTravel / secondsToCrossScreen;
		
		
		for(int newGlyphs = 0;newGlyphs < numGlyphs;++newGlyphs) {
			// only for multi-glyphs
			int glyphDirec = 0;
			if(directionQueue.Count == 0) {
				glyphDirec = Random.Range(0, 4);
			} else {
				glyphDirec = directionQueue.Dequeue();
			}
			
			// GetNewRenderer also turns on the hint object for that direction, and each call
			// instantiates a new copy of the prefab.
			glyphGroups.Add(new GlyphGroup(GetNewRenderer(glyphDirec, 0), GetNewRenderer(glyphDirec, 1), null, glyphDirec));
			
            glyphGroups[glyphGroups.Count - 1].fail.transform.parent = transform;
            glyphGroups[glyphGroups.Count - 1].normal.transform.parent = transform;
			// Staging x uses integer division: with pseudoHorizontalRes 1024, the glyphs sit at
			// 576, 704, 832 and so on, 128 apart.
			glyphGroups[glyphGroups.Count - 1].fail.transform.localPosition = new Vector3(pseudoHorizontalRes / 2 + 64 + (newGlyphs * 128), 0, 0);
			glyphGroups[glyphGroups.Count - 1].normal.transform.localPosition = new Vector3(pseudoHorizontalRes / 2 + 64 + (newGlyphs * 128), 0, 0);
			glyphGroups[glyphGroups.Count - 1].normal.enabled = false;
			// ActivateGlyph reads this flag to decide whether to show the glyph or push it out of
			// view.
			glyphGroups[glyphGroups.Count - 1].displayGlyph = waveManager.CurrentWave.displayGlyph;
		}

		multiGlyphState = -2;	// active state
		// Reset after the list is rebuilt, so CurrentGlyph starts at index 0.
		lastGlyphSwiped = -1;
	}
	
	public class GlyphGroup
	{
		public int glyphDirection;
		public Renderer fail;
		public Renderer normal;
		
		/// <summary>
		/// Time of resolution, from which Tick fades the renderers over one second.
		/// </summary>
		private float hitTime;
	
		public bool inPlay = false;
		public bool success = false;
		public bool outOfBounds = false;
		public bool perfectZone = false;
		public float distanceTravelled = 0f;
		/// <summary>
		/// Copied from the current wave; when false, ActivateGlyph moves the renderers out of view.
		/// </summary>
		public bool displayGlyph;
	
		/// <summary>
		/// The third renderer is not used.
		/// </summary>
		public GlyphGroup(Renderer f, Renderer n, Renderer g, int dir)
		{
			fail = f;
			normal = n;
			glyphDirection = dir;
		}
		
		public void Translate(float distance)
		{
			Vector3 translation = Vector3.zero;
			// Direction codes are 0 up, 1 down, 2 left and 3 right, along the renderers' own axes.
			// Any other code moves nothing but still adds distance.
			if(glyphDirection == 0) {
				translation.y = distance;
			}
			if(glyphDirection == 1) {
				translation.y = -distance;
			}
			if(glyphDirection == 2) {
				translation.x = -distance;
			}
			if(glyphDirection == 3) {
				translation.x = distance;
			}
			fail.transform.Translate(translation);
			normal.transform.Translate(translation);
			
			// Accumulates the full distance on every call regardless of direction, so it measures
			// progress along the path.
			distanceTravelled += distance;
		}
		
		public void DestroyMeshes()
		{
			Destroy(fail.gameObject);
			Destroy(normal.gameObject);
		}
		
		/// <summary>
		/// Passing true marks a success and greys the shared frames. Passing false shows only the
		/// fail renderer, and both cases start the fade clock.
		/// </summary>
		public void SetDisplayMode(bool normalMode)
		{
			fail.enabled = false;
			normal.enabled = false;
			success = normalMode;
			
			if(normalMode) {
				normal.enabled = false;
				
				NewGlyphAnimator.glyphAnimator.glyphTop.material.color = new Color(0.5f, 0.5f, 0.5f, 1f);
        		NewGlyphAnimator.glyphAnimator.glypthBottom.material.color = new Color(0.5f, 0.5f, 0.5f, 1f);
        		NewGlyphAnimator.glyphAnimator.glyphRight.material.color = new Color(0.5f, 0.5f, 0.5f, 1f);
        		NewGlyphAnimator.glyphAnimator.glyphLeft.material.color = new Color(0.5f, 0.5f, 0.5f, 1f);
			} else {
				fail.enabled = true;
			}
			hitTime = Time.realtimeSinceStartup;
		}
		
		public void Tick()
		{
			if(fail.enabled) {
				// Alpha is 1 minus the seconds since hitTime, so 0.25 s after a miss it is 0.75
				// and it reaches 0 after one second.
				fail.material.color = new Color(255f, 0.1f, 0.1f, 1f - (Time.realtimeSinceStartup - hitTime));
			}
			if(success) {
				normal.material.color = new Color(1, 1, 1, 1f - (Time.realtimeSinceStartup - hitTime));
			}
			// Once the fail renderer has faded out, it is switched off.
			if(fail.material.color.a <= 0) {
				fail.enabled = false;
			}
			
			// Repeated every frame while the group is in the band, so the shared frames stay white
			// until something greys them.
			if(perfectZone) {
				normal.material.color = new Color(0f, 255, 255f, 1f);
				NewGlyphAnimator.glyphAnimator.glyphTop.material.color = new Color(1f, 1f, 1f, 1f);
        		NewGlyphAnimator.glyphAnimator.glypthBottom.material.color = new Color(1f, 1f, 1f, 1f);
        		NewGlyphAnimator.glyphAnimator.glyphRight.material.color = new Color(1f, 1f, 1f, 1f);
        		NewGlyphAnimator.glyphAnimator.glyphLeft.material.color = new Color(1f, 1f, 1f, 1f);
			}
		}
	}
	
	private Renderer GetNewRenderer(int dir, int type)
	{
		// Direction 0 is up, 1 down, 2 left and any other value right; type 0 picks the fail
		// prefab and any other value the normal one. Each branch also shows its hint object, which
		// DeActivateHint hides again.
		if(dir == 0) {
			upHint.SetActive(true);
			if(type == 0) {
			    return ((GameObject) Instantiate(upFail.gameObject, Vector3.zero, Quaternion.identity)).renderer;
			} else {
			    return ((GameObject) Instantiate(upNormal.gameObject, Vector3.zero, Quaternion.identity)).renderer;
			}
		}
		if(dir == 1) {
			downHint.SetActive(true);
			if(type == 0) {
		    		return ((GameObject) Instantiate(downFail.gameObject, Vector3.zero, Quaternion.identity)).renderer;
		    	} else {
		    		return ((GameObject) Instantiate(downNormal.gameObject, Vector3.zero, Quaternion.identity)).renderer;
		    	}
		}
		if(dir == 2) {
			leftHint.SetActive(true);
			if(type == 0) {
		    		return ((GameObject) Instantiate(leftFail.gameObject, Vector3.zero, Quaternion.identity)).renderer;
		    	} else {
		    		return ((GameObject) Instantiate(leftNormal.gameObject, Vector3.zero, Quaternion.identity)).renderer;
		    	}
		}
		
		rightHint.SetActive(true);
		if(type == 0) {
		    return ((GameObject) Instantiate(rightFail.gameObject, Vector3.zero, Quaternion.identity)).renderer;
		} else {
		    return ((GameObject) Instantiate(rightNormal.gameObject, Vector3.zero, Quaternion.identity)).renderer;
		}
	}
}
