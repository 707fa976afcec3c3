using UnityEngine;

/// <summary>
/// The collision light on the ship and on each capsule. While collidingWith is set it shines
/// toward it; backCollide and wallCollide flash it once and are cleared.
/// </summary>
public class ShipLightFXController : MonoBehaviour {

	public Transform collidingWith;
	public bool backCollide;
	public bool wallCollide;

	float flash;

	// Update is called once per frame
	void Update () {
		if (backCollide || wallCollide) {
			flash = 1f;
			backCollide = false;
			wallCollide = false;
		}
		flash = Mathf.Max(0f, flash - Time.deltaTime * 5f);

		if (collidingWith != null) transform.LookAt(collidingWith);

		Color c = renderer.material.color;
		c.a = collidingWith != null ? 1f : flash;
		renderer.material.color = c;
		renderer.enabled = c.a > 0f;
	}
}
