/*
 * Saves numbered 4x-resolution screenshots from the inspector context menu.
 */
using UnityEngine;

public class Screenshot : MonoBehaviour
{
    public int numero;

    [ContextMenu("Captura")]
    void Captura()
    {
        // numero 7 names Screenshot_07.png.
        ScreenCapture.CaptureScreenshot("Screenshot_" + numero.ToString("D2") + ".png", 4);
        numero++;
    }
}
