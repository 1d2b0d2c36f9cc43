/*
 * While Record is set, copies each rendered image into a RenderTexture about 30 times per second
 * of unscaled time. It keeps up to 120 of them in a queue and, once full, reuses the oldest
 * texture for the newest. Every frame is still blitted to destination, so the screen shows the
 * same image whether or not it records. GetGIF returns the buffered frames oldest first.
 */
using UnityEngine;
using System.Collections.Generic;

public class temp_GIF_Recorder : MonoBehaviour
{
    public bool Record;

    private float m_Time;
    private float m_TimePerFrame;
    private Queue<RenderTexture> m_Frames;

    private RenderTexture m_RecycledRenderTexture;

    private int m_Height;

    public RenderTexture[] GetGIF()
    {
        return m_Frames.ToArray();
    }

    private void Start()
    {
        m_Time = 0f;
        m_TimePerFrame = 1f / 30;
        m_Frames = new Queue<RenderTexture>();

        // The height is fixed at Start, while the width is read each time a new texture is made.
        m_Height = Screen.height;
    }

    private void OnRenderImage(RenderTexture source, RenderTexture destination)
    {
        if (!Record)
        {
            Graphics.Blit(source, destination);
            return;
        }

        m_Time += Time.unscaledDeltaTime;
        if (m_Time >= m_TimePerFrame)
        {
            if (m_Frames.Count >= 120)
            {
                // The dequeued texture is held for reuse below, so the queue never grows past 120.
                m_RecycledRenderTexture = m_Frames.Dequeue();
            }

            // Subtracting rather than zeroing carries leftover time over, keeping the average near
            // 30 captures per second despite uneven frame times.
            m_Time -= m_TimePerFrame;

            RenderTexture renderTexture = m_RecycledRenderTexture;
            // Clearing the field hands the texture over, so it is enqueued only once.
            m_RecycledRenderTexture = null;

            if (renderTexture == null)
            {
                renderTexture = new RenderTexture(Screen.width, m_Height, 0, RenderTextureFormat.ARGB32);
                renderTexture.wrapMode = TextureWrapMode.Clamp;
                renderTexture.filterMode = FilterMode.Trilinear;
                renderTexture.anisoLevel = 0;
            }

            Graphics.Blit(source, renderTexture);
            m_Frames.Enqueue(renderTexture);
        }
        Graphics.Blit(source, destination);
    }

    // The buffered frames are released with the recorder.
    private void OnDestroy()
    {
        if (m_Frames == null)
            return;
        foreach (RenderTexture frame in m_Frames)
        {
            Destroy(frame);
        }
    }

}
