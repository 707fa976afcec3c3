/*
 * Plays one audio source with timed fades driven from Update. FadeInStart restarts a track, and
 * main music starts from a random entry time in the day or night clip. FadeInContinue resumes a
 * track, while FadeOut and FadeOutSlowDown lower the volume, and for the latter the pitch, before
 * pausing. Whichever track last asked to fade in becomes the static currentMusic that
 * MusicManager's switch acts on.
 */
using UnityEngine;
using System.Collections;

public class MusicManagerSimple : MonoBehaviour
{

    public static MusicManagerSimple currentMusic;

    void Start()
    {
        StartCoroutine(DelayedStart());
    }

    IEnumerator DelayedStart()
    {
        yield return 0;
        if (isMainMusic)
        {
            JumpToStart();
        }
    }

    float fadeIn;
    float fadingIn;

    float fadeOutStartVol;
    float fadeOut;
    float fadingOut;
    bool slowDown;

    public bool isMainMusic = false;

    public AudioClip mainMusicDay;
    public AudioClip mainMusicNight;
    double[] importantMeasures = new double[] { 0, 36.916, 121.845, 173.538, 223.385 };
    double[] importantMeasuresNight = new double[] { 0, 82.56, 130.843, 162.623 };

    // Update is called once per frame
    void Update()
    {
        // A fade-out takes precedence over a pending fade-in. When it ends the source pauses, and
        // volume is left at 0 if a fade-in is still pending, otherwise it is restored to 1 for the
        // next play.
        if (fadingOut > 0)
        {
            fadingOut -= Time.deltaTime;
            if (fadingOut <= 0)
            {
                fadingOut = 0;
                if (fadingIn > 0)
                    audio.volume = 0;
                else
                    audio.volume = 1;
                audio.Pause();
            }
            else
            {
                // Example: from volume 0.8 over 1 second, after 0.25 s perc is 0.75, so volume
                // becomes 0.6 and, when slowing down, pitch becomes 0.75.
                float perc = fadingOut / fadeOut;
                audio.volume = perc * fadeOutStartVol;
                if (slowDown)
                {
                    audio.pitch = perc;
                }
                else
                {
                    audio.pitch = 1;
                }
            }
        }
        else if (fadingIn > 0)
        {
            fadingIn -= Time.deltaTime;
            if (fadingIn < 0)
            {
                fadingIn = 0;
            }

            // Volume rises linearly; a 2 second fade after 0.5 s has fadingIn 1.5, giving volume
            // 0.25.
            float perc = fadingIn / fadeIn;
            audio.volume = 1 - perc;
        }
    }

    void JumpToStart()
    {
        if (DayTimeColorManager.instance.isNight)
        {
            audio.clip = mainMusicNight;
            double jumpTo = importantMeasuresNight[Random.Range(0, importantMeasuresNight.Length)];
            // Entry times are in seconds and become a sample offset, e.g. 36.916 s in a 44100 Hz
            // clip gives 1627995 samples.
            int jump = (int)(jumpTo * audio.clip.frequency);
            audio.timeSamples = jump;
        }
        else
        {
            audio.clip = mainMusicDay;
            double jumpTo = importantMeasures[Random.Range(0, importantMeasures.Length)];
            int jump = (int)(jumpTo * audio.clip.frequency);
            audio.timeSamples = jump;
        }
    }

    public void FadeInStart(float t)
    {
        currentMusic = this;
        // currentMusic is set even while music is off, so switching music on later resumes this
        // track.
        if (!MusicManager.musicEnabled)
            return;

        audio.Stop();

        if (isMainMusic)
        {
            JumpToStart();
        }

        audio.pitch = 1;
        audio.Play();

        fadingIn = t;

        if (t > 0)
        {
            fadeIn = t;
            audio.volume = 0;
        }
        else
        {
            audio.volume = 1;
        }

        fadingOut = 0;
    }

    public void FadeInContinue(float t)
    {
        currentMusic = this;

        if (!MusicManager.musicEnabled)
            return;

        // This does not stop or reposition the clip, so a paused track carries on from where it
        // stopped.
        audio.Play();

        fadingIn = t;

        audio.pitch = 1;

        if (t > 0)
        {
            fadeIn = t;
            audio.volume = 0;
        }
        else
        {
            audio.volume = 1;
        }

        fadingOut = 0;
    }

    public void FadeOut(float t)
    {
        fadeOutStartVol = audio.volume;

        fadingOut = t;
        fadeOut = t;
        slowDown = false;
        if (t == 0)
        {
            audio.Pause();
            audio.volume = 1;
            audio.pitch = 1;
        }
    }

    public void FadeOutSlowDown(float t)
    {
        FadeOut(t);
        // Set after FadeOut because FadeOut clears slowDown.
        slowDown = true;
    }
}
