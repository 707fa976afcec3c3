/*
 * Runs the about screen. Start gives the close, rate and more-games buttons their click handlers.
 * Update scrolls the sky texture sideways, and its offset grows by ten for each second of elapsed
 * time. Closing the screen fades to the Story scene.
 */
using UnityEngine;

public class AboutMenuManager : MonoBehaviour {

	public Button closeButton;
	public Button rateButton;
	public Button moreGamesButton;

	public Transform skyBg;
	
	private float tme;

	void Start () {
		closeButton.clickDelegate = ClickClose;
		moreGamesButton.clickDelegate = ClickMoreGames;
		rateButton.clickDelegate = ClickRate;
	}
	
	// Update is called once per frame
	void Update () {
		tme += Time.deltaTime;		
		// The offset keeps growing without being wrapped, so the texture moves at a constant rate.
		skyBg.renderer.material.SetTextureOffset("_MainTex", new Vector2(-tme*10f, 0f));
	}

	void ClickClose() {
		AutoFade.LoadLevel("Story");
	}

	void ClickRate() {
		SocialManager.instance.RateApp("-");
	}

	void ClickMoreGames() {
		SocialManager.instance.OpenStoreMoreGames();
	}
}
