/*
 * Spawns a target that needs requiredClicks clicks, spaced at least clickCooldown apart, before
 * its countdown ends. Each accepted click grows the object from startScale toward 1.3. The final
 * click awards score_max, triggers haptics, spawns a click burst and destroys the object at once.
 * If the countdown ends first, ScoreManager gets zero points and a death burst is spawned. Each
 * spawn is registered with ScoreManager in Start, so it can compute the hit percentage.
 */
using System.Collections;
using UnityEngine;
using Valve.VR;

public class Button20Press : MonoBehaviour
{
    public float delay;
    public int score_max;
    public int requiredClicks;

    private GameObject particle_death;
    private GameObject particle_clicked;
    private float spawnTime;
    private int currentClicks = 0;
    public float startScale;
    private float endScale = 1.3f;
    public float clickCooldown = 0.1f;
    /// <summary>
    /// Starts at 0, so clicks before Time.time reaches clickCooldown are ignored.
    /// </summary>
    private float lastClickTime;

    private ScoreManager scoreManager;

    void Start()
    {
        scoreManager = ScoreManager.Instance;
        particle_death = GameObject.FindWithTag("particle_death");
        particle_clicked = GameObject.FindWithTag("particle_clicked");
        spawnTime = Time.timeSinceLevelLoad;
        StartCoroutine(DeleteAfterDelay(delay));

        if (scoreManager == null)
        {
            Debug.LogError("ScoreManager not found in the scene!");
        }
        // التسجيل فقط عند التحقق من وجود المدير
        if (scoreManager != null)
        {
            scoreManager = ScoreManager.Instance;
            scoreManager.RegisterSpawn(score_max);
        }
    }

    IEnumerator DeleteAfterDelay(float delay)
    {
        yield return new WaitForSeconds(delay);

        // Partial progress earns nothing: 4 of 5 required clicks still counts as a miss with zero
        // points.
        if (currentClicks < requiredClicks)
        {
            scoreManager?.AddScore(0);
            GameObject clone_death = Instantiate(particle_death, transform.position, transform.rotation);
            PlayParticles(clone_death);
        }

        Destroy(gameObject);
    }

    public void OnClick()
    {
        // Clicks closer together than clickCooldown (0.1 s by default) are dropped without being
        // counted.
        if (Time.time < lastClickTime + clickCooldown)
            return;

        lastClickTime = Time.time;
        currentClicks++;
        // Example: with requiredClicks 5 and startScale 0.8, two clicks give progress 0.4 and a
        // scale of 0.8 + 0.4 × 0.5 = 1.0. With requiredClicks 0 the division gives infinity, which
        // is clamped to 1.
        float progress = Mathf.Clamp01((float)currentClicks / requiredClicks);
        float targetScale = Mathf.Lerp(startScale, endScale, progress);
        transform.localScale = new Vector3(targetScale, targetScale, targetScale);
        if (currentClicks >= requiredClicks)
        {
            // Destroy takes effect at the end of the frame. A positive cooldown stops another
            // click in the same frame from scoring again, because Time.time does not change within
            // a frame.
            scoreManager.AddScore(score_max);
            GameObject clone_clicked = Instantiate(particle_clicked, transform.position, Quaternion.identity);
            SendHapticFeedback();
            PlayParticles(clone_clicked);
            Destroy(gameObject);
        }
    }

    void PlayParticles(GameObject particle)
    {
        ParticleSystem ps = particle.GetComponent<ParticleSystem>();
        if (ps != null)
        {
            ps.Clear();
            ps.Stop();
            ps.Play();
            // Runs on the persistent ScoreManager, so cleanup survives this object being destroyed
            // right after the last click.
            ScoreManager.Instance.StartCoroutine(DestroyAfterPlaying(particle, ps.main.duration));
        }
    }

    IEnumerator DestroyAfterPlaying(GameObject particle, float delay)
    {
        yield return new WaitForSeconds(delay);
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
        // The arguments are a delay of 0 s, a duration of 0.15 s, a frequency of 150 and an
        // amplitude of 0.8, sent to any hand.
        SteamVR_Actions.default_Haptic.Execute(0f, 0.15f, 150f, 0.8f, hand);
    }
}
