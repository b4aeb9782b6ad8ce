/*
 * Endlessly scrolls four background layers by cycling three segments per layer. Each Update
 * checks, layer by layer, whether the camera has passed the current segment's threshold. When it
 * has, the segment behind it jumps three segment-lengths ahead and the index advances, wrapping
 * from 2 to 0. Near- and midground swaps also re-scatter one of three prop sets through
 * RegenerateObjects, which Start runs once for those two layers.
 */
using UnityEngine;

public class ScrollingSceneManager : MonoBehaviour
{
    public Transform cameraRoot;

    /// <summary>
    /// Only indices 0 to 2 are used, so each segment array needs at least three entries.
    /// </summary>
    public Transform[] landscapes;
    private int currentLandscape;

    public Transform[] neargrounds;
    private int currentNearground;
    public RandomizedProp[] neargroundProps;
    public RandomizedProp[] neargroundPropsForward;
    public RandomizedProp[] neargroundPropsBackward;
    /// <summary>
    /// Half-extents for scattering props on x and z; y is unused, height coming from each prop's
    /// own range.
    /// </summary>
    public Vector3 neargroundPropAbsMax;

    public Transform[] midgrounds;
    private int currentMidground;
    public RandomizedProp[] midgroundProps;
    public RandomizedProp[] midgroundPropsForward;
    public RandomizedProp[] midgroundPropsBackward;
    public Vector3 midgroundPropAbsMax;

    public Transform[] fargrounds;
    private int currentFarground;
    public RandomizedProp[] fargroundProps;
    public RandomizedProp[] fargroundPropsForward;
    public RandomizedProp[] fargroundPropsBackward;
    public Vector3 fargroundPropAbsMax;

    // Use this for initialization
    void Start()
    {
        RegenerateObjects(neargroundProps, neargroundPropAbsMax);
        RegenerateObjects(neargroundPropsForward, neargroundPropAbsMax);
        RegenerateObjects(neargroundPropsBackward, neargroundPropAbsMax);

        RegenerateObjects(midgroundProps, midgroundPropAbsMax);
        RegenerateObjects(midgroundPropsForward, midgroundPropAbsMax);
        RegenerateObjects(midgroundPropsBackward, midgroundPropAbsMax);
    }

    // Update is called once per frame
    public void Update()
    {
        // The swap point is 5 × localScale.x past the current segment, and the jump is 30 ×
        // element 0's scale. With scale 2 and the segment at x 0, camera x 10 moves the segment
        // behind 60 units right.
        if(cameraRoot.position.x >= landscapes[currentLandscape].position.x + landscapes[currentLandscape].localScale.x * 5)
        {
            if (currentLandscape == 0)
            {
                // At index 0 the segment behind is index 2; Translate's default local space moves
                // it along its own right axis.
                landscapes[2].Translate(Vector3.right * landscapes[0].localScale.x * 30);
            }
            else
            {
                landscapes[currentLandscape - 1].Translate(Vector3.right * landscapes[0].localScale.x * 30);
            }
            if (currentLandscape == 2)
            {
                currentLandscape = 0;
            }
            else
            {
                ++currentLandscape;
            }
        }
        // Ground layers swap half a scaled unit past the segment and jump three scaled units.
        if(cameraRoot.position.x >= neargrounds[currentNearground].position.x + neargrounds[currentNearground].localScale.x * 0.5f)
        {
            if (currentNearground == 0)
            {
                neargrounds[2].Translate(Vector3.right * neargrounds[0].localScale.x * 3);
            }
            else
            {
                neargrounds[currentNearground - 1].Translate(Vector3.right * neargrounds[0].localScale.x * 3);
            }
            // The prop set refreshed follows the index being left: 0 gives Backward, 1 the main
            // set, 2 Forward.
            if (currentNearground == 0)
            {
                RegenerateObjects(neargroundPropsBackward, neargroundPropAbsMax);
            }
            else if (currentNearground == 1)
            {
                RegenerateObjects(neargroundProps, neargroundPropAbsMax);
            }
            else if (currentNearground == 2)
            {
                RegenerateObjects(neargroundPropsForward, neargroundPropAbsMax);
            }
            if (currentNearground == 2)
            {
                currentNearground = 0;
            }
            else
            {
                ++currentNearground;
            }
        }
        if(cameraRoot.position.x >= midgrounds[currentMidground].position.x + midgrounds[currentMidground].localScale.x * 0.5f)
        {
            if (currentMidground == 0)
            {
                midgrounds[2].Translate(Vector3.right * midgrounds[0].localScale.x * 3);
            }
            else
            {
                midgrounds[currentMidground - 1].Translate(Vector3.right * midgrounds[0].localScale.x * 3);
            }
            if (currentMidground == 0)
            {
                RegenerateObjects(midgroundPropsBackward, midgroundPropAbsMax);
            }
            else if (currentMidground == 1)
            {
                RegenerateObjects(midgroundProps, midgroundPropAbsMax);
            }
            else if (currentMidground == 2)
            {
                RegenerateObjects(midgroundPropsForward, midgroundPropAbsMax);
            }
            if (currentMidground == 2)
            {
                currentMidground = 0;
            }
            else
            {
                ++currentMidground;
            }
        }
        // The farground branch moves segments but regenerates no props.
        if(cameraRoot.position.x >= fargrounds[currentFarground].position.x + fargrounds[currentFarground].localScale.x * 0.5f)
        {
            if (currentFarground == 0)
            {
                fargrounds[2].Translate(Vector3.right * fargrounds[0].localScale.x * 3);
            }
            else
            {
                fargrounds[currentFarground - 1].Translate(Vector3.right * fargrounds[0].localScale.x * 3);
            }
            if (currentFarground == 2)
            {
                currentFarground = 0;
            }
            else
            {
                ++currentFarground;
            }
        }
    }

    /// <summary>
    /// Re-enables each prop and scatters it in its parent's local space. Bounds.x 5 and radius 1
    /// give x in [-4, 4], and z works the same way, while height and each Euler angle are drawn
    /// between the prop's own minimum and maximum.
    /// </summary>
    public void RegenerateObjects(RandomizedProp[] props, Vector3 bounds)
    {
        foreach (RandomizedProp prop in props)
        {
            prop.gameObject.SetActive(true);
            prop.transform.localPosition = new Vector3(Random.Range(-bounds.x + prop.radius, bounds.x - prop.radius), Random.Range(prop.minHeight, prop.maxHeight), Random.Range(-bounds.z + prop.radius, bounds.z - prop.radius));
            prop.transform.localEulerAngles = new Vector3(Random.Range(prop.minRotation.x, prop.maxRotation.x), Random.Range(prop.minRotation.y, prop.maxRotation.y), Random.Range(prop.minRotation.z, prop.maxRotation.z));
        }
    }
}
