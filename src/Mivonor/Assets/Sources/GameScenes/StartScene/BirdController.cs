/*
 * Starts each bird's Idle animation at a random point, so the birds do not flap in step.
 */
using UnityEngine;
using UnityEngine.AI;

public class BirdController : MonoBehaviour
{
    private Animator animator;

    void Awake()
    {
        animator = transform.GetComponent<Animator>();
    }

    void OnEnable()
    {
        Idle();
    }

    void Idle()
    {
        animator.Play("Idle", -1, Random.value);
    }
}
