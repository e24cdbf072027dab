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
            // Get the current time from the audio source
            int timeElapsed = Mathf.CeilToInt(audioSource.clip.length - audioSource.time);

            // Update the UI text element to show the current time
            gameClockDisplay.text = timeElapsed.ToString() + "s";
        }
        else
        {
            gameClockDisplay.text = "0s";
        }
    }
}
