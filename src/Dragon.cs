using System;
using UnityEngine;

/// <summary>
/// The head-start familiar on "Beasts": shows the equipped beast, flies it the head-start metres
/// ahead of the hero with the camera on it, and leaves exitPoint where the hero lands.
/// </summary>
public class Dragon : MonoBehaviour
{
	[NonSerialized]
	public ScrollingManager scrollManager;

	[NonSerialized]
	public bool doneHeadStart;

	// Where the hero comes down after the flight; made at start when not set.
	public Transform exitPoint;

	// Beast models; the one named like the familiar's beastName is shown during the flight.
	public GameObject[] beasts = new GameObject[0];

	// Shows the beast's name during the flight, when set.
	public SpriteText nameText;

	// Metres per second.
	public float flySpeed = 20f;

	private WaveManager waveManager;

	private bool flying;

	private float targetX;

	private void Awake()
	{
		if (!exitPoint)
		{
			exitPoint = new GameObject("DragonExitPoint").transform;
		}
		ShowBeast(null);
	}

	public void SetManager(WaveManager manager)
	{
		waveManager = manager;
	}

	public void SetScrollManager(ScrollingManager manager)
	{
		scrollManager = manager;
	}

	public void InitializeBeast(string beastName)
	{
		ShowBeast(beastName);
		if (nameText)
		{
			nameText.Text = beastName;
		}
	}

	public void Headstart(int metres)
	{
		Vector3 start = Hero.hero ? Hero.hero.transform.position : transform.position;
		transform.position = new Vector3(start.x, transform.position.y, transform.position.z);
		targetX = start.x + metres;
		flying = true;
		doneHeadStart = false;
		if (scrollManager)
		{
			scrollManager.SetFocalPointtoDragon(0, transform);
		}
	}

	private void Update()
	{
		if (!flying)
		{
			return;
		}
		Vector3 p = transform.position;
		p.x = Mathf.Min(p.x + flySpeed * Time.deltaTime, targetX);
		transform.position = p;
		if (p.x < targetX)
		{
			return;
		}
		flying = false;
		float groundY = Hero.hero ? Hero.hero.transform.position.y : p.y;
		float groundZ = Hero.hero ? Hero.hero.transform.position.z : p.z;
		exitPoint.position = new Vector3(targetX, groundY, groundZ);
		if (scrollManager)
		{
			scrollManager.SetFocalPointtoDragon(0, exitPoint);
		}
		ShowBeast(null);
		if (nameText)
		{
			nameText.Text = string.Empty;
		}
		doneHeadStart = true;
	}

	private void ShowBeast(string beastName)
	{
		foreach (GameObject beast in beasts)
		{
			if (beast)
			{
				beast.SetActive(beastName != null && string.Equals(beast.name, beastName, StringComparison.OrdinalIgnoreCase));
			}
		}
	}
}
