/*
 * Passes Unity's Update, LateUpdate and FixedUpdate calls to the matching EventsManager Cast
 * methods.
 */
using UnityEngine;

public class UpdateManager : MonoBehaviour
{
    private void Update()
    {
        EventsManager.CastUpdate();
    }

    private void LateUpdate()
	{
        EventsManager.CastLateUpdate();
    }

    private void FixedUpdate()
    {
        EventsManager.CastFixedUpdate();
    }
}
