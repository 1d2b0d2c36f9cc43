/*
 * Copies the whole screen into grabTexture after each render of this camera while capture is set.
 */
using UnityEngine;
using System.Collections.Generic;

public class CameraRecorder : MonoBehaviour
{
    public Texture2D grabTexture;
    Vector2 size;
    public bool capture = true;
    private List<Texture2D> renders = new List<Texture2D>();
    // Use this for initialization
    void Start()
    {
        size = new Vector2(Screen.width, Screen.height);
        grabTexture = new Texture2D(Screen.width, Screen.height);
    }

    void OnPostRender()
    {
        if (capture)
        {
            // ReadPixels reads from the active render target; Apply uploads the pixels.
            grabTexture.ReadPixels(new Rect(0, 0, size.x, size.y), 0, 0);
            grabTexture.Apply();
        }
    }
}
