/*
 * Applies one sorting layer and order to the particle renderer on this object and on each direct
 * child, once at Start.
 */
using UnityEngine;

public class SortingLayerRender : MonoBehaviour
{
    public string SortingLayer = "Default";
    public int SortingOrder;

    // Start is called before the first frame update
    private void Start()
    {
        GetComponent<ParticleSystem>().GetComponent<Renderer>().sortingLayerName = SortingLayer;
        GetComponent<ParticleSystem>().GetComponent<Renderer>().sortingOrder = SortingOrder;

        // Iterating transform visits only direct children, not deeper descendants; each is
        // expected to carry a ParticleSystem.
        foreach (Transform child in transform)
        {
            child.GetComponent<ParticleSystem>().GetComponent<Renderer>().sortingLayerName = SortingLayer;
            child.GetComponent<ParticleSystem>().GetComponent<Renderer>().sortingOrder = SortingOrder;
        }
    }
}
