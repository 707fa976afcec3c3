using UnityEngine;

public class HiResScreenShots : MonoBehaviour
{
	/// <summary>
	/// Height exceeds width, so the default capture size is portrait.
	/// </summary>
	public int resWidth = 2550;
	public int resHeight = 3300;
}
