/*
 * Splash screen. It caps shader detail from the hardware score and scrolls the sky every frame.
 * Through Maincr, it grows the logo and fades to the Story scene after duration seconds.
 */
using UnityEngine;
using System.Collections;

public class SplashMenuManager : MonoBehaviour {

	public Transform skyBg;
	public Transform logo;

	public float duration = 3f;

	private float tme;

	// Use this for initialization
	void Start () {
		// A score of 0 to 10 maps to a maximum shader LOD of 0 to 10000, so a score of 4 gives
		// 4000.
		float score = Mathf.Clamp(HWInfo.score,0,10f);
		int q = (int)(score * 1000);
		Shader.globalMaximumLOD = q;

		StartCoroutine(Maincr());
	}
	
	// Update is called once per frame
	void Update () {
		tme += Time.deltaTime;
		
		skyBg.renderer.material.SetTextureOffset("_MainTex", new Vector2(-tme*10f, 0f));
	}

	IEnumerator Maincr() {
		// The tween lasts five seconds longer than the wait, so the logo is still growing when the
		// scene changes.
		iTween.ScaleTo(logo.gameObject, new Vector3(1.2f, 1.2f, 1.2f), duration + 5f);

		yield return new WaitForSeconds(duration);
		AutoFade.LoadLevel("Story");
	}
}
