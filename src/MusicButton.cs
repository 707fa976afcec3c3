/*
 * Toggles either music or sound effects through MusicManager's static switches and swaps the
 * button texture to match. CheckState re-reads the switch each time, so the icon follows the saved
 * setting on start, on enable and after each click.
 */
using UnityEngine;

public class MusicButton : Button
{

    public Transform switchedSprite;
    public Texture2D switchedTexture;
    public Texture2D normalTexture;
    /// <summary>
    /// True drives MusicManager.musicEnabled and false drives sfxEnabled; isSwitched true means
    /// that channel is off.
    /// </summary>
    public bool musicOrSfx;
    bool isSwitched = false;


    public override void Start()
    {
        base.Start();
        clickDelegate = OnClick;

        CheckState();
    }

    void OnClick()
    {
        isSwitched = !isSwitched;

        if (musicOrSfx)
            MusicManager.musicEnabled = !isSwitched;
        else
            MusicManager.sfxEnabled = !isSwitched;

        CheckState();
    }

    void CheckState()
    {
        if (musicOrSfx)
            isSwitched = !MusicManager.musicEnabled;
        else
            isSwitched = !MusicManager.sfxEnabled;

        switchedSprite.renderer.material.SetTexture("_MainTex", isSwitched ? switchedTexture : normalTexture);
    }

    void OnEnable()
    {
        CheckState();
    }

}
