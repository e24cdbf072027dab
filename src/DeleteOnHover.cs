/*
 * Spawns a target that scores as soon as the pointer first enters it, with no click needed.
 * OnPointerEnter awards score_max once, plays haptics and a click burst, and destroys the object.
 * If the countdown started in Start ends first, ScoreManager gets zero points and a death burst is
 * spawned. Each spawn is counted with ScoreManager for the hit percentage.
 */
using System.Collections;
using UnityEngine;
using Valve.VR;

public class DeleteOnHover : MonoBehaviour
{
    public float delay;
    private ScoreManager scoreManager;
    public int score_max;
    private GameObject particle_death;
    private GameObject particle_clicked;
    /// <summary>
    /// Stops a second enter event in the same frame from scoring again, since Destroy only takes
    /// effect at the end of the frame.
    /// </summary>
    private bool wasHovered = false;
    private float spawnTime;

    void Start()
    {
        scoreManager = ScoreManager.Instance;
        particle_death = GameObject.FindWithTag("particle_death");
        particle_clicked = GameObject.FindWithTag("particle_clicked");
        spawnTime = Time.timeSinceLevelLoad;
        StartCoroutine(DeleteAfterDelay(delay));
        scoreManager?.RegisterSpawn(score_max);
    }

    IEnumerator DeleteAfterDelay(float delay)
    {
        yield return new WaitForSeconds(delay);

        if (!wasHovered)
        {
            // Re-reads the singleton before reporting the miss; the ?. skips scoring when no
            // ScoreManager exists.
            scoreManager = ScoreManager.Instance;
            scoreManager?.AddScore(0);

            GameObject clone_death = Instantiate(particle_death, transform.position, transform.rotation);
            PlayParticles(clone_death);
        }
        Destroy(gameObject);
    }

    public void OnPointerEnter()
    {
        if (wasHovered) return;
        wasHovered = true;

        GameObject clone_clicked = Instantiate(particle_clicked, transform.position, transform.rotation);
        SendHapticFeedback();
        PlayParticles(clone_clicked);
        scoreManager?.AddScore(score_max);
        SendHapticFeedback();
        Destroy(gameObject);
    }

    void PlayParticles(GameObject particle)
    {
        ParticleSystem ps = particle.GetComponent<ParticleSystem>();
        if (ps != null)
        {
            ps.Clear();
            ps.Stop();
            ps.Play();
            // Cleanup runs on ScoreManager because this object is destroyed right after the burst
            // starts.
            ScoreManager.Instance.StartCoroutine(DestroyAfterPlaying(particle, ps.main.duration));
        }
    }

    IEnumerator DestroyAfterPlaying(GameObject particle, float delay)
    {
        yield return new WaitForSeconds(delay);
        // Ends when no particle remains alive in the clone or its children, or when the clone has
        // already been destroyed.
        while (particle != null && particle.GetComponent<ParticleSystem>().IsAlive(true))
        {
            yield return null;
        }
        if (particle != null)
        {
            Destroy(particle);
        }
    }

    void SendHapticFeedback()
    {
        var hand = SteamVR_Input_Sources.Any;
        SteamVR_Actions.default_Haptic.Execute(0f, 0.15f, 150f, 0.8f, hand);
    }
}
