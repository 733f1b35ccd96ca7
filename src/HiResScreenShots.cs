/*
 * Stores only inspector fields for width, height, SuperSize and a directory path.
 */
using UnityEngine;

public class HiResScreenShots : MonoBehaviour
{
    public int resWidth = 4096;
    public int resHeight = 2232;
    public int SuperSize;
    public string directory;
}
