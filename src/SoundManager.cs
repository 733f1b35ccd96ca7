using UnityEngine;

/// <summary>
/// Pool of 16 AudioSource channels on this object, each with its own volume fade state.
/// </summary>
public class SoundManager : MonoBehaviour
{
    private static SoundManager _instance;
    public AudioSource[] sources;

    private float[] oldVolume; // saved settings for when we do a fade in/out
    private float[] newVolume; // the starting/end volume so it can fade in/out
    private float[] transitionStart; // when we started fading in/out
    private float[] transitionTime; // how long (in seconds) to fade in/out

    public static SoundManager instance;

    private void Awake()
    {
        // The first instance survives scene loads and becomes the global instance; later
        // duplicates are destroyed.
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }

        // Add the Sounds to the gameobject
        sources = new AudioSource[16];
        for (var i = 0; i < sources.Length; i++)
        {
            sources[i] = gameObject.AddComponent(typeof(AudioSource)) as AudioSource;
        }

        // Init the array'sources
        oldVolume = new float[sources.Length];
        newVolume = new float[sources.Length];
        transitionStart = new float[sources.Length];
        transitionTime = new float[sources.Length];
        for (var i = 0; i < sources.Length; i++)
        {
            oldVolume[i] = 1f;
            newVolume[i] = 1f;
            transitionStart[i] = 0f;
            // Tiny nonzero duration keeps Update from dividing by zero, so idle channels sit at
            // their target volume.
            transitionTime[i] = .00001f;
        }
    }

    private void Update()
    {
        for (var i = 0; i < sources.Length; i++)
        {
            // Do the fade in/out
            sources[i].volume = Mathf.Lerp(oldVolume[i], newVolume[i],
                Mathf.Min(1, (Time.time - transitionStart[i]) / transitionTime[i]));

            // Stop sounds that are at 0.0 volume
            if (newVolume[i] <= 0f && sources[i].volume <= 0f && sources[i].isPlaying)
            {
                sources[i].Stop();
            }
        }
    }

    public void SetVolume(int i, float newVol)
    {
        // Equal old and new volumes cancel any fade in progress on this channel.
        oldVolume[i] = newVol;
        newVolume[i] = newVol;
        sources[i].volume = newVol;
    }

    public void SetVolume(int i, float newVol, float time)
    {
        // Starts from the current audible volume, so a fade begun mid-fade continues without a
        // jump.
        oldVolume[i] = sources[i].volume;
        newVolume[i] = newVol;
        transitionStart[i] = Time.time;
        transitionTime[i] = Mathf.Max(time, .00001f);
    }

    public void SetVolumeAll(float newVol)
    {
        for (var i = 0; i < sources.Length; i++)
        {
            var s = sources[i];
            oldVolume[i] = newVol;
            newVolume[i] = newVol;
            s.volume = newVol;
        }
    }

    // Sets the volume of an audio clip
    // This affects all channels playing it
    public void SetVolume(AudioClip c, float newVol)
    {
        for (var i = 0; i < sources.Length; i++)
        {
            var s = sources[i];
            if (s.clip == c)
            {
                oldVolume[i] = newVol;
                newVolume[i] = newVol;
                s.volume = newVol;
            }
        }
    }

    // Sets the volume of an audio clip
    // This affects all channels playing it
    public void SetVolume(AudioClip c, float newVol, float time)
    {
        for (var i = 0; i < sources.Length; i++)
        {
            var s = sources[i];
            if (s.clip == c)
            {
                oldVolume[i] = s.volume;
                newVolume[i] = newVol;
                transitionStart[i] = Time.time;
                transitionTime[i] = Mathf.Max(time, .00001f);
            }
        }
    }

    // Plays a sound on a free channel and returns that channel's index,
    // or -1 if no channel was free
    public int PlayClip(AudioClip c, bool loop, float volume, float pitch = 1f)
    {
        // Null or destroyed clips return -1 without touching any channel.
        if (!c) return -1;
        for (var i = 0; i < sources.Length; i++)
        {
            var s = sources[i];
            // A paused source reports not playing, so it can be taken over here.
            if (!s.isPlaying)
            {
                s.clip = c;
                s.loop = loop;
                s.pitch = pitch;
                s.Play();
                // Also cancels any leftover fade on this channel.
                SetVolume(i, volume);
                return i;
            }
        }

        return -1;
    }

    // Another version of the PlayClip function
    public int PlayClip(AudioClip c, bool loop = false)
    {
        return PlayClip(c, loop, 1f);
    }

    // Another version of the PlayClip function
    public int PlayClip(AudioClip c, int mask, bool loop)
    {
        for (var i = 0; i < sources.Length; i++)
        {
            // Bit i of mask allows channel i; e.g. mask 6 allows channels 1 and 2.
            if ((mask & (1 << i)) > 0)
            {
                if (!sources[i].isPlaying)
                {
                    sources[i].clip = c;
                    sources[i].loop = loop;
                    sources[i].pitch = 1f;
                    sources[i].Play();
                    SetVolume(i, 1f);
                    return i;
                }
            }
        }

        return -1;
    }

    public int PlaySound(AudioClip c, bool loop, float volume)
    {
        // Needs GameManager.instance set; returns -1 when sound is off.
        return GameManager.instance.isSoundOn ? PlayClip(c, loop, volume) : -1;
    }

    // Pauses a playing clip
    public void PauseClip(AudioClip c)
    {
        foreach (var s in sources)
        {
            if (s.clip == c && s.isPlaying)
            {
                s.Pause();
            }
        }
    }

    // Stops a playing clip
    public void StopClip(AudioClip c)
    {
        foreach (var s in sources)
        {
            if (s.clip == c)
            {
                s.Stop();
                // Clearing the clip keeps later clip lookups from matching this channel.
                s.clip = null;
            }
        }
    }

    public void StopChannel(int i)
    {
        // Negative indexes, such as -1 from PlayClip when nothing played, are ignored.
        if (i >= 0)
        {
            sources[i].Stop();
        }
    }

    public void StopAll()
    {
        foreach (var s in sources)
        {
            if (s != null)
            {
                s.Stop();
            }
        }
    }

    public bool IsClipSounding(AudioClip clip)
    {
        var res = false;
        foreach (var source in sources)
        {
            // True if any channel holding this clip is playing; paused channels do not count.
            if (source.clip != null && source.clip.Equals(clip))
                if (source.isPlaying)
                    res = true;
        }

        return res;
    }

    public void ShuffleMusic()
    {
    }
}
