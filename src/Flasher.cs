/*
 * Gives an object a pulse effect. `Shake` sets a flag, and on the next `Update` the object jumps
 * to `scale` times its original size and takes `shakeColor`. Every frame it eases back toward the
 * size and color captured in `Start`. A `TextMesh` color is used if present, otherwise the
 * renderer's material color. `autoShake` repeats the pulse every second.
 */
using UnityEngine;

public class Flasher : MonoBehaviour {
	public float scale = 1.3f;
	public Color shakeColor;
	Color normalColor;
	public bool autoShake, shake;
	float shaking;
	Vector3 localScale, deltaz;

	bool hasRenderer, hasText;
	TextMesh textmesh;

	float timeToShake;

	/// <summary>
	/// Use this for initialization
	/// </summary>
	void Start()
	{
		hasRenderer = GetComponent<Renderer>() != null;
		hasText = GetComponent<TextMesh>() != null;

		if (hasText)
		{
			textmesh = GetComponent<TextMesh>();
			normalColor = textmesh.color;
		}
		else if (hasRenderer)
		{
			normalColor = this.renderer.material.color;
		}
		localScale = transform.localScale;
		deltaz = new Vector3(0, 0, (0.2f) * scale);
	}

	/// <summary>
	/// Update is called once per frame
	/// </summary>
	void Update()
	{
		if (autoShake) {
			// Dividing by `timeScale` turns scaled frame time back into real time, so the timer
			// and the easing run at the same speed when the game is slowed.
			timeToShake -= Time.deltaTime / Time.timeScale;
			if (timeToShake <= 0f)
			{
				timeToShake = 1f;
				this.shake = true;
			}
		}

		if (shake) { Shake(); shake = false; }
		float i = Time.deltaTime / Time.timeScale * 5f;
		transform.localScale = Vector3.Lerp(transform.localScale, localScale, i);
		if (hasText)
		{
			textmesh.color = Color.Lerp(textmesh.color, normalColor, i);
		}
		else if (hasRenderer)
		{
			renderer.material.color = Color.Lerp(renderer.material.color, normalColor, i);
		}
		// Runs after the easing step, so the pulse's full size and color are what get shown on the
		// frame it starts.
		if (shaking > 0f)
		{
			transform.localScale = localScale * scale;
			shaking = 0f;

			if (hasText)
			{
				textmesh.color = shakeColor;
			}
			else if (hasRenderer)
			{
				renderer.material.color = shakeColor;
			}
		}
	}

	/// <summary>
	/// Shake on the next update.
	/// </summary>
	public void Shake()
	{
		shaking = 1;
	}


}
