/*
 * Each frame while the AudioSource plays, Update samples its spectrum, folds it into eight bands
 * and eases the bar transforms toward them. It then runs the scripted and band-driven spawn
 * checks, which call methods on the scene's AudioBasedSpawner2 using the clip time minus pause
 * compensation. PauseManager3 calls OnAudioPaused, OnAudioResumed and OnAudioRestarted, so its
 * pause and restart buttons shift or reset the timing the checks read. Near the end of the clip
 * Update shows FinishPanel, stops the audio and hides StaticPanel.
 */
using UnityEngine;

public class VisualEvents3 : MonoBehaviour
{
    public AudioSource audioSource;
    public Transform[] visualBars;
    public float scaleMultiplier = 10f;
    public float smoothSpeed = 10f;

    private float[] spectrum = new float[512];
    private float[] freqBand = new float[8];

    private AudioBasedSpawner2 spawnerScript;

    /// <summary>
    /// This is the cooldown clock for OneTimeSpawns. Because any time minus negative infinity is
    /// infinite, the gap test for the first window passes.
    /// </summary>
    private float lastSpawnTime_random = float.NegativeInfinity; // Initialize to negative infinity
    /// <summary>
    /// lastSpawnTime and canSpawn form one shared cooldown and arm flag for every band check. A
    /// spawn in Check1 therefore also holds off Check3 and Check6 until the gap has passed and some
    /// band re-arms.
    /// </summary>
    private float lastSpawnTime = float.NegativeInfinity;
    private bool canSpawn = true;

    private float lastValidAudioTime = 0.0f;
    private bool audioWasPlaying = false;
    /// <summary>
    /// OnAudioResumed increases this value and OnAudioRestarted sets it to zero.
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
    /// This adds the difference between the clip's current time and the time saved by
    /// OnAudioPaused. For example, 42.0 saved and 42.5 now adds 0.5 s.
    /// </summary>
    public void OnAudioResumed(float resumeTime)
    {
        float pauseDuration = audioSource.time - lastValidAudioTime;
        pauseCompensation += pauseDuration;
    }

    /// <summary>
    /// Both PauseManager3 restarts call this right after the audio rewinds to 0. audioWasPlaying is
    /// left unchanged.
    /// </summary>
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

        // This detects a change from playing to stopped, including the level-end Stop below, and
        // records the position as OnAudioPaused does.
        if (audioWasPlaying && !audioSource.isPlaying)
        {
            OnAudioPaused();
        }

        audioWasPlaying = audioSource.isPlaying;

        if (audioSource.isPlaying)
        {
            // A frame whose time fell behind the last one seen, such as after a jump to an earlier
            // position, is skipped. lastValidAudioTime is still updated, so the next frame is
            // processed normally.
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
            // clip. levelEnded blocks repeats until a replay is back near 0.
            if (!levelEnded && audioSource.time >= audioSource.clip.length - 0.1f)
            {
                levelEnded = true;

                FinishPanel.SetActive(true);
                audioSource.Stop();
                StaticPanel.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Order matters here. OneTimeSpawns keeps its own clock, while Check1, Check3 and Check6 share
    /// one, so the first of them to fire in a frame claims the cooldown.
    /// </summary>
    void ProcessSpawnEvents()
    {
        float adjustedAudioTime = audioSource.time - pauseCompensation;

        OneTimeSpawns(adjustedAudioTime);

        Check1(adjustedAudioTime);
        Check3(adjustedAudioTime);
        Check6(adjustedAudioTime);

    }

    private void GetSpectrumData()
    {
        audioSource.GetSpectrumData(spectrum, 0, FFTWindow.Blackman);
    }

    /// <summary>
    /// Band i takes the next 2^(i+1) bins, and band 7 takes 2 more: 2, 4, 8, 16, 32, 64, 128 and
    /// 258, which sum to 512, so each bin is used once. Each bin is weighted by its index plus one;
    /// for example, band 0 = (s0*1 + s1*2) / 2 * scaleMultiplier.
    /// </summary>
    private void CreateFrequencyBands()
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
    /// The target is clamped to 0.1–5. The Lerp factor, deltaTime times smoothSpeed, is about 0.17
    /// at 60 fps with the default of 10.
    /// </summary>
    private void UpdateVisuals()
    {
        for (int i = 0; i < visualBars.Length && i < freqBand.Length; i++)
        {
            if (visualBars[i] != null)
            {
                Vector3 scale = visualBars[i].localScale;
                float targetScale = Mathf.Clamp(freqBand[i], 0.1f, 5f);
                scale.y = Mathf.Lerp(scale.y, targetScale, Time.deltaTime * smoothSpeed);
                visualBars[i].localScale = scale;
            }
        }
    }

    /// <summary>
    /// Windows 0.1 s wide fire once, on their first frame. The 9–10.7 s and 17–18.5 s windows
    /// repeat Center_center_press every 0.7 s, about three times each, for example at 9.0, 9.7 and
    /// 10.4. All windows share lastSpawnTime_random, so a call in one window delays the gap test of
    /// the next.
    /// </summary>
    void OneTimeSpawns(float currentAudioTime)
    {

        if ((currentAudioTime >= 4.4f && currentAudioTime < 4.5f) || (currentAudioTime >= 110f && currentAudioTime < 110.1f))
        {
            if (currentAudioTime - lastSpawnTime_random >= 0.5f)
            {
                spawnerScript.HoverSpiralForward();

                lastSpawnTime_random = currentAudioTime;
            }
        }
        if ((currentAudioTime >= 9f && currentAudioTime < 10.7f) || (currentAudioTime >= 17f && currentAudioTime < 18.5f))
        {
            if (currentAudioTime - lastSpawnTime_random >= 0.7f)
            {
                spawnerScript.Center_center_press();

                lastSpawnTime_random = currentAudioTime;
            }
        }
        if (currentAudioTime >= 13f && currentAudioTime < 13.1f)
        {
            if (currentAudioTime - lastSpawnTime_random >= 0.7f)
            {
                spawnerScript.HoverSpiralReverse();

                lastSpawnTime_random = currentAudioTime;
            }
        }
        if (currentAudioTime >= 100f && currentAudioTime <= 100.1f)
        {
            if (currentAudioTime - lastSpawnTime_random >= 0.7f)
            {
                spawnerScript.Press10small();

                lastSpawnTime_random = currentAudioTime;
            }
        }

    }

    /// <summary>
    /// The check uses hysteresis on band 0: it fires above the upper level once the cooldown has
    /// run, then waits until the reading drops under the lower level. For example, band 0 at 3.5
    /// reads 35, above 30 in the 45–50 s window, and it re-arms only under 25.
    /// </summary>
    void Check1(float currentAudioTime)
    {
        if (currentAudioTime >= 45f && currentAudioTime <= 50f)
        {
            if (freqBand[0] * 10 > 30 && canSpawn && (currentAudioTime - lastSpawnTime) > 1f)
            {
                spawnerScript.Press10small();

                lastSpawnTime = currentAudioTime;
                canSpawn = false;
            }
            else if (freqBand[0] * 10 < 25)
            {
                canSpawn = true;
            }
        }
        if (currentAudioTime >= 68f && currentAudioTime <= 96f)
        {
            if (freqBand[0] * 10 > 40 && canSpawn && (currentAudioTime - lastSpawnTime) > 2f)
            {
                spawnerScript.Combo2();

                lastSpawnTime = currentAudioTime;
                canSpawn = false;
            }
            else if (freqBand[0] * 10 < 35)
            {
                canSpawn = true;
            }
        }
    }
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
    /// <summary>
    /// The 2 s cooldown allows at most three RandomPress calls in the 105–110 s window.
    /// </summary>
    void Check3(float currentAudioTime)
    {
        if (currentAudioTime >= 105f && currentAudioTime <= 110f)
        {
            if (freqBand[2] * 10 > 60 && canSpawn && (currentAudioTime - lastSpawnTime) > 2f)
            {
                spawnerScript.RandomPress();

                lastSpawnTime = currentAudioTime;
                canSpawn = false;
            }
            else if (freqBand[2] * 10 < 55)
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
    /// At exactly 30 s both windows are tested in the same frame. If the first one fires, canSpawn
    /// is already false for the second.
    /// </summary>
    void Check6(float currentAudioTime)
    {
        if (currentAudioTime >= 20f && currentAudioTime <= 30f)
        {
            if (freqBand[5] * 10 > 40 && canSpawn && (currentAudioTime - lastSpawnTime) > 0.5f)
            {
                spawnerScript.PressSideCenter();

                lastSpawnTime = currentAudioTime;
                canSpawn = false;
            }
            else if (freqBand[5] * 10 < 35)
            {
                canSpawn = true;
            }
        }
        if ((currentAudioTime >= 30f && currentAudioTime <= 47f) || (currentAudioTime >= 54f && currentAudioTime <= 65f))
        {
            if (freqBand[5] * 10 > 55 && canSpawn && (currentAudioTime - lastSpawnTime) > 0.7f)
            {
                spawnerScript.Combo1();

                lastSpawnTime = currentAudioTime;
                canSpawn = false;
            }
            else if (freqBand[5] * 10 < 50)
            {
                canSpawn = true;
            }
        }
    }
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
