/*
 * Represents one menu page of the book. Initialize parents the page's interactive elements to
 * BookManager's left or right page anchor with the stored local offsets, and moves the page itself
 * to one of four projection points (left or right, side one or two). Banish takes the elements
 * back and sends the page far off. A page with creditsText localizes that text once and scrolls it
 * every frame.
 */
using UnityEngine;

public class BookPage : MonoBehaviour
{
	public Transform interactiveElements;
	/// <summary>
	/// Set in BookManager.Start; Initialize reads it, so it must be set before any page is
	/// initialized.
	/// </summary>
	public static BookManager bookManager;
	public Transform creditsText;
	private bool initializedLocalization;
	
	public void Initialize(bool isLeftPage, bool isSideOne)
	{
		if(isLeftPage)
		{
			interactiveElements.parent = bookManager.leftPageLocation;//Et voila!
			interactiveElements.localPosition = bookManager.leftPagePosition;
			interactiveElements.localEulerAngles = bookManager.leftPageRotation;
			interactiveElements.localScale = bookManager.leftPageLocalScale;
			if(isSideOne)
			{
				transform.position = bookManager.projectionLeftPageSideOne.position;
			}
			else
			{
				transform.position = bookManager.projectionLeftPageSideTwo.position;
			}
		}
		else
		{
			interactiveElements.parent = bookManager.rightPageLocation;
			interactiveElements.localPosition = bookManager.rightPagePosition;
			interactiveElements.localEulerAngles = bookManager.rightPageRotation;
			interactiveElements.localScale = bookManager.rightPageLocalScale;
			if(isSideOne)
			{
				transform.position = bookManager.projectionRightPageSideOne.position;
			}
			else
			{
				transform.position = bookManager.projectionRightPageSideTwo.position;
			}
		}
		// The flag makes the heading replacement run only on the first Initialize of each page, so
		// later calls don't reset the scroll.
		if(creditsText && !initializedLocalization)
		{
			initializedLocalization = true;
			creditsText.localPosition = new Vector3(0, -512, 0); //Reset Credits scrolling.
			string creditsLocalization = creditsText.GetComponent<SpriteText>().Text;
			creditsLocalization = creditsLocalization.Replace("BRILAVIO team", SaveState.txt["creditsTeam"]);
			creditsLocalization = creditsLocalization.Replace("Additional Help", SaveState.txt["creditsHelp"]);
			creditsLocalization = creditsLocalization.Replace("Special Thanks To", SaveState.txt["creditsSpecialThanks"]);
			creditsText.GetComponent<SpriteText>().Text = creditsLocalization;
		}
	}

	private void Update()
	{
		if(creditsText)
		{
			// Scrolls up at 80 units per second and wraps from above 2500 back to -512, so one
			// full pass takes (2500 + 512) / 80, about 37.7 seconds.
			creditsText.Translate(0, 80 * Time.deltaTime, 0, Space.Self);	//Adjust speed to preference.
			if(creditsText.localPosition.y > 2500f)
			{
				creditsText.localPosition = new Vector3(0, -512, 0); //Swoosh.
			}
		}
	}

	public void Banish()	//Not worrying too much about cache hits here since we just do so once per page banished.
	{
		interactiveElements.parent = transform;
		interactiveElements.localPosition = Vector3.zero;
		// Puts the page at 66666 times a random factor in [1, 2] on every axis. For example, a
		// factor of 1.5 gives (99999, 99999, 99999), so banished pages rarely share one spot.
		transform.position = (Vector3.one * 66666f) * Random.Range(1f, 2f);	//Swish. Kapow.
	}
}
