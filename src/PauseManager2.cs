/*
 * Controls pause, resume and restart for the level whose visuals are driven by VisualEvents2,
 * keeping audio, video, panels and ScoreManager progress consistent. pauseTime and isPaused
 * connect PauseGame to ResumeGame, so resuming returns to the paused position and duplicate calls
 * do nothing. Each restart rewinds the audio to zero, plays the video, resets the listener and
 * score progress, and destroys clone objects left in the scene.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.Video;

public class PauseManager2 : MonoBehaviour
{
    public AudioSource audioSource; // AudioSource object assigned in the inspector
    public GameObject pausePanel; // Panel that appears when the game is paused
    public GameObject[] staticPanels; // Panels that should always be visible
    public VisualEvents2 visualEventsScript; // Reference to the VisualEvents script
    /// <summary>
    /// Started by both restart methods; PauseGame leaves it running.
    /// </summary>
    public VideoPlayer videoPlayer;
    private bool isPaused = false; // Whether the game is currently paused
    private float pauseTime; // The time when the game was paused

    void Start()
    {
        pausePanel.SetActive(false); // Hide the pause panel on game start
        isPaused = false; // Ensure the game isn't paused on start
    }

    public void PauseGame()
    {
        // A repeated pause would otherwise replace the saved position with the position it was
        // paused at.
        if (isPaused) return;

        isPaused = true;
        pauseTime = audioSource.time;
        audioSource.Pause();

        if (visualEventsScript != null)
        {
            visualEventsScript.OnAudioPaused();
        }

        pausePanel.SetActive(true); // Show the pause panel
                                    // Destroy particles during pause
        GameObject[] allObjects = Resources.FindObjectsOfTypeAll<GameObject>();

        foreach (GameObject obj in allObjects)
        {
            if (obj == null) continue;

            bool isClone = obj.name.Contains("(Clone)");
            bool inScene = obj.scene.IsValid();
            bool isVisible = !obj.hideFlags.HasFlag(HideFlags.DontSave);
            // The pause sweep here removes only particle clones, so button clones stay while
            // paused.
            bool hasTag =
                obj.CompareTag("particle_clicked") ||
                obj.CompareTag("particle_death");

            if (isClone && hasTag && inScene && isVisible)
            {
                Destroy(obj);
            }
        }
    }

    public void ResumeGame()
    {
        if (!isPaused) return;

        isPaused = false;
        // Seeks back before Play and before OnAudioResumed, so the listener sees the restored
        // position.
        audioSource.time = pauseTime;
        audioSource.Play();

        if (visualEventsScript != null)
        {
            visualEventsScript.OnAudioResumed(pauseTime);
        }

        pausePanel.SetActive(false); // Hide the pause panel
    }

    public void RestartAudioMidlle()
    {
        videoPlayer.Play();
        // Set without checking, so a later PauseGame is not blocked by a stale true value.
        isPaused = false;
        audioSource.Stop();
        audioSource.time = 0;
        audioSource.Play();

        if (visualEventsScript != null)
        {
            visualEventsScript.OnAudioRestarted();
        }

        pausePanel.SetActive(false);

        SetStaticPanelsActive(true);
        ScoreManager.Instance.ResetCurrentProgress();

        GameObject[] allObjects = Resources.FindObjectsOfTypeAll<GameObject>();

        foreach (GameObject obj in allObjects)
        {
            if (obj == null) continue;

            bool isClone = obj.name.Contains("(Clone)");
            bool inScene = obj.scene.IsValid();
            bool isVisible = !obj.hideFlags.HasFlag(HideFlags.DontSave);
            // Unlike the pause sweep, the mid-track restart also removes ButtonUI and
            // ButtonUI_hover clones.
            bool hasTag =
                obj.CompareTag("particle_clicked") ||
                obj.CompareTag("particle_death") ||
                 obj.CompareTag("ButtonUI") ||
                obj.CompareTag("ButtonUI_hover");



            if (isClone && hasTag && inScene && isVisible)
            {
                Destroy(obj);
            }
        }
    }
    /// <summary>
    /// Same steps as the mid-track restart, with SaveBestResult placed ahead of
    /// ResetCurrentProgress.
    /// </summary>
    public void RestartAudioFinished()
    {
        videoPlayer.Play();
        isPaused = false;
        audioSource.Stop();
        audioSource.time = 0;
        audioSource.Play();

        if (visualEventsScript != null)
        {
            visualEventsScript.OnAudioRestarted();
        }

        pausePanel.SetActive(false);

        SetStaticPanelsActive(true);
        ScoreManager.Instance.SaveBestResult();
        ScoreManager.Instance.ResetCurrentProgress();

        GameObject[] allObjects = Resources.FindObjectsOfTypeAll<GameObject>();

        foreach (GameObject obj in allObjects)
        {
            if (obj == null) continue;

            bool isClone = obj.name.Contains("(Clone)");
            bool inScene = obj.scene.IsValid();
            bool isVisible = !obj.hideFlags.HasFlag(HideFlags.DontSave);
            bool hasTag =
                obj.CompareTag("particle_clicked") ||
                obj.CompareTag("particle_death") ||
                 obj.CompareTag("ButtonUI") ||
                obj.CompareTag("ButtonUI_hover");



            if (isClone && hasTag && inScene && isVisible)
            {
                Destroy(obj);
            }
        }
    }

    private void SetStaticPanelsActive(bool active)
    {
        // Set the active state of all static panels
        foreach (var staticPanel in staticPanels)
        {
            // Null slots in staticPanels are skipped instead of throwing.
            if (staticPanel != null)
            {
                staticPanel.SetActive(active);
            }
        }
    }
}
