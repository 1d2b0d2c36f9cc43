// Stand-in for GIF recorder (SA.GIF.Recorder): records a camera's frames into a rolling buffer.
// Nothing is rendered: each frame the buffer gains at its frame rate is a blank texture of the
// recording's size, so the frame count and timing behave as a recording's would.
using System.Collections.Generic;
using UnityEngine;

namespace SA.GIF
{
    public class Recorder
    {
        private readonly List<RenderTexture> frames = new List<RenderTexture>();

        private int width;
        private int height;
        private int framePerSecond;
        private int maxFrames;
        private bool recording;
        private float startTime;
        private int framesTaken;

        public Recorder(Camera camera)
        {
        }

        /// <summary>
        /// Sets the size, rate and buffer length (seconds) and starts recording. With autoAspect the
        /// height follows the screen's aspect. repeat and quality only matter to the GIF encoder.
        /// </summary>
        public void Setup(bool autoAspect, int width, int height, int fps, float bufferSize, int repeat, int quality)
        {
            this.width = Mathf.Max(1, width);
            this.height = autoAspect ? Mathf.Max(1, Mathf.RoundToInt(this.width * (float)Screen.height / Screen.width)) : Mathf.Max(1, height);
            framePerSecond = Mathf.Max(1, fps);
            maxFrames = Mathf.Max(1, Mathf.RoundToInt(framePerSecond * bufferSize));
            frames.Clear();
            framesTaken = 0;
            startTime = Time.unscaledTime;
            recording = true;
        }

        /// <summary>
        /// Ends the recording; the frames taken so far are kept.
        /// </summary>
        public void Stop()
        {
            Capture();
            recording = false;
        }

        /// <summary>
        /// The buffered frames, oldest first: at most the buffer's length of the latest ones.
        /// </summary>
        public RenderTexture[] Frames
        {
            get
            {
                Capture();
                return frames.ToArray();
            }
        }

        private void Capture()
        {
            if (!recording)
            {
                return;
            }
            int due = Mathf.FloorToInt((Time.unscaledTime - startTime) * framePerSecond);
            // Frames older than the buffer would be dropped at once, so they are not made.
            if (due - framesTaken > maxFrames)
            {
                framesTaken = due - maxFrames;
            }
            while (framesTaken < due)
            {
                framesTaken++;
                RenderTexture frame = frames.Count >= maxFrames ? frames[0] : new RenderTexture(width, height, 0, RenderTextureFormat.ARGB32);
                if (frames.Count >= maxFrames)
                {
                    frames.RemoveAt(0);
                }
                frames.Add(frame);
            }
        }
    }
}
