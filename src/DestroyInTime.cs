/*
 * Destroys its own GameObject once timeToDestroy seconds of scaled time have passed after Start.
 */
using System.Collections;
using UnityEngine;

public class DestroyInTime : MonoBehaviour
{
    public float timeToDestroy;

    private IEnumerator Start()
    {
        yield return new WaitForSeconds(timeToDestroy);
        Destroy(gameObject);
    }
}
