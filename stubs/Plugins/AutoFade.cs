// Small replacement for the AutoFade scene-change helper, written from the game's calls: it loads
// the level. Nothing is drawn here, so there is no fade to draw.
using UnityEngine;

public class AutoFade
{
	public static void LoadLevel(string name)
	{
		Application.LoadLevel(name);
	}
}
