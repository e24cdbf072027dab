using UnityEngine;
using TMPro;


public class ShowTimeEnd : MonoBehaviour
{
    public TMP_Text gameClockDisplay;
    public AudioSource audioSource;
    
    void Update()
    {
        ShowTime();
    }

    void ShowTime()
    {
        if (audioSource != null && audioSource.clip != null && audioSource.isPlaying)
        {
            // Get the time left in the clip from the audio source
            int timeRemaining = Mathf.CeilToInt(audioSource.clip.length - audioSource.time);

            // Update the UI text element to show the time left
            gameClockDisplay.text = timeRemaining.ToString() + "s";
        }
        else
        {
            gameClockDisplay.text = "0s";
        }
    }
}
