using UnityEngine;
using UnityEngine.SceneManagement;

// detects beats in the audio stream, drives the visual bars and spawns targets
public class VisualEvents1 : MonoBehaviour
{
    public AudioSource audioSource;
    public Transform[] visualBars;
    public float scaleMultiplier = 10.0f;
    public float smoothSpeed = 10.0f;

    private float[] spectrum = new float[512];
    private float[] freqBand = new float[8];
    /// <summary>
    /// Found at Start; every spawn call below throws if it was not found.
    /// </summary>
    private AudioBasedSpawner2 spawnerScript;
    /// <summary>
    /// Negative infinity lets the first one-time spawn pass the gap check.
    /// </summary>
    private float lastSpawnTime_random = float.NegativeInfinity;

    // For fixing skipping/jumps
    private float lastValidAudioTime;
    private bool audioWasPlaying = false;
    /// <summary>
    /// Sum of audio time lost over pauses, subtracted from the source time to get the track
    /// position used for spawns.
    /// </summary>
    private float pauseCompensation = 0f;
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
        // Called by PauseManager when the audio is paused
        lastValidAudioTime = audioSource.time;
    }

    public void OnAudioResumed(float resumeTime)
    {
        // Calculate time spent paused and adjust pauseCompensation
        float timeSpentPaused = audioSource.time - lastValidAudioTime;
        // Resume seeks back to the paused time, so this difference is normally near zero.
        pauseCompensation += timeSpentPaused;
    }
    public void OnAudioRestarted()
    {
        // Called by PauseManager when the audio restarts
        lastSpawnTime_random = float.NegativeInfinity;
        // Shared by all Check methods, so one spawn delays the others too.
        lastSpawnTime = float.NegativeInfinity;
        // canSpawn2 is not reset here and keeps its state across restarts.
        canSpawn = true;

        pauseCompensation = 0f;
        lastValidAudioTime = 0f;

        // Reset the flag so the game can end again later
        levelEnded = false;
    }
    void Update()
    {
        if (audioSource == null) return;

        // Detect state transitions for pause/resume
        if (audioWasPlaying && !audioSource.isPlaying)
        {
            OnAudioPaused();
        }

        audioWasPlaying = audioSource.isPlaying;

        if (!audioSource.isPlaying) return;

        // Skips analysis and spawning on a frame where the time went backwards, e.g. a seek, so
        // spawns are not repeated.
        if (audioSource.time >= lastValidAudioTime)
        {
            // Normal behavior
            GetSpectrumData();
            CreateFrequencyBands();
            UpdateVisuals();
            ProcessSpawnEvents();
        }

        lastValidAudioTime = audioSource.time;
        // Reset flag when audio restarts
        if (levelEnded && audioSource.time <= 0.1f)
        {
            levelEnded = false;
        }
        // Check if the audio track has ended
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
        // E.g. source time 30.0 with 0.5 compensation gives 29.5 for all spawn windows.
        float currentAudioTime = audioSource.time - pauseCompensation;

        // One-time spawns run first and use their own timer, separate from lastSpawnTime.
        OneTimeSpawns(currentAudioTime);

        //for hits
        Check1(currentAudioTime);
        Check2(currentAudioTime);
        Check3(currentAudioTime);
        Check4(currentAudioTime);

        //for time since last spawn
        Check6(currentAudioTime);
        Check7(currentAudioTime);
    }

    void GetSpectrumData()
    {
        // 512 is a power of two between 64 and 8192, as GetSpectrumData requires.
        audioSource.GetSpectrumData(spectrum, 0, FFTWindow.Blackman);
    }

    /// <summary>
    /// Groups the 512 spectrum bins into 8 bands of doubling width: 2, 4, 8 up to 256 bins, total
    /// 510.
    /// </summary>
    void CreateFrequencyBands()
    {
        int count = 0;
        for (int i = 0; i < 8; i++)
        {
            float average = 0;
            int sampleCount = (int)Mathf.Pow(2, i) * 2;
            // The last band takes 2 more bins so all 512 are used: 510 + 2 = 512.
            if (i == 7) sampleCount += 2;

            for (int j = 0; j < sampleCount && count < spectrum.Length; j++, count++)
            {
                // Weighting by bin index boosts higher bins, which are quieter in the spectrum.
                average += spectrum[count] * (count + 1);
            }

            if (sampleCount > 0)
            {
                // Band values depend on scaleMultiplier, so changing it shifts every spawn
                // threshold in the Check methods.
                freqBand[i] = (average / sampleCount) * scaleMultiplier;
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
                // Clamped to 0.1..20 so bars never vanish or grow without bound.
                float targetValue = Mathf.Clamp(freqBand[i], 0.1f, 20);
                // Frame-rate based lerp smooths the bar height toward the band value.
                scale.y = Mathf.Lerp(scale.y, targetValue, Time.deltaTime * smoothSpeed);
                visualBars[i].localScale = scale;
            }
        }
    }

    /// <summary>
    /// One-time spawns at fixed points of the track.
    /// </summary>
    void OneTimeSpawns(float currentAudioTime)
    {
        // Trigger one-time spawn at specific audio times
        if ((currentAudioTime >= 4.5f && currentAudioTime < 4.6f) ||  // Adjust the time range as needed
            (currentAudioTime >= 27.0f && currentAudioTime < 27.1f))
        {
            // A 2 s gap here, 0.5 s below; all windows share lastSpawnTime_random.
            if (currentAudioTime - lastSpawnTime_random >= 2f) // Ensure spawns don't overlap
            {
                spawnerScript.StartTutorialSpawning();
                lastSpawnTime_random = currentAudioTime;
            }

        }
        if ((currentAudioTime >= 8.0f && currentAudioTime < 8.1f)
            || (currentAudioTime >= 22.0f && currentAudioTime < 22.1f))
        {
            if (currentAudioTime - lastSpawnTime_random >= 0.5f)
            {
                // Trigger the one-time spawn at the current frame
                spawnerScript.StartTutorialHover();
                lastSpawnTime_random = currentAudioTime;
            }
        }
        if ((currentAudioTime >= 12.0f && currentAudioTime < 12.1f))
        {
            if (currentAudioTime - lastSpawnTime_random >= 0.5f)
            {
                spawnerScript.Press20Tutorial();
                lastSpawnTime_random = currentAudioTime;
            }
        }
        if ((currentAudioTime >= 41.8f && currentAudioTime < 41.9f)
            || (currentAudioTime >= 128.0f && currentAudioTime < 128.1f))
        {
            if (currentAudioTime - lastSpawnTime_random >= 0.5f)
            {
                // Trigger the one-time spawn at the current frame
                spawnerScript.HoverLinedown(0);
                spawnerScript.HoverLinedown(3);
                lastSpawnTime_random = currentAudioTime;
            }
        }
        // 128.0 also matches the HoverLinedown window above, which runs first and sets the timer,
        // so this branch is blocked at that moment.
        if ((currentAudioTime >= 128.0f && currentAudioTime < 128.1f)
            || (currentAudioTime >= 173.0f && currentAudioTime < 173.1f)
            || (currentAudioTime >= 175.0f && currentAudioTime < 175.1f))
        {
            if (currentAudioTime - lastSpawnTime_random >= 0.5f)
            {
                // Trigger the one-time spawn at the current frame
                spawnerScript.Hover1Line(1);
                lastSpawnTime_random = currentAudioTime;
            }
        }
        if ((currentAudioTime >= 60.0f && currentAudioTime < 60.1f)
            || (currentAudioTime >= 63.0f && currentAudioTime < 63.1f))
        {
            if (currentAudioTime - lastSpawnTime_random >= 0.5f)
            {
                spawnerScript.HoverLinedown(0);
                spawnerScript.HoverLinedown(3);
                lastSpawnTime_random = currentAudioTime;
            }
        }
        // A 5 s window, so RandomPress repeats about every 0.5 s rather than once.
        if ((currentAudioTime >= 151.0f && currentAudioTime < 156.0f))
        {
            if (currentAudioTime - lastSpawnTime_random >= 0.5f)
            {
                spawnerScript.RandomPress();
                lastSpawnTime_random = currentAudioTime;
            }
        }
    }

    private float lastSpawnTime = float.NegativeInfinity;
    private bool canSpawn = true;
    private bool canSpawn2 = true;
    private bool useHoverLineDown = true; // Tracks the toggle state
    /// <summary>
    /// Each Check spawns when a band crosses an upper threshold and rearms only below a lower one,
    /// so a sustained peak spawns once.
    /// </summary>
    void Check1(float currentAudioTime)
    {
        if ((currentAudioTime >= 55.0f && currentAudioTime <= 80.0f) ||
            (currentAudioTime >= 147.0f && currentAudioTime <= 155.0f)) //surge before end
        {
            // Band values are scaled by 10 before comparing; exactly 40 neither spawns nor rearms.
            if (freqBand[0] * 10 > 40 && canSpawn) // Check if the ball is hovered and spawning is allowed
            {
                if (currentAudioTime - lastSpawnTime > 0.7f) // Injury prevention: spawns every 0.7s at most
                {
                    spawnerScript.RandomPressCenter();
                    lastSpawnTime = currentAudioTime;
                    canSpawn = false; // reset the flag when the ball is hovered
                }
            }
            else if (freqBand[0] * 10 < 40)
            {
                canSpawn = true; // Allow spawning when the ball is not hovered
            }
        }
    }

    void Check2(float currentAudioTime)
    {
        //spawns above
        if ((currentAudioTime >= 57.0f && currentAudioTime <= 158.0f))
        {
            if (freqBand[1] * 10 > 55 && canSpawn) // Check if spawning is allowed
            {
                // lastSpawnTime is shared, so a spawn from any check restarts this 5 s wait.
                if (currentAudioTime - lastSpawnTime > 5f) // Spawns every 5s
                {
                    spawnerScript.Hover1Line(0);
                    spawnerScript.Hover1Line(2);
                    lastSpawnTime = currentAudioTime;
                    canSpawn = false; // reset the flag when the ball is hovered
                }
            }
            else if (freqBand[1] * 10 < 54)
            {
                canSpawn = true; // Allow spawning when the ball is not hovered
            }
        }
        
        //spawns Zigzag
        if ((currentAudioTime >= 75.0f && currentAudioTime <= 163.0f))
        {
            if (freqBand[1] * 10 > 50 && canSpawn) // Check if spawning is allowed
            {
                if (currentAudioTime - lastSpawnTime > 5f) // Spawns every 5s
                {
                    spawnerScript.Zigzag();
                    lastSpawnTime = currentAudioTime;
                    canSpawn = false; // reset the flag when the ball is hovered
                }
            }
            else if (freqBand[1] * 10 < 45)
            {
                canSpawn = true; // Allow spawning when the ball is not hovered
            }
        }

        if ((currentAudioTime >= 78.0f && currentAudioTime <= 110.0f)
            || (currentAudioTime >= 132.0f && currentAudioTime <= 148.0f)
            || (currentAudioTime >= 165.0f && currentAudioTime <= 179.0f))
        {
            // Uses canSpawn2, so this arming is independent of the canSpawn checks.
            if (freqBand[1] * 10 > 20 && canSpawn2) // Check if the ball is hovered and spawning is allowed
            {
                if (currentAudioTime - lastSpawnTime > 3f) // Spawns every 3 s
                {
                    // Alternate between methods
                    if (useHoverLineDown)
                    {
                        spawnerScript.HoverLinedown(0);
                        spawnerScript.HoverLinedown(3);
                    }
                    else
                    {
                        spawnerScript.Hover1Line(0);
                        spawnerScript.Hover1Line(2);
                    }

                    // Toggle the state for the next call
                    useHoverLineDown = !useHoverLineDown;

                    lastSpawnTime = currentAudioTime;
                    canSpawn2 = false; // Reset the flag when the ball is hovered
                }
            }
            else if (freqBand[1] * 10 < 18)
            {
                canSpawn2 = true; // Allow spawning when the ball is not hovered
            }
        }
    }

    void Check3(float currentAudioTime)
    {
        //Hover h
        if ((currentAudioTime >= 156.0f && currentAudioTime <= 177.0f)) // freqBand[2]: random from 30-45     
        {
            if (freqBand[2] * 10 > 20 && canSpawn) // Check if the ball is hovered and spawning is allowed
            {
                if (currentAudioTime - lastSpawnTime > 1f) // Injury prevention: spawns every 1s at most
                {
                    spawnerScript.HoverSideCenter();
                    lastSpawnTime = currentAudioTime;
                    canSpawn = false; // reset the flag when the ball is hovered
                }
            }
            else if (freqBand[2] * 10 < 15)
            {
                canSpawn = true; // Allow spawning when the ball is not hovered
            }
        }
    }

    void Check4(float currentAudioTime)
    {
        if ((currentAudioTime >= 166.0f && currentAudioTime <= 185.0f)) // freqBand[3] many small spikes
        {
            if (freqBand[3] * 10 > 8f && canSpawn) // Check if the ball is hovered and spawning is allowed
            {
                if (currentAudioTime - lastSpawnTime > 3f) // Spawns every 3 s
                {
                    spawnerScript.RandomPress();
                    lastSpawnTime = currentAudioTime;
                    canSpawn = false; // reset the flag when the ball is hovered
                }
            }
            else if (freqBand[3] * 10 < 5) // no spikes
            {
                canSpawn = true; // Allow spawning when the ball is not hovered
            }
        }
    }

    /// <summary>
    /// Shares canSpawn2 with the third block of Check2, so either one disarms the other.
    /// </summary>
    void Check6(float currentAudioTime)
    {
        if ((currentAudioTime >= 74.0f && currentAudioTime <= 134.0f))
        {
            if (freqBand[5] * 10 > 50 && canSpawn2) // Check if the ball is hovered and spawning is allowed
            {
                if (currentAudioTime - lastSpawnTime > 3f) // Spawns every 3 s  
                {
                    spawnerScript.HoverLinedown(0);
                    spawnerScript.HoverLinedown(3);
                    lastSpawnTime = currentAudioTime;
                    canSpawn2 = false; // Reset the flag when the ball is hovered
                }
            }
            else if (freqBand[5] * 10 < 45)
            {
                canSpawn2 = true; // Allow spawning when the ball is not hovered
            }
        }
    }

    void Check7(float currentAudioTime)
    {
        // Timestamps of two monotonic increased uprisings
        if ((currentAudioTime >= 30.0f && currentAudioTime <= 41.0f))
        {
            if (freqBand[6] * 10 > 30 && canSpawn) // Check if the ball is hovered and spawning is allowed
            {
                if (currentAudioTime - lastSpawnTime > 0.7f) // Spawns every 0,7 s         
                {
                    spawnerScript.PressSideCenter();
                    lastSpawnTime = currentAudioTime;
                    canSpawn = false; // reset the flag when the ball is hovered
                }
            }
            else if (freqBand[6] * 10 < 29)
            {
                canSpawn = true; // Allow spawning when the ball is not hovered
            }
        }

        // A higher threshold than the 30..41 window uses the same band and spawn.
        if ((currentAudioTime >= 46.0f && currentAudioTime <= 57.0f))
        {
            if (freqBand[6] * 10 > 55 && canSpawn) // Check if the ball is hovered and spawning is allowed
            {
                if (currentAudioTime - lastSpawnTime > 0.7f) // Spawns every 0,7 s
                {
                    spawnerScript.PressSideCenter();
                    lastSpawnTime = currentAudioTime;
                    canSpawn = false; // reset the flag when the ball is hovered
                }
            }
            else if (freqBand[6] * 10 < 50)
            {
                canSpawn = true; // Allow spawning when the ball is not hovered
            }
        }
    }
}
