/*
 * Handles pause, resume and two restart paths for a level's music. It saves and restores the
 * AudioSource position, toggles the pause panel and tells VisualEvents3 about each change so that
 * spawn timing follows the audio. The restarts also replay the video, show the static panels again
 * and reset progress through ScoreManager. Pausing and both restarts destroy tagged clone objects
 * left in the scene.
 */
using UnityEngine;
using UnityEngine.Video;

public class PauseManager3 : MonoBehaviour
{
    public AudioSource audioSource;
    public GameObject pausePanel;
    public GameObject[] staticPanels; // Массив для всех Static панелей
    public VisualEvents3 visualEventsScript;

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
        // A repeated pause returns here, so pauseTime keeps the first position it captured until
        // ResumeGame runs.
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

            // An object is destroyed only if it has a (Clone) name, one of the listed tags and a
            // valid scene, which rules out prefab assets. Its hideFlags must also lack at least
            // one HideAndDontSave bit, because HasFlag is true only when every bit is set.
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
        // Writing the saved position back before Play makes playback continue where PauseGame
        // stopped it, and the same value is passed on to the visual events.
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
        // This works whether the game is paused or playing, and it clears isPaused directly. Its
        // sweep below leaves ButtonUI and ButtonUI_hover clones in place, unlike the pause sweep
        // and the finished-restart sweep.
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
        // Saving first records the best result before ResetCurrentProgress clears the run.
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
    /// Null slots in staticPanels are skipped, so an empty inspector entry does not throw.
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
