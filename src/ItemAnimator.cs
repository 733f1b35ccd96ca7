/*
 * Sets and clears the item Animator's isDoing flag.
 */
using UnityEngine;

public class ItemAnimator : MonoBehaviour {
    public Animator animator;

    public void Reset() {
        animator.SetBool("isDoing", false);
    }

    public void DoDoing(bool isDoing) {
        animator.SetBool("isDoing", isDoing);
    }
}
