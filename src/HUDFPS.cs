using UnityEngine;

[RequireComponent(typeof(GUIText))]
public class HUDFPS : MonoBehaviour
{
	public GUIText hwspeed;

	public float updateInterval = 0.5f;
	private float accum = 0; // FPS accumulated over the interval
	private int frames = 0; // Frames drawn over the interval
	private float timeleft; // Left time for current interval

	void Start()
	{
		if (!guiText)
		{
			print("UtilityFramesPerSecond needs a GUIText component!");
			enabled = false;
			return;
		}
		timeleft = updateInterval;
		if (hwspeed != null) {
			hwspeed.text = "HWSPEED " + HWInfo.score;
		}
	}

	void Update()
	{
		timeleft -= Time.deltaTime;
		// Scaled deltaTime shrinks with timeScale, so this gives the real frame rate: 60 fps at
		// timeScale 0.5 adds 0.5 × 120 = 60.
		accum += Time.timeScale / Time.deltaTime;
		++frames;

		// Interval ended - update GUI text and start new interval
		if (timeleft <= 0.0)
		{
			// Mean of per-frame rates over the interval.
			float fps = accum / frames;
			guiText.text = System.String.Format("{0:F0} FPS", fps);
			
			timeleft = updateInterval;
			accum = 0.0F;
			frames = 0;
		}
	}
}
