using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds every clip the game plays; like SoundManager, the first one is kept across scene loads.
/// </summary>
public class SoundBank : MonoBehaviour
{
    public static SoundBank instance;

    [Header("MUSIC")]
    public AudioClip musicA;
    public AudioClip musicB;
    public AudioClip ambientA;
    public AudioClip ambientB;

    [Header("EARTHQUAKE")]
    public AudioClip earthQuake;
    public AudioClip earthQuake2;
    public AudioClip tembleque;
    public AudioClip wooshSweep;
    public AudioClip wooshSreverse;
    public AudioClip brokenGlass;
    public AudioClip explosion;

    [Header("GAMEPLAY")]
    public AudioClip itemCompleted;
    public AudioClip gameCompleted;
    public AudioClip failGame;
    public AudioClip takeItem;
    public AudioClip throwItem;
    public AudioClip dropItem;
    public AudioClip putItem;
    public AudioClip putItemPortal;

    [Header("VOICES")]
    // Indexed by the character id a player chose, 0 to 3.
    public List<AudioClip> voices;
    public List<AudioClip> voicesStun;

    private void Awake()
    {
        // A copy on a duplicate made by reloading the scene does not replace the first one.
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }
    }
}
