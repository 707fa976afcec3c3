using UnityEngine;

/// <summary>
/// The run's HUD and lose screen. It starts the main music, shows the ship's gems, multiplier
/// and metres, banks the run's gems on a loss and offers Retry and Menu.
/// </summary>
public class HudManager : MonoBehaviour {

	public MainCubeController mainCube;
	public TextMesh gemsTxt;
	public TextMesh multiplierTxt;
	public TextMesh metersTxt;
	public TextMesh totalGemsTxt;
	public TextMesh bestTxt;
	public GameObject losePanel;
	public UpgradeHud[] upgradeHuds;
	public Button retryButton;
	public Button menuButton;

	// Use this for initialization
	void Start () {
		// The tutorial keeps its own music.
		if (!mainCube.isTutorial) {
			MusicManager.instance.menuMusic.FadeOut(0.5f);
			MusicManager.instance.mainMusic.FadeInStart(2f);
		}
		losePanel.SetActive(false);
		RefreshTotalGems();
		retryButton.clickDelegate = RetryClick;
		menuButton.clickDelegate = MenuClick;
	}

	// Update is called once per frame
	void Update () {
		gemsTxt.text = mainCube.gemsTaken.ToString();
		multiplierTxt.text = "x" + mainCube.multiplier;
		metersTxt.text = ((int)mainCube.GetMetersRan()).ToString();
	}

	public void MultiplierIncreased () {
		multiplierTxt.GetComponent<Flasher>().Shake();
	}

	/// <summary>
	/// Banks the run's gems, shows the best distance and the total, and brings the upgrades down.
	/// </summary>
	public void Lose () {
		int totalGems = PlayerPrefs.GetInt("TOTAL-GEMS", 0) + mainCube.gemsTaken;
		PlayerPrefs.SetInt("TOTAL-GEMS", totalGems);
		PlayerPrefs.Save();
		bestTxt.text = PlayerPrefs.GetInt("BEST-SCORE", 0).ToString();
		RefreshTotalGems();
		losePanel.SetActive(true);
		foreach (UpgradeHud upgradeHud in upgradeHuds) {
			upgradeHud.hidden = false;
			upgradeHud.WillShow();
		}
		MusicManager.instance.mainMusic.FadeOutSlowDown(1f);
	}

	public void RefreshTotalGems () {
		totalGemsTxt.text = PlayerPrefs.GetInt("TOTAL-GEMS", 0).ToString();
	}

	void RetryClick () {
		// Ends the slow motion of the death.
		Time.timeScale = 1f;
		PRandom.SetRandomSeed();
		AutoFade.LoadLevel("Ingame");
	}

	void MenuClick () {
		Time.timeScale = 1f;
		MusicManager.instance.menuMusic.FadeInContinue(4f);
		AutoFade.LoadLevel("Story");
	}
}
