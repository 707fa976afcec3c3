/*
 * Main play menu. Start fades the menu music back in over 2 seconds and wires the play and about
 * buttons. Play resets the game options and fades to the Story scene. About fades to the About
 * scene.
 */
using UnityEngine;

public class PlayMenuManager : MonoBehaviour {

	public Button playButton;
	public Button aboutButton;

	// Use this for initialization
	void Start () {
		MusicManager.instance.menuMusic.FadeInContinue(2f);

		playButton.clickDelegate = ClickPlay;
		aboutButton.clickDelegate = ClickAbout;
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void ClickPlay() {
		// Clearing these flags and setting the start position to 0 keeps the ship's default start,
		// since only values above 2 are used. A fresh random seed is then drawn.
		GameManager.instance.currentGameIsDaily = false;
		GameManager.instance.currentGameIsEasy = false;
		GameManager.instance.startAtPosition = 0f;
		PRandom.SetRandomSeed();
		StartGame();
	}

	void ClickAbout() {
		AutoFade.LoadLevel("About");
	}

	void StartGame() {
		AutoFade.LoadLevel("Story");
	}
}
