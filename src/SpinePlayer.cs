/*
 * Holds the player's item holder transform and its Animator for other components to reference.
 */
using UnityEngine;

public class SpinePlayer : MonoBehaviour
{
    public Transform geoItem;

    public Animator animator;
}
