using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Valve.VR;

/// <summary>
/// Timed target: counts itself with ScoreManager on spawn, then scores score_max if clicked before
/// delay seconds pass, or 0 if it expires.
/// </summary>
public class PressButton : MonoBehaviour
{
    public float delay;
    private GameObject particle_death;
    private GameObject particle_clicked;

    public int score_max = 0;

    private bool wasClicked = false;

    private float spawnTime;

    private ScoreManager scoreManager;


    // Start is called before the first frame update
    void Start()
    {
        scoreManager = ScoreManager.Instance;
        if (scoreManager == null)
        {
            Debug.LogError("ScoreManager not found in the scene!");
        }

        particle_death = GameObject.FindWithTag("particle_death");
        particle_clicked = GameObject.FindWithTag("particle_clicked");

        if (scoreManager != null)
        {
            // Registered once per spawn, so every target reports exactly one AddScore, either on
            // click or on expiry.
            scoreManager.RegisterSpawn(score_max);
        }

        // Record the spawn time
        spawnTime = Time.timeSinceLevelLoad;
        StartCoroutine(DeleteAfterDelay(delay));
    }

    IEnumerator DeleteAfterDelay(float delay)
    {
        yield return new WaitForSeconds(delay);
        // A clicked target is already destroyed, so this branch only runs for targets that timed
        // out.
        if (!wasClicked) // Check if it wasn't clicked
        {
            if (scoreManager != null)
            {
                scoreManager = ScoreManager.Instance;
                // Reports a miss as a zero-point result so the spawn registered in Start is still
                // resolved.
                scoreManager.AddScore(0);
            }
            // Instantiate the particle effect at the position and rotation of the button
            GameObject particleInstance = Instantiate(particle_death, transform.position, transform.rotation);
            PlayParticles(particleInstance);
        }

        Destroy(gameObject);
    }

    public void OnClick()
    {
        // Guards against double scoring when OnClick fires more than once before destruction takes
        // effect.
        if (wasClicked)
        {
            return;
        }

        wasClicked = true;

        if (scoreManager != null)
        {
            scoreManager.AddScore(score_max);
        }
        SendHapticFeedback();
        GameObject particleInstance = Instantiate(particle_clicked, transform.position, Quaternion.identity);
        PlayParticles(particleInstance);
        // Destroy only takes effect at frame end, so the object is also deactivated to hide it at
        // once.
        Destroy(gameObject);
        gameObject.SetActive(false);
    }

    private void PlayParticles(GameObject particle)
    {
        ParticleSystem ps = particle.GetComponent<ParticleSystem>();
        if (ps != null)
        {
            ps.Clear(); // Clear any previous particles
            ps.Stop();  // Stop the particle system to ensure a clean start
            ps.Play();
            // The coroutine runs on ScoreManager, so it outlives this button, which is destroyed
            // right after.
            ScoreManager.Instance.StartCoroutine(DestroyAfterPlaying(particle, ps.main.duration));
        }
    }

    IEnumerator DestroyAfterPlaying(GameObject particle, float delay)
    {
        // Wait for the main duration of the particle system
        yield return new WaitForSeconds(delay);

        // Keep checking if the particle system is still playing or has particles alive
        while (particle != null && particle.GetComponent<ParticleSystem>().IsAlive(true))
        {
            yield return null;
        }

        // Once the particle system has finished, destroy it
        if (particle != null)
        {
            Destroy(particle);
        }
    }
    void SendHapticFeedback()
    {
        SteamVR_Input_Sources inputSource =  SteamVR_Input_Sources.Any;
        // Arguments are delay 0, duration 0.15 s, frequency 150, amplitude 0.8, sent to any
        // controller.
        SteamVR_Actions.default_Haptic.Execute(0, 0.15f, 150, 0.8f, inputSource);
    }
}
