/*
 * Each frame while the AudioSource plays, Update samples its spectrum and folds it into eight
 * bands. It then eases the bar transforms toward those bands and passes the bands and a
 * pause-adjusted clip time to checks that call methods on the scene's AudioBasedSpawner2. Near the
 * end of the clip it shows FinishPanel, stops the audio and hides StaticPanel. Outside code
 * reports pause, resume and restart through the public OnAudio methods, which adjust the timing
 * fields the checks read.
 */
using UnityEngine;

public class VisualEvents2 : MonoBehaviour
{
    public AudioSource audioSource;
    public Transform[] visualBars;
    public float scaleMultiplier = 10f;
    public float smoothSpeed = 10f;

    private float[] spectrum = new float[512];
    private float[] freqBand = new float[8];

    private AudioBasedSpawner2 spawnerScript;

    /// <summary>
    /// This is the cooldown clock for the scripted windows. Negative infinity makes the first gap
    /// test pass, because any time minus it is infinite.
    /// </summary>
    private float lastSpawnTime_random = float.NegativeInfinity;
    /// <summary>
    /// lastSpawnTime and canSpawn are shared by every band check. A spawn from one check therefore
    /// disarms and delays the others until some check sees its band fall below its own re-arm
    /// level.
    /// </summary>
    private float lastSpawnTime = float.NegativeInfinity;
    private bool canSpawn = true;

    private float lastValidAudioTime = 0.0f;
    private bool audioWasPlaying = false;
    /// <summary>
    /// These seconds are subtracted from the clip time before the spawn windows are compared, and
    /// they are reset to zero on restart.
    /// </summary>
    private float pauseCompensation = 0.0f;

    public GameObject FinishPanel;
    public GameObject StaticPanel;
    public bool levelEnded = false;


    void Start()
    {
        spawnerScript = FindObjectOfType<AudioBasedSpawner2>();
        if (spawnerScript == null)
        {
            Debug.LogError("AudioBasedSpawner script not found in the scene.");
        }
    }

    public void OnAudioPaused()
    {
        lastValidAudioTime = audioSource.time;
    }

    /// <summary>
    /// This adds the gap between the clip's current time and the time saved by OnAudioPaused. For
    /// example, 42.0 saved and 42.5 now adds 0.5 s.
    /// </summary>
    public void OnAudioResumed(float resumeTime)
    {
        float pauseDuration = audioSource.time - lastValidAudioTime;
        pauseCompensation += pauseDuration;
    }

    public void OnAudioRestarted()
    {
        lastSpawnTime_random = float.NegativeInfinity;
        lastSpawnTime = float.NegativeInfinity;
        canSpawn = true;
        pauseCompensation = 0.0f;
        lastValidAudioTime = 0.0f;
        levelEnded = false;
    }

    void Update()
    {
        if (audioSource == null)
        {
            return;
        }

        // This catches any stop or pause, including the level-end Stop below, and records the
        // position just as an explicit OnAudioPaused call does.
        if (audioWasPlaying && !audioSource.isPlaying)
        {
            OnAudioPaused();
        }

        audioWasPlaying = audioSource.isPlaying;

        if (audioSource.isPlaying)
        {
            // A frame whose time went backwards, such as after a jump to an earlier position, is
            // skipped. lastValidAudioTime is still updated below, so processing resumes on the
            // next frame.
            if (audioSource.time >= lastValidAudioTime)
            {
                GetSpectrumData();
                CreateFrequencyBands();
                UpdateVisuals();
                ProcessSpawnEvents();
            }
            lastValidAudioTime = audioSource.time;

            if (levelEnded && audioSource.time <= 0.1f)
            {
                levelEnded = false;
            }

            // The end test fires at clip length minus 0.1 s, for example at 119.9 s for a 120 s
            // clip. levelEnded keeps it from repeating until a replay is back near 0.
            if (!levelEnded && audioSource.time >= audioSource.clip.length - 0.1f)
            {
                levelEnded = true;

                FinishPanel.SetActive(true);
                audioSource.Stop();
                StaticPanel.SetActive(false);
            }
        }
    }

    void ProcessSpawnEvents()
    {
        float adjustedAudioTime = audioSource.time - pauseCompensation;


        RandomSpawns(adjustedAudioTime);
        OneTimeSpawns(adjustedAudioTime);

        Check2(adjustedAudioTime);
        Check3(adjustedAudioTime);
        Check4(adjustedAudioTime);
        Check5(adjustedAudioTime);
        Check7(adjustedAudioTime);
        
    }

    void GetSpectrumData()
    {
        audioSource.GetSpectrumData(spectrum, 0, FFTWindow.Blackman);
    }

    /// <summary>
    /// Band i takes the next 2^(i+1) bins, and band 7 takes 2 more: 2, 4, 8, 16, 32, 64, 128 and
    /// 258, which sum to 512. So every bin is used once, and the length guard never cuts a band
    /// short. Each bin is weighted by its index plus one; for example, band 0 = (s0*1 + s1*2) / 2 *
    /// scaleMultiplier.
    /// </summary>
    void CreateFrequencyBands()
    {
        int count = 0;

        for (int i = 0; i < 8; i++)
        {
            float average = 0;

            int sampleCount = (int)Mathf.Pow(2, i) * 2;
            if (i == 7)
            {
                sampleCount += 2;
            }

            for (int j = 0; j < sampleCount; j++)
            {
                if (count < spectrum.Length)
                {
                    average += spectrum[count] * (count + 1);
                    count++;
                }
            }

            if (sampleCount > 0)
            {
                freqBand[i] = (average / sampleCount) * scaleMultiplier;
            }
        }
    }

    /// <summary>
    /// Each bar's y scale is eased toward its band value, clamped to 0.1–20. With smoothSpeed 10 at
    /// 60 fps the Lerp factor is about 0.17, closing roughly a sixth of the gap per frame. Null
    /// bars are skipped, and at most eight bars are touched.
    /// </summary>
    void UpdateVisuals()
    {
        for (int i = 0; i < visualBars.Length && i < freqBand.Length; i++)
        {
            if (visualBars[i] != null)
            {
                Vector3 scale = visualBars[i].localScale;
                float targetScale = Mathf.Clamp(freqBand[i], 0.1f, 20f);
                scale.y = Mathf.Lerp(scale.y, targetScale, Time.deltaTime * smoothSpeed);
                visualBars[i].localScale = scale;
            }
        }
    }

    /// <summary>
    /// Between 44 and 48.6 s this calls RandomHover at most once per 0.5 s, about ten times in all.
    /// </summary>
    void RandomSpawns(float currentAudioTime)
    {
        if (currentAudioTime >= 44f && currentAudioTime < 48.6f)
        {
            if (currentAudioTime - lastSpawnTime_random >= 0.5f)
            {
                spawnerScript.RandomHover();

                lastSpawnTime_random = currentAudioTime;
            }
        }
    }
    void OneTimeSpawns(float currentAudioTime)
    {
        if (currentAudioTime >= 53f && currentAudioTime < 53.1f)
        {
            if (currentAudioTime - lastSpawnTime_random >= 0.5f)
            {
                spawnerScript.Press20();

                lastSpawnTime_random = currentAudioTime;
            }
        }
        if ((currentAudioTime >= 73f && currentAudioTime < 73.1f) || (currentAudioTime >= 85f && currentAudioTime < 85.1f))
        {
            if (currentAudioTime - lastSpawnTime_random >= 0.5f)
            {
                spawnerScript.Hover1Line(0);
                spawnerScript.Hover1Line(2);

                lastSpawnTime_random = currentAudioTime;
            }
        }
        if (currentAudioTime >= 90f && currentAudioTime < 90.1f)
        {
            if (currentAudioTime - lastSpawnTime_random >= 0.5f)
            {
                spawnerScript.Press20();

                lastSpawnTime_random= currentAudioTime;
            }
        }

    }

    /// <summary>
    /// The check uses hysteresis: it fires when the scaled band passes the upper level and the
    /// cooldown has run, then stays disarmed until the reading drops under the lower level. For
    /// example, band 1 at 3.0 reads 30, which is above 27, so it fires, and it re-arms only under
    /// 20.
    /// </summary>
    void Check2(float currentAudioTime)
    {
        if (currentAudioTime >= 6f && currentAudioTime <= 12.2f)
        {
            if (freqBand[1] * 10 > 27 && canSpawn && (currentAudioTime - lastSpawnTime) > 0.45f)
            {
                spawnerScript.Spawn_trigger_center();

                lastSpawnTime = currentAudioTime;
                canSpawn = false;
            }
            else if (freqBand[1] * 10 < 20)
            {
                canSpawn = true;
            }
        }
    }
    void Check3(float currentAudioTime)
    {
        if (currentAudioTime >= 4f && currentAudioTime <= 6f)
        {
            if (freqBand[2] * 10 > 5.5 && canSpawn && (currentAudioTime - lastSpawnTime) > 2f)
            {
                spawnerScript.DiagonalXHover();

                lastSpawnTime = currentAudioTime;
                canSpawn = false;
            }
            else if (freqBand[2] * 10 < 5)
            {
                canSpawn = true;
            }
        }
        if (currentAudioTime >= 20f && currentAudioTime <= 26f)
        {
            if (freqBand[2] * 10 > 18 && canSpawn && (currentAudioTime - lastSpawnTime) > 3f)
            {
                spawnerScript.DiagonalXHover();

                lastSpawnTime = currentAudioTime;
                canSpawn = false;
            }
            else if (freqBand[2] * 10 < 16)
            {
                canSpawn = true;
            }
        }
        if (currentAudioTime >= 62f && currentAudioTime <= 85f)
        {
            if (freqBand[2] * 10 > 30 && canSpawn && (currentAudioTime - lastSpawnTime) > 0.6f)
            {
                spawnerScript.RandomPress();

                lastSpawnTime = currentAudioTime;
                canSpawn = false;
            }
            else if (freqBand[2] * 10 < 28)
            {
                canSpawn = true;
            }
        }
    }
    /// <summary>
    /// The re-arm level of 60 sits above the firing level of 50, so any reading under 60 that does
    /// not fire leaves the check armed.
    /// </summary>
    void Check4(float currentAudioTime)
    {
        if (currentAudioTime >= 30f && currentAudioTime <= 83f)
        {
            if (freqBand[3] * 10 > 50 && canSpawn && (currentAudioTime - lastSpawnTime) > 5f)
            {
                spawnerScript.Hover1Line(1);

                lastSpawnTime = currentAudioTime;
                canSpawn = false;
            }
            else if (freqBand[3] * 10 < 60)
            {
                canSpawn = true;
            }
        }
    }
    void Check5(float currentAudioTime)
    {
        if (currentAudioTime >= 39f && currentAudioTime <= 44f)
        {
            if (freqBand[4] * 10 > 30 && canSpawn && (currentAudioTime - lastSpawnTime) > 1f)
            {
                spawnerScript.Center_center_press();

                lastSpawnTime = currentAudioTime;
                canSpawn = false;
            }
            else if (freqBand[4] * 10 < 24)
            {
                canSpawn = true;
            }
        }
    }
    /// <summary>
    /// Band 6 is checked in three windows. The 28–30 s window has the highest level, 95, and the
    /// shortest cooldown, 0.2 s.
    /// </summary>
    void Check7(float currentAudioTime)
    {
        if (currentAudioTime >= 12f && currentAudioTime <= 22f)
        {
            if (freqBand[6] * 10 > 75 && canSpawn && (currentAudioTime - lastSpawnTime) > 0.7f)
            {
                spawnerScript.SidesPress();

                lastSpawnTime = currentAudioTime;
                canSpawn = false;
            }
            else if (freqBand[6] * 10 < 70)
            {
                canSpawn = true;
            }
        }
        if (currentAudioTime >= 28f && currentAudioTime <= 30f)
        {
            if (freqBand[6] * 10 > 95 && canSpawn && (currentAudioTime - lastSpawnTime) > 0.2f)
            {
                spawnerScript.Center_center_press();

                lastSpawnTime = currentAudioTime;
                canSpawn = false;
            }
            else if (freqBand[6] * 10 < 70)
            {
                canSpawn = true;
            }
        }
        if (currentAudioTime >= 32f && currentAudioTime <= 39f)
        {
            if (freqBand[6] * 10 > 80 && canSpawn && (currentAudioTime - lastSpawnTime) > 0.4f)
            {
                spawnerScript.Spawn_trigger_center();

                lastSpawnTime = currentAudioTime;
                canSpawn = false;
            }
            else if (freqBand[6] * 10 < 60)
            {
                canSpawn = true;
            }
        }
    }

}
