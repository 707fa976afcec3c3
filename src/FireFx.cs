using UnityEngine;

public class FireFx : MonoBehaviour {

	float frequency;

	// Use this for initialization
	void Start () {
		// Random per instance so flames flicker out of step.
		frequency = Random.Range(80f, 150f);
	}
	
	// Update is called once per frame
	void Update () {

		// Width swings between 0.13 and 0.39.
		float width = (Mathf.Sin(Time.time * frequency) + 2f) * 0.13f;

		Vector3 ls = transform.localScale;
		ls.x = width;
		transform.localScale = ls;
	}
}
