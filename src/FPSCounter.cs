/*
 * Measures frames per second on real time, driven by EventsManager.OnUpdate rather than its own
 * Update, so it counts only while that event is raised and the component is enabled.
 */
using UnityEngine;

public class FPSCounter : MonoBehaviour
{
    public float updateInterval = 0.5f;
    private double lastInterval;
    private int frames;
    private float timeNow;

    public float fps;

    private void Awake()
    {
    }

    private void Start()
    {
        // Real time ignores timeScale, so pausing does not skew the rate.
        lastInterval = Time.realtimeSinceStartup;
        frames = 0;
    }

    private void OnEnable()
    {
        EventsManager.OnUpdate += DoUpdate;
    }

    private void OnDisable()
    {
        EventsManager.OnUpdate -= DoUpdate;
    }

    private void DoUpdate()
    {
        frames++;
        timeNow = Time.realtimeSinceStartup;
        if (timeNow > lastInterval + updateInterval)
        {
            // Example: 30 frames over 0.52 s gives about 57.7; windows close on the first frame
            // past updateInterval.
            fps = (float)(frames / (timeNow - lastInterval));
            frames = 0;
            lastInterval = timeNow;
        }
    }
}
