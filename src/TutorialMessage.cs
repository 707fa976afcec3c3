/*
 * Shows one tutorial text by typing it out, and hides it by moving it up. Awake records the
 * resting local position and the text from the TextMesh. ShowMessage types that text, or one set
 * with ReplaceText, one character every 0.01 s and then shows the optional continue button.
 * Clicking the button sets continueClicked, which TutorialManager polls.
 */
using UnityEngine;
using System.Collections;

public class TutorialMessage : MonoBehaviour {
  Vector3 normalPos;
  public TextMesh textmesh;
  string text;
  public MainCubeController maincube;
  public Button continueButton;
  [HideInInspector]
  public bool continueClicked;

	void Awake () {
    normalPos = transform.localPosition;
    text = textmesh.text;
    if(continueButton!=null){
      continueButton.clickDelegate = OnContinueClick;
      continueButton.gameObject.SetActive(false);
    }
  }
	
	void Update () {
	}

  public void ReplaceText(string t)
  {
    text = t;
  }

  void OnContinueClick() {
    continueClicked = true;
  }

  public void ShowMessage() {
    StartCoroutine(ShowMessage_cr());
  }
  IEnumerator ShowMessage_cr(){
    if(continueButton!=null) continueButton.gameObject.SetActive(false);
    textmesh.text = string.Empty;
    transform.localPosition = normalPos;
    // i runs up to text.Length inclusive, so the last step shows the whole string.
    for(int i = 0; i <= text.Length; i ++) {
      textmesh.text = text.Substring(0, i);
      yield return new WaitForSeconds(0.01f);
    }
    if(continueButton!=null) continueButton.gameObject.SetActive(true);
  }

  public void HideMessage(bool animated) {
    transform.localPosition = normalPos;
    // Hiding places the message 15 units above its resting position, either animated by iTween or
    // at once.
    Vector3 hidePos = normalPos + new Vector3(0, 15f, 0);
    if(animated) {
      iTween.MoveTo(gameObject, hidePos, 2f);
    } else {
      transform.localPosition = hidePos;
    }
  }
}
