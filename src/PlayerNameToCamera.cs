/*
 * Each frame, rotates this object so its forward axis points at the main camera.
 */
using UnityEngine;

public class PlayerNameToCamera : MonoBehaviour {
    private Transform local;
    private Transform cam;

    void Start () {
        cam = Camera.main.transform;
        local = this.transform;
    }

    void Update () {
        local.LookAt(cam);
    }
}
