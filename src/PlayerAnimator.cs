/*
 * Sets the player Animator's walking, carrying, stun and action parameters; Reset clears all four
 * flags.
 */
using UnityEngine;

public class PlayerAnimator : MonoBehaviour {
    public Animator animator;

    public void Reset() {
        animator.SetBool("isWalking", false);
        animator.SetBool("withItem", false);
        animator.SetBool("isStun", false);
        animator.SetBool("isDoing", false);
    }

    public void DoWalk(bool isWalking) {
        animator.SetBool("isWalking", isWalking);
    }

    /// <summary>
    /// Fires the throw trigger and also clears withItem, so callers do not need to clear it
    /// separately.
    /// </summary>
    public void DoThrow() {
        animator.SetTrigger("throw");
        WithItem(false);
    }

    public void WithItem(bool withItem) {
        animator.SetBool("withItem", withItem);
    }

    public void DoStun(bool isStun) {
        animator.SetBool("isStun", isStun);
    }
}
