/*
 * Plays the named state on layer 0 from its start, unless no animator is assigned.
 */
using UnityEngine;
using UnityEngine.UI;

public class AnimChange : MonoBehaviour
{
    public Animator animator;

    public string animationName = "Outline_anim_4s";

    void Start()
    {
        if (animator == null)
        {
            return;
        }

        animator.Play(animationName,0,0.0f);
    }
}
