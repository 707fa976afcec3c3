using UnityEngine;

public class ScreenshotCamera : MonoBehaviour
{
	public static ScreenshotCamera instance;

	/// <summary>
	/// Height exceeds width, so the default capture size is portrait.
	/// </summary>
	public int resWidth = 2550;
	public int resHeight = 3300;

	void Awake()
	{
		instance = this;
	}

	/// <summary>
	/// Captures the screen scaled up to about resWidth x resHeight, under a time-stamped name.
	/// </summary>
	public void TakeHiResShot()
	{
		int superSize = (int)Mathf.Ceil((float)resHeight / Screen.height);
		string filename = string.Format("{0}/screen_{1}x{2}_{3}.png", Application.persistentDataPath,
			resWidth, resHeight, System.DateTime.Now.ToString("yyyy-MM-dd_HH-mm-ss-fff"));
		Application.CaptureScreenshot(filename, superSize);
	}
}
