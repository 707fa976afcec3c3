/*
 * Keeps a gauge's background sized to its number text and shifts the gauge sideways as the digit
 * count changes from the count seen at `Start`.
 */
using UnityEngine;

public class HudGauge : MonoBehaviour {
	public Transform atLeft;

	public Transform background;
	public TextMesh numbersTxt;

	int referenceDigits = 1;

	Transform container;

	Vector3 startPos, startBgSize;

	// Use this for initialization
	void Start () {
		container = transform;
		startPos = container.localPosition;
		referenceDigits = numbersTxt.text.Length;
		startBgSize = background.localScale;
	}
	
	// Update is called once per frame
	void Update () {
	}

	void LateUpdate() {
		int curLen = this.numbersTxt.text.Length;

		// Three digits give 0.241 * 3 + 2 * 0.012 = 0.747.
		float textLength = 0.241f * curLen;
		if (curLen > 1) textLength += (curLen - 1) * 0.012f;

		Vector3 s = startBgSize;
		s.x = textLength;
		background.localScale = s;

		Vector3 p = startPos;
		p.x -= (curLen - referenceDigits) * 2.05f * (transform.localScale.x / 2.060485f);
		transform.localPosition = p;

	}
}
