/*
 * Moves one obstacle cube along a spline track and drives its sound and flash effects. Each frame
 * `Update` advances `tposition` unless the shared main cube reports `dontMove`, and places the
 * cube on the spline at that time. The cube is destroyed once it falls half a unit behind the main
 * cube. Other code drives it through `Explode`, `CollideWithWall`, `GemTaken` and `SetColorIndex`.
 * When `isSticked` is set, the gem flash still fades but movement, destruction and the passing
 * sound stop.
 */
using UnityEngine;
using System;

public class CubeController : MonoBehaviour {

	// Colors start from 0.
	public int colorIndex = -1;
	public int lane = 0;
	public float speed = 0.1f;

	public Transform cubeMesh;
	public Transform colorMesh;

	public float tposition;

	public ShipLightFXController lightfx;

	public SplineManager spline;

	public Transform[] fireFx;

	public bool isSticked;
	public MainCubeController mainCube;

	public GameObject gemFxGO;

	void Start () {
		quality = Mathf.Clamp(HWInfo.score, 0.4f, 1f);
		Vector3 mp = cubeMesh.localPosition;
		mp.x = lane;
		cubeMesh.localPosition = mp;

		gemFxColor = gemFxGO.renderer.material.color;
	}
	
	bool dopplerPlayed;
	public AudioClip dopplerFx, unstickFx;

	[NonSerialized] public bool setToExplode;
	bool collidedWithWall;
	float gemFx;
	Color gemFxColor;

	float quality;

	void Update () {
		// After a wall hit, each frame pulls the mesh's local x a fraction `deltaTime*20` of the
		// way toward `lane`.
		if (collidedWithWall) {
			Vector3 mp = cubeMesh.localPosition;
			mp.x = Mathf.Lerp(mp.x, lane, Time.deltaTime * 20f);
			cubeMesh.localPosition = mp;
		}

		// `GemTaken` sets `gemFx` to 1 and it falls by 5 per second, so the flash tints the gem
		// effect with `gemFxColor` scaled down to black over about 0.2 s. The effect object is
		// then hidden once the value passes below zero.
		if (gemFx > 0)
		{
			gemFx -= Time.deltaTime * 5f;
			if (!gemFxGO.activeSelf) {
				gemFxGO.SetActive(true);
			}
			Color c = gemFxColor * gemFx;
			gemFxGO.renderer.material.color = c;
		}

		if (gemFx < 0) {
			gemFx = 0;
			gemFxGO.SetActive(false);
		}

		if (isSticked) return;

		if (!mainCube.dontMove) {
			tposition += Time.deltaTime * speed;
		}

		MoveToPosition(tposition);

		// The passing sound plays once, when the cube comes within 0.1 ahead of the main cube. For
		// a lane difference of 2, the volume is Lerp(1, 0.1, 0.6) * 0.6 = 0.276 and the pan is
		// 0.6.
		if (tposition < mainCube.tposition - .5f) {
			DestroyObject(this.gameObject);
		} else if (!dopplerPlayed && tposition < (mainCube.tposition + 0.1f)) {
			dopplerPlayed = true;
			if (MusicManager.sfxEnabled) {
				float diff = this.lane - mainCube.lane;
				float volume = Mathf.Lerp(1f, 0.1f, Mathf.Abs(diff * 0.3f)) * 0.6f;
				audio.pan = diff * 0.3f;
				audio.PlayOneShot(dopplerFx, volume);
			}
		}
	}

	void MoveToPosition(float position) {
		Vector3 p = spline.GetPositionAtTime(position);
		transform.position = p;
		// With `quality` clamped to 0.4–1, n is 4 at quality 1, so the rotation is refreshed on
		// about one frame in four. Slower hardware refreshes it less often, while the position is
		// set every frame.
		int n = (int)(4 / quality);
		if (UnityEngine.Random.Range(0, n) == 0) {
			Quaternion rot = spline.GetRotationAtTime(position);
			transform.rotation = rot;
		}
	}

	public Material GetSharedMaterial() {
		return colorMesh.renderer.sharedMaterial;
	}

	public void SetColorIndex(int colorIn, Material material) {
		this.colorIndex = colorIn;
		colorMesh.renderer.sharedMaterial = material;
	}

	public void Explode () {
		this.setToExplode = true;

		foreach (Transform t in fireFx) GameObject.Destroy(t.gameObject);


		CameraFollower cam = Camera.main.GetComponent<CameraFollower>();
		cam.Shake();
	}

	public void DisableCollider() {
		Collider c = cubeMesh.gameObject.GetComponent<Collider>();
		if (c != null) Destroy(c);
	}

	public void CollideWithWall() {
		collidedWithWall = true;
		lightfx.wallCollide = true;
		CameraFollower cam = Camera.main.GetComponent<CameraFollower>();
		cam.Shake();
	}

	public void PlayUnstickSnd() {
		if (MusicManager.sfxEnabled)
			audio.PlayOneShot(unstickFx);
	}

	public void GemTaken () {
		gemFx = 1f;
	}
}
