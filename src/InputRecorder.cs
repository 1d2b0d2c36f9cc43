/*
 * Records a car's driving as poses and replays them as a ghost. While record is set, each physics
 * step stores the chassis pose and four wheel-model poses, and entering a "Finish" trigger writes
 * them to a per-scene binary file under Saves. With Load set, Start reads that file back, turns
 * the car into a kinematic, controller-less ghost and, if play is set, moves it through one stored
 * sample per fixed step. Ghost is the flat float-array form between samples and the file:
 * SaveNewGhost then WriteGhost save it, and ReadGhost then GetData load it. Rotations travel as
 * Euler angles and are rebuilt with Quaternion.Euler.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;

public class InputRecorder : MonoBehaviour
{
	/// <summary>
	/// One loaded sample, rebuilt from float arrays; p and r need three entries each, and wheelsP
	/// and wheelsR need four wheels of three entries each.
	/// </summary>
	private class SavedDataToGame
	{
		public Vector3 pos;

		public Quaternion rot;

		public Vector3[] wheelsPos = new Vector3[4];

		public Quaternion[] wheelsRot = new Quaternion[4];

		public SavedDataToGame(float[] p, float[] r, float[][] wheelsP, float[][] wheelsR)
		{
			pos = new Vector3(p[0], p[1], p[2]);
			rot = Quaternion.Euler(new Vector3(r[0], r[1], r[2]));
			for (int i = 0; i < 4; i++)
			{
				wheelsPos[i] = new Vector3(wheelsP[i][0], wheelsP[i][1], wheelsP[i][2]);
				wheelsRot[i] = Quaternion.Euler(new Vector3(wheelsR[i][0], wheelsR[i][1], wheelsR[i][2]));
			}
		}
	}

	/// <summary>
	/// Serialized layout: positions[sample][x,y,z], rotations[sample][Euler x,y,z], and wheelsPos
	/// or wheelsRot[sample][wheel 0..3][x,y,z]; every array shares one sample count.
	/// </summary>
	[Serializable]
	private class Ghost
	{
		public int CarPosition;

		public float[][] positions;

		public float[][] rotations;

		public float[][][] wheelsPos;

		public float[][][] wheelsRot;
	}

	/// <summary>
	/// One captured sample in world space; the wheel poses come from the wheel models, so the
	/// collider array needs at least four entries and only the first four are kept.
	/// </summary>
	private class PlayerPositions
	{
		public Vector3 pos;

		public Quaternion rot;

		public Vector3[] wheelsPos = new Vector3[4];

		public Quaternion[] wheelsRot = new Quaternion[4];

		public PlayerPositions(Vector3 _pos, Quaternion _rot, RCC_WheelCollider[] _wheels)
		{
			pos = _pos;
			rot = _rot;
			for (int i = 0; i < 4; i++)
			{
				wheelsPos[i] = _wheels[i].wheelModel.position;
				wheelsRot[i] = _wheels[i].wheelModel.rotation;
			}
		}
	}

	private class PlayerInput
	{
		public float gasInput;

		public float brakeInput;

		public float steerInput;

		public float handbrakeInput;

		public PlayerInput(float _gasInput, float _brakeInput, float _steerInput, float _handbrakeInput)
		{
			gasInput = _gasInput;
			brakeInput = _brakeInput;
			steerInput = _steerInput;
			handbrakeInput = _handbrakeInput;
		}
	}

	private PlayerPositions[] SavedGhost;

	private Vector3 startPos;

	private Quaternion startRot;

	private float time;

	/// <summary>
	/// Samples loaded from the file, played by Replay3.
	/// </summary>
	private SavedDataToGame[] Inputs3;

	private List<PlayerInput> Inputs = new List<PlayerInput>();

	/// <summary>
	/// Samples added each FixedUpdate while record is set and saved when the finish trigger is hit.
	/// </summary>
	private List<PlayerPositions> Inputs2 = new List<PlayerPositions>();

	public bool record;

	public bool play;

	public bool Load;

	private RCC_CarControllerV3 carController;

	private Transform car;

	/// <summary>
	/// Builds one sample per positions entry, so r, wp and wr must be at least as long as p; an
	/// empty ghost gives an empty array and Replay3 ends at once.
	/// </summary>
	private SavedDataToGame[] GetData(float[][] p, float[][] r, float[][][] wp, float[][][] wr)
	{
		SavedDataToGame[] samples = new SavedDataToGame[p.Length];
		for (int i = 0; i < p.Length; i++)
		{
			samples[i] = new SavedDataToGame(p[i], r[i], wp[i], wr[i]);
		}
		return samples;
	}

	/// <summary>
	/// Flattens samples into float arrays; the j and l loops with their if checks put x, y and z
	/// into slots 0, 1 and 2, so a position (1, 2, 3) is stored as [1, 2, 3].
	/// </summary>
	private Ghost SaveNewGhost(PlayerPositions[] p)
	{
		Ghost ghost = new Ghost();
		ghost.positions = new float[p.Length][];
		ghost.rotations = new float[p.Length][];
		ghost.wheelsPos = new float[p.Length][][];
		ghost.wheelsRot = new float[p.Length][][];
		for (int i = 0; i < p.Length; i++)
		{
			ghost.positions[i] = new float[3];
			ghost.rotations[i] = new float[3];
			for (int j = 0; j < 3; j++)
			{
				if (j == 0)
				{
					ghost.positions[i][j] = p[i].pos.x;
					ghost.rotations[i][j] = p[i].rot.eulerAngles.x;
				}
				if (j == 1)
				{
					ghost.positions[i][j] = p[i].pos.y;
					ghost.rotations[i][j] = p[i].rot.eulerAngles.y;
				}
				if (j == 2)
				{
					ghost.positions[i][j] = p[i].pos.z;
					ghost.rotations[i][j] = p[i].rot.eulerAngles.z;
				}
			}
			ghost.wheelsPos[i] = new float[4][];
			ghost.wheelsRot[i] = new float[4][];
			for (int k = 0; k < 4; k++)
			{
				ghost.wheelsPos[i][k] = new float[3];
				ghost.wheelsRot[i][k] = new float[3];
				for (int l = 0; l < 3; l++)
				{
					if (l == 0)
					{
						ghost.wheelsPos[i][k][l] = p[i].wheelsPos[k].x;
						ghost.wheelsRot[i][k][l] = p[i].wheelsRot[k].eulerAngles.x;
					}
					if (l == 1)
					{
						ghost.wheelsPos[i][k][l] = p[i].wheelsPos[k].y;
						ghost.wheelsRot[i][k][l] = p[i].wheelsRot[k].eulerAngles.y;
					}
					if (l == 2)
					{
						ghost.wheelsPos[i][k][l] = p[i].wheelsPos[k].z;
						ghost.wheelsRot[i][k][l] = p[i].wheelsRot[k].eulerAngles.z;
					}
				}
			}
		}
		return ghost;
	}

	/// <summary>
	/// Writes exactly the first three values as 4-byte floats, matching the three that ReadFloats
	/// reads back.
	/// </summary>
	private static void WriteFloats(BinaryWriter writer, float[] values)
	{
		for (int i = 0; i < 3; i++)
		{
			writer.Write(values[i]);
		}
	}

	private static float[] ReadFloats(BinaryReader reader)
	{
		float[] values = new float[3];
		for (int i = 0; i < 3; i++)
		{
			values[i] = reader.ReadSingle();
		}
		return values;
	}

	/// <summary>
	/// File format: Int32 CarPosition, Int32 sample count, then per sample 3 position floats, 3
	/// rotation floats and, for each of 4 wheels, 3 position and 3 rotation floats. That is 30
	/// floats or 120 bytes per sample, so 100 samples make 8 + 12000 = 12008 bytes. ReadGhost must
	/// read in this same order.
	/// </summary>
	private static void WriteGhost(BinaryWriter writer, Ghost ghost)
	{
		writer.Write(ghost.CarPosition);
		writer.Write(ghost.positions.Length);
		for (int i = 0; i < ghost.positions.Length; i++)
		{
			WriteFloats(writer, ghost.positions[i]);
			WriteFloats(writer, ghost.rotations[i]);
			for (int k = 0; k < 4; k++)
			{
				WriteFloats(writer, ghost.wheelsPos[i][k]);
				WriteFloats(writer, ghost.wheelsRot[i][k]);
			}
		}
	}

	/// <summary>
	/// Mirrors WriteGhost step for step; a file cut short makes BinaryReader throw
	/// EndOfStreamException partway through.
	/// </summary>
	private static Ghost ReadGhost(BinaryReader reader)
	{
		Ghost ghost = new Ghost();
		ghost.CarPosition = reader.ReadInt32();
		int count = reader.ReadInt32();
		ghost.positions = new float[count][];
		ghost.rotations = new float[count][];
		ghost.wheelsPos = new float[count][][];
		ghost.wheelsRot = new float[count][][];
		for (int i = 0; i < count; i++)
		{
			ghost.positions[i] = ReadFloats(reader);
			ghost.rotations[i] = ReadFloats(reader);
			ghost.wheelsPos[i] = new float[4][];
			ghost.wheelsRot[i] = new float[4][];
			for (int k = 0; k < 4; k++)
			{
				ghost.wheelsPos[i][k] = ReadFloats(reader);
				ghost.wheelsRot[i][k] = ReadFloats(reader);
			}
		}
		return ghost;
	}

	private void SaveData(PlayerPositions[] p)
	{
		Ghost ghost = SaveNewGhost(p);
		// The Saves path is relative to the process working directory.
		if (!Directory.Exists("Saves"))
		{
			Directory.CreateDirectory("Saves");
		}
		// File.Create overwrites any ghost already saved for this scene, so each finish keeps only
		// the latest run.
		FileStream fileStream = File.Create("Saves/" + SceneManager.GetActiveScene().name + ".ghost");
		BinaryWriter binaryWriter = new BinaryWriter(fileStream);
		WriteGhost(binaryWriter, ghost);
		// Closing the writer also closes the underlying stream, which flushes the data to disk.
		binaryWriter.Close();
	}

	private Ghost LoadData()
	{
		// FileMode.Open throws if this scene has no saved ghost yet.
		FileStream fileStream = File.Open("Saves/" + SceneManager.GetActiveScene().name + ".ghost", FileMode.Open);
		BinaryReader binaryReader = new BinaryReader(fileStream);
		Ghost result = ReadGhost(binaryReader);
		binaryReader.Close();
		return result;
	}

	private void Start()
	{
		// Needs an RCC_CarControllerV3 on the same object; the chassis transform is the one
		// recorded and replayed.
		carController = GetComponent<RCC_CarControllerV3>();
		car = carController.chassis.transform;
		startPos = transform.position;
		startRot = transform.rotation;
		if (Load)
		{
			Ghost ghost = LoadData();
			Inputs3 = GetData(ghost.positions, ghost.rotations, ghost.wheelsPos, ghost.wheelsRot);
			// The ghost is made kinematic and the controller is disabled so neither physics nor
			// driving input moves it while the replay sets its transforms. Clearing the tag stops
			// tag checks from treating it as the tagged car.
			carController.GetComponent<Rigidbody>().isKinematic = true;
			gameObject.tag = "Untagged";
			carController.enabled = false;
			if (play)
			{
				StartCoroutine(Replay3());
			}
		}
	}

	/// <summary>
	/// Crossing a trigger tagged "Finish" stops adding samples and saves them as the scene's ghost.
	/// </summary>
	private void OnTriggerEnter(Collider other)
	{
		if (other.tag == "Finish" && record)
		{
			// record is cleared before saving, so a second Finish trigger neither saves again nor
			// adds samples.
			record = false;
			SaveData(Inputs2.ToArray());
		}
	}

	private void Update()
	{
	}

	/// <summary>
	/// Applies one loaded sample per fixed step to the chassis and wheel models; clearing play
	/// stops the loop early, and play is always false when it ends.
	/// </summary>
	private IEnumerator Replay3()
	{
		int i = 0;
		while (i < Inputs3.Length && play)
		{
			car.position = Inputs3[i].pos;
			car.rotation = Inputs3[i].rot;
			for (int j = 0; j < 4; j++)
			{
				carController.allWheelColliders[j].wheelModel.transform.position = Inputs3[i].wheelsPos[j];
				carController.allWheelColliders[j].wheelModel.transform.rotation = Inputs3[i].wheelsRot[j];
			}
			yield return new WaitForFixedUpdate();
			i++;
		}
		play = false;
	}

	/// <summary>
	/// Same as Replay3 over the in-memory samples, except that it skips the wait after the last
	/// sample so play clears in that step.
	/// </summary>
	private IEnumerator Replay2()
	{
		int i = 0;
		while (i < Inputs2.Count && play)
		{
			car.position = Inputs2[i].pos;
			car.rotation = Inputs2[i].rot;
			for (int j = 0; j < 4; j++)
			{
				carController.allWheelColliders[j].wheelModel.transform.position = Inputs2[i].wheelsPos[j];
				carController.allWheelColliders[j].wheelModel.transform.rotation = Inputs2[i].wheelsRot[j];
			}
			if (i != Inputs2.Count - 1)
			{
				yield return new WaitForFixedUpdate();
			}
			i++;
		}
		play = false;
	}

	/// <summary>
	/// Feeds stored control inputs to the controller, one set per fixed step, instead of setting
	/// poses.
	/// </summary>
	private IEnumerator Replay()
	{
		int i = 0;
		while (i < Inputs.Count && play)
		{
			carController.gasInput = Inputs[i].gasInput;
			carController.brakeInput = Inputs[i].brakeInput;
			carController.steerInput = Inputs[i].steerInput;
			carController.handbrakeInput = Inputs[i].handbrakeInput;
			yield return new WaitForFixedUpdate();
			i++;
		}
		play = false;
	}

	private void FixedUpdate()
	{
		// One sample per physics step, matching replays that advance with WaitForFixedUpdate, so
		// playback keeps the recorded pace.
		if (record)
		{
			Inputs2.Add(new PlayerPositions(car.position, car.rotation, carController.allWheelColliders));
		}
	}
}
