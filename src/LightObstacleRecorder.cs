/*
 * Captures a rigidbody's start pose and velocity plus per-physics-step velocity samples, and puts
 * the body back into that start state on Play.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using static RCC_Recorder;

public class LightObstacleRecorder : MonoBehaviour
{
    public List<PlayerRigidBody> RigidBodies = new List<PlayerRigidBody>();
    public PlayerTransform startPos;
    public PlayerRigidBody startVelocity;

    Transform t;
    Rigidbody r;

    bool record;

    /// <summary>
    /// Only snapshots the start state; the per-step samples are appended in FixedUpdate while
    /// record is true.
    /// </summary>
    public void Record()
    {
        startPos = new PlayerTransform(t.position, t.rotation);
        startVelocity = new PlayerRigidBody(r.velocity, r.angularVelocity);
    }

    public void Play()
    {
        r.velocity = startVelocity.velocity;
        r.angularVelocity = startVelocity.angularVelocity;
        t.position = startPos.position;
        t.rotation = startPos.rotation;
    }

    public void Stop()
    {
        record = false;
        StopAllCoroutines();
    }

    private void Awake()
    {
        t = transform;
        r = GetComponent<Rigidbody>();
    }

    /// <summary>
    /// Applies the stored samples one per physics step in recorded order, then restores the start
    /// state through Play.
    /// </summary>
    IEnumerator Revel()
    {
        for (int i = 0; i < RigidBodies.Count; i++)
        {
            r.velocity = RigidBodies[i].velocity;
            r.angularVelocity = RigidBodies[i].angularVelocity;
            yield return new WaitForFixedUpdate();
        }
        Play();
    }

    private void FixedUpdate()
    {
        if(record)
        {
            RigidBodies.Add(new PlayerRigidBody(r.velocity, r.angularVelocity));
        }
    }
}
