using UnityEngine;
using System.Collections;

/// <summary>
/// Drives the "PlayAnimation" flag for as long as the parent PressButton's delay lasts.
/// </summary>
public class AnimationManager : MonoBehaviour
{
    public Animator animator; // Assign the Animator component
    private float animationTime;
    private PressButton script; // Reference to PressButton instance

    /// <summary>
    /// The duration is read once here, so a later change to delay does not alter a running
    /// animation.
    /// </summary>
    void Start()
    {
        // Get the script instance from the parent
        script = GetComponentInParent<PressButton>();
        
        if (script != null)
        {
            animationTime = script.delay;
            StartCoroutine(PlayAnimationForDuration(animationTime));
        }
        else
        {
            Debug.LogWarning("No PressButton script found in parent!");
        }
    }

    /// <summary>
    /// Sets the flag, waits the given seconds, then clears it; animator must be assigned or SetBool
    /// throws.
    /// </summary>
    private IEnumerator PlayAnimationForDuration(float time)
    {
        animator.SetBool("PlayAnimation", true);

        // WaitForSeconds uses scaled time, so a changed Time.timeScale stretches or shortens the
        // animation.
        yield return new WaitForSeconds(time); // Wait for the defined time

        animator.SetBool("PlayAnimation", false);
    }
}
