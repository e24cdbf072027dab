/*
 * Plays a one-shot button sound from a persistent singleton. PlaySoundButton clones the
 * soundFXObject AudioSource, gives it audioclip at the fixed volume and destroys the clone once
 * the clip length has passed. Overlapping presses therefore each get their own source.
 */
using UnityEngine;

public class SoundFXManager : MonoBehaviour
{
    public static SoundFXManager Instance;

    public AudioSource soundFXObject;
    public AudioClip audioclip;
    public float volume = 1.0f; // صوت ثابت لجميع المراحل فل لعبة

    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
    }

    // تشغيل صوت الزر بشكل منفصل عن الصوت الخلفي
    public void PlaySoundButton()
    {
        if (audioclip != null)
        {
            AudioSource audioSource = Instantiate(soundFXObject, gameObject.transform.position, Quaternion.identity);
            audioSource.clip = audioclip;
            audioSource.volume = volume;
            audioSource.Play();
            // The destroy delay is clip.length in seconds, so the clone is removed as playback
            // ends.
            Destroy(audioSource.gameObject, audioSource.clip.length);

        }
        else
        {
            Debug.LogWarning("AudioClip is null. Cannot play sound effect.");
        }
    }
}
