using UnityEngine;

public class FireFx : MonoBehaviour {

	float ftr;

	// Use this for initialization
	void Start () {
		// Random per instance so flames flicker out of step.
		ftr = Random.Range(80f, 150f);
	}
	
	// Update is called once per frame
	void Update () {

		// Width swings between 0.13 and 0.39.
		float i = (Mathf.Sin(Time.time * ftr) + 2f) * 0.13f;

		Vector3 ls = transform.localScale;
		ls.x = i;
		transform.localScale = ls;
	}
}
