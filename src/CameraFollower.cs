using UnityEngine;

/// <summary>
/// Keeps the main camera behind and above the main cube along the track. Shake jolts it briefly;
/// Widen eases the field of view wider and UnWiden back.
/// </summary>
public class CameraFollower : MonoBehaviour {

	public Transform mainCube;
	public Vector3 offset = new Vector3(0f, 3f, -6f);
	public float wideFieldOfView = 80f;

	Camera cam;
	float normalFieldOfView, targetFieldOfView;
	float shaking;

	// Use this for initialization
	void Start () {
		cam = GetComponent<Camera>();
		normalFieldOfView = targetFieldOfView = cam.fieldOfView;
	}

	// Runs after the cube has moved.
	void LateUpdate () {
		transform.position = mainCube.position + mainCube.rotation * offset;
		transform.LookAt(mainCube.position + mainCube.forward * 4f);

		if (shaking > 0f) {
			shaking -= Time.deltaTime;
			transform.position += new Vector3(Random.Range(-1f, 1f), Random.Range(-1f, 1f), 0f) * shaking;
		}

		cam.fieldOfView = Mathf.Lerp(cam.fieldOfView, targetFieldOfView, Time.deltaTime * 5f);
	}

	public void Shake () {
		shaking = 0.3f;
	}

	public void Widen () {
		targetFieldOfView = wideFieldOfView;
	}

	public void UnWiden () {
		targetFieldOfView = normalFieldOfView;
	}
}
