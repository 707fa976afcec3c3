/*
 * Places a collectible gem in its lane with a random rotation, next to a hidden effect mesh. The
 * gem is removed once it falls half a unit behind the main cube. `Taken` is guarded so it runs
 * once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GemController : MonoBehaviour {

	public int lane = 0;
	public float tposition;

	public Transform gemMesh;
	public Transform effectMesh;

	public MainCubeController mainCube;
	bool wasTaken;

	// Use this for initialization
	void Start () {
		Vector3 mp = gemMesh.localPosition;
		mp.x = lane;
		mp.y = -0.5f;
		gemMesh.localPosition = mp;
		gemMesh.Rotate(new Vector3(Random.Range(0, 360), Random.Range(0,360), Random.Range(0,360)));

		mp.y = 0;
		effectMesh.localPosition = mp;
		effectMesh.Rotate(new Vector3(Random.Range(0, 360), Random.Range(0,360), Random.Range(0,360)));
		effectMesh.gameObject.SetActive(false);
	}
	
	// Update is called once per frame
	void Update () {
		// Uses the same half-unit cutoff as the cubes, so gems left behind are cleared with them.
		if (tposition < mainCube.tposition - .5f) DestroyObject(this.gameObject);
	}

	public void Taken () {
		if (wasTaken) return;
		wasTaken = true;
		StartCoroutine(Taken_cr());
	}

	IEnumerator Taken_cr()
	{
		this.gemMesh.gameObject.SetActive(false);
		float scale = 0.7f;
		// Grows the effect scale by 30 per second from 0.7 to 3, which takes about 0.08 s, and
		// then destroys the gem.
		while (scale < 3f) {
			scale += Time.deltaTime * 30f;
			Vector3 scal;
			scal.x = scal.y = scal.z = scale;
			effectMesh.localScale = scal;
			yield return 0;
		}
		DestroyObject(this.gameObject);
	}

	public void Explode() {

	}

	public void DisableCollider() {
		Collider c = this.gameObject.GetComponent<Collider>();
		if (c != null) Destroy(c);

	}
}
