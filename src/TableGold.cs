/*
 * Shows the one of four purse models that matches the saved gold amount, refreshing them at start
 * and whenever gold changes between frames.
 */
using UnityEngine;

public class TableGold : MonoBehaviour
{
    public TableCamera tableCamera;

    public GameObject purseEmpty, purseLow, purseMedium, purseFull;
    public int lowThreshhold, mediumThreshhold, fullThreshhold;

    public AudioClip lowCoinsSound, midCoinsSound, highCoinsSound;
    private int lastGold;

    void Start()
    {
        UpdateBags();

        lastGold = SaveState.Gold;
    }

    void Update()
    {
        // Compared with last frame's value so the bags are rebuilt only on a change.
        if (lastGold != SaveState.Gold)
            UpdateBags();


        lastGold = SaveState.Gold;
    }

    public void UpdateBags()
    {
        int worthOfGold = SaveState.Gold;

        // All four are hidden first so exactly one is active after the checks below.
        purseEmpty.SetActive(false);
        purseLow.SetActive(false);
        purseFull.SetActive(false);
        purseMedium.SetActive(false);

        // Checks run in rising order and assume low < medium < full; with 10, 50 and 100, gold 60
        // fails the first two and shows the medium purse.
        if (worthOfGold < lowThreshhold)
        {
            purseEmpty.SetActive(true);
            return;
        }
        if (worthOfGold < mediumThreshhold)
        {
            purseLow.SetActive(true);
            return;
        }
        if (worthOfGold < fullThreshhold)
        {
            purseMedium.SetActive(true);
            return;
        }

        purseFull.SetActive(true);
    }

}
