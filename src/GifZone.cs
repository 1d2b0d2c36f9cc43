/*
 * A trigger zone that records a short clip of a race once and can then play it back with a set of
 * cameras. The first time a car tagged "BetPlayer" or "Player" enters, it adds an RCC_Recorder to
 * every racer in the car's LevelManager, starts any obstacle recorders, and registers itself in
 * lm.gameUI.replayZones. Recording stops after maxtime seconds or when such a car leaves,
 * whichever comes first. Playback is driven from outside: LoopReplay starts the racer recorders,
 * NextCam and PrevCam pick the active camera, and LateUpdate aims that camera at the recorded car.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GifZone : MonoBehaviour
{

    /// <summary>
    /// Per-camera replay settings; a camera with followTarget false keeps its own orientation
    /// during replay.
    /// </summary>
    [Serializable]
    public class ReplayCamera
    {
        public Camera cam;
        public bool followTarget;
        public bool smoothFollow;
        public float smoothFollowSpeed;
    }
    public ReplayCamera[] cams;

    /// <summary>
    /// Seconds after recording starts that StopRecord is invoked.
    /// </summary>
    public float maxtime = 3;
    /// <summary>
    /// Set once recording ends and never cleared, so each zone records only once; isRecording is
    /// true only while a recording is running.
    /// </summary>
    bool isrecorded;

    RCC_Recorder[] rec;

    bool recorded;
    Vector3 camStartPos;
    Quaternion camStartRot;
    /// <summary>
    /// Velocity state for SmoothDampAngle, one per Euler axis, kept across frames.
    /// </summary>
    float t1, t2, t3;
    float dynamicSpeed;
    bool Replaying;
    private LevelManager lm;
    private bool isRecording;
    Transform target;
    /// <summary>
    /// -1 means no camera selected; NextCam increments before use, so its first call selects index
    /// 0.
    /// </summary>
    int currentCamId = -1;
    private List<DynamicObstacle> obstacles = new List<DynamicObstacle>();
    private List<LightObstacleRecorder> obstacleRecorders = new List<LightObstacleRecorder>();

    private bool useLerp = true;

    private string BetPlayerString = "BetPlayer";
    private string PlayerString = "Player";

    private void Start()
    {
        // With no cameras configured, the main camera is used; its followTarget defaults to false,
        // so LateUpdate will not aim it.
        if (cams.Length == 0)
        {
            cams = new ReplayCamera[1];
            cams[0] = new ReplayCamera();
            cams[0].cam = Camera.main;
        }
    }


    /// <summary>
    /// With 3 cameras and id 2, the next call moves id to 3, disables all cameras and returns
    /// false; a PrevCam call after that moves back to index 2.
    /// </summary>
    public bool NextCam(bool fromFirst = false)
    {
        if (fromFirst)
        {
            currentCamId = -1;
        }
        currentCamId++;
        if (currentCamId < cams.Length)
        {
            disableExcept(currentCamId);
            return true;
        }
        else
        {
            disableAll();
            return false;
        }
    }

    private void disableExcept(int id)
    {
        for (int i = 0; i < cams.Length; i++)
        {
            if (i != id && cams[i].cam.enabled)
            {
                cams[i].cam.enabled = false;
            }
        }
        cams[id].cam.enabled = true;
    }

    private void disableAll()
    {
        for (int i = 0; i < cams.Length; i++)
        {
            if (cams[i].cam.enabled)
            {
                cams[i].cam.enabled = false;
            }
        }
    }

    /// <summary>
    /// fromLast sets the id to Length so the decrement lands on the last camera.
    /// </summary>
    public bool PrevCam(bool fromLast = false)
    {
        if (fromLast)
        {
            currentCamId = cams.Length;
        }
        currentCamId--;
        if (currentCamId >= 0)
        {
            disableExcept(currentCamId);
            return true;
        }
        else
        {
            disableAll();
            return false;
        }
    }

    private void LateUpdate()
    {
        // The L key switches between the Lerp and SmoothDampAngle smoothing modes at runtime.
        if (Input.GetKeyDown(KeyCode.L))
        {
            useLerp = !useLerp;
        }

        if (Replaying && cams[currentCamId].followTarget)
        {
            if (cams[currentCamId].smoothFollow)
            {
                Quaternion wantedRotation = Quaternion.LookRotation(target.position - cams[currentCamId].cam.transform.position);
                
                dynamicSpeed = Vector3.Distance(cams[currentCamId].cam.transform.rotation.eulerAngles, wantedRotation.eulerAngles);
                if (useLerp)
                {
                    // The step is deltaTime times speed; at 60 fps with speed 5, each frame covers
                    // about 0.083 of the remaining rotation.
                    cams[currentCamId].cam.transform.rotation = Quaternion.Lerp(cams[currentCamId].cam.transform.rotation, wantedRotation, Time.deltaTime * cams[currentCamId].smoothFollowSpeed);

                }
                else
                {
                    // Smoothing time is 1 - speed/10, so speed 5 gives 0.5 seconds, and a higher
                    // speed gives a shorter time.
                    cams[currentCamId].cam.transform.rotation = Quaternion.Euler(new Vector3(
                            Mathf.SmoothDampAngle(cams[currentCamId].cam.transform.rotation.eulerAngles.x, wantedRotation.eulerAngles.x, ref t1, 1f- cams[currentCamId].smoothFollowSpeed/10),
                            Mathf.SmoothDampAngle(cams[currentCamId].cam.transform.rotation.eulerAngles.y, wantedRotation.eulerAngles.y, ref t2, 1f - cams[currentCamId].smoothFollowSpeed / 10),
                            Mathf.SmoothDampAngle(cams[currentCamId].cam.transform.rotation.eulerAngles.z, wantedRotation.eulerAngles.z, ref t3, 1f - cams[currentCamId].smoothFollowSpeed / 10)
                    ));
                }
            }
            else
            {
                cams[currentCamId].cam.transform.LookAt(target);
            }
        }
    }

    /// <summary>
    /// Both the timed Invoke and OnTriggerExit reach this method; the isRecording guard makes only
    /// the first call take effect.
    /// </summary>
    void StopRecord()
    {
        if (isRecording)
        {
            isRecording = false;
            isrecorded = true;
            for (int i = 0; i < rec.Length; i++)
            {
                rec[i].Stop();
            }

            for (int i = 0; i < obstacleRecorders.Count; i++)
            {
                obstacleRecorders[i].Stop();
            }
        }
    }

    /// <summary>
    /// Stops only the racer recorders; obstacle recorders are left as they are.
    /// </summary>
    public void Stop()
    {
        Replaying = false;
        for (int i = 0; i < rec.Length; i++)
        {
            rec[i].Stop();
        }
    }

    public void AllObstaclesOnStart()
    {
        for (int i = 0; i < obstacleRecorders.Count; i++)
        {

            obstacleRecorders[i].Play();
        }
    }

    public void LoopReplay()
    {
        // Setting Replaying lets LateUpdate start aiming the active camera.
        Replaying = true;
        for (int i = 0; i < rec.Length; i++)
        {
            rec[i].Play(true);
        }
    }

    /// <summary>
    /// Returns true for any DynamicObstacle, new or already seen, so OnTriggerEnter stops there.
    /// The Contains check keeps a repeat entry from getting a second recorder.
    /// </summary>
    private bool CheckObstacle(DynamicObstacle newObstacle)
    {
        if (newObstacle == null)
        {
            return false;
        }
        if (obstacles.Contains(newObstacle))
        {
            return true;
        }

        obstacles.Add(newObstacle);
        var recorder = newObstacle.gameObject.AddComponent<LightObstacleRecorder>();
        obstacleRecorders.Add(recorder);
        return true;
    }

    void OnTriggerEnter(Collider c)
    {
        if (CheckObstacle(c.GetComponent<DynamicObstacle>()))
        {
            return;
        }

        // Entries while a recording is running are ignored.
        if (!isRecording)
        {
            CarGameManager cc = c.GetComponentInParent<CarGameManager>();
            if(cc == null)
            {
                return;
            }
            if (cc.CompareTag(BetPlayerString) || cc.CompareTag(PlayerString))
            {

                target = cc.transform;
                if (isrecorded == false)
                {
                    isRecording = true;
                    lm = cc.lm;
                    lm.gameUI.replayZones.Add(this);
                    // One recorder per racer, in the same order as lm.Racers.
                    rec = new RCC_Recorder[lm.Racers.Count];
                    for (int i = 0; i < lm.Racers.Count; i++)
                    {
                        rec[i] = lm.Racers[i].gameObject.AddComponent<RCC_Recorder>();
                        rec[i].Record(this);
                    }

                    for (int i = 0; i < obstacleRecorders.Count; i++)
                    {
                        obstacleRecorders[i].Record();
                    }

                    Invoke("StopRecord", maxtime);
                }
                else if (Replaying)
                {
                    for (int i = 0; i < obstacleRecorders.Count; i++)
                    {
                        obstacleRecorders[i].Play();
                    }
                }
            }

        }
    }
    void OnTriggerExit(Collider c)
    {
        // A player leaving the zone ends the recording early.
        if (isRecording)
        {
            CarGameManager cc = c.GetComponentInParent<CarGameManager>();
            if(cc == null)
            {
                return;
            }
            if (cc.CompareTag(BetPlayerString) || cc.CompareTag(PlayerString))
            {
                StopRecord();


            }

        }
    }


}
