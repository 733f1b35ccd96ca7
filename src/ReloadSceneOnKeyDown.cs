using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Reloads the active scene on reloadKey, read through Unity's Input class, not Rewired.
/// </summary>
public class ReloadSceneOnKeyDown : MonoBehaviour
{
    public KeyCode reloadKey = KeyCode.R; // Default reload key is "R"

    void Update()
    {
        // Check for key press
        if (Input.GetKeyDown(reloadKey))
        {
            // Reload the current scene
            SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
        }
    }
}
