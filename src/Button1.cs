/*
 * Spawns a timed target that the player must click before its countdown ends. Start counts the
 * spawn in ScoreManager and starts the countdown. OnClick awards score_max once and plays the
 * animation; after a short delay it removes the arrow, spawns a click burst and destroys the
 * object. If the countdown ends with no click, it reports zero points and spawns a death burst
 * instead. Particle clones are cleaned up by a coroutine run on ScoreManager, so cleanup continues
 * after this object is gone.
 */
using System.Collections;
using UnityEngine;
using Valve.VR;


public class Button1 : MonoBehaviour
{
    public float delay;
    /// <summary>
    /// Scene objects found by tag in Start and used as templates: each burst is an Instantiate
    /// copy, so the tagged originals stay in the scene.
    /// </summary>
    private GameObject particle_death;
    private GameObject particle_clicked;
    public int score_max;
    /// <summary>
    /// Set once by OnClick. It stops a second click from scoring and tells the countdown whether to
    /// report a miss.
    /// </summary>
    private bool wasClicked = false;
    private float spawnTime;
    private ScoreManager scoreManager;

    public Animator animator;
    public string animationName = "Button_1_anim";

    public GameObject arrow;

    void Start()
    {
        scoreManager = ScoreManager.Instance;

        if (scoreManager == null)
        {
            Debug.LogError("ScoreManager not found in the scene!");
        }
        particle_death = GameObject.FindWithTag("particle_death");
        particle_clicked = GameObject.FindWithTag("particle_clicked");
        scoreManager?.RegisterSpawn(score_max);
        spawnTime = Time.timeSinceLevelLoad;
        StartCoroutine(DeleteAfterDelay(delay));

    }

    IEnumerator DeleteAfterDelay(float delay)
    {
        yield return new WaitForSeconds(delay);

        // A click destroys this object about 1.07 s later, which also stops this coroutine. So a
        // miss is reported only when the countdown ends before any click.
        if (!wasClicked)
        {
            if (scoreManager != null)
            {
                scoreManager = ScoreManager.Instance; // نتأكد أن المرجع موجود دائمًا
                // Zero points leaves the hit count unchanged but makes ScoreManager recompute the
                // percentage, so an expired target lowers it.
                scoreManager.AddScore(0);
            }
            GameObject clone_death = Instantiate(particle_death, transform.position, transform.rotation);
            PlayParticles(clone_death);
        }
        Destroy(gameObject);
    }

    public void OnClick()
    {
        if (wasClicked) return;
        wasClicked = true;

        // التفاعل مرة واحدة وإضافة النقاط


        scoreManager?.AddScore(score_max);


        animator.Play(animationName,0,0);
        StartCoroutine(HandleClickFeedback());
    }

    IEnumerator HandleClickFeedback()
    {
        // The total delay before destruction is 0.27 s plus 0.8 s, about 1.07 s after the click.
        yield return new WaitForSeconds(0.27f);
        Destroy(arrow);
        yield return new WaitForSeconds(0.8f);

        GameObject clone_clicked = Instantiate(particle_clicked, transform.position, Quaternion.identity);

        PlayParticles(clone_clicked);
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
            // Started on ScoreManager because coroutines on this component stop when
            // Destroy(gameObject) runs. This requires ScoreManager.Instance to exist.
            ScoreManager.Instance.StartCoroutine(DestroyAfterPlaying(particle, ps.main.duration));
        }
    }

    IEnumerator DestroyAfterPlaying(GameObject particle, float delay)
    {
        yield return new WaitForSeconds(delay);
        // Waits out main.duration, then polls once per frame until the system and its children
        // have no live particles. Unity's null check also ends the loop if the clone was destroyed
        // elsewhere.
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
        SteamVR_Actions.default_Haptic.Execute(
            0f, // Delay
            0.15f, // Duration
            150f, // Frequency
            0.8f, //Amplitude
            hand
        );
    }
}
