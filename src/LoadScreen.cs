using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.IO;
using UnityEngine;

/// <summary>
/// Shows a random hint and a backdrop for sceneToLoad while that scene loads asynchronously.
/// </summary>
public class LoadScreen : MonoBehaviour
{
	/// <summary>
	/// Must be set before this scene starts. It is used both as the level name and as the backdrop
	/// material name under Resources "HUD/LoadScreen/".
	/// </summary>
	public static string sceneToLoad;
	
	protected const string _newline = "\n";
	public Renderer backdropRenderer;
	public SpriteText hintText;
	public TextAsset hintsEn;
	public TextAsset hintsFr;
	
	private void Start()
	{
		// French only when the key is exactly "fr"; anything else gets English.
		StringReader stringReader = new StringReader((PlayerPrefs.GetString("language")=="fr")?hintsFr.text: hintsEn.text);
		List<string> myHints = new List<string>();
		while(true)
		{
			string noNewline = stringReader.ReadLine();
			if(noNewline == null)
				break;
			myHints.Add(WordWrap(noNewline, 42));
		}
		// Random.Range with ints excludes the upper bound, so any line can be picked. The hint
		// asset needs at least one line or the index throws.
		hintText.Text = myHints[UnityEngine.Random.Range(0, myHints.Count)];
		StartCoroutine(LoadScene());
		if(backdropRenderer)
			backdropRenderer.material = Resources.Load("HUD/LoadScreen/"+sceneToLoad, typeof(Material)) as Material;
	}
	
	private IEnumerator LoadScene()
	{
		// Loading runs at normal speed whatever timeScale the previous scene left.
		Time.timeScale = 1f;
		AsyncOperation async = Application.LoadLevelAsync(sceneToLoad);
		yield return async;
		yield return 0;
	}



	/// <summary>
	/// Wraps to width characters, breaking at whitespace, and ends every line with "\n". A width
	/// below 1 returns text unchanged. Example: "ab cd ef" at width 5 gives "ab\ncd ef\n", because
	/// BreakLine only scans the first 5 characters and "ab cd" has no space at index 5.
	/// </summary>
	public static string WordWrap(string text, int width)
	{
		if(width < 1)
			return text;
		
		StringBuilder sb = new StringBuilder();
		
		int pos, next;
		for(pos = 0; pos < text.Length; pos = next) {
			// Find end of line
			int eol = text.IndexOf(_newline, pos);
			if(eol == -1)
				next = eol = text.Length;
			else
				next = eol + _newline.Length;
			
			// Copy this line of text, breaking into smaller lines as needed
			if(eol > pos) {
				do {
					int len = eol - pos;
					if(len > width)
						len = BreakLine(text, pos, width);
					sb.Append(text, pos, len);
					sb.Append(_newline);
					
					// Trim whitespace following break
					pos += len;
					while(pos < eol && Char.IsWhiteSpace(text[pos]))
						pos++;
				} while(eol > pos);
			}
			else sb.Append(_newline); // Empty line
		}
		return sb.ToString();
	}
	
	// Locates position to break the given line so as to avoid
	// breaking words.
	public static int BreakLine(string text, int pos, int max)
	{
		// Find last whitespace in line
		int i = max - 1;
		// Only text[pos .. pos+max-1] is scanned. A whitespace at pos+max is not seen.
		while(i >= 0 && !Char.IsWhiteSpace(text[pos + i]))
			i--;
		if(i < 0)
			return max; // No whitespace found; break at maximum length
		// Find start of whitespace
		while(i >= 0 && Char.IsWhiteSpace(text[pos + i]))
			i--;
		// Return length of text before whitespace
		return i + 1;
	}
}
