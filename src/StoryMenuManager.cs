/*
 * Runs the main menu. Start wires each button's clickDelegate to a handler that loads a scene,
 * opens a social screen or quits. Update scrolls the sky background. A coroutine types a random
 * TextsLoader text into a text mesh, one character every 0.025 seconds, after Wrap and Wrap2 break
 * it into lines under 30 characters and count them to size the panel.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class StoryMenuManager : MonoBehaviour
{
    public Button playButton;
    public Button aboutButton;
    public Button highscoresButton;
    public Button achievementsButton;
    public Button moregamesButton;
    public Button toturialButton;
    public Button feedbackButton;
    public Button quitHiddenButton;
    public Transform skyBg;
    public TextMesh textMesh;
    public TextsLoader textsLoader;
    public Transform textContainer0;
    public Transform textContainer;

    // Use this for initialization

    void Start()
    {
        playButton.clickDelegate = ClickPlay;
        highscoresButton.clickDelegate = ClickHighscores;
        achievementsButton.clickDelegate = ClickAchievements;
        moregamesButton.clickDelegate = ClickMoreGames;
        aboutButton.clickDelegate = ClickAbout;
        toturialButton.clickDelegate = ClickTutorial;
        feedbackButton.clickDelegate = ClickFeedback;
        quitHiddenButton.clickDelegate = ClickQuit;
        StartCoroutine(SetText());
    }

    float tme = 0;

    // Update is called once per frame
    void Update()
    {
        tme += Time.deltaTime;
        // The sky texture offset moves ten units per second sideways.
        skyBg.renderer.material.SetTextureOffset("_MainTex", new Vector2(-tme * 10, 0));
    }

    void ClickQuit()
    {
        Application.Quit();
    }

    void ClickTutorial()
    {
        AutoFade.LoadLevel("Tutorial");
    }

    void ClickPlay()
    {
        // A normal game starts at position 0 with a fresh random seed rather than the daily one.
        GameManager.instance.currentGameIsDaily = false;
        GameManager.instance.currentGameIsEasy = false;
        GameManager.instance.startAtPosition = 0;
        PRandom.SetRandomSeed();
        StartGame();

    }
    void StartGame()
    {
        // Players are sent to the tutorial offer until the TUTORIAL_EVER_MADE preference is 1.
        bool tutorialEverMade = PlayerPrefs.GetInt("TUTORIAL_EVER_MADE", 0) == 1;
        if (!tutorialEverMade) {
            AutoFade.LoadLevel("OfferTutorial");
        }
        else
            AutoFade.LoadLevel("Ingame");
    }
    void ClickAbout()
    {
        AutoFade.LoadLevel("About");
    }

    void ClickFeedback()
    {
        AutoFade.LoadLevel("FutureUpdates");
    }
    void ClickMoreGames()
    {
        SocialManager.instance.OpenStoreMoreGames();
    }
    void ClickHighscores()
    {
        SocialManager.instance.ShowLeaderboardUI();
    }
    void ClickAchievements()
    {
        SocialManager.instance.ShowAchievementsUI();
    }

    IEnumerator SetText()
    {
        int currentPosition;
        int lines = 0;
        textToSet = Wrap2(textsLoader.GetRandom(), 30, out lines);

        // The panel height scales with the line count, e.g. 3 lines give 0.8.
        textContainer.localScale = new Vector3(1, lines * 0.2f + 0.2f, 1);
        textMesh.text = string.Empty;

        // The loop runs up to Length inclusive, so the last step shows the whole text.
        for (currentPosition = 0; currentPosition <= textToSet.Length; currentPosition++)
        {
            textMesh.text = textToSet.Substring(0, currentPosition);
            yield return new WaitForSeconds(0.025f);
        }
    }

    string textToSet;

    string Wrap2(string text, int maxLength, out int lines)
    {
        lines = 0;
        string output = string.Empty;
        string[] wrapped = Wrap(text, maxLength);

        for (int i = 0; i < wrapped.Length; i++)
        {
            // Trim removes the leading space Wrap leaves on a line's first word.
            string item = wrapped[i].Trim();
            output += item;

            if (i < wrapped.Length - 1)
            {
                output += "\n";
                lines++;
            }
        }
        lines++;
        return output;
    }

    string[] Wrap(string text, int maxLength)
    {
        // Line breaks and tabs become spaces and punctuation gains a trailing space, so splitting
        // on spaces yields words. The empty strings left by double spaces are skipped below.
        text = text.Replace("\n", " ");
        text = text.Replace("\r", " ");
        text = text.Replace(".", ". ");
        text = text.Replace(">", "> ");
        text = text.Replace("\t", " ");
        text = text.Replace(",", ", ");
        text = text.Replace(";", "; ");
        text = text.Replace("<br>", " ");
        text = text.Replace(" ", " ");
        string[] Words = text.Split(new[] { ' ' });
        int currentLength = 0;
        ArrayList retVal = new ArrayList(text.Length / maxLength);
        string sLine = string.Empty;
        bool isTag = false;
        foreach (string sWord in Words)
        {
            if (sWord.Length > 0)
            {
                // From a word starting with '<' up to one containing '>', words count as a tag and
                // are appended without adding to the line length.
                if (sWord.Substring(0, 1) == "<")
                {
                    isTag = true;
                }
                if (isTag)
                {
                    if (sLine.EndsWith("."))
                        sLine += sWord;
                    else
                        sLine = sLine + " " + sWord;
                    if (sWord.IndexOf(">") > -1)
                    {
                        isTag = false;
                    }
                }
                else if ((currentLength + sWord.Length + 1) < maxLength)
                {
                    sLine = sLine + " " + sWord;
                    currentLength += (sWord.Length + 1);
                }
                else
                {
                    // The word did not fit, e.g. at length 24 a 5-letter word gives 24 + 5 + 1 =
                    // 30, not under 30, so the line is stored and the word opens the next one.
                    retVal.Add(sLine);
                    sLine = sWord;
                    currentLength = sWord.Length;
                }
            }
        }
        // Stores the final partial line.
        if (sLine != string.Empty)
            retVal.Add(sLine);
        string[] outputStr = new string[retVal.Count];
        retVal.CopyTo(outputStr, 0);
        return outputStr;
    }
}
