using UnityEngine;

/// <summary>
/// Plays a random idle variation every 7 to 15 seconds while in the Idle state.
/// </summary>
public class HammingBird : MonoBehaviour
{
    public float Next = 5;
    protected Animator animator;

    void Start()
    {
        animator = GetComponent<Animator>();
    }

    void Update()
    {
        // Verify the name of the currently active state on the base layer:
        if (animator.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base.Idle"))
        {
            // Decrease counter
            Next -= Time.deltaTime;
            if (Next < 0)
            {
                // Pick a random animation
                animator.SetInteger("ActualAnim", Random.Range(1, 3));
                Next = Random.Range(7, 15);
            }
        }
        else
        {
            // Reset state
            animator.SetInteger("ActualAnim", 0);
        }
    }
}
