using UnityEngine;

/// <summary>
/// Offers the tutorial before play.
/// </summary>
public class OfferTutorialMenu : MonoBehaviour {

	public Button noThanks;
	public Button yesTutorial;

	// Use this for initialization
	void Start () {
		noThanks.clickDelegate = NoThanksClick;
		yesTutorial.clickDelegate = YesTutorialClick;
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void NoThanksClick() {
		// Declining counts as having done the tutorial; saving at once keeps that flag if the app
		// is closed.
		PlayerPrefs.SetInt("TUTORIAL_EVER_MADE", 1);
		PlayerPrefs.Save();
		AutoFade.LoadLevel("Ingame");
	}

	void YesTutorialClick() {
		AutoFade.LoadLevel("Tutorial");
	}
}
