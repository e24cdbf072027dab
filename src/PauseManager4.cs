/*
 * Controls pausing, resuming and restarting a level's music. It stores the AudioSource position on
 * pause, writes it back on resume and forwards each change to VisualEvents4 so that spawn timing
 * stays in step. Both restarts also play the video, enable the static panels and reset progress
 * through ScoreManager. Pausing and both restarts sweep the scene and destroy cloned objects
 * carrying particle or button tags.
 */
using UnityEngine;
using UnityEngine.Video;

public class PauseManager4 : MonoBehaviour
{
    public AudioSource audioSource;
    public GameObject pausePanel;
    public GameObject[] staticPanels; // Массив для всех Static панелей
    public VisualEvents4 visualEventsScript;

    public VideoPlayer videoPlayer;

    private bool isPaused = false;
    private float pauseTime = 0f;

    void Start()
    {
        pausePanel.SetActive(false);
        isPaused = false;
    }

    public void PauseGame()
    {
        // If the game is already paused, this returns at once, so a second press cannot overwrite
        // pauseTime with the paused position.
        if (isPaused) return;

        isPaused = true;
        pauseTime = audioSource.time;
        audioSource.Pause();

        if (visualEventsScript != null)
        {
            visualEventsScript.OnAudioPaused();
        }

        pausePanel.SetActive(true);



        GameObject[] allGameObjects = GameObject.FindObjectsOfType<GameObject>();

        foreach (var obj in allGameObjects)
        {
            if (obj == null) continue;

            // A clone is removed only when its name contains (Clone), it carries a listed tag and
            // it lives in a valid scene. Its hideFlags must also lack some HideAndDontSave bit,
            // since HasFlag needs every bit set to return true.
            bool isCloneObject = obj.name.Contains("(Clone)");
            bool isInSceneObject = obj.scene.IsValid();
            bool isNotSystemObject = !obj.hideFlags.HasFlag(HideFlags.HideAndDontSave);

            bool hasTag = obj.CompareTag("particle_clicked") || obj.CompareTag("particle_death") ||
                          obj.CompareTag("ButtonUI") || obj.CompareTag("ButtonUI_hover");

            if (isCloneObject && hasTag && isInSceneObject && isNotSystemObject)
            {
                Destroy(obj);
            }
        }
    }
    public void ResumeGame()
    {
        if (!isPaused) return;

        isPaused = false;
        // The position from PauseGame is restored before Play so the clip continues where it was
        // stopped. The visual events receive that same value.
        audioSource.time = pauseTime;
        audioSource.Play();

        if (visualEventsScript != null)
        {
            visualEventsScript.OnAudioResumed(pauseTime);
        }

        pausePanel.SetActive(false);
    }
    public void RestartAudioMidlle()
    {
        // There is no isPaused guard, so this restarts from either state and resets the flag
        // itself. Its sweep destroys only particle clones and keeps ButtonUI and ButtonUI_hover
        // clones, unlike the other two sweeps.
        videoPlayer.Play();

        isPaused = false;
        audioSource.Stop();

        audioSource.time = 0f;
        audioSource.Play();

        if (visualEventsScript != null)
        {
            visualEventsScript.OnAudioRestarted();
        }

        pausePanel.SetActive(false);

        SetStaticPanelsActive(true);
        ScoreManager.Instance.ResetCurrentProgress();

        GameObject[] allGameObjects = GameObject.FindObjectsOfType<GameObject>();

        foreach (var obj in allGameObjects)
        {
            if (obj == null) continue;

            bool isCloneObject = obj.name.Contains("(Clone)");
            bool isInSceneObject = obj.scene.IsValid();
            bool isNotSystemObject = !obj.hideFlags.HasFlag(HideFlags.HideAndDontSave);

            bool hasTag = obj.CompareTag("particle_clicked") || obj.CompareTag("particle_death");

            if (isCloneObject && hasTag && isInSceneObject && isNotSystemObject)
            {
                Destroy(obj);
            }
        }
    }
    public void RestartAudioFinished()
    {
        videoPlayer.Play();

        isPaused = false;
        audioSource.Stop();

        audioSource.time = 0f;
        audioSource.Play();

        if (visualEventsScript != null)
        {
            visualEventsScript.OnAudioRestarted();
        }

        pausePanel.SetActive(false);

        SetStaticPanelsActive(true);
        // The best result is saved while the run's progress is still in place, and only then is
        // progress reset.
        ScoreManager.Instance.SaveBestResult();
        ScoreManager.Instance.ResetCurrentProgress();

        GameObject[] allGameObjects = GameObject.FindObjectsOfType<GameObject>();

        foreach (var obj in allGameObjects)
        {
            if (obj == null) continue;

            bool isCloneObject = obj.name.Contains("(Clone)");
            bool isInSceneObject = obj.scene.IsValid();
            bool isNotSystemObject = !obj.hideFlags.HasFlag(HideFlags.HideAndDontSave);

            bool hasTag = obj.CompareTag("particle_clicked") || obj.CompareTag("particle_death") ||
                          obj.CompareTag("ButtonUI") || obj.CompareTag("ButtonUI_hover");

            if (isCloneObject && hasTag && isInSceneObject && isNotSystemObject)
            {
                Destroy(obj);
            }
        }

    }

    /// <summary>
    /// Entries left null in staticPanels are skipped rather than dereferenced.
    /// </summary>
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
