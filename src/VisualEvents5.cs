/*
 * Drives one music level from the playing AudioSource: each frame while the clip plays and its
 * time has not gone backward, it samples the spectrum, folds it into eight bands, eases the bar
 * visuals toward them and asks the spawner for targets at fixed song times or when a band peaks
 * inside a time window. PauseManager5 calls OnAudioPaused, OnAudioResumed and OnAudioRestarted,
 * which update the pause offset and spawn timers that the spawn checks read. The band checks share
 * one cooldown timestamp and one re-arm flag, so a spawn from any check holds back the others.
 * Near the clip's end the finish panel opens and playback stops.
 */
using UnityEngine;

public class VisualEvents5 : MonoBehaviour
{
    public AudioSource audioSource;
    public Transform[] visualBars;  
    public float scaleMultiplier = 10f;
    public float smoothSpeed = 10f;
    /// <summary>
    /// 512 matches the FFT request in GetSpectrumData, and the band widths in CreateFrequencyBands
    /// add up to exactly this length.
    /// </summary>
    private float[] spectrum = new float[512];
    private float[] freqBand = new float[8];

    AudioBasedSpawner2 spawnerScript;

    /// <summary>
    /// Negative infinity makes the first gap test pass at any song time, so the first spawn never
    /// waits.
    /// </summary>
    private float lastSpawnTime_random = Mathf.NegativeInfinity;
    private float lastSpawnTime = Mathf.NegativeInfinity;
    /// <summary>
    /// Cleared after a spawn and set again only once the checked band falls below a lower
    /// threshold, so one sustained peak gives one spawn.
    /// </summary>
    private bool canSpawn = true;

    private float lastValidAudioTime;
    private bool audioWasPlaying;
    /// <summary>
    /// Subtracted from the clip time in ProcessSpawnEvents, so spawn windows run on this shifted
    /// timeline and not on raw clip time.
    /// </summary>
    private float pauseCompensation;

    public GameObject FinishPanel;
    public GameObject StaticPanel;
    public bool levelEnded;

    void Start()
    {
        spawnerScript = FindObjectOfType<AudioBasedSpawner2>();
        // Nothing later checks spawnerScript again, so every spawn call depends on this lookup
        // finding a spawner.
        if (spawnerScript == null)
        {
            Debug.LogError("AudioBasedSpawner script not found in the scene.");
        }
    }

    public void OnAudioPaused()
    {
        lastValidAudioTime = audioSource.time;
    }

    public void OnAudioResumed(float resumeTime)
    {
        // Adds the gap between the current clip time and the time stored at pause; for example,
        // stored 30 s and resumed at 32 s adds 2 s, so spawn checks then read 30 s.
        float elapsed = audioSource.time - lastValidAudioTime;
        pauseCompensation += elapsed;
    }

    public void OnAudioRestarted()
    {
        lastSpawnTime_random = Mathf.NegativeInfinity;
        lastSpawnTime = Mathf.NegativeInfinity;
        canSpawn = true;
        pauseCompensation = 0f;
        lastValidAudioTime = 0f;
        levelEnded = false;
    }

    void Update()
    {
        if (audioSource == null) return;

        // Records the stop time when playback stops by any route, not only through the pause
        // button.
        if (audioWasPlaying && !audioSource.isPlaying)
        {
            OnAudioPaused();
        }
        audioWasPlaying = audioSource.isPlaying;

        if (!audioSource.isPlaying) return;

        // Skips analysis and spawning on the frame when the clip time jumps backward, such as
        // after a seek or restart.
        if (audioSource.time >= lastValidAudioTime)
        {
            GetSpectrumData();
            CreateFrequencyBands();
            UpdateVisuals();
            ProcessSpawnEvents();
        }
        lastValidAudioTime = audioSource.time;

        // Clears the flag once a replay is back near the start, so the end check can fire again.
        if (levelEnded && audioSource.time <= 0.1f)
        {
            levelEnded = false;
        }

        // The 0.1 s margin lets the end trigger on a frame before the clip time reaches its full
        // length.
        if (!levelEnded && audioSource.time >= audioSource.clip.length - 0.1f)
        {
            levelEnded = true;
            FinishPanel.SetActive(true);
            audioSource.Stop();
            StaticPanel.SetActive(false);
        }
    }

    void ProcessSpawnEvents()
    {
        float currentAudioTime = audioSource.time - pauseCompensation;
        OneTimeSpawns(currentAudioTime);
        Check1(currentAudioTime);
        Check2(currentAudioTime);
        Check3(currentAudioTime);
        Check4(currentAudioTime);
    }

    void GetSpectrumData()
    {
        // Reads 512 bins from channel 0 with a Blackman window into the reused array; Unity needs
        // a power-of-two length for this call.
        audioSource.GetSpectrumData(spectrum, 0, FFTWindow.Blackman);
    }

    void CreateFrequencyBands()
    {
        int spectrumIndex = 0;
        for (int i = 0; i < 8; i++)
        {
            float sum = 0f;
            // Band i takes 2^(i+1) bins: 2, 4, 8, 16, 32, 64, 128, and 256 plus 2 for band 7,
            // which totals 512 and covers the whole spectrum.
            int bandSampleCount = (int)Mathf.Pow(2, i) * 2;
            if (i == 7) bandSampleCount += 2;

            for (int j = 0; j < bandSampleCount && spectrumIndex < spectrum.Length; j++, spectrumIndex++)
            {
                // Weighting each bin by its index plus one lifts the higher bins, which are weaker
                // in a spectrum.
                sum += spectrum[spectrumIndex] * (spectrumIndex + 1);
            }

            if (bandSampleCount > 0)
            {
                // Averages the weighted sum over the band width, then scales it; the Check methods
                // compare these values after multiplying by 10.
                freqBand[i] = (sum / bandSampleCount) * scaleMultiplier;
            }
        }
    }

    void UpdateVisuals()
    {
        for (int i = 0; i < visualBars.Length && i < freqBand.Length; i++)
        {
            if (visualBars[i] != null)
            {
                Vector3 scale = visualBars[i].localScale;
                // The clamp keeps bars between 0.1 and 5 high however loud the band gets.
                float targetHeight = Mathf.Clamp(freqBand[i], 0.1f, 5f);
                // Framerate-scaled easing: with smoothSpeed 10 at 60 fps, t is about 0.16, so each
                // frame closes about 16% of the gap to the target.
                scale.y = Mathf.Lerp(scale.y, targetHeight, Time.deltaTime * smoothSpeed);
                visualBars[i].localScale = scale;
            }
        }
    }

    void OneTimeSpawns(float currentAudioTime)
    {
        if ((currentAudioTime >= 42.5f && currentAudioTime < 42.6f) ||
            (currentAudioTime >= 52f && currentAudioTime < 52.1f))
        {
            // Each window is 0.1 s wide and spans several frames; the 0.5 s gap lets only the
            // first frame in it spawn, e.g. 42.50 fires and 42.52 is skipped.
            if (currentAudioTime - lastSpawnTime_random >= 0.5f)
            {
                spawnerScript.HalfVDownPointA();
                spawnerScript.HalfVDownPointA1();
                lastSpawnTime_random = currentAudioTime;
            }
        }

        // Shares the timestamp with the windows above; 53 s is at least 0.9 s after the 52 s
        // window, so the 0.5 s gap does not block it.
        if (currentAudioTime >= 53f && currentAudioTime < 53.1f && (currentAudioTime - lastSpawnTime_random) >= 0.5f)
        {
            spawnerScript.Press20();
            lastSpawnTime_random = currentAudioTime;
        }
    }

    void Check1(float currentAudioTime)
    {
        if (currentAudioTime >= 4f && currentAudioTime <= 18f)
        {
            // A spawn needs three things: the band above the trigger level, the flag armed, and
            // enough time since the last spawn from any check.
            if ((freqBand[0] * 10f) > 15f && canSpawn && (currentAudioTime - lastSpawnTime) > 0.5f)
            {
                spawnerScript.Center_center_press();
                lastSpawnTime = currentAudioTime;
                canSpawn = false;
            }
            else if ((freqBand[0] * 10f) < 10f)
            {
                canSpawn = true;
            }
        }

        // The windows share their edge points, so at exactly 18 s both blocks run on the same
        // frame.
        if (currentAudioTime >= 18f && currentAudioTime <= 41f)
        {
            if ((freqBand[0] * 10f) > 20f && canSpawn && (currentAudioTime - lastSpawnTime) > 0.5f)
            {
                spawnerScript.Spawn_trigger_center();
                lastSpawnTime = currentAudioTime;
                canSpawn = false;
            }
            else if ((freqBand[0] * 10f) < 15f)
            {
                canSpawn = true;
            }
        }

        if (currentAudioTime >= 41f && currentAudioTime <= 52f)
        {
            // A 3 s gap here spaces out the spawns in this stretch far more than the 0.5 s windows
            // before it.
            if ((freqBand[0] * 10f) > 15f && canSpawn && (currentAudioTime - lastSpawnTime) > 3f)
            {
                spawnerScript.ButtonTwo();
                lastSpawnTime = currentAudioTime;
                canSpawn = false;
            }            
            else if ((freqBand[0] * 10f) < 10f)
            {
                canSpawn = true;
            }
        }
    }

    void Check2(float currentAudioTime)
    {
        if (currentAudioTime >= 62f && currentAudioTime <= 76f)
        {
            // Uses band 1 instead of band 0, but shares the same flag and timestamp as Check1.
            if ((freqBand[1] * 10f) > 25f && canSpawn && (currentAudioTime - lastSpawnTime) > 1f)
            {
                spawnerScript.Combo3();
                lastSpawnTime = currentAudioTime;
                canSpawn = false;
            }
            else if ((freqBand[1] * 10f) < 20f)
            {
                canSpawn = true;
            }
        }
    }

    void Check3(float currentAudioTime)
    {
        // This window overlaps Check1's 15 to 42 s, and both checks work against one cooldown.
        if (currentAudioTime >= 15f && currentAudioTime <= 42f)
        {
            if ((freqBand[2] * 10f) > 30f && canSpawn && (currentAudioTime - lastSpawnTime) > 1.5f)
            {
                spawnerScript.Combo2();
                lastSpawnTime = currentAudioTime;
                canSpawn = false;
            }
            else if ((freqBand[2] * 10f) < 29f)
            {
                canSpawn = true;
            }
        }
    }
    void Check4(float currentAudioTime)
    {
        if (currentAudioTime >= 77f && currentAudioTime <= 86f)
        {
            // Band 3 triggers above 20 and re-arms below 18, with at least 3 s between spawns.
            if ((freqBand[3] * 10f) > 20f && canSpawn && (currentAudioTime - lastSpawnTime) > 3f)
            {
                spawnerScript.Combo4();
                lastSpawnTime = currentAudioTime;
                canSpawn = false;
            }
            else if ((freqBand[3] * 10f) < 18f)
            {
                canSpawn = true;
            }
        }
    }

    void Check5(float currentAudioTime)
    {
        if (currentAudioTime >= 39f && currentAudioTime <= 44f)
        {
            // Band 4 triggers above 30 and re-arms below 24 within 39 to 44 s.
            if ((freqBand[4] * 10f) > 30f && canSpawn && (currentAudioTime - lastSpawnTime) > 1f)
            {
                spawnerScript.Center_center_press();
                lastSpawnTime = currentAudioTime;
                canSpawn = false;
            }
            else if ((freqBand[4] * 10f) < 24f)
            {
                canSpawn = true;
            }
        }
    }
    void Check6(float currentAudioTime)
    {
        if (currentAudioTime >= 20f && currentAudioTime <= 30f)
        {
            if ((freqBand[5] * 10f) > 40f && canSpawn && (currentAudioTime - lastSpawnTime) > 0.5f)
            {
                spawnerScript.PressSideCenter();
                lastSpawnTime = currentAudioTime;
                canSpawn = false;
            }
            else if ((freqBand[5] * 10f) < 35f)
            {
                canSpawn = true;
            }
        }

        // One trigger level of 55 covers two separate windows.
        if ((currentAudioTime >= 30f && currentAudioTime <= 47f) ||
            (currentAudioTime >= 54f && currentAudioTime <= 65f))
        {
            if ((freqBand[5] * 10f) > 55f && canSpawn && (currentAudioTime - lastSpawnTime) > 0.7f)
            {
                spawnerScript.Combo1();
                lastSpawnTime = currentAudioTime;
                canSpawn = false;
            }
            else if ((freqBand[5] * 10f) < 50f)
            {
                canSpawn = true;
            }
        }
    }

   void Check7(float currentAudioTime)
    {
        if (currentAudioTime >= 12f && currentAudioTime <= 22f)
        {
            if ((freqBand[6] * 10f) > 75f && canSpawn && (currentAudioTime - lastSpawnTime) > 0.7f)
            {
                spawnerScript.SidesPress();
                lastSpawnTime = currentAudioTime;
                canSpawn = false;
            }
            else if ((freqBand[6] * 10f) < 70f)
            {
                canSpawn = true;
            }
        }

        if (currentAudioTime >= 28f && currentAudioTime <= 30f)
        {
            // Triggers above 95 but re-arms below 70, so the band must fall well back before the
            // next spawn.
            if ((freqBand[6] * 10f) > 95f && canSpawn && (currentAudioTime - lastSpawnTime) > 0.2f)
            {
                spawnerScript.Center_center_press();
                lastSpawnTime = currentAudioTime;
                canSpawn = false;
            }
            else if ((freqBand[6] * 10f) < 70f)
            {
                canSpawn = true;
            }
        }

        if (currentAudioTime >= 32f && currentAudioTime <= 39f)
        {
            // The re-arm level of 60 is lower here than in the other two windows of this method.
            if ((freqBand[6] * 10f) > 80f && canSpawn && (currentAudioTime - lastSpawnTime) > 0.4f)
            {
                spawnerScript.Spawn_trigger_center();
                lastSpawnTime = currentAudioTime;
                canSpawn = false;
            }
            else if ((freqBand[6] * 10f) < 60f)
            {
                canSpawn = true;
            }
        }
    }

}
