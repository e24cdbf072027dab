using UnityEngine;
using UnityEngine.UI; // For the UI Button component

/// <summary>
/// Pauses or resumes the background music and swaps the button icon to match.
/// </summary>
public class BgMusic_On_Off : MonoBehaviour
{
    public AudioSource bgMusicSource; // Reference to your background music AudioSource
    public Image buttonImage;        // Reference to the button's Image component
    public Sprite iconMusicOn;       // Sprite to show when music is playing
    public Sprite iconMusicOff;      // Sprite to show when music is paused

    /// <summary>
    /// Starts as true, so the first toggle pauses; this is correct only if the music is already
    /// playing.
    /// </summary>
    private bool isMusicPlaying = true;

    public void ToggleMusic()
    {
        if (isMusicPlaying)
        {
            bgMusicSource.Pause();            // Pause the music
            buttonImage.sprite = iconMusicOff; // Change to the "Music Off" icon
        }
        else
        {
            // Play after Pause carries on from the paused position rather than starting over.
            bgMusicSource.Play();            // Play the music
            buttonImage.sprite = iconMusicOn;  // Change to the "Music On" icon
        }

        isMusicPlaying = !isMusicPlaying;
    }
}
