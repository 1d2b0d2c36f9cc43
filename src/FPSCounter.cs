using UnityEngine;

public class FPSCounter : MonoBehaviour {
    GUIStyle style = new GUIStyle();

	// Use this for initialization
    void Awake()
    {
        // FPS label style setup
        style.fontSize = 20;
        style.normal.textColor = Color.white;
        Application.targetFrameRate = 60;
    }

    // Update is called once per frame
    void OnGUI ()
    {
        //FPS calculation
        float fps = 1f / Time.smoothDeltaTime;
        GUI.Label(new Rect(10, 5, 50, 20), fps.ToString("#,##0.0 fps"), style);
    }
}
