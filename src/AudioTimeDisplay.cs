using UnityEngine;
using TMPro;

public class AudioTimeDisplay : MonoBehaviour
{
    public TMP_Text timeDisplay;
    public AudioSource audioSource;

    void Update()
    {
        // Rounds down, so 4.9 s played shows "4s"; a stopped or unassigned source shows "0s".
        if (audioSource != null && audioSource.clip != null && audioSource.isPlaying)
        {
            // Get the current time from the audio source
            float currentTime = audioSource.time;

            // Update the UI text element to show the current time
            timeDisplay.text = Mathf.FloorToInt(currentTime).ToString() + "s";
        }
        else
        {
            timeDisplay.text = "0s";
        }
    }
}
