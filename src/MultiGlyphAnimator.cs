/*
 * Runs the multi-glyph swipe sequence, in which a row of direction glyphs scrolls left and each
 * must be swiped in order. NewGlyphSet clones the direction templates into GlyphGroups parked to
 * the right, and ActivateGlyph releases them one by one. LateUpdate moves the released glyphs in
 * real time and scores the pending swipe from WaveManager against the next unresolved glyph. It
 * also counts glyphs that pass the left edge as misses. lastGlyphSwiped tracks progress; when it
 * reaches the last index, multiGlyphState returns to -1 and LateUpdate goes idle. Cancel tears the
 * set down at any point.
 */
using UnityEngine;
using System.Collections.Generic;
public class MultiGlyphAnimator : MonoBehaviour {
	
	/// <summary>
	/// Static reference to the most recently awakened instance, set in Awake.
	/// </summary>
	public static MultiGlyphAnimator multiGlyphAnimator;
	public WaveManager waveManager;
	
	/// <summary>
	/// Templates that CreateDirectionPlane clones; each direction has fail, normal and glow art.
	/// </summary>
	public Renderer downFail;
	public Renderer downNormal;
	public Renderer downGlow;
	public Renderer upFail;
	public Renderer upNormal;
	public Renderer upGlow;
	public Renderer leftFail;
	public Renderer leftNormal; 
	public Renderer leftGlow;
	public Renderer rightFail;
	public Renderer rightNormal;
	public Renderer rightGlow;
	
	/// <summary>
	/// Margin in the same units as pseudoHorizontalRes, used for the parked spacing (two margins
	/// per glyph), the off-screen test and the crossing distance.
	/// </summary>
	private const int HALF_SCREEN_BUFFER = 64;
	
	/// <summary>
	/// Holds the three clones that show one glyph; SetDisplayMode leaves exactly one of them
	/// enabled.
	/// </summary>
	public class GlyphGroup{

		/// <summary>
		/// The swipe asked for: 0 up, 1 down, 2 left, 3 right, as CreateDirectionPlane's art.
		/// Translate moves every glyph along x whatever its direction.
		/// </summary>
		public int glyphDirection;
		public Renderer fail;
		public Renderer normal;
		public Renderer glow;
		/// <summary>
		/// Real time of the fail or score, which Tick fades from.
		/// </summary>
		private float hitTime;
		/// <summary>
		/// Set by ActivateGlyph; CurrentGlyph returns null while the next glyph is not yet in play.
		/// </summary>
		public bool inPlay;
		/// <summary>
		/// Marks a glyph already counted as having run off screen, so that miss is scored only
		/// once.
		/// </summary>
		public bool outOfBounds;
		public GlyphGroup(Renderer f, Renderer n, Renderer g, int dir){
			fail = f;
			normal = n;
			glow = g;
			glyphDirection = dir;
		}
		
		/// <summary>
		/// Transform.Translate uses each clone's local axes by default, so all three clones move by
		/// the same amount.
		/// </summary>
		public void Translate(float distance){
			Vector3 translateBy = Vector3.zero;
			translateBy.x = distance;
			
			fail.transform.Translate(translateBy);
			normal.transform.Translate(translateBy);
			glow.transform.Translate(translateBy);
			
		}
		
		public void DestroyMeshes(){
			Object.Destroy(fail.gameObject);
			Object.Destroy(normal.gameObject);
			Object.Destroy(glow.gameObject);
		}
		
		/// <summary>
		/// Mode 0 shows the normal art, 1 the fail art, and any other value the glow art; the last
		/// two stamp hitTime so Tick can fade them.
		/// </summary>
		public void SetDisplayMode(int mode){
			fail.enabled = false;
			normal.enabled = false;
			glow.enabled = false;
			if (mode == 0){
				normal.enabled = true;
			}
			else if (mode == 1){
				fail.enabled = true;
				hitTime = Time.realtimeSinceStartup;
			}
			//scored
			else{
				glow.enabled = true;
				hitTime = Time.realtimeSinceStartup;
			}
			
		}
		
		/// <summary>
		/// Alpha is 1 minus the real seconds since the hit: 0.25 s after a score the glow is at
		/// 0.75, and it is fully transparent after one second.
		/// </summary>
		public void Tick(){
			if (fail.enabled){
				fail.material.color = new Color(.5f,.5f,.5f,1f-(Time.realtimeSinceStartup-hitTime));
			}
			if (glow.enabled){
				
				glow.material.color = new Color(.5f,.5f,.5f,1f-(Time.realtimeSinceStartup-hitTime));
			}
		}
	}
	
	/// <summary>
	/// Destroys every clone and idles LateUpdate with state -1; lastGlyphSwiped keeps its value
	/// until NewGlyphSet resets it.
	/// </summary>
	public void Cancel(){
		foreach (GlyphGroup group in glyphGroups){
			group.DestroyMeshes();
		}
		glyphGroups.Clear();
		multiGlyphState = -1;
		activeGlyphs = 0;
	}
	
	/// <summary>
	/// Releases the next queued glyph from the left edge of this object. Calls beyond the glyph
	/// count do nothing.
	/// </summary>
	public void ActivateGlyph(){
		// The count is clamped at glyphGroups.Count: with 3 glyphs, a fourth call raises it to 4,
		// sets it back to 3 and returns.
		activeGlyphs++;
		if (activeGlyphs > glyphGroups.Count){
			activeGlyphs = glyphGroups.Count;
			return;
		}
		// Moving the clones from their parked spots to this object's origin is what starts the
		// glyph's run.
		glyphGroups[activeGlyphs-1].inPlay = true;
		glyphGroups[activeGlyphs-1].fail.transform.localPosition = Vector3.zero;
		glyphGroups[activeGlyphs-1].glow.transform.localPosition = Vector3.zero;
		glyphGroups[activeGlyphs-1].normal.transform.localPosition = Vector3.zero;
		
	}
	
	
	/// <summary>
	/// Replaces any earlier set. Speed is the crossing distance (width plus three margins) over the
	/// given seconds: at width 1024 and 4 seconds that is (1024 + 192) / 4 = 304 units per second,
	/// which LateUpdate then scales by 0.333.
	/// </summary>
	public void NewGlyphSet(int numGlyphs, float secondsToCrossScreen){
		
		foreach (GlyphGroup group in glyphGroups){
			group.DestroyMeshes();
		}
		activeGlyphs = 0;
		glyphsMissed = 0;
		glyphGroups.Clear();
		screenCrossSpeed = (pseudoHorizontalRes + HALF_SCREEN_BUFFER*3)/secondsToCrossScreen;
		for (int i=0; i<numGlyphs; i++){
			// Random.Range with int arguments excludes the upper bound, so the direction is 0 to
			// 3.
			int direction = Random.Range(0,4);
			glyphGroups.Add(new GlyphGroup(CreateDirectionPlane(direction, 0), CreateDirectionPlane(direction, 1), CreateDirectionPlane(direction, 2), direction));			
			(glyphGroups[glyphGroups.Count-1].fail.GetComponent<EZSprite>()).SetSize(glyphCoordinateSize.x,glyphCoordinateSize.y);
			(glyphGroups[glyphGroups.Count-1].glow.GetComponent<EZSprite>()).SetSize(glyphCoordinateSize.x,glyphCoordinateSize.y);
			(glyphGroups[glyphGroups.Count-1].normal.GetComponent<EZSprite>()).SetSize(glyphCoordinateSize.x,glyphCoordinateSize.y);
			
			
			
			// Parenting to this object makes the positions below local to it, and lets
			// ActivateGlyph reset them to zero.
			glyphGroups[glyphGroups.Count-1].fail.transform.parent = transform;
			glyphGroups[glyphGroups.Count-1].glow.transform.parent = transform;
			glyphGroups[glyphGroups.Count-1].normal.transform.parent = transform; 
			
			// Parks glyph i at half the width plus 64 plus 128 per index, with the half width
			// found by integer division; at width 1024 that gives 576, 704, 832 and so on.
			glyphGroups[glyphGroups.Count-1].fail.transform.localPosition = new Vector3((pseudoHorizontalRes/2+HALF_SCREEN_BUFFER+(i*(HALF_SCREEN_BUFFER*2))),0,0);
			glyphGroups[glyphGroups.Count-1].glow.transform.localPosition = new Vector3((pseudoHorizontalRes/2+HALF_SCREEN_BUFFER+(i*(HALF_SCREEN_BUFFER*2))),0,0);
			glyphGroups[glyphGroups.Count-1].normal.transform.localPosition = new Vector3((pseudoHorizontalRes/2+HALF_SCREEN_BUFFER+(i*(HALF_SCREEN_BUFFER*2))),0,0);
			
			glyphGroups[glyphGroups.Count-1].SetDisplayMode(0);
		}
		// -2 marks a ready set, which lets LateUpdate run; a lastGlyphSwiped of -1 means no glyph
		// has been resolved yet.
		multiGlyphState = -2;
		lastGlyphSwiped = -1;
	}
	
	/// <summary>
	/// dir 0 is up, 1 down, 2 left, and any other value right; type 0 is fail, 1 normal, and
	/// anything else glow. Each call makes a new clone at the world origin.
	/// </summary>
	private Renderer CreateDirectionPlane(int dir, int type){
		if (dir == 0){
			if (type==0){
				return (GameObject.Instantiate(upFail.gameObject, Vector3.zero, Quaternion.identity) as GameObject).renderer;
			}
			if (type==1){
				return (GameObject.Instantiate(upNormal.gameObject, Vector3.zero, Quaternion.identity) as GameObject).renderer;
			}
			return (GameObject.Instantiate(upGlow.gameObject, Vector3.zero, Quaternion.identity) as GameObject).renderer;
		}
		else if (dir == 1){
			if (type==0){
				return (GameObject.Instantiate(downFail.gameObject, Vector3.zero, Quaternion.identity) as GameObject).renderer;
			}
			if (type==1){
				return (GameObject.Instantiate(downNormal.gameObject, Vector3.zero, Quaternion.identity) as GameObject).renderer;
			}
			return (GameObject.Instantiate(downGlow.gameObject, Vector3.zero, Quaternion.identity) as GameObject).renderer;
		}
		else if (dir == 2){
			if (type==0){
				return (GameObject.Instantiate(leftFail.gameObject, Vector3.zero, Quaternion.identity) as GameObject).renderer;
			}
			if (type==1){
				return (GameObject.Instantiate(leftNormal.gameObject, Vector3.zero, Quaternion.identity) as GameObject).renderer;
			}
			return (GameObject.Instantiate(leftGlow.gameObject, Vector3.zero, Quaternion.identity) as GameObject).renderer;
		}
		else{
			if (type==0){
				return (GameObject.Instantiate(rightFail.gameObject, Vector3.zero, Quaternion.identity) as GameObject).renderer;
			}
			if (type==1){
				return (GameObject.Instantiate(rightNormal.gameObject, Vector3.zero, Quaternion.identity) as GameObject).renderer;
			}
			return (GameObject.Instantiate(rightGlow.gameObject, Vector3.zero, Quaternion.identity) as GameObject).renderer;
		}
		
	}
	
	
	/// <summary>
	/// -1 means idle, and LateUpdate then skips all work; NewGlyphSet sets -2, and LateUpdate sets
	/// -1 again after the last glyph.
	/// </summary>
	public int multiGlyphState = -1;
	
	public Vector2 glyphCoordinateSize = new Vector2(64f,64f);
	public int glyphsMissed;
	/// <summary>
	/// Index of the last glyph scored, failed or run off screen; glyphs are resolved in list order.
	/// </summary>
	private int lastGlyphSwiped=-1;
	
	public List<GlyphGroup> glyphGroups;
	private float screenCrossSpeed;
	/// <summary>
	/// Screen width scaled to a height of 768: 1920 by 1080 gives 1920 / 1080 × 768 ≈ 1365.
	/// </summary>
	private int pseudoHorizontalRes;
	
	/// <summary>
	/// Number of glyphs from the front of the list that have been released; LateUpdate moves only
	/// these.
	/// </summary>
	private int activeGlyphs = 0;
	
	/// <summary>
	/// The glyph the next swipe is judged against, the one after lastGlyphSwiped; null when all are
	/// resolved or it has not been released.
	/// </summary>
	public GlyphGroup CurrentGlyph{
		get{
			if (lastGlyphSwiped == glyphGroups.Count-1){
				return null;
			}
			if (!glyphGroups[lastGlyphSwiped+1].inPlay){
				return null;
			}
			return glyphGroups[lastGlyphSwiped+1];
		}
	}
	
	
	
	
	void Awake(){
		waveManager = FindObjectOfType(typeof(WaveManager)) as WaveManager;
		multiGlyphAnimator = this;
		glyphGroups = new List<GlyphGroup>();
		pseudoHorizontalRes = Mathf.RoundToInt((float)Screen.width/(float)Screen.height*768);
		// Seeding lastRealTime here keeps the first frame's real delta short, instead of measuring
		// from start-up.
		lastRealTime = Time.realtimeSinceStartup;
	}
	
	private float lastRealTime;
	
	void LateUpdate(){
		// Real time makes movement ignore Time.timeScale; the delta is refreshed even while paused
		// or idle, so resuming does not jump the glyphs forward.
		float realDT = Time.realtimeSinceStartup-lastRealTime;
		lastRealTime = Time.realtimeSinceStartup;
		if (PauseMenu.paused || multiGlyphState == -1){
			return;
		}
		for (int i=0;i<activeGlyphs;i++){
			glyphGroups[i].Translate(realDT*-screenCrossSpeed*.333f);
			glyphGroups[i].Tick();
		}
		
		
		// The miss and swipe checks below run only while a released, unresolved glyph is next in
		// line.
		if (glyphGroups.Count == 0 || CurrentGlyph == null){
			return;
		}
		for (int i=0; i<activeGlyphs; i++){
			// A glyph is missed when its world x passes -(width/2 - 64), which is -448 at width
			// 1024, while it still shows normal art; outOfBounds stops a second count.
			if (glyphGroups[i].fail.transform.position.x < -(pseudoHorizontalRes/2-HALF_SCREEN_BUFFER) && !glyphGroups[i].outOfBounds && glyphGroups[i].normal.enabled){
				StatisticsManager.statisticsManager.ScoreFailed();
				waveManager.SpawnLightningBolt();

				glyphGroups[i].SetDisplayMode(1);
				// Advancing lastGlyphSwiped also moves CurrentGlyph past the missed glyph.
				lastGlyphSwiped++;
				
				
				waveManager.MissedMultiGlpyh();
				glyphGroups[i].outOfBounds = true;
			}
		}
		
		// A swipe type of None means no swipe is waiting; reading one sets it back to None so each
		// swipe is scored once.
		if (waveManager.currentSwipeType != (int)InputManager.SwipeType.None && lastGlyphSwiped != glyphGroups.Count-1 && CurrentGlyph != null){
			// Swipe types are compared as ints with glyphDirection, so the SwipeType order has to
			// match CreateDirectionPlane's 0 to 3.
			if (waveManager.currentSwipeType == CurrentGlyph.glyphDirection){
				waveManager.currentSwipeType = (int)InputManager.SwipeType.None;
				CurrentGlyph.SetDisplayMode(2);
				StatisticsManager.statisticsManager.Scored();
				SoundsAndEffects.s.audio.PlayOneShot(SoundsAndEffects.s.swipeGood);
				lastGlyphSwiped++;

				if (SaveState.BloodEnabled && !SaveState.isLowEndDevice){
					GameObject newSplatter = GameObject.Instantiate(waveManager.bloodSplatters[Random.Range(0,waveManager.bloodSplatters.Length)], Vector3.zero, Quaternion.identity) as GameObject;
					// Splatters land in one of four corner bands, 192 to 280 in x and 160 to 224
					// in y from the centre, with each sign set by a coin flip, at z -995 and a
					// random spin.
					newSplatter.transform.position = new Vector3(Random.Range(192f,280f)*(Random.Range(0,2) == 1 ? 1 : -1), Random.Range(160f,224f)*(Random.Range(0,2) == 1 ? 1 : -1), -995);
					newSplatter.transform.eulerAngles = new Vector3(0,0,Random.Range(0,360));
				}
			}
			else{
				// A wrong swipe fails the current glyph the same way running off screen does, and
				// still uses up the swipe.
				waveManager.currentSwipeType = (int)InputManager.SwipeType.None;
				CurrentGlyph.SetDisplayMode(1);
				StatisticsManager.statisticsManager.ScoreFailed();
				waveManager.SpawnLightningBolt();
				lastGlyphSwiped++;

				waveManager.MissedMultiGlpyh();
			}
		}
		// Once the last glyph is resolved the set is done and the state goes back to idle.
		if (lastGlyphSwiped == glyphGroups.Count-1){
			multiGlyphState = -1;
		}
	}
}
