/*
 * Steps the player through the tutorial. The message shown is the stepsMessages entry at the
 * current level, which is stored in PlayerPrefs under TUTORIAL_LEVEL; TrackManager reads the same
 * level to decide what to spawn. Update advances when the shown message's continue button was
 * clicked or when the main cube reports the action the level asks for. After the last message it
 * records completion and loads Story.
 */
using UnityEngine;
using System.Collections;

public class TutorialManager : MonoBehaviour {
  public TutorialMessage[] stepsMessages;
  TutorialMessage shownMessage;
  public MainCubeController mainCube;
  bool finished = false;
  public Button quitTutorial;
  public TrackManager trackManager;
  TutorialMessage lastContinueClicked;

  /// <summary>
  /// Every read and write goes straight to PlayerPrefs; the setter does not call Save.
  /// </summary>
  public static int currentLevel {
    get{
      return PlayerPrefs.GetInt("TUTORIAL_LEVEL", 0);
    }
    set{
      PlayerPrefs.SetInt("TUTORIAL_LEVEL", value);
    }
  }

  /// <summary>
  /// Every message is activated and hidden instantly before the first one is shown.
  /// </summary>
  void Start () {
    foreach(TutorialMessage message in stepsMessages){
      message.gameObject.SetActive(true);
      message.HideMessage(false);
    }
    currentLevel = 0;
    ShowMessage(0);
    quitTutorial.clickDelegate = QuitTutorialClick;
    MusicManager.instance.menuMusic.FadeOut(0.5f);
	}
	
	void Update () {
    if(finished) return;
    // continueClicked is not reset here, so lastContinueClicked keeps one message's click from
    // advancing the level twice.
    if(shownMessage != null && 
      shownMessage.continueButton != null && 
      shownMessage.continueClicked &&
      shownMessage != lastContinueClicked)
    {
      lastContinueClicked = shownMessage;
      AdvanceLevel();
      return;
    }
    // Only levels 0, 1, 2, 5 and 7 advance on a cube action. The others advance only through a
    // continue button.
    if(currentLevel == 0) {
      if(mainCube.everMovedLeft && mainCube.everMovedRight) {
        AdvanceLevel();
        return;
      }
    }
    if(currentLevel == 1) {
      if(mainCube.everGotAKapsulaStuck) {
        AdvanceLevel();
        return;
      }
    }
    if(currentLevel == 2) {
      if(mainCube.everUnstickWithKapsula) {
        AdvanceLevel();
        return;
      }
    }
    if(currentLevel == 5) {
      if(mainCube.everUnstickWithWall) {
        AdvanceLevel();
        return;
      }
    }
    if(currentLevel == 7) {
      if(mainCube.everCollectedAGem) {
        AdvanceLevel();
        return;
      }
    }
	}

  void QuitTutorialClick() {
    finished = true;
    MusicManager.instance.menuMusic.FadeInContinue(4f);
    AutoFade.LoadLevel("Story");
  }

  void AdvanceLevel() {
    currentLevel ++;
    // Reaching level 5 makes TrackManager stick a cube to the ship.
    if(currentLevel==5) AdvancedToLevel5();
    // Once the level passes the last message index, completion is saved and the Story scene loads.
    if(currentLevel >= stepsMessages.Length) {
      PlayerPrefs.SetInt("TUTORIAL_EVER_MADE", 1);
      PlayerPrefs.Save();
      finished = true;
      MusicManager.instance.menuMusic.FadeInContinue(4f);
      AutoFade.LoadLevel("Story");
      return;
    }
    ShowMessage(currentLevel);
  }

  void AdvancedToLevel5()
  {
    trackManager.AddCubeStickedForTutorialStep();
  }

  void ShowMessage(int index) {
    StartCoroutine(ShowMessage_cr(index));
  }
  /// <summary>
  /// The previous message slides away, and the next one appears 0.2 s later.
  /// </summary>
  IEnumerator ShowMessage_cr(int index) {
    if(shownMessage!=null){
      shownMessage.HideMessage(true);
      yield return new WaitForSeconds(0.2f);
    }
    shownMessage = stepsMessages[index];
    shownMessage.ShowMessage();
  }
}
