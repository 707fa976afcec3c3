using UnityEngine;

/// <summary>
/// Tips, one a line in a text asset.
/// </summary>
public class TextsLoader : MonoBehaviour {

	public TextAsset texts;

	string[] lines;

	/// <summary>
	/// Parses on first use, so another script's Start can ask before this one has started.
	/// </summary>
	public string GetRandom () {
		if (lines == null) {
			lines = texts.text.Trim().Split('\n');
		}
		return lines[Random.Range(0, lines.Length)].Trim();
	}
}
