/*
 * Keeps one persistent instance that restores the music and sound-effect switches from PlayerPrefs
 * on Awake and fades in the menu track on Start. Its static properties save each switch as soon as
 * it is set, and switching music fades MusicManagerSimple.currentMusic out or back in over 0.1
 * seconds.
 */
using UnityEngine;

public class MusicManager : MonoBehaviour
{
    public MusicManagerSimple mainMusic;
    public MusicManagerSimple menuMusic;

    public static MusicManager instance;

    static bool _musicEnabled = true;

    static bool _sfxEnabled = true;

    void Awake()
    {
        // A second copy, such as one loaded with a later scene, destroys itself at once, so only
        // the first instance survives scene loads.
        if (instance != null)
        {
            DestroyImmediate(gameObject);
            return;
        }
        instance = this;
        DontDestroyOnLoad(gameObject);

        // The keys hold "off" flags, so a missing key (default 0) means enabled.
        _musicEnabled = PlayerPrefs.GetInt("__MUSIC_OFF", 0) == 0;
        _sfxEnabled = PlayerPrefs.GetInt("__SFX_OFF", 0) == 0;
    }

    public static bool musicEnabled
    {
        get
        {
            return _musicEnabled;
        }
        set
        {
            _musicEnabled = value;
            PlayerPrefs.SetInt("__MUSIC_OFF", _musicEnabled ? 0 : 1);
            PlayerPrefs.Save();
            // Needs MusicManagerSimple.currentMusic to be set already by FadeInStart or
            // FadeInContinue.
            if (!_musicEnabled)
            {
                MusicManagerSimple.currentMusic.FadeOut(0.1f);
            }
            else
            {
                MusicManagerSimple.currentMusic.FadeInContinue(0.1f);
            }
        }
    }

    public static bool sfxEnabled
    {
        get
        {
            return _sfxEnabled;
        }
        set
        {
            _sfxEnabled = value;
            PlayerPrefs.SetInt("__SFX_OFF", _sfxEnabled ? 0 : 1);
            PlayerPrefs.Save();
        }
    }

    // Use this for initialization
    void Start()
    {
        menuMusic.FadeInStart(4f);
    }

    // Update is called once per frame
    void Update()
    {

    }
}
