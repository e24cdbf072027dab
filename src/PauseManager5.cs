using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Video;

/// <summary>
/// Handles pause, resume and the two restart paths for level 5, keeping the audio, the visualizer
/// state and the score in step.
/// </summary>
public class PauseManager5 : MonoBehaviour
{
    public AudioSource audioSource;  // Reference to the AudioSource containing the song
    public GameObject pausePanel;
    public GameObject[] staticPanels;
    public VisualEvents5 visualEventsScript;  // Reference to VisualEvents script
    public VideoPlayer videoPlayer;

    private bool isPaused = false;
    private float pauseTime;

    void Start()
    {
        pausePanel.SetActive(false);
        isPaused = false;
    }

    // Function to pause the audio
    public void PauseGame()
    {
        if (isPaused) return;  // Do nothing if already paused

        isPaused = true;
        // The position is saved here so resume can start the clip from the same point.
        pauseTime = audioSource.time;
        audioSource.Pause();  // Pause the audio

        if (visualEventsScript != null)
        {
            visualEventsScript.OnAudioPaused();  // Notify the visualizer to handle pause
        }

        pausePanel.SetActive(true);

        // Destroy objects with specific names and tags
        foreach (GameObject obj in Resources.FindObjectsOfTypeAll<GameObject>())
        {
            if (obj == null) continue;

            bool nameCond = obj.name.Contains("(Clone)");
            bool sceneCond = obj.scene.IsValid();
            bool visibleCond = !obj.hideFlags.HasFlag(HideFlags.DontSave);
            bool tagCond = obj.CompareTag("particle_clicked") || 
                           obj.CompareTag("particle_death") ||
                           obj.CompareTag("ButtonUI") ||
                           obj.CompareTag("ButtonUI_hover");

            if (nameCond && tagCond && sceneCond && visibleCond)
            {
                Object.Destroy(obj);
            }
        }
    }

    // Function to resume the audio
    public void ResumeGame()
    {
        if (!isPaused) return;  // Do nothing if not paused

        isPaused = false;
        // Putting the time back before Play keeps the visualizer's drift measure at zero in
        // OnAudioResumed.
        audioSource.time = pauseTime;  // Set the resume time to where the audio was paused
        audioSource.Play();  // Resume the audio

        if (visualEventsScript != null)
        {
            // This must come after Play, since the visualizer reads audioSource.time to compute
            // the drift.
            visualEventsScript.OnAudioResumed(pauseTime);  // Notify the visualizer to resume
        }

        pausePanel.SetActive(false);
    }

    // Restart Middle: just stop, reset, clear – don’t save
    public void RestartAudioMidlle()
    {
        videoPlayer.Play();
        isPaused = false;
        audioSource.Stop();
        // The time is reset between Stop and Play so playback starts from zero; the visualizer
        // then skips one frame because the time went backwards.
        audioSource.time = 0f;
        audioSource.Play();

        if (visualEventsScript != null)
            visualEventsScript.OnAudioRestarted();

        pausePanel.SetActive(false);
        SetStaticPanelsActive(true);
        // Clears progress without saving it, unlike the finished restart below.
        ScoreManager.Instance.ResetCurrentProgress();

        // Destroy particle_* clones
        foreach (GameObject obj in Resources.FindObjectsOfTypeAll<GameObject>())
        {
            if (obj == null) continue;
            bool nameCond = obj.name.Contains("(Clone)");
            bool sceneCond = obj.scene.IsValid();
            bool visibleCond = !obj.hideFlags.HasFlag(HideFlags.DontSave);
            // Unlike pause and the finished restart, this leaves ButtonUI clones in the scene.
            bool tagCond = obj.CompareTag("particle_clicked") || obj.CompareTag("particle_death");

            if (nameCond && tagCond && sceneCond && visibleCond)
            {
                Object.Destroy(obj);
            }
        }
    }

    // Restart Finished: save high score, then do what RestartAudioMidlle does
    public void RestartAudioFinished()
    {
        videoPlayer.Play();
        isPaused = false;
        audioSource.Stop();
        audioSource.time = 0f;
        audioSource.Play();

        if (visualEventsScript != null)
            visualEventsScript.OnAudioRestarted();

        pausePanel.SetActive(false);
        SetStaticPanelsActive(true);

        // Now save the final BestScore / BestPercentage
        ScoreManager.Instance.SaveBestResult();
        ScoreManager.Instance.ResetCurrentProgress();

        // Destroy particle/UI clones
        foreach (GameObject obj in Resources.FindObjectsOfTypeAll<GameObject>())
        {
            if (obj == null) continue;
            bool nameCond = obj.name.Contains("(Clone)");
            bool sceneCond = obj.scene.IsValid();
            bool visibleCond = !obj.hideFlags.HasFlag(HideFlags.DontSave);
            bool tagCond = obj.CompareTag("particle_clicked") || 
                           obj.CompareTag("particle_death") ||
                           obj.CompareTag("ButtonUI") ||
                           obj.CompareTag("ButtonUI_hover");

            if (nameCond && tagCond && sceneCond && visibleCond)
            {
                Object.Destroy(obj);
            }
        }
    }
    
    private void SetStaticPanelsActive(bool active)
    {
        foreach (GameObject panel in staticPanels)
        {
            if (panel != null)
            {
                panel.SetActive(active);
            }
        }
    }
}
