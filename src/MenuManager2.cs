using UnityEngine;

/// <summary>
/// Scrolls the sky background horizontally at a constant rate.
/// </summary>
public class MenuManager2 : MonoBehaviour {

	public Transform skyBg;

	private float tme;

	// Use this for initialization
	void Start () {
	

	}
	
	// Update is called once per frame
	void Update () {
		tme += Time.deltaTime;
		
		skyBg.renderer.material.SetTextureOffset("_MainTex", new Vector2(-tme*10f, 0f));
	}
}
