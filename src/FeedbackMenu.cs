/*
 * Backs the feedback screen. Start gives each of its four buttons a handler. One opens a prefilled
 * email draft through ShareManager, two hand off to SocialManager for rating and for the store's
 * other games, and back fades to the Story scene.
 */
using UnityEngine;

public class FeedbackMenu : MonoBehaviour {

	public Button tellUs;
	public Button rate;
	public Button moreGames;
	public Button back;

	// Use this for initialization
	void Start () {
		tellUs.clickDelegate = TellUsClick;
		rate.clickDelegate = RateClick;
		moreGames.clickDelegate = MoreGamesClick;
		back.clickDelegate = BackClick;
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void TellUsClick() {
		ShareManager.instance.ComposeEmail("info@studio.example", "I've got some ideas for Kapsula!", "Hey, I've got the next ideas to help improving Kapsula:");
	}

	void RateClick() {
		SocialManager.instance.RateApp("-");
	}

	void MoreGamesClick() {
		SocialManager.instance.OpenStoreMoreGames();
	}

	void BackClick() {
		AutoFade.LoadLevel("Story");
	}
}
