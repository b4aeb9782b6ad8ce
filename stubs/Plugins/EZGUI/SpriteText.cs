// Stand-in for EZ GUI's SpriteText (a text label drawn with a sprite font); it keeps what is set.
using UnityEngine;

public class SpriteText : MonoBehaviour
{
	public string text = "";
	public Color color = Color.white;
	public float lineSpacing = 1.1f;
	public float characterSize = 1f;

	public string Text
	{
		get { return text; }
		set { text = value ?? ""; }
	}

	public void SetColor(Color c)
	{
		color = c;
	}

	public void SetLineSpacing(float spacing)
	{
		lineSpacing = spacing;
	}

	public void SetCharacterSize(float size)
	{
		characterSize = size;
	}
}
