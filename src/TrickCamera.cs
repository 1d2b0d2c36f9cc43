/*
 * When the player's or bet player's car enters the trigger faster than 35, this starts a GIF
 * Recorder on cam, unless a stay is already under way. Leaving after more than minTimeInZone stops
 * the recording. Pressing O then builds an overlay canvas and loops the recorded frames about 40
 * times a second. While isTrickReady is set, enter and exit are both ignored.
 */
using UnityEngine;
using SA.GIF;
using UnityEngine.UI;



public class TrickCamera : MonoBehaviour
{
    public Camera cam;

    public float minTimeInZone;
    public float maxTimeInZone;

    Recorder recorder;
    public bool isTrickReady;

    bool inZone;
    float timeInZone;
    bool playGIF;

    float startTime;
    int index;
    RawImage destination;
    string BetPlayerString = "BetPlayer";
    string PlayerTag = "Player";
    private void OnTriggerEnter(Collider c)
    {

        if (!inZone && !isTrickReady)
        {

            CarGameManager car = c.GetComponentInParent<CarGameManager>();

            if (car.CompareTag(BetPlayerString) || car.CompareTag(PlayerTag))
            {
                if (car.carController.speed > 35)
                {
                    inZone = true;
                    // The stay timer restarts on each qualifying entry and a new Recorder replaces
                    // any earlier one.
                    timeInZone = 0;

                    recorder = new Recorder(cam);
                    recorder.Setup(true, Screen.width, 1, 60, maxTimeInZone, 0, 1);
                }

            }
        }
    }

    private void Update()
    {
        if (inZone)
        {
            // Counts only while a car is in the zone.
            timeInZone += Time.deltaTime;
        }
        // Pressing O builds the preview only once, after a recording has started. It needs at
        // least one frame.
        if (Input.GetKeyDown(KeyCode.O))
        {
            if (!playGIF && recorder != null)
            {
                GameObject canGO = new GameObject("Temp_GIF_Preview_Canvas");
                Canvas can = canGO.AddComponent<Canvas>();
                can.renderMode = RenderMode.ScreenSpaceOverlay;

                GameObject giGO = new GameObject("Temp_GIF_Preview");
                giGO.transform.parent = canGO.transform;
                destination = giGO.AddComponent<RawImage>();
                giGO.AddComponent<AspectRatioFitter>();
                destination.texture = recorder.Frames[0];
                destination.SetNativeSize();
                giGO.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
                playGIF = true;
                startTime = Time.realtimeSinceStartup;
            }
        }

        if (playGIF)
        {
            float time = Time.realtimeSinceStartup - startTime;
            // Checked once per Update, so below 40 frames per second the preview advances one
            // frame per update.
            if (time >= 1f / 40)
            {
                // Wraps after the last frame, e.g. with 10 frames, index 9 goes back to 0.
                index = index >= recorder.Frames.Length - 1 ? 0 : index + 1;
                startTime = Time.realtimeSinceStartup;
            }
            destination.texture = recorder.Frames[index];
        }
    }

    private void OnTriggerExit(Collider c)
    {
        if (inZone && !isTrickReady)
        {
            CarGameManager car = c.GetComponentInParent<CarGameManager>();
            if (car.CompareTag(BetPlayerString) || car.CompareTag(PlayerTag))
            {
                inZone = false;
                // A shorter stay clears inZone but leaves the recorder running.
                if (timeInZone > minTimeInZone)
                {
                    recorder.Stop();
                }
            }
        }
    }
}
