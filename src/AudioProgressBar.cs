using UnityEngine;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// Mirrors the AudioSource playback position on a slider and in two text fields every frame.
/// </summary>
public class AudioProgressBar : MonoBehaviour
{
    public AudioSource audioSource; // Assign your AudioSource here
    public Slider progressSlider;   // Assign your UI Slider here
    public TMP_Text timeText;         // Assign your UI Text for showing elapsed time here
    public TMP_Text allTimeText;

    void Update()
    {
        // Skips the update when no clip is set; audioSource itself must be assigned or this
        // throws.
        if (audioSource.clip != null)
        {

            // The slider's range is in seconds, so its value can take audioSource.time directly.
            progressSlider.maxValue = audioSource.clip.length;
            progressSlider.value = audioSource.time;

            // Update the time text
            timeText.text = FormatTime(audioSource.time);
            allTimeText.text = FormatTime(audioSource.clip.length);
        }
    }

    // Format the time as minutes:seconds
    string FormatTime(float timeInSeconds)
    {
        // For example 125.7 s gives 2 minutes and 5 seconds, shown as "2:05".
        int minutes = Mathf.FloorToInt(timeInSeconds / 60);
        int seconds = Mathf.FloorToInt(timeInSeconds % 60);
        return string.Format("{0}:{1:00}", minutes, seconds);
    }
}
