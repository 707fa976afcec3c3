using UnityEngine;

/// <summary>
/// The endless track. Control nodes lie one time unit apart along +z, with gentle sideways and
/// vertical bends drawn from PRandom, so one seed always gives one track; between them the track
/// follows a Catmull-Rom curve.
/// </summary>
public class SplineManager : MonoBehaviour {

	// Track length of one time unit: capsule rows 0.05 apart are then one unit apart.
	public float nodeDistance = 20f;
	public float sideBend = 2f;
	public float heightBend = 0.5f;

	Vector3 GetNode(int index) {
		// The first nodes lie on the axis, so every run starts straight.
		if (index <= 2) return new Vector3(0f, 0f, index * nodeDistance);
		return new Vector3(PRandom.Range(index, -sideBend, sideBend),
			PRandom.Range(index + 512, -heightBend, heightBend), index * nodeDistance);
	}

	public Vector3 GetPositionAtTime(float t) {
		int i = (int)Mathf.Floor(t);
		float u = t - i;
		Vector3 p0 = GetNode(i - 1), p1 = GetNode(i), p2 = GetNode(i + 1), p3 = GetNode(i + 2);
		return 0.5f * (2f * p1 + (p2 - p0) * u + (2f * p0 - 5f * p1 + 4f * p2 - p3) * (u * u)
			+ (3f * p1 - p0 - 3f * p2 + p3) * (u * u * u));
	}

	/// <summary>
	/// Faces along the track, upright.
	/// </summary>
	public Quaternion GetRotationAtTime(float t) {
		return Quaternion.LookRotation(GetPositionAtTime(t + 0.01f) - GetPositionAtTime(t), Vector3.up);
	}
}
