// Stand-in for Realistic Car Controller's replay recorder (RCC_Recorder), as the game's replay
// zones use it: records its car's pose and velocities every physics step while recording, and
// replays them one per physics step, looping if asked. While replaying the car is kinematic;
// stopping a replay puts the car back where it was and as it was.
using System;
using System.Collections.Generic;
using UnityEngine;

public class RCC_Recorder : MonoBehaviour
{
    [Serializable]
    public class PlayerTransform
    {
        public Vector3 position;
        public Quaternion rotation;

        private PlayerTransform()
        {
        }

        public PlayerTransform(Vector3 position, Quaternion rotation)
        {
            this.position = position;
            this.rotation = rotation;
        }
    }

    [Serializable]
    public class PlayerRigidBody
    {
        public Vector3 velocity;
        public Vector3 angularVelocity;

        private PlayerRigidBody()
        {
        }

        public PlayerRigidBody(Vector3 velocity, Vector3 angularVelocity)
        {
            this.velocity = velocity;
            this.angularVelocity = angularVelocity;
        }
    }

    public enum Mode
    {
        Neutral,
        Record,
        Play
    }

    public Mode mode = Mode.Neutral;

    public List<PlayerTransform> transforms = new List<PlayerTransform>();
    public List<PlayerRigidBody> rigidBodies = new List<PlayerRigidBody>();

    private bool loop;
    private int playIndex;
    private PlayerTransform poseBeforePlay;
    private PlayerRigidBody velocityBeforePlay;
    private bool wasKinematic;

    /// <summary>
    /// Starts a new recording, dropping the last one.
    /// </summary>
    public void Record(GifZone zone)
    {
        StopPlaying();
        transforms.Clear();
        rigidBodies.Clear();
        mode = Mode.Record;
    }

    /// <summary>
    /// Replays the recording from its start; with loop it starts over after the last step until
    /// Stop. Nothing happens without a recording.
    /// </summary>
    public void Play(bool loop)
    {
        if (transforms.Count == 0)
        {
            return;
        }
        if (mode != Mode.Play)
        {
            poseBeforePlay = new PlayerTransform(transform.position, transform.rotation);
            Rigidbody rigid = GetComponent<Rigidbody>();
            if (rigid != null)
            {
                velocityBeforePlay = new PlayerRigidBody(rigid.velocity, rigid.angularVelocity);
                wasKinematic = rigid.isKinematic;
                rigid.isKinematic = true;
            }
        }
        this.loop = loop;
        playIndex = 0;
        mode = Mode.Play;
    }

    /// <summary>
    /// Ends the recording or the replay.
    /// </summary>
    public void Stop()
    {
        StopPlaying();
        mode = Mode.Neutral;
    }

    private void StopPlaying()
    {
        if (mode != Mode.Play)
        {
            return;
        }
        mode = Mode.Neutral;
        transform.position = poseBeforePlay.position;
        transform.rotation = poseBeforePlay.rotation;
        Rigidbody rigid = GetComponent<Rigidbody>();
        if (rigid != null && velocityBeforePlay != null)
        {
            rigid.isKinematic = wasKinematic;
            rigid.velocity = velocityBeforePlay.velocity;
            rigid.angularVelocity = velocityBeforePlay.angularVelocity;
        }
    }

    private void FixedUpdate()
    {
        Rigidbody rigid = GetComponent<Rigidbody>();
        if (mode == Mode.Record)
        {
            transforms.Add(new PlayerTransform(transform.position, transform.rotation));
            rigidBodies.Add(rigid != null ? new PlayerRigidBody(rigid.velocity, rigid.angularVelocity) : new PlayerRigidBody(Vector3.zero, Vector3.zero));
        }
        else if (mode == Mode.Play)
        {
            if (playIndex >= transforms.Count)
            {
                if (!loop)
                {
                    Stop();
                    return;
                }
                playIndex = 0;
            }
            transform.position = transforms[playIndex].position;
            transform.rotation = transforms[playIndex].rotation;
            playIndex++;
        }
    }
}
