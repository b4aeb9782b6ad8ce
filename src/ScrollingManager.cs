/*
 * Drives the side-scrolling camera and recycles the world around it. Start fills a fixed window of
 * landscape strips from the inspector array, pools the rest, and places the distance banner and
 * parallax object one interval past the spawn point. Each Update eases this object toward the
 * chosen focal target and leapfrogs the banner and parallax object forward. It also retires the
 * oldest strip and appends a pooled one near the far end, then passes the camera's x movement to
 * every parallax layer.
 */
using UnityEngine;

public class ScrollingManager : MonoBehaviour
{
    //CAMERA FIELDS
    public Transform cameraRoot;
    public Transform heroSpawnPoint;
    public SkyTint skyTint; //handles the background color changes
    public enum FocalPoint { HeroTransform, HeroRoot, Static, Other } //what the camera follows
    public FocalPoint focalPoint;

    public GameObject[] lootSmallPrefabs;
    public GameObject[] lootLargePrefabs;
    public float lootSmallChance = 0.5f;
    public float lootLargeChance = 0.05f;

    //LANDSCAPE FIELDS
    public LandscapeStrip[] landscapes;
    /// <summary>
    /// Ordered left to right: index 0 is the oldest strip, and the last index sets where the next
    /// strip goes.
    /// </summary>
    private LandscapeStrip[] landscapesInPlay;
    /// <summary>
    /// Used as a queue: retired strips go on the end and GrabNewLandscape takes from the front.
    /// </summary>
    private System.Collections.Generic.List<LandscapeStrip> unusedLandscapes;
    public int landscapesToKeepInPlay = 5;
    public float landscapeWidth = 10f;
    private int currentLandscape;


    //DISTANCE BANNER FIELDS
    public SpriteText distanceBanner;
    public int distanceInterval = 50;
    private int lastDistancePlanted;
    private Vector3 distanceBannerInitPosition;

    //PARALLAX FIELDS
    public GameObject parallaxObj;
    public int objectsdistanceInterval = 50;
    private int lastDistanceShown;
    private Vector3 ObjInitPosition;

    public Transform heroTransform;
    public Transform heroRoot;
    public Transform otherTarget;
    //ParallaxLayer lists
    public ParallaxLayer[] parallaxLayers;
    /// <summary>
    /// Holds the camera's target; in Static mode it keeps last frame's target, so the camera
    /// settles where it was heading.
    /// </summary>
    private Vector3 lastHeroPos;
    /// <summary>
    /// This object's position at the end of the previous Update, giving parallax layers a per-frame
    /// delta.
    /// </summary>
    private Vector3 lastCameraPos;
    WaveManager waveManager;

#region Setup
    void Start()
    {
        waveManager = FindObjectOfType(typeof(WaveManager)) as WaveManager;
        if (distanceBanner)
        {

            // Only x moves; with an interval of 50 the first banner reads 50m at spawn x + 50.
            distanceBanner.transform.parent.position = new Vector3(heroSpawnPoint.position.x + distanceInterval, distanceBanner.transform.parent.position.y, distanceBanner.transform.parent.position.z);
            distanceBanner.Text = distanceInterval + "m";
            lastDistancePlanted = distanceInterval;
            distanceBannerInitPosition = distanceBanner.transform.parent.position;
        }

        if (parallaxObj) 
        {
            parallaxObj.transform.position = new Vector3(heroSpawnPoint.position.x + objectsdistanceInterval, parallaxObj.transform.position.y, parallaxObj.transform.position.z); 
            lastDistanceShown = objectsdistanceInterval;
            ObjInitPosition = parallaxObj.transform.position;
        }


        // Assigned through a static field, so every ParallaxLayer shares this one camera
        // transform.
        ParallaxLayer.cameraTrans = cameraRoot;
        if(landscapesToKeepInPlay < 3)
        {
            //landscapesToKeepIn Play needs at least three landscapes or else these will start flickering during extremely slow stretches of scrolling.
            landscapesToKeepInPlay = 3;
        }
        // The inspector array must hold at least landscapesToKeepInPlay strips, or this copy loop
        // runs past its end.
        landscapesInPlay = new LandscapeStrip[landscapesToKeepInPlay];
        for(int i = 0; i < landscapesToKeepInPlay; ++i)
        {
            landscapesInPlay[i] = landscapes[i];
        }
        unusedLandscapes = new System.Collections.Generic.List<LandscapeStrip>();
        for(int i = landscapesToKeepInPlay; i < landscapes.Length; ++i)
        {
            unusedLandscapes.Add(landscapes[i]);
        }
        foreach(LandscapeStrip landscape in landscapesInPlay)
        {
            landscape.inPlay = true;
        }
        for(int i = 3; i < landscapesInPlay.Length; ++i) //3 because the first 3 won't have anything on them.
        {
            landscapesInPlay[i].Regenerate(this);
        }


        lastHeroPos = heroTransform.position;
        lastCameraPos = transform.position;
        
        // Requires a scene object named Beasts with a Dragon component, which is handed this
        // manager.
        GameObject.Find("Beasts").GetComponent<Dragon>().SetScrollManager(this);
    }
    #endregion

    #region Core
    void Update()
    {
        if (heroTransform == null) 
        {
            return;
        }
        if (focalPoint == FocalPoint.HeroTransform)
        {
            lastHeroPos = heroTransform.position;
        }
        else if (focalPoint == FocalPoint.HeroRoot)
        {
            lastHeroPos = heroRoot.position;
        }
        else if (focalPoint == FocalPoint.Other)
        {
            lastHeroPos = otherTarget.position;
        }

        // The 1.5-unit lead puts the camera ahead of the hero; Static gets none because its held
        // target was already shifted.
        if (focalPoint != FocalPoint.Static)
        {
            lastHeroPos.x += 1.5f;
        }
        lastHeroPos.y = transform.position.y;
        lastHeroPos.z = transform.position.z;
        // Moves at most 0.9 units per call regardless of frame time, with y and z pinned so only x
        // changes.
        transform.position = Vector3.MoveTowards(transform.position, lastHeroPos, 0.9f);

        //REPLACE LANDSCAPES
        if (distanceBanner) 
        {
            // Integer division makes the threshold 25 for an interval of 50: banner at spawn+50
            // and hero at spawn+76 moves it to spawn+100, reading 100m. It advances at most one
            // interval per frame.
            if (heroTransform.position.x - distanceBanner.transform.parent.position.x > distanceInterval/2)
            {
                lastDistancePlanted  += distanceInterval;
                distanceBanner.transform.parent.position = new Vector3(heroSpawnPoint.position.x + lastDistancePlanted, distanceBanner.transform.parent.position.y, distanceBanner.transform.parent.position.z);
                distanceBanner.Text = lastDistancePlanted + "m";
            }
        }

        if (parallaxObj) 
        {
            if (heroTransform.position.x - parallaxObj.transform.position.x > objectsdistanceInterval/2)
            {
                lastDistanceShown  += objectsdistanceInterval;
                parallaxObj.transform.position = new Vector3(heroSpawnPoint.position.x + lastDistanceShown, parallaxObj.transform.position.y, parallaxObj.transform.position.z);
            }
        }

        // Recycles once the camera nears the newest strip: with width 10 and the last strip at x
        // 40, camera x above 24 triggers it. At most one strip is swapped per frame.
        if (cameraRoot.position.x + 1 > landscapesInPlay[landscapesInPlay.Length - 1].transform.position.x - (landscapeWidth * 1.5f))
        {
            landscapesInPlay[0].inPlay = false;
            landscapesInPlay[0].Unload(this);
            // The retired strip is pooled before grabbing, so the pool cannot be empty here; with
            // no spare strips it comes straight back as the new last one.
            unusedLandscapes.Add(landscapesInPlay[0]);
            for (int i = 0; i < landscapesInPlay.Length-1; ++i)
            {
                landscapesInPlay[i] = landscapesInPlay[i + 1];
            }
            landscapesInPlay[landscapesInPlay.Length - 1] = GrabNewLandscape();
            landscapesInPlay[landscapesInPlay.Length - 1].transform.position = new Vector3(landscapesInPlay[landscapesInPlay.Length - 2].transform.position.x + landscapeWidth, landscapesInPlay[landscapesInPlay.Length - 2].transform.position.y, landscapesInPlay[landscapesInPlay.Length - 2].transform.position.z);
            landscapesInPlay[landscapesInPlay.Length - 1].inPlay = true;
            landscapesInPlay[landscapesInPlay.Length - 1].Regenerate(this);
        }

        //PARALLAX CORE
        foreach(ParallaxLayer p in parallaxLayers)
        {
            // The delta uses this object's x, not cameraRoot's.
            p.Tick(transform.position.x - lastCameraPos.x);
        }
        lastCameraPos = transform.position;
    }
    LandscapeStrip GrabNewLandscape()
    {
        LandscapeStrip toReturn = unusedLandscapes[0];
        unusedLandscapes.RemoveAt(0);
        return toReturn;
    }


    public void DestroyGo(GameObject toDestroy)
    {
        Destroy(toDestroy);
    }
    /// <summary>
    /// Both branches spawn at t's position and rotation; integer Random.Range excludes its upper
    /// bound, so every index is reachable.
    /// </summary>
    public GameObject SpawnLoot(bool isBigLoot, Transform t)
    {
        if (isBigLoot)
        {
            //fire item
            return Instantiate(lootLargePrefabs[Random.Range(0, lootLargePrefabs.Length)], t.position, t.rotation) as GameObject;
        }
        //smallitem
        int rando = Random.Range(0, lootSmallPrefabs.Length);
        // Rerolls by name while the wave manager reports full health, so no LifePotion spawns
        // then.
        while(waveManager.HealthFull && lootSmallPrefabs[rando].name == "LifePotion")
        {
            rando = Random.Range(0, lootSmallPrefabs.Length);
        }
        return Instantiate(lootSmallPrefabs[rando], t.position, t.rotation) as GameObject;
    }
    #endregion

    #region Misc
    /// <summary>
    /// 0 follows trans in Other mode, 1 returns to the hero's transform, and any other value holds
    /// the camera on its current target.
    /// </summary>
    public void SetFocalPointtoDragon(int val, Transform trans = null)
    {
        if (val == 0)
        {
            focalPoint = ScrollingManager.FocalPoint.Other;
            otherTarget = trans;

        }else if(val == 1)
        {
            focalPoint = ScrollingManager.FocalPoint.HeroTransform;
        }
        else
        {
            focalPoint = ScrollingManager.FocalPoint.Static;
        }
    }
    #endregion
}
