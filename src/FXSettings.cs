/*
 * Component on each pooled particle effect: it records the FX_TYPE that FXManager keys pools by,
 * creates new pool copies, and wraps play, stop and emission control of the ParticleSystem cached
 * in Awake.
 */
using UnityEngine;
using FenvotiaPool;

public class FXSettings : MonoBehaviour, IPooleableObject {
    public FX_TYPE type;

    ParticleSystem particles;

    /// <summary>
    /// Clones this object under the FXManager and leaves the copy inactive, ready for the pool.
    /// </summary>
    public IPooleableObject Generate() {
        GameObject part = Instantiate(gameObject, FXManager.instance.transform);
        part.SetActive(false);
        return part.GetComponent<FXSettings>();
    }

    public void DestroyObject() { Destroy(gameObject); }

    void Awake() {
        particles = GetComponent<ParticleSystem>();
    }

    public void Play() {
        if (!particles.isPlaying) {
            particles.Play();
        }
    }

    public void Stop() {
        particles.Stop();
    }

    public void StopEmission() {
        ParticleSystem.EmissionModule emisson = particles.emission;
        emisson.enabled = false;
    }

    public void StartEmission() {
        ParticleSystem.EmissionModule emisson = particles.emission;
        emisson.enabled = true;
    }
}
