/*
 * Animates the menu background every frame. Eight strips scroll vertically at 0.05 to 0.2 units
 * per second: the top ones with rising offsets and the bottom ones with falling offsets. A ring
 * scrolls sideways. A noise overlay flickers through random rescaling, mirroring and transparency.
 */
using UnityEngine;

public class MenuManager : MonoBehaviour {

	public Transform bgMenuTop1;
	public Transform bgMenuTop2;
	public Transform bgMenuTop3;
	public Transform bgMenuTop4;
	public Transform bgMenuBottom1;
	public Transform bgMenuBottom2;
	public Transform bgMenuBottom3;
	public Transform bgMenuBottom4;
	public Transform bgRing;
	public Transform bgNoise;
	private Vector3 bgNoiseScale;
	
	private float tme;

	// Use this for initialization
	void Start () {
		// The base scale of the noise overlay is stored so that each frame's random scale starts
		// from it and does not compound.
		bgNoiseScale = bgNoise.localScale;
	}
	
	// Update is called once per frame
	void Update () {
		tme += Time.deltaTime;

		// Only the first top strip is null-checked. When it is set, the other seven strips and the
		// ring are used too.
		if (bgMenuTop1 != null) {
			bgMenuTop1.renderer.material.SetTextureOffset("_MainTex", new Vector2(0f, tme * 0.1f));
			bgMenuTop2.renderer.material.SetTextureOffset("_MainTex", new Vector2(0f, tme * 0.15f));
			bgMenuTop3.renderer.material.SetTextureOffset("_MainTex", new Vector2(0f, tme * 0.05f));
			bgMenuTop4.renderer.material.SetTextureOffset("_MainTex", new Vector2(0f, tme * 0.2f));

			bgMenuBottom1.renderer.material.SetTextureOffset("_MainTex", new Vector2(0f, -tme * 0.2f));
			bgMenuBottom2.renderer.material.SetTextureOffset("_MainTex", new Vector2(0f, -tme * 0.05f));
			bgMenuBottom3.renderer.material.SetTextureOffset("_MainTex", new Vector2(0f, -tme * 0.15f));
			bgMenuBottom4.renderer.material.SetTextureOffset("_MainTex", new Vector2(0f, -tme * 0.1f));

			bgRing.renderer.material.SetTextureOffset("_MainTex", new Vector2(-tme * 0.3f, 0f));
		}

		Vector3 newScale = bgNoiseScale;
		// Each axis is stretched by 1 to 1.5. The integer Random.Range excludes its upper bound,
		// so it returns 0 or 1 and each axis is mirrored with even odds.
		newScale.x *= Random.Range(1f, 1.5f); 
		newScale.y *= Random.Range(1f, 1.5f);
		if (Random.Range(0,2)==0)
			newScale.x *= -1f;
		if (Random.Range(0,2)==0)
			newScale.y *= -1f;
		bgNoise.localScale = newScale;

		Color c = bgNoise.renderer.material.color; // cambia mucho de transparencia
		c.a = Random.Range(0.3f, 1f);
		bgNoise.renderer.material.color = c;
	}
}
